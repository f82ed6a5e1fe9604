// Part of the Unity engine stand-in: Debug (console output and Application.logMessageReceived with Unity-style stack traces).
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static partial class Debug
    {
        // Where the short console form goes; null silences it (tests may set it).
        public static System.IO.TextWriter consoleWriter = Console.Error;

        /// <summary>
        /// This is fixed at true, whereas Unity gives false in a non-development player build.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static bool developerConsoleVisible { get; set; }

        public static void Log(object message) { Emit(LogType.Log, message, null); }
        /// <summary>
        /// The context argument reaches Emit but is never used, whereas Unity uses it to highlight
        /// that object in the editor when the message is selected.
        /// </summary>
        public static void Log(object message, Object context) { Emit(LogType.Log, message, context); }
        public static void LogWarning(object message) { Emit(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Emit(LogType.Warning, message, context); }
        public static void LogError(object message) { Emit(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Emit(LogType.Error, message, context); }
        public static void LogFormat(string format, params object[] args) { Emit(LogType.Log, string.Format(format, args), null); }
        public static void LogWarningFormat(string format, params object[] args) { Emit(LogType.Warning, string.Format(format, args), null); }
        public static void LogErrorFormat(string format, params object[] args) { Emit(LogType.Error, string.Format(format, args), null); }
        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception exception, Object context)
        {
            string condition = exception.GetType().FullName + ": " + exception.Message;
            string trace = ExceptionTrace(exception);
            Write(LogType.Exception, condition + "\n" + trace.TrimEnd('\n'));
            Application.RaiseLog(condition, trace, LogType.Exception);
        }
        /// <summary>
        /// Every draw call and Break here has an empty body, while Unity draws lines in the Scene
        /// view and pauses the editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }

        static void Emit(LogType type, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            Write(type, text);
            Application.RaiseLog(text, LogTrace(type), type);
        }
        static void Write(LogType type, string text)
        {
            // Output goes to consoleWriter with a bracketed type prefix, not to Unity's Console
            // window and log file.
            if (consoleWriter != null) consoleWriter.WriteLine("[" + type + "] " + text);
        }

        // "UnityEngine.Debug:Log(Object)\nFoo:Bar(Int32) (at path:line)\n", as Unity writes it.
        static string LogTrace(LogType type)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("UnityEngine.Debug:" + (type == LogType.Log ? "Log" : "Log" + type) + "(Object)\n");
            foreach (StackFrame f in new StackTrace(2, true).GetFrames() ?? new StackFrame[0])
            {
                MethodBase m = f.GetMethod();
                if (m == null || Skip(m)) continue;
                sb.Append(TypeName(m.DeclaringType) + ":" + m.Name + "(" + Params(m) + ")" + At(f) + "\n");
            }
            return sb.ToString();
        }
        // Exceptions use "Foo.Bar (Int32) (at path:line)".
        static string ExceptionTrace(Exception e)
        {
            StringBuilder sb = new StringBuilder();
            foreach (StackFrame f in new StackTrace(e, true).GetFrames() ?? new StackFrame[0])
            {
                MethodBase m = f.GetMethod();
                if (m == null || Skip(m)) continue;
                sb.Append(TypeName(m.DeclaringType) + "." + m.Name + " (" + Params(m) + ")" + At(f) + "\n");
            }
            return sb.ToString();
        }
        static bool Skip(MethodBase m)
        {
            Type t = m.DeclaringType;
            if (t == null) return true;
            string ns = t.Namespace ?? "";
            // Unity's traces hold the scripts' frames only, not the engine's own.
            return t.Assembly == typeof(Debug).Assembly || ns.StartsWith("System.Reflection");
        }
        static string TypeName(Type t) { return t == null ? "" : (t.FullName ?? t.Name); }
        static string Params(MethodBase m)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ParameterInfo p in m.GetParameters()) { if (sb.Length > 0) sb.Append(", "); sb.Append(p.ParameterType.Name); }
            return sb.ToString();
        }
        static string At(StackFrame f)
        {
            string file = f.GetFileName();
            if (string.IsNullOrEmpty(file)) return "";
            return " (at " + Application.ProjectRelative(file) + ":" + f.GetFileLineNumber() + ")";
        }
    }
}
