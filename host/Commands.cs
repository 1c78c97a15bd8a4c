// The typed commands: what the engine or the device would do (frames passing, taps, keys, the ad SDK's
// answers) and what a developer would look at (the UI tree, the scene, PlayerPrefs). A failed command
// prints why and the host goes on.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public class Commands
    {
        readonly TextWriter output;
        public Commands(TextWriter output) { this.output = output; }

        public const string Help = "frames N | wait S | click PATH | touch X Y [FRAMES] | drag X1 Y1 X2 Y2 [FRAMES] | key NAME | sdk EVENT | game N|AxeHit | ui | scene | prefs | quit";

        public void Run(string line)
        {
            var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#")) return;
            try
            {
                switch (a[0])
                {
                    case "frames": Engine.Frames(Int(a, 1)); break;
                    case "wait": Engine.Seconds(Float(a, 1)); break;
                    case "click": Click(string.Join(' ', a.Skip(1))); Engine.Frame(); break;
                    case "touch":
                        for (int i = 0, n = a.Length > 3 ? Int(a, 3) : 1; i < n; i++) Input.Enqueue(new Input.State { finger = new Vector2(Float(a, 1), Float(a, 2)) });
                        Play();
                        break;
                    case "drag":
                        {
                            Vector2 from = new Vector2(Float(a, 1), Float(a, 2)), to = new Vector2(Float(a, 3), Float(a, 4));
                            int n = a.Length > 5 ? Int(a, 5) : 20;
                            for (int i = 0; i <= n; i++) Input.Enqueue(new Input.State { finger = Vector2.Lerp(from, to, (float)i / n) });
                            Play();
                            break;
                        }
                    case "key": Input.Enqueue(new Input.State { key = Enum.Parse<KeyCode>(a[1], true) }); Play(); break;
                    case "sdk": Sdk(a[1]); Engine.Frame(); break;
                    case "game": Game(a[1]); Engine.Frame(); break;
                    case "ui": PrintUi(); break;
                    case "scene": PrintScene(); break;
                    case "prefs": foreach (var p in PlayerPrefs.All().OrderBy(p => p.Key)) output.WriteLine(p.Key + " = " + p.Value.Substring(2)); break;
                    case "quit": Application.Quit(); break;
                    case "help": output.WriteLine(Help); break;
                    default: output.WriteLine("unknown command: " + a[0] + " (" + Help + ")"); break;
                }
            }
            catch (Exception ex) when (!(ex is OutOfMemoryException))
            {
                output.WriteLine("failed: " + line.Trim() + ": " + ex.Message);
            }
        }

        static int Int(string[] a, int i) => int.Parse(a[i], CultureInfo.InvariantCulture);
        static float Float(string[] a, int i) => float.Parse(a[i], CultureInfo.InvariantCulture);

        // The queued finger or key states, one a frame, then the frame where the finger has lifted.
        static void Play()
        {
            while (Input.Pending > 0 && !Engine.QuitRequested) Engine.Frame();
            Engine.Frame();
        }

        /// <summary>A tap on a FairyGUI object (names under GRoot joined by '/', '#N' for the N-th child) or on a uGUI Button or Toggle (GameObject path).</summary>
        public static void Click(string path)
        {
            var g = FindUi(path);
            if (g != null)
            {
                if (g.SimulateClick() is string refused) throw new InvalidOperationException(path + " " + refused);
                return;
            }
            var go = GameObject.Find(path) ?? throw new ArgumentException("nothing named " + path + " in the UI or the scene");
            var tap = (UnityEngine.UI.Selectable)go.GetComponent<UnityEngine.UI.Toggle>() ?? go.GetComponent<UnityEngine.UI.Button>()
                ?? throw new ArgumentException(path + " has no Button");
            if (tap.Press() is string why) throw new InvalidOperationException(path + " is " + why);
        }

        public static GObject FindUi(string path)
        {
            GObject g = GRoot.inst;
            foreach (var part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                if (!(g is GComponent com)) return null;
                g = part.StartsWith("#") ? com.GetChildAt(int.Parse(part.Substring(1))) : com.GetChild(part);
                if (g == null)
                {
                    // A name is looked for among the visible children first, as a finger only reaches those.
                    for (int i = com.numChildren - 1; i >= 0 && g == null; i--)
                        if (com.GetChildAt(i) is GComponent c && c.visible && c.GetChild(part) != null) g = c.GetChild(part);
                    if (g == null) return null;
                }
            }
            return g;
        }

        /// <summary>The Android SDK answering through UnitySendMessage to the "ADManager" object: readiness or a video's end.</summary>
        public static void Sdk(string evt)
        {
            var ad = GameObject.Find("ADManager") ?? UnityEngine.Object.FindObjectOfType<ADManager>()?.gameObject
                ?? throw new InvalidOperationException("no ADManager in the scene to answer");
            ad.SendMessage(evt.Contains("_ready_") ? "AdCheckCallBack" : "VideoCallBack", evt);
        }

        /// <summary>
        /// The hub's own entry for a game, as the user reaches it: MainSceneSp.SetSceeIndex for id 1..9 (what the
        /// hub runs when its list holds one game), goAxeHit (the top banner's click) for "AxeHit". Returns when
        /// the game's scene is in.
        /// </summary>
        public static void Game(string id)
        {
            var hub = UnityEngine.Object.FindObjectOfType<MainSceneUI>() ?? throw new InvalidOperationException("not in the hub");
            object sp = typeof(MainSceneUI).GetField("ui", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hub)
                ?? throw new InvalidOperationException("the hub's screen is not up yet");
            var before = SceneManager.GetActiveScene();
            bool axeHit = id.Equals("AxeHit", StringComparison.OrdinalIgnoreCase);
            sp.GetType().GetMethod(axeHit ? "goAxeHit" : "SetSceeIndex", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(sp, BindingFlags.DoNotWrapExceptions, null, axeHit ? null : new object[] { new[] { int.Parse(id).ToString() } }, null);
            for (int i = 0; i < 120 && SceneManager.GetActiveScene() == before; i++) Engine.Frame();
            if (SceneManager.GetActiveScene() == before) throw new InvalidOperationException("the hub opened no game " + id);
        }

        void PrintUi()
        {
            void Walk(GObject g, string indent)
            {
                string text = g.text != null ? " \"" + g.text + "\"" : "";
                string ctrl = g is GComponent c ? string.Concat(c.Controllers.Select(k => " " + k.name + "=" + k.selectedIndex)) : "";
                output.WriteLine(indent + (string.IsNullOrEmpty(g.name) ? "(" + g.GetType().Name + ")" : g.name) + (g.visible && (g.group == null || g.group.IsGroupShown()) ? "" : " [hidden]") + text + ctrl);
                if (g is GComponent com && g.visible)
                    for (int i = 0; i < com.numChildren; i++) Walk(com.GetChildAt(i), indent + "  ");
            }
            Walk(GRoot.inst, "");
        }

        void PrintScene()
        {
            output.WriteLine("scene " + SceneManager.GetActiveScene().path);
            void Walk(Transform t, string indent)
            {
                var go = t.gameObject;
                var comps = go.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name + (c is UnityEngine.UI.Text t ? " \"" + t.text + "\"" : ""));
                output.WriteLine(indent + go.name + (go.activeSelf ? "" : " [inactive]") + " " + t.position + " " + string.Join(",", comps));
                foreach (Transform c in t) Walk(c, indent + "  ");
            }
            foreach (var root in Engine.RootObjects()) Walk(root.transform, "");
        }
    }
}
