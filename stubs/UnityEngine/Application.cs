// Part of the Unity engine stand-in: Application (log callbacks, level loading, quit, paths, platform).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { Korean = 23, English = 10, Unknown = 42 }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static LogCallback registeredCallback, registeredThreadedCallback;
        public static void RegisterLogCallback(LogCallback handler) { registeredCallback = handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { registeredThreadedCallback = handler; }
        internal static void ResetCallbacks() { logMessageReceived = null; registeredCallback = registeredThreadedCallback = null; }
        [ThreadStatic] static bool inLogCallback;
        // As Unity's: logMessageReceived and RegisterLogCallback get only what the main thread (the one that runs the frames)
        // logs; RegisterLogCallbackThreaded gets every thread's.
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (inLogCallback) return;   // a handler that logs does not call itself again
            inLogCallback = true;
            try
            {
                if (Engine.mainThread == null || Engine.mainThread == System.Threading.Thread.CurrentThread)
                {
                    if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type);
                    if (registeredCallback != null) registeredCallback(condition, stackTrace, type);
                }
                if (registeredThreadedCallback != null) registeredThreadedCallback(condition, stackTrace, type);
            }
            finally { inLogCallback = false; }
        }

        // Level loading: the scenes come from the scene file (see SceneFile.cs); a load asked during a frame is done at its end.
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static int levelCount { get { return SceneFile.current == null ? 0 : SceneFile.current.scenes.Count; } }
        public static bool isLoadingLevel { get { return Engine.pendingLoad != null; } }
        public static void LoadLevel(int index) { Request(() => SceneFile.current.LoadScene(index.ToString()), null); }
        public static void LoadLevel(string name) { Request(() => SceneFile.current.LoadScene(name), null); }
        public static AsyncOperation LoadLevelAsync(int index) { return Request(() => SceneFile.current.LoadScene(index.ToString()), new AsyncOperation()); }
        public static AsyncOperation LoadLevelAsync(string name) { return Request(() => SceneFile.current.LoadScene(name), new AsyncOperation()); }
        static AsyncOperation Request(Action load, AsyncOperation op)
        {
            Action act = () => { load(); if (op != null) op.done = true; };
            if (Engine.inFrame) Engine.pendingLoad += act; else act();
            return op;
        }

        public static bool quitRequested { get; internal set; }
        public static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            Engine.Quit();
        }
        /// <summary>
        /// Unity opens the url in the system browser; this stub only writes it to
        /// Debug.consoleWriter, and does nothing when that is null.
        /// </summary>
        public static void OpenURL(string url)
        {
            if (Debug.consoleWriter != null) Debug.consoleWriter.WriteLine("[OpenURL] " + url);
        }
        public static void CancelQuit() { quitRequested = false; }

        /// <summary>
        /// Fixed values, unlike Unity, which reports the platform and editor state actually
        /// running; code branching on these always takes the Linux player path.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; set; } = "1.0";
        public static string bundleIdentifier { get; set; } = "";
        public static string unityVersion { get { return "4.6.0f1"; } }
        /// <summary>
        /// Always Korean and always reachable over a local network, whatever the machine's language
        /// or connection, where Unity reads both from the device.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.Korean; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        // Folders: beside the PlayerPrefs folder (UNITY_PLAYERPREFS_DIR), or in the current directory.
        internal static string BaseDir
        {
            get
            {
                string prefs = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_DIR");
                string dir = string.IsNullOrEmpty(prefs) ? Directory.GetCurrentDirectory() : Path.GetDirectoryName(Path.GetFullPath(prefs).TrimEnd('/', '\\'));
                return dir.Replace('\\', '/');
            }
        }
        /// <summary>
        /// Each path below is a folder under BaseDir, created if missing on every read, rather than
        /// Unity's platform-specific locations.
        /// </summary>
        static string Folder(string name) { string p = BaseDir + "/" + name; Directory.CreateDirectory(p); return p; }
        public static string dataPath { get { return Folder("Assets"); } }
        public static string persistentDataPath { get { return Folder("PersistentData"); } }
        public static string temporaryCachePath { get { return Folder("TemporaryCache"); } }
        public static string streamingAssetsPath { get { return Folder("Assets/StreamingAssets"); } }

        // A source path as Unity prints it in stack traces: relative to the project folder (the parent of dataPath).
        internal static string ProjectRelative(string file)
        {
            try
            {
                Uri baseUri = new Uri(BaseDir.TrimEnd('/') + "/");
                return Uri.UnescapeDataString(baseUri.MakeRelativeUri(new Uri(Path.GetFullPath(file))).ToString());
            }
            catch (Exception) { return file; }
        }
    }
}
