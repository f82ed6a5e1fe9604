// Part of the Unity engine stand-in: the player. Loads a scene file, runs frames in simulated time and answers typed commands.
//
//   mono --debug UnityEngine.exe <scene file> [scene name or index, default 0]   (--debug: file:line in log stack traces)
//
// Commands (one a line on stdin; each is echoed as "> command", then its result; all but show/quit then run 1 s of frames):
//   show                      every active object by hierarchy path, with the text/value/spriteName of its components
//                             (NGUI's UILabel, UIInput, UISprite), then what IMGUI drew in the last OnGUI pass
//   click PATH                an active object (full path or name): SendMessage("OnClick"), as NGUI's UICamera does (not to
//                             one whose colliders are all disabled: UICamera touches only enabled colliders);
//                             otherwise an IMGUI control (its text, or Button#N / Toggle#N as `show` lists it): it returns true once
//   send PATH METHOD [ARG]    SendMessage(METHOD, ARG) to that object; ARG is converted to the method's parameter type
//   type PATH TEXT            sets `value` (or `text`) of the object's component that has one (NGUI's UIInput), through its
//                             setter; otherwise the IMGUI text field PATH (TextField#N, or its current text) returns TEXT
//   key KEYCODE               Input.GetKey/GetKeyDown(KEYCODE) are true for one frame (e.g. key Escape)
//   tap PATH                  a quick touch on an NGUI object: OnPress(true), OnPress(false), then OnClick, in one frame
//                             (not through a disabled collider either)
//   touch [X Y]               holds a finger down at X,Y (screen pixels from the bottom left; phase Began in the first frame,
//                             then Stationary); `touch` alone lifts it. IMGUI gets it as the mouse (IMGUI.RunPasses)
//   wait SECONDS              runs that much simulated time
//   quit                      Application.Quit (OnApplicationQuit, PlayerPrefs saved) and exit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static partial class PlayerHost
    {
        public const float SecondsAfterCommand = 1f;

        public static void Main(string[] args)
        {
            if (args.Length < 1) { Console.Error.WriteLine("usage: mono UnityEngine.exe <scene file> [scene name or index]"); Environment.Exit(2); }
            Console.OutputEncoding = new UTF8Encoding(false);
            Load(args[0]);
            LoadScene(args.Length > 1 ? args[1] : "0");
            RunSeconds(SecondsAfterCommand);
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                Console.WriteLine("> " + line.Trim());   // the echo first, so that logs written while it runs come after it
                Console.Out.Flush();
                string result = Execute(line);
                Console.Write(result.Substring(result.IndexOf('\n') + 1));
                Console.Out.Flush();
            }
            if (!Application.quitRequested) Application.Quit();
        }

        public static void Load(string sceneFilePath)
        {
            Engine.mainThread = System.Threading.Thread.CurrentThread;
            SceneFile.current = new SceneFile(sceneFilePath);
            SceneFile.current.LoadAssemblies();
        }
        public static void LoadScene(string nameOrIndex) { SceneFile.current.LoadScene(nameOrIndex); }
        /// <summary>
        /// A held touch only ever goes from Began to Stationary here, and lifting it just clears
        /// Input.touch. On a device, Unity reports Moved while the finger moves and Ended in the
        /// frame it lifts; neither phase occurs in this stub.
        /// </summary>
        public static void RunFrames(int n) { for (int i = 0; i < n && !Application.quitRequested; i++) { Engine.Step(); Input.keysDown.Clear(); Input.touch = Input.touch.HasValue ? new Touch { position = Input.touch.Value.position, phase = TouchPhase.Stationary } : Input.touch; } }
        public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / Engine.FrameStep - 1e-4)); }

        // Destroys everything and clears the engine's statics, so that a test can start afresh.
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            IMGUI.Reset();
            Input.keysDown.Clear();
            Input.touch = null;
            Application.quitRequested = false;
            Application.ResetCallbacks();
            Application.loadedLevel = 0;
            Application.loadedLevelName = "";
            PlayerPrefs.Reload();
            SceneFile.current = null;
        }

        public static string Execute(string commandLine)
        {
            StringBuilder o = new StringBuilder();
            o.Append("> ").Append(commandLine.Trim()).Append('\n');
            string[] w = commandLine.Trim().Split(new[] { ' ' }, 2);
            string cmd = w[0], rest = w.Length > 1 ? w[1].Trim() : "";
            try
            {
                switch (cmd)
                {
                    case "show": o.Append(Show()); return o.ToString();
                    case "quit": Application.Quit(); o.Append("quit\n"); return o.ToString();
                    case "wait":
                        RunSeconds(float.Parse(rest, CultureInfo.InvariantCulture));
                        o.Append("time ").Append(Time.time.ToString("0.00", CultureInfo.InvariantCulture)).Append('\n');
                        return o.ToString();
                    case "click": Click(rest, o); break;
                    case "tap": Tap(rest, o); break;
                    case "send": Send(rest, o); break;
                    case "type": Type(rest, o); break;
                    case "touch": Input.touch = Touch(rest); o.Append(rest == "" ? "released\n" : "touching " + rest + "\n"); break;
                    case "key": Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); o.Append("key ").Append(rest).Append('\n'); break;
                    default: o.Append("unknown command (show, click, send, type, key, wait, quit)\n"); return o.ToString();
                }
            }
            catch (Exception e) { o.Append("error: ").Append(e.Message).Append('\n'); return o.ToString(); }
            RunSeconds(SecondsAfterCommand);
            if (IMGUI.pendingClick != null) { o.Append("no object or IMGUI control '").Append(IMGUI.pendingClick).Append("'\n"); IMGUI.pendingClick = null; }
            if (IMGUI.pendingTypeTarget != null) { o.Append("no object or IMGUI text field '").Append(IMGUI.pendingTypeTarget).Append("'\n"); IMGUI.pendingTypeTarget = IMGUI.pendingTypeText = null; }
            if (Application.quitRequested) o.Append("application quit\n");
            return o.ToString();
        }

        // ---- commands ----
        public static GameObject FindObject(string path)
        {
            List<GameObject> all = Engine.AllGameObjects();
            foreach (GameObject go in all) if (go.activeInHierarchy && Engine.PathOf(go) == path.Trim('/')) return go;
            foreach (GameObject go in all) if (go.activeInHierarchy && go.name == path) return go;
            return null;
        }
        static void Click(string path, StringBuilder o)
        {
            GameObject go = FindObject(path);
            if (go != null && Locked(go, o)) return;
            if (go != null) { go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); o.Append("clicked ").Append(Engine.PathOf(go)).Append('\n'); }
            else { IMGUI.pendingClick = path; o.Append("clicking IMGUI control '").Append(path).Append("'\n"); }
        }
        static void Tap(string path, StringBuilder o)
        {
            GameObject go = FindObject(path);
            if (go == null) { o.Append("no active object '").Append(path).Append("'\n"); return; }
            if (Locked(go, o)) return;
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            o.Append("tapped ").Append(Engine.PathOf(go)).Append('\n');
        }
        static bool Locked(GameObject go, StringBuilder o)
        {
            Collider[] colliders = go.GetComponents<Collider>();
            if (colliders.Length == 0 || Array.Exists(colliders, c => c.enabled)) return false;
            o.Append("not touchable (its collider is disabled): ").Append(Engine.PathOf(go)).Append('\n');
            return true;
        }
        // send PATH METHOD [ARG]: PATH may hold spaces, so METHOD is the first word after an existing object's path.
        static void Send(string rest, StringBuilder o)
        {
            string[] words = rest.Split(' ');
            for (int i = words.Length - 1; i >= 1; i--)
            {
                GameObject go = FindObject(string.Join(" ", words, 0, i));
                if (go == null) continue;
                string method = words[i];
                string arg = i + 1 < words.Length ? string.Join(" ", words, i + 1, words.Length - i - 1) : null;
                go.SendMessage(method, arg, SendMessageOptions.RequireReceiver);
                o.Append("sent ").Append(method).Append(arg == null ? "" : "(" + arg + ")").Append(" to ").Append(Engine.PathOf(go)).Append('\n');
                return;
            }
            o.Append("no active object in '").Append(rest).Append("'\n");
        }
        // type PATH TEXT: the longest leading words that name an active object are PATH.
        static Touch? Touch(string rest)
        {
            if (rest == "") return null;
            string[] xy = rest.Split(' ');
            return new Touch { position = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)), phase = TouchPhase.Began };   // Stationary after its first frame
        }

        static void Type(string rest, StringBuilder o)
        {
            string[] words = rest.Split(' ');
            for (int i = words.Length - 1; i >= 1; i--)
            {
                GameObject go = FindObject(string.Join(" ", words, 0, i));
                if (go == null) continue;
                string text = string.Join(" ", words, i, words.Length - i);
                foreach (Component c in go.GetComponents<Component>())
                    foreach (string member in new[] { "value", "text" })
                        if (SetMember(c, member, text)) { o.Append("typed into ").Append(c.GetType().Name).Append('.').Append(member).Append(" of ").Append(Engine.PathOf(go)).Append('\n'); return; }
                o.Append("no component with value/text at ").Append(Engine.PathOf(go)).Append('\n');
                return;
            }
            string[] two = rest.Split(new[] { ' ' }, 2);
            IMGUI.pendingTypeTarget = two[0];
            IMGUI.pendingTypeText = two.Length > 1 ? two[1] : "";
            o.Append("typing into IMGUI text field '").Append(two[0]).Append("'\n");
        }
        static bool SetMember(object target, string name, string text)
        {
            PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) { p.SetValue(target, SceneFile.ParseValue(text, p.PropertyType), null); return true; }
            FieldInfo f = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
            if (f != null && !f.IsInitOnly) { f.SetValue(target, SceneFile.ParseValue(text, f.FieldType)); return true; }
            return false;
        }

        // ---- show ----
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (go.transform.parent != null) continue;
                foreach (GameObject g in Engine.Hierarchy(go, false)) ShowObject(g, sb);
            }
            sb.Append("--- IMGUI\n");
            foreach (string s in IMGUI.lastDrawn) sb.Append(s).Append('\n');
            return sb.ToString();
        }
        static void ShowObject(GameObject go, StringBuilder sb)
        {
            sb.Append(Engine.PathOf(go));
            foreach (Component c in go.GetComponents<Component>())
                foreach (string member in new[] { "text", "value", "spriteName" })
                {
                    object v = ReadMember(c, member);
                    if (v != null) sb.Append("  ").Append(c.GetType().Name).Append('.').Append(member).Append("=\"").Append(v.ToString().Replace("\n", "\\n")).Append('"');
                }
            sb.Append('\n');
        }
        static object ReadMember(object target, string name)
        {
            try
            {
                PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.CanRead && p.GetIndexParameters().Length == 0) return p.GetValue(target, null);
                FieldInfo f = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
                return f == null ? null : f.GetValue(target);
            }
            catch (Exception) { return null; }
        }
    }
}
