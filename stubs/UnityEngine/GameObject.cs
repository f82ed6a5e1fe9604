// Part of the Unity engine stand-in: GameObject (active state, components, tags, messages, finding).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool wasActive;      // activeInHierarchy as last handled by Engine.Refresh
        internal bool isAsset;        // a prefab template: no lifecycle, not in the scene
        internal bool persistent;     // DontDestroyOnLoad
        Transform transformValue;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Engine.creatingAssets;
            transformValue = new Transform();
            transformValue.gameObject = this;
            this.components.Add(transformValue);
            if (!isAsset) Engine.Register(this);
            foreach (Type t in components) AddComponent(t);
            Engine.Refresh(this);
        }

        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is stored as the tag here, while Unity throws when a tag that is not defined
        /// in its tag manager is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer here, while Unity accepts only layers 0 to 31 and logs an
        /// error for any other value.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                if (isAsset || destroyed) return false;
                for (Transform t = transformValue; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfValue) return false;
                return true;
            }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Engine.Refresh(this);
        }
        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in transformValue.AllInHierarchy()) t.gameObject.activeSelfValue = state;
            Engine.Refresh(this);
        }
        public bool CompareTag(string tag) { return this.tag == tag; }

        // Components
        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
            return null;
        }
        public Component[] GetComponents(Type type) { return Engine.Collect<Component>(new[] { this }, type); }
        public T[] GetComponents<T>() { return Engine.Collect<T>(new[] { this }, typeof(T)); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(type, includeInactive);
            return all.Length > 0 ? all[0] : null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Engine.Collect<Component>(Engine.Hierarchy(this, includeInactive), type); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.Collect<T>(Engine.Hierarchy(this, includeInactive), typeof(T)); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transformValue; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component[] GetComponentsInParent(Type type) { return GetComponentsInParent(type, false); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = transformValue; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) chain.Add(t.gameObject);
            return Engine.Collect<Component>(chain, type);
        }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            foreach (Component c in GetComponentsInParent(typeof(T), includeInactive)) list.Add((T)(object)c);
            return list.ToArray();
        }

        // Unity 4 shortcuts
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        // Messages
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Engine.SendMessage(new[] { this }, methodName, value, options);
        }
        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = transformValue; t != null; t = t.parent) chain.Add(t.gameObject);
            Engine.SendMessage(chain, methodName, value, options);
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            Engine.SendMessage(Engine.Hierarchy(this, false), methodName, parameter, options);
        }

        // Finding
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string path = name.TrimStart('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (path.IndexOf('/') < 0) { if (go.name == path && (!rooted || go.transform.parent == null)) return go; continue; }
                string full = Engine.PathOf(go);
                if (full == path || (!rooted && full.EndsWith("/" + path))) return go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { GameObject[] all = FindGameObjectsWithTag(tag); return all.Length > 0 ? all[0] : null; }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        /// <summary>
        /// A tag that is not defined simply matches nothing in this stub, so the result is an empty
        /// array, and FindWithTag and FindGameObjectWithTag give null; Unity throws for a tag not
        /// defined in its tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.AllGameObjects()) if (go.activeInHierarchy && go.tag == tag) list.Add(go);
            return list.ToArray();
        }
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Every primitive type gets the same MeshRenderer and BoxCollider and no MeshFilter or
            // mesh here, while Unity adds a MeshFilter with the shape's mesh and a collider that
            // fits the shape, such as a SphereCollider for a sphere, a CapsuleCollider for a
            // capsule or cylinder, and a MeshCollider for a plane or quad.
            GameObject go = new GameObject(type.ToString(), typeof(MeshRenderer), typeof(BoxCollider));
            return go;
        }
    }
}
