// Part of the Unity engine stand-in: Resources (prefabs listed in the scene file, TextAssets from a Resources folder beside it, blank placeholders for other assets).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public partial class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static partial class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance) { return SceneFile.LoadResource(path, systemTypeInstance ?? typeof(Object)); }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        /// <summary>
        /// Loads at once and returns a request already done. In Unity the load runs in the
        /// background and the request may stay unfinished for some frames.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type), done = true }; }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> list = new List<Object>();
            string dir = SceneFile.ResourcesDir == null ? null : Path.Combine(SceneFile.ResourcesDir, path);
            if (dir != null && Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir))
                {
                    Object o = Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(f), systemTypeInstance);
                    if (o != null) list.Add(o);
                }
            return list.ToArray();
        }
        public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
        /// <summary>
        /// Does nothing in this stub, while Unity's UnloadAsset frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
