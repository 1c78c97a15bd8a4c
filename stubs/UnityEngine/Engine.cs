// Stand-in for the Unity player loop: it keeps the live objects, calls the MonoBehaviour messages in
// Unity's order (Awake/OnEnable on add, Start before the first Update, FixedUpdate/Update/LateUpdate,
// OnDisable/OnDestroy), runs coroutines and Invoke timers, destroys at end of frame and applies scene loads.
// The host drives it one fixed step at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Frame moves Time forward by this one fixed step, so game time follows only the
        /// number of frames the host runs; in Unity the frame time comes from the real clock.
        /// </summary>
        public const float Step = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static int deferDepth, assetDepth;
        /// <summary>Set by Application.Quit; the host ends when it sees it.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Each exception a script throws (it is logged and the frame goes on); tests listen here.</summary>
        public static event Action<Exception> OnException;

        internal static bool BuildingAsset => assetDepth > 0;

        /// <summary>Builds objects outside every scene (prefab templates): they get no lifecycle until cloned.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            assetDepth++;
            try { return build(); } finally { assetDepth--; }
        }

        /// <summary>Runs a scene's builder: Awake/OnEnable wait until every object of the scene exists, as in Unity.</summary>
        public static void BuildDeferred(Action build)
        {
            deferDepth++;
            try { build(); }
            finally
            {
                if (--deferDepth == 0)
                {
                    var list = pendingAwake.ToArray();
                    pendingAwake.Clear();
                    foreach (var mb in list) if (mb && mb.gameObject.activeInHierarchy) Activate(mb);
                }
            }
        }

        /// <summary>Forgets every object, scene and setting: a fresh player (tests start from here).</summary>
        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear(); pendingAwake.Clear();
            deferDepth = assetDepth = 0;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            PlayerPrefs.Reload();
            OnReset?.Invoke();
        }
        /// <summary>Stand-ins with static state of their own (FairyGUI, DOTween) clear it here.</summary>
        public static event Action OnReset;

        internal static void Register(GameObject go) => objects.Add(go);
        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed).ToArray();
        public static IEnumerable<GameObject> RootObjects() => objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray();

        internal static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (var root in RootObjects())
                {
                    if (root.name != rootName) continue;
                    var t = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
        }

        internal static IEnumerable<Object> FindObjectsOfType(Type type)
        {
            if (type == typeof(GameObject)) return LiveObjects().Where(g => g.activeInHierarchy);
            return LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour b) || b.enabled));
        }

        internal static void SetSceneOf(GameObject go, Scene scene, bool asset)
        {
            go.sceneRef = scene;
            foreach (Transform c in go.transform.children) SetSceneOf(c.gameObject, scene, asset);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            methodCache[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message by name as Unity does (any visibility, no argument or one); false when absent.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator e) StartCoroutine(mb, e, name);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); }
            catch (ArgumentException ex) { LogException(ex); }
            return true;
        }

        /// <summary>An exception in a script is logged and the frame goes on, as in Unity.</summary>
        public static void LogException(Exception ex)
        {
            Debug.LogException(ex);
            OnException?.Invoke(ex);
        }

        internal static void ComponentAdded(Component c)
        {
            var go = c.gameObject;
            if (go.isAsset || !(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (deferDepth > 0) { pendingAwake.Add(mb); return; }
            if (go.activeInHierarchy) Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb && mb.enabled && !mb.enabledCalled && mb.gameObject.activeInHierarchy) { mb.enabledCalled = true; Call(mb, "OnEnable"); }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            if (deferDepth > 0 && nowActive)
            {
                foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true)) if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb);
                return;
            }
            foreach (var mb in SubtreeBehaviours(go))
            {
                if (nowActive) { if (mb.gameObject.activeInHierarchy) Activate(mb); }
                else
                {
                    Deactivate(mb);
                    foreach (var co in mb.coroutines.ToArray()) co.Stop();
                }
            }
        }

        static List<MonoBehaviour> SubtreeBehaviours(GameObject go)
        {
            var list = new List<MonoBehaviour>();
            void Walk(GameObject g)
            {
                list.AddRange(g.components.OfType<MonoBehaviour>());
                foreach (var c in g.transform.children.ToArray()) Walk(c.gameObject);
            }
            Walk(go);
            return list;
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!(b is MonoBehaviour mb) || mb.gameObject == null || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy) return;
            if (value) Activate(mb); else Deactivate(mb);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToArray().Reverse()) DestroyComponent(c, active);
                go.destroyed = true;
                go.transform.parentRef?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb)
            {
                if (active) Deactivate(mb);
                if (mb.awoken) Call(mb, "OnDestroy");
                foreach (var co in mb.coroutines.ToArray()) co.Stop();
                mb.invokes.Clear();
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- clone ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original; // assets (materials, textures) are shared in this stand-in
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            BuildDeferred(() =>
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray()) if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, worldPositionStays && !position.HasValue);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                if (parent == null && !position.HasValue)
                {
                    copy.transform.localPosition = source.transform.position;
                    copy.transform.localRotation = source.transform.rotation;
                }
            });
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var t = src.transform is RectTransform ? new RectTransform() : new Transform();
            var go = new GameObject(src.name, t) { tag = src.tag, layer = src.layer };
            go.activeSelfFlag = src.activeSelfFlag;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = t;
            foreach (var c in src.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObjectRef = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children.ToArray())
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.parentRef = t;
                t.children.Add(cc.transform);
            }
            foreach (var nc in go.components.Skip(1).ToArray()) ComponentAdded(nc);
            return go;
        }

        // Copies what Unity serializes: public and [SerializeField] fields (not [NonSerialized], not static);
        // references into the copied tree point at the copies, arrays and lists are copied.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    bool stateOfStandIn = t.Assembly == typeof(Engine).Assembly;
                    if (!stateOfStandIn && (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || !Serialized(f.FieldType))) continue;
                    if (stateOfStandIn && (f.Name == "gameObjectRef" || f.Name == "destroyed" || f.Name == "coroutines" || f.Name == "invokes"
                        || f.Name == "awoken" || f.Name == "started" || f.Name == "enabledCalled" || f.FieldType == typeof(Transform))) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static bool Serialized(Type t)
        {
            if (t.IsArray) return Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.Namespace == "UnityEngine" && t.IsValueType || t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                // A UnityEvent field comes out on the clone as a new, empty event, unlike Unity's
                // Instantiate, which copies the persistent listeners set in the Inspector.
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array a when a.GetType().GetElementType() is Type et && !et.IsPrimitive:
                    var na = Array.CreateInstance(et, a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                    return na;
                case Array a: return a.Clone();
                case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l) nl.Add(Remap(item, map));
                    return nl;
                default: return value;
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            owner.coroutines.Add(co);
            coroutines.Add(co);
            co.Advance();
            return co;
        }

        internal static void CoroutineEnded(Coroutine co)
        {
            co.owner.coroutines.Remove(co);
            coroutines.Remove(co);
        }

        static void ResumeCoroutines(Coroutine.Wait phase)
        {
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.Ready(phase)) co.Advance();
        }

        // ---- the frame ----

        /// <summary>Runs one frame at the fixed step.</summary>
        public static void Frame()
        {
            Time.Advance(Step);
            Input.BeginFrame();
            foreach (var mb in ActiveBehaviours()) if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
            if (Time.timeScale > 0f)
            {
                // FixedUpdate and Physics.Simulate run exactly once per Frame whenever timeScale
                // is above zero, unlike Unity, which runs them zero, one or several times a frame
                // to keep pace with Time.fixedDeltaTime.
                foreach (var mb in ActiveBehaviours()) if (mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            foreach (var mb in ActiveBehaviours()) if (mb.isActiveAndEnabled && mb.started) Call(mb, "Update");
            ResumeCoroutines(Coroutine.Wait.Update);
            RunInvokes();
            foreach (var t in LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<ITicking>()).ToArray()) t.Tick(Time.deltaTime);
            foreach (var mb in ActiveBehaviours()) if (mb.isActiveAndEnabled && mb.started) Call(mb, "LateUpdate");
            ResumeCoroutines(Coroutine.Wait.EndOfFrame);
            SceneManager.UpdateAsync();
            foreach (var d in destroyQueue.ToArray())
                if (d.time <= Time.time) { destroyQueue.Remove(d); if (!d.obj.destroyed) DestroyNow(d.obj); }
            SceneManager.ApplyPending();
            Input.EndFrame();
        }

        public static void Frames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }
        public static void Seconds(float s) => Frames(Mathf.CeilToInt(s / Step - 0.0001f));

        static MonoBehaviour[] ActiveBehaviours() => behaviours.Where(b => !b.destroyed && b.awoken).ToArray();

        static void RunInvokes()
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.destroyed || mb.invokes.Count == 0) continue;
                foreach (var inv in mb.invokes.ToArray())
                {
                    if (!mb.invokes.Contains(inv) || inv.time > Time.time) continue;
                    if (inv.repeat < 0f) mb.invokes.Remove(inv); else inv.time += Mathf.Max(inv.repeat, 0.0001f);
                    if (!Call(mb, inv.method)) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.method + " couldn't be called.");
                }
            }
        }

        internal sealed class Invocation
        {
            public readonly string method; public float time; public readonly float repeat;
            public Invocation(string method, float time, float repeat) { this.method = method; this.time = time; this.repeat = repeat; }
        }

        /// <summary>Destroys every scene object that is not kept by DontDestroyOnLoad (a scene change).</summary>
        internal static void UnloadScene()
        {
            foreach (var root in RootObjects()) if (!root.persistent) DestroyNow(root);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Update, EndOfFrame }
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object current;
        int readyFrame;
        float resumeTime, resumeRealtime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; root = routine; this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Stop() { if (!done) { done = true; Engine.CoroutineEnded(this); } }

        internal bool Ready(Wait phase)
        {
            switch (current)
            {
                case WaitForEndOfFrame _: return phase == Wait.EndOfFrame;
                default:
                    if (phase != Wait.Update || Time.frameCount < readyFrame) return false;
                    switch (current)
                    {
                        case WaitForSeconds _: return Time.time >= resumeTime;
                        case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= resumeRealtime;
                        case Coroutine other: return other.done;
                        case AsyncOperation op: return op.isDone;
                        case CustomYieldInstruction cy: return !cy.keepWaiting;
                        default: return true;
                    }
            }
        }

        internal void Advance()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Engine.LogException(ex); Stop(); return; }
                if (!owner) { Stop(); return; }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                readyFrame = Time.frameCount + 1;
                if (current is WaitForSeconds ws) resumeTime = Time.time + ws.seconds;
                if (current is WaitForSecondsRealtime wr) resumeRealtime = Time.realtimeSinceStartup + wr.seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal readonly float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }
}
