// Part of the Unity engine stand-in: built-in components (Camera, colliders, renderers, audio, animation, particles, rigidbody); nothing is drawn, heard or simulated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public partial class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera first = null;
                // Unity returns null when no camera is tagged MainCamera; this stub then falls
                // back to the first camera found.
                foreach (Camera c in allCameras) { if (c.CompareTag("MainCamera")) return c; if (first == null) first = c; }
                return first;
            }
        }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 1f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        /// <summary>
        /// The aspect and pixelRect setters are ignored, unlike Unity's: aspect always follows the
        /// screen, and pixelRect always covers the whole screen whatever rect is.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } set { } }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = Color.black;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } set { } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public RenderTexture targetTexture { get; set; }
        public Matrix4x4 projectionMatrix { get; set; } = Matrix4x4.identity;
        public Matrix4x4 worldToCameraMatrix { get; set; } = Matrix4x4.identity;
        public void ResetProjectionMatrix() { projectionMatrix = Matrix4x4.identity; }
        public void ResetWorldToCameraMatrix() { worldToCameraMatrix = Matrix4x4.identity; }
        public void Render() { }

        // A plain orthographic mapping: the screen's height spans 2 * orthographicSize world units around the camera.
        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }
        /// <summary>
        /// Unlike Unity, rotation, the orthographic flag and fieldOfView play no part, and p.z is
        /// kept as the world z. With an 800x600 screen, orthographicSize 5 and the camera at (10,
        /// 0), screen (500, 300) gives world (11.67, 0).
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, transform.position.z + nearClipPlane)), transform.forward); }   // from the near plane
        public Ray ViewportPointToRay(Vector3 p) { return new Ray(ViewportToWorldPoint(p), transform.forward); }
    }

    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public partial class AudioSource : Behaviour
    {
        bool playing;
        float startedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float time { get { return playing ? Time.time - startedAt : 0f; } set { startedAt = Time.time - value; } }
        public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); } }
        public void Play() { playing = true; startedAt = Time.time; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { playing = true; startedAt = Time.time + delay; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        /// <summary>
        /// No position is kept: while paused, time reads 0, and UnPause resumes with the old start
        /// time, so the paused span counts as played, where Unity resumes where it stopped.
        /// </summary>
        public void UnPause() { playing = true; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public partial class Renderer : Component
    {
        Material[] materialsValue;
        public bool enabled { get; set; } = true;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public Material material
        {
            // Unity's material gives this renderer its own copy of sharedMaterial; here both are
            // one object. With none set, a new Diffuse material is made on first read.
            get { if (materialsValue == null || materialsValue.Length == 0) materialsValue = new[] { new Material(Shader.Find("Diffuse")) }; return materialsValue[0]; }
            set { materialsValue = new[] { value }; }
        }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { if (materialsValue == null) material.ToString(); return materialsValue; } set { materialsValue = value; } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
    }
    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public partial class SpriteRenderer : Renderer { public Sprite sprite { get; set; } public Color color { get; set; } = Color.white; }
    public partial class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) { }
        public void SetVertexCount(int count) { }
        public void SetWidth(float start, float end) { }
        public void SetColors(Color start, Color end) { }
    }
    public partial class ParticleRenderer : Renderer { }
    public partial class TrailRenderer : Renderer { public float time { get; set; } }
    public partial class MeshFilter : Component { public Mesh mesh { get; set; } public Mesh sharedMesh { get { return mesh; } set { mesh = value; } } }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Physics.RaycastBounds(this, ray, out hitInfo, distance); }
    }
    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public partial class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }
    public partial class CapsuleCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } = 0.5f; public float height { get; set; } = 2f; }
    public partial class MeshCollider : Collider { public Mesh sharedMesh { get; set; } }

    public partial class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool detectCollisions { get; set; } = true;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// Impulse adds force / mass, VelocityChange adds force, and Force and Acceleration both
        /// add force * deltaTime / mass, where Unity's Acceleration ignores mass. With mass 2, an
        /// Impulse of (4,0,0) adds (2,0,0).
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.VelocityChange || mode == ForceMode.Impulse ? force / (mode == ForceMode.Impulse ? mass : 1f) : force * Time.deltaTime / mass; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddTorque(Vector3 torque) { }
        public void MovePosition(Vector3 p) { position = p; }
        public void MoveRotation(Quaternion r) { rotation = r; }
        public void Sleep() { }
        public void WakeUp() { }
    }

    public partial class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public partial struct Ray
    {
        Vector3 originValue, directionValue;
        public Ray(Vector3 origin, Vector3 direction) { originValue = origin; directionValue = direction.normalized; }
        public Vector3 origin { get { return originValue; } set { originValue = value; } }
        public Vector3 direction { get { return directionValue; } set { directionValue = value.normalized; } }
        public Vector3 GetPoint(float distance) { return originValue + directionValue * distance; }
    }

    public partial struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public partial struct Plane
    {
        Vector3 normalValue; float distanceValue;
        public Plane(Vector3 inNormal, Vector3 inPoint) { normalValue = inNormal.normalized; distanceValue = -Vector3.Dot(normalValue, inPoint); }
        public Vector3 normal { get { return normalValue; } }
        public float distance { get { return distanceValue; } }
        public bool Raycast(Ray ray, out float enter)
        {
            float d = Vector3.Dot(ray.direction, normalValue);
            enter = 0;
            if (Mathf.Abs(d) < 1e-6f) return false;
            enter = -(Vector3.Dot(ray.origin, normalValue) + distanceValue) / d;
            return enter > 0;
        }
    }

    // Legacy animation: a clip "plays" for its length in simulated time.
    public partial class AnimationState
    {
        internal Animation owner;
        internal float startedAt = -1f;
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public float length { get { return clip == null ? 0f : clip.length; } }
        public float time { get { return startedAt < 0 ? 0 : Time.time - startedAt; } set { startedAt = Time.time - value; } }
        public float normalizedTime { get { return length > 0 ? time / length : 1f; } set { time = value * length; } }
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }
    }

    public partial class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationState playing;
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationState this[string name] { get { return states.Find(s => s.name == name) ?? (clip != null && clip.name == name ? AddClipState(clip, name) : null); } }
        public int GetClipCount() { return states.Count; }
        AnimationState AddClipState(AnimationClip c, string n)
        {
            AnimationState s = new AnimationState { owner = this, clip = c, name = n, wrapMode = c.wrapMode };
            states.Add(s);
            return s;
        }
        public void AddClip(AnimationClip c, string newName) { AddClipState(c, newName); }
        public void RemoveClip(string name) { states.RemoveAll(s => s.name == name); }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }
        public bool isPlaying
        {
            get
            {
                if (playing == null) return false;
                WrapMode w = playing.wrapMode != WrapMode.Default ? playing.wrapMode : wrapMode;
                // speed is ignored, unlike Unity: a non-looping clip of length 1 counts as playing
                // for 1 second even at speed 2, where Unity would finish it in 0.5.
                return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || playing.time < playing.length;
            }
        }
        public bool IsPlaying(string name) { return isPlaying && playing.name == name; }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { AnimationState s = this[animation]; if (s == null) return false; playing = s; s.enabled = true; s.startedAt = Time.time; return true; }
        public bool Play(string animation, PlayMode mode) { return Play(animation); }
        /// <summary>
        /// No blending: every CrossFade and PlayQueued overload starts the clip at once, where
        /// Unity fades over fadeLength or waits for the running clip.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
        public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation); }
        public void Stop() { playing = null; }
        public void Stop(string name) { if (playing != null && playing.name == name) playing = null; }
        public void Sample() { }
        public void Rewind() { if (playing != null) playing.startedAt = Time.time; }
        public IEnumerator GetEnumerator() { if (clip != null) this[clip.name].ToString(); return states.GetEnumerator(); }
    }

    public partial struct AnimatorStateInfo
    {
        internal int hash; internal float normalized;
        public float normalizedTime { get { return normalized; } }
        public float length { get { return 1f; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == hash; }
        public int nameHash { get { return hash; } }
    }

    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        int stateHash; float stateStart;
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        /// <summary>
        /// Unity's hashes are fixed values; these come from string.GetHashCode, so compare them
        /// only with values from this method in the same run.
        /// </summary>
        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { stateHash = StringToHash(stateName); stateStart = Time.time; }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        /// <summary>
        /// normalized is seconds since Play, not a fraction of the state's length, and length is
        /// always 1: 2.5 seconds after Play, normalizedTime reads 2.5.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { hash = stateHash, normalized = Time.time - stateStart }; }
        /// <summary>
        /// Triggers are plain bools that stay true until ResetTrigger, where Unity clears a trigger
        /// once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0f; }
    }
    public partial class RuntimeAnimatorController : Object { }

    public partial class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public float minEmission { get; set; }
        public float maxEmission { get; set; }
        public int particleCount { get { return 0; } }
        public void Emit() { }
        public void ClearParticles() { }
    }

    public partial class ParticleSystem : Component
    {
        bool playing; float startedAt;
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public bool playOnAwake { get; set; } = true;
        public float emissionRate { get; set; } = 10f;
        public bool enableEmission { get; set; } = true;
        public Color startColor { get; set; } = Color.white;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public float startLifetime { get; set; } = 5f;
        public float startDelay { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public float time { get { return playing ? Time.time - startedAt : 0f; } set { } }
        public int particleCount { get { return 0; } }
        public bool isPlaying { get { return playing && (loop || Time.time - startedAt < duration); } }
        public bool isStopped { get { return !isPlaying; } }
        public bool isPaused { get; private set; }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { playing = true; isPaused = false; startedAt = Time.time; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { playing = false; }
        public void Pause() { Pause(true); }
        /// <summary>
        /// Pause only sets isPaused: isPlaying stays true and time keeps running, where Unity
        /// reports a paused system as not playing.
        /// </summary>
        public void Pause(bool withChildren) { isPaused = true; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public void Simulate(float t, bool withChildren) { }
        public void Emit(int count) { }
        public bool IsAlive() { return isPlaying; }
        public bool IsAlive(bool withChildren) { return isPlaying; }
    }
}
