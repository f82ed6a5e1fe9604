// Part of the Unity engine stand-in: AndroidJavaClass / AndroidJavaObject / AndroidJNI. There is no Android here:
// calls do nothing; a Java object asked for comes back as a blank one (so chained calls go on), a string as "", anything else as default(T).
using System;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        internal string className;
        static T Nothing<T>()
        {
            if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass("");
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("");
            if (typeof(T) == typeof(string)) return (T)(object)"";
            return default(T);
        }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Nothing<T>(); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return Nothing<T>(); }
        public T Get<T>(string fieldName) { return Nothing<T>(); }
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) { return Nothing<T>(); }
        public void SetStatic<T>(string fieldName, T val) { }
        /// <summary>
        /// Unity gives the Java object's JNI reference here; this stub always gives IntPtr.Zero, as
        /// does every AndroidJNI lookup below, so nothing built on these pointers reaches Java.
        /// </summary>
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        public void Dispose() { }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public partial class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;
        public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }
    }

    public static partial class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
        public static int DetachCurrentThread() { return 0; }
        public static IntPtr FindClass(string name) { return IntPtr.Zero; }
        public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static IntPtr NewStringUTF(string bytes) { return IntPtr.Zero; }
        public static string GetStringUTFChars(IntPtr str) { return ""; }
        public static void DeleteLocalRef(IntPtr obj) { }
        public static bool ExceptionOccurred() { return false; }
    }
}
