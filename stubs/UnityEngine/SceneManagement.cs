// Stand-in for UnityEngine.SceneManagement: the scenes are registered by the host (built in, or under the
// file name of the bundle that holds them); a load applies at the end of the frame, destroying the root
// objects that DontDestroyOnLoad does not keep; LoadSceneAsync reports progress and waits for
// allowSceneActivation. A bare name loaded from a loaded bundle takes the bundle's scene first.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal SceneManager.Def def;
        public string name => def?.Name ?? "";
        public string path => def?.Path ?? "";
        public int buildIndex => def == null ? -1 : def.BuildIndex;
        public int handle => def?.GetHashCode() ?? 0;
        public static bool operator ==(Scene a, Scene b) => a.def == b.def;
        public static bool operator !=(Scene a, Scene b) => a.def != b.def;
        public override bool Equals(object o) => o is Scene s && s.def == def;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal sealed class Def
        {
            public string Path, Bundle;
            public int BuildIndex;
            public Action Build;
            public string Name => Path.Substring(Path.LastIndexOf('/') + 1);
        }

        static readonly List<Def> scenes = new List<Def>();
        static Def active;
        static Def pending;
        static readonly List<(AsyncOperation op, Def def, int frames)> asyncOps = new List<(AsyncOperation, Def, int)>();

        /// <summary>The host registers each scene: its path, build index (-1 in a bundle), the bundle file that holds it, and the code that builds its objects.</summary>
        public static void Register(string path, int buildIndex, Action build, string bundle = null)
        {
            scenes.RemoveAll(s => s.Path == path && s.Bundle == bundle);
            scenes.Add(new Def { Path = path, BuildIndex = buildIndex, Build = build, Bundle = bundle });
        }
        internal static void Reset() { scenes.Clear(); active = pending = null; asyncOps.Clear(); AssetBundle.loaded.Clear(); Resources.Reset(); }

        static bool Matches(Def d, string name) => d.Path == name || d.Name == name || d.Path == name + ".unity";
        static Def Resolve(string name)
        {
            var bundles = AssetBundle.loaded.Select(b => b.fileName).ToList();
            return scenes.FirstOrDefault(s => s.Bundle != null && bundles.Contains(s.Bundle) && Matches(s, name))
                ?? scenes.FirstOrDefault(s => s.Bundle == null && Matches(s, name));
        }
        static Def Resolve(int index) => scenes.FirstOrDefault(s => s.Bundle == null && s.BuildIndex == index);

        public static Scene GetActiveScene() => new Scene { def = active };

        public static void LoadScene(string sceneName) => Queue(Resolve(sceneName), sceneName);
        public static void LoadScene(int sceneBuildIndex) => Queue(Resolve(sceneBuildIndex), "#" + sceneBuildIndex);
        static void Queue(Def d, string asked)
        {
            if (d == null) { Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded."); return; }
            pending = d;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => Async(Resolve(sceneName), sceneName);
        static AsyncOperation Async(Def d, string asked)
        {
            if (d == null) { Queue(null, asked); return null; }
            var op = new AsyncOperation();
            asyncOps.Add((op, d, 0));
            return op;
        }

        // Loading takes a few frames: progress rises to 0.9, where it stays until activation is allowed.
        internal static void UpdateAsync()
        {
            for (int i = 0; i < asyncOps.Count; i++)
            {
                var (op, def, frames) = asyncOps[i];
                frames++;
                op.progress = Mathf.Min(0.9f, frames * 0.3f);
                asyncOps[i] = (op, def, frames);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    asyncOps.RemoveAt(i--);
                    Load(def);
                    op.MarkDone();
                }
            }
        }

        internal static void ApplyPending()
        {
            if (pending == null) return;
            var d = pending;
            pending = null;
            Load(d);
        }

        /// <summary>Loads a scene now: the old one's objects go, the new one's are built, then Awake/OnEnable run.</summary>
        public static void Load(string name)
        {
            var d = Resolve(name) ?? throw new ArgumentException("No scene registered as " + name);
            Load(d);
        }

        static void Load(Def d)
        {
            Engine.UnloadScene();
            active = d;
            Time.levelLoadTime = Time.time;
            Engine.BuildDeferred(() => d.Build?.Invoke());
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}
