// Stand-in for Unity's rendering, animation, audio and physics types: they keep values; only a Rigidbody moves (by its velocity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, PVRTC_RGB2 = 30, PVRTC_RGBA2, PVRTC_RGB4, PVRTC_RGBA4, ETC_RGB4 = 34 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationBlendMode { Blend, Additive }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
        public int renderQueue = 2000;
        public bool isSupported { get { return true; } }
    }

    public class Texture : Object
    {
        public int width { get; set; } = 4;
        public int height { get; set; } = 4;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
        public int anisoLevel;
    }

    public class Texture2D : Texture
    {
        Color[] px;
        Color[] pixels { get { return px ?? (px = new Color[width * height]); } set { px = value; } }
        public TextureFormat format = TextureFormat.RGBA32;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = Math.Max(1, width); this.height = Math.Max(1, height); this.format = format;
        }
        internal Texture2D() : this(4, 4) { }
        public Color GetPixel(int x, int y) { return pixels[Idx(x, y)]; }
        public void SetPixel(int x, int y, Color c) { pixels[Idx(x, y)] = c; }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] c) { if (c != null && c.Length == pixels.Length) pixels = (Color[])c.Clone(); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int w, int h) { width = Math.Max(1, w); height = Math.Max(1, h); px = null; return true; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public bool LoadImage(byte[] data) { return data != null; }
        public byte[] EncodeToPNG() { return new byte[0]; }
        int Idx(int x, int y) { x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1); return y * width + x; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public int renderQueue = 2000;
        public Material() { shader = new Shader { name = "Diffuse" }; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; renderQueue = source.renderQueue; name = source.name;
            foreach (var p in source.props) props[p.Key] = p.Value;
        }
        public Material(string contents) : this() { }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Vector2 mainTextureOffset { get { return Get("_MainTex_ST_off", Vector2.zero); } set { props["_MainTex_ST_off"] = value; } }
        public Vector2 mainTextureScale { get { return Get("_MainTex_ST_scale", Vector2.one); } set { props["_MainTex_ST_scale"] = value; } }
        T Get<T>(string key, T def) { return props.TryGetValue(key, out var v) && v is T t ? t : def; }
        public Texture GetTexture(string n) { return Get<Texture>(n, null); }
        public void SetTexture(string n, Texture t) { props[n] = t; }
        public Color GetColor(string n) { return Get(n, Color.white); }
        public void SetColor(string n, Color c) { props[n] = c; }
        public float GetFloat(string n) { return Get(n, 0f); }
        public void SetFloat(string n, float f) { props[n] = f; }
        public int GetInt(string n) { return Get(n, 0); }
        public void SetInt(string n, int i) { props[n] = i; }
        public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
        public void SetVector(string n, Vector4 v) { props[n] = v; }
        public void SetTextureOffset(string n, Vector2 o) { props[n + "_off"] = o; }
        public Vector2 GetTextureOffset(string n) { return Get(n + "_off", Vector2.zero); }
        public void SetTextureScale(string n, Vector2 s) { props[n + "_scale"] = s; }
        public bool HasProperty(string n) { return true; }
        public void CopyPropertiesFromMaterial(Material m) { foreach (var p in m.props) props[p.Key] = p.Value; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public Color32[] colors32 = new Color32[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
        public int vertexCount { get { return vertices.Length; } }
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        public void MarkDynamic() { }
    }

    public class MeshFilter : Component
    {
        Mesh m;
        public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
        public Mesh sharedMesh { get { return mesh; } set { m = value; } }
    }

    public class Renderer : Component
    {
        Material[] mats;
        public bool enabled = true;
        public bool castShadows, receiveShadows;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Bounds bounds;
        public bool isVisible { get { return enabled; } }
        public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material()); } set { sharedMaterial = value; } }
        public Material sharedMaterial
        {
            get { return mats != null && mats.Length > 0 ? mats[0] : null; }
            set { if (mats == null || mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        public Material[] materials { get { if (mats == null) material.ToString(); return mats; } set { mats = value; } }
        public Material[] sharedMaterials { get { return materials; } set { mats = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class LineRenderer : Renderer
    {
        public void SetPosition(int i, Vector3 p) { }
        public void SetVertexCount(int n) { }
        public void SetWidth(float a, float b) { }
        public void SetColors(Color a, Color b) { }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth, aspect = 1.5f;
        public bool orthographic;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;
        /// <summary>The first enabled camera tagged "MainCamera" (else the first enabled camera: the scene would have had one).</summary>
        public static Camera main
        {
            get
            {
                if (mainFrame == Time.frameCount && mainCam != null && mainCam.isActiveAndEnabled) return mainCam;
                mainFrame = Time.frameCount;
                var cams = Engine.Roots().SelectMany(r => r.SelfAndDescendants()).Where(g => g.activeInHierarchy)
                    .Select(g => (Camera)g.Existing(typeof(Camera))).Where(c => c != null && c.enabled).ToList();
                return mainCam = cams.FirstOrDefault(c => c.tag == "MainCamera") ?? cams.FirstOrDefault();
            }
        }
        static Camera mainCam;
        static int mainFrame = -1;
        public static Camera current { get { return main; } }
        public static Camera[] allCameras
        {
            get { return Engine.Roots().SelectMany(r => r.SelfAndDescendants()).Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).ToArray(); }
        }
        public float pixelWidth { get { return Screen.width * rect.width; } }
        public float pixelHeight { get { return Screen.height * rect.height; } }
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }
        // Plain maps: the screen centre shows the camera's position, one world unit per pixel; z is the distance along z.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(p.x - c.x + Screen.width / 2f, p.y - c.y + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(p.x - Screen.width / 2f + c.x, p.y - Screen.height / 2f + c.y, p.z + c.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
        public void Render() { }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) { return origin + direction * d; }
    }

    public class Light : Behaviour { public Color color = Color.white; public float intensity = 1f, range = 10f; }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public float frameRate = 30f;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        internal float started = -1f;
        public string name;
        public AnimationClip clip;
        public float speed = 1f, weight = 1f;
        public bool enabled;
        public int layer;
        public WrapMode wrapMode;
        public AnimationBlendMode blendMode;
        public float length { get { return clip != null ? clip.length : 1f; } }
        public float time
        {
            get { return started < 0 ? 0f : (Time.time - started) * speed; }
            set { started = Time.time - (speed != 0 ? value / speed : 0f); }
        }
        public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
    }

    /// <summary>Keeps clips by name; a played clip counts as playing for its length (unless it loops).</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public bool animatePhysics;
        public AnimationState this[string name] { get { return State(name); } }
        AnimationState State(string n)
        {
            if (string.IsNullOrEmpty(n)) n = clip != null ? clip.name : "default";
            var s = states.FirstOrDefault(x => x.name == n);
            if (s == null) { s = new AnimationState { name = n, clip = new AnimationClip { name = n } }; states.Add(s); }
            return s;
        }
        static bool Running(AnimationState s)
        {
            if (!s.enabled) return false;
            var mode = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip != null ? s.clip.wrapMode : WrapMode.Default;
            return mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || Math.Abs(s.time) < s.length;
        }
        public bool Play() { return Play(null); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode) { return Play(null, mode); }
        public bool Play(string animation, PlayMode mode)
        {
            var s = State(animation);
            foreach (var o in states) if (o != s) o.enabled = false;
            s.enabled = true; s.time = 0f;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        public AnimationState PlayQueued(string animation) { var s = State(animation); if (!isPlaying) Play(animation); return s; }
        public AnimationState PlayQueued(string animation, QueueMode q) { return PlayQueued(animation); }
        public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
        public AnimationState CrossFadeQueued(string animation, float fade) { return PlayQueued(animation); }
        public void Blend(string animation) { Play(animation); }
        public void Blend(string animation, float targetWeight) { Play(animation); }
        public void Blend(string animation, float targetWeight, float fadeLength) { Play(animation); }
        public void Stop() { foreach (var s in states) s.enabled = false; }
        public void Stop(string name) { var s = states.FirstOrDefault(x => x.name == name); if (s != null) s.enabled = false; }
        public void Rewind() { foreach (var s in states) s.time = 0; }
        public void Rewind(string name) { State(name).time = 0; }
        public void Sample() { }
        public bool isPlaying { get { return states.Any(Running); } }
        public bool IsPlaying(string name) { var s = states.FirstOrDefault(x => x.name == name); return s != null && Running(s); }
        public void AddClip(AnimationClip c, string newName) { var s = State(newName); s.clip = c; }
        public void RemoveClip(string name) { states.RemoveAll(s => s.name == name); }
        public AnimationClip GetClip(string name) { return states.FirstOrDefault(x => x.name == name)?.clip; }
        public int GetClipCount() { return states.Count; }
        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
        public int samples, channels = 1, frequency = 44100;
    }

    public class AudioSource : Behaviour
    {
        float playedAt = -1f;
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time, minDistance = 1f, maxDistance = 500f, panLevel, pan;
        public bool loop, mute, playOnAwake = true, ignoreListenerVolume, ignoreListenerPause;
        public int priority = 128;
        public bool isPlaying { get { return playedAt >= 0 && (loop || clip == null || Time.time - playedAt < clip.length); } }
        public void Play() { playedAt = Time.time; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { playedAt = -1f; }
        public void Pause() { playedAt = -1f; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v) { }
    }
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class ParticleSystem : Component
    {
        float playedAt = -1f;
        public Color startColor = Color.white;
        public float startSpeed = 5f, startSize = 1f, startLifetime = 5f, startDelay, duration = 5f, playbackSpeed = 1f, emissionRate = 10f, startRotation, time, gravityModifier;
        public bool loop = true, playOnAwake = true, enableEmission = true;
        public int particleCount, maxParticles = 1000;
        public bool isPlaying { get { return playedAt >= 0 && (loop || Time.time - playedAt < duration); } }
        public bool isStopped { get { return !isPlaying; } }
        public bool isPaused { get { return false; } }
        public void Play() { playedAt = Time.time; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { playedAt = -1f; }
        public void Stop(bool withChildren) { Stop(); }
        public void Pause() { }
        public void Pause(bool withChildren) { }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public void Emit(int count) { }
        public bool IsAlive() { return isPlaying; }
        public bool IsAlive(bool withChildren) { return isPlaying; }
    }

    public enum PhysicMaterialCombine { Average, Multiply, Minimum, Maximum }
    public class PhysicMaterial : Object
    {
        public float bounciness, dynamicFriction = 0.6f, staticFriction = 0.6f;
        public PhysicMaterialCombine frictionCombine, bounceCombine;
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material { get; set; }
        public PhysicMaterial sharedMaterial { get { return material; } set { material = value; } }
        public Rigidbody attachedRigidbody { get { return (Rigidbody)gameObject.Existing(typeof(Rigidbody)); } }
        /// <summary>A unit box around the object's position unless set.</summary>
        public Bounds bounds
        {
            get { return boundsSet ? boundsV : new Bounds(transform.position, Vector3.Scale(transform.lossyScale, Vector3.one)); }
            set { boundsV = value; boundsSet = true; }
        }
        Bounds boundsV; bool boundsSet;
        public Vector3 ClosestPointOnBounds(Vector3 p) { var b = bounds; return Vector3.Max(b.min, Vector3.Min(b.max, p)); }
    }
    public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
    public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
    public class CapsuleCollider : Collider { public Vector3 center; public float radius = 0.5f, height = 2f; public int direction = 1; }
    public class MeshCollider : Collider { public Mesh sharedMesh; public bool convex; }

    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody { get { return collider?.attachedRigidbody; } }
        public Transform transform { get { return collider?.transform; } }
        public GameObject gameObject { get { return collider?.gameObject; } }
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts = new ContactPoint[0];
    }
    public struct ContactPoint { public Vector3 point, normal; public Collider thisCollider, otherCollider; }

    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    /// <summary>Moves its transform by its velocity each frame; forces change the velocity; no gravity or collisions.</summary>
    public class Rigidbody : Component
    {
        Vector3 force;
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag, angularDrag = 0.05f, sleepVelocity = 0.005f;
        public bool useGravity = true, isKinematic, detectCollisions = true, freezeRotation;
        public RigidbodyInterpolation interpolation;
        public RigidbodyConstraints constraints;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddForce(Vector3 f, ForceMode mode)
        {
            float m = mass > 0 ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: force += f / m; break;
                case ForceMode.Acceleration: force += f; break;
                case ForceMode.Impulse: velocity += f / m; break;
                default: velocity += f; break;
            }
        }
        public void AddTorque(Vector3 t) { angularVelocity += t / (mass > 0 ? mass : 1f) * Time.fixedDeltaTime; }
        public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
        public void AddTorque(Vector3 t, ForceMode mode) { AddTorque(t); }
        public void AddRelativeForce(Vector3 f) { AddForce(transform.rotation * f); }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion q) { transform.rotation = q; }
        public bool IsSleeping() { return velocity.sqrMagnitude < sleepVelocity * sleepVelocity && force.sqrMagnitude == 0; }
        public void Sleep() { velocity = angularVelocity = force = Vector3.zero; }
        public void WakeUp() { }

        internal void Step(float dt)
        {
            if (isKinematic) { force = Vector3.zero; return; }
            velocity += force * dt;
            force = Vector3.zero;
            if (drag > 0) velocity *= Math.Max(0f, 1f - drag * dt);
            if (angularDrag > 0) angularVelocity *= Math.Max(0f, 1f - angularDrag * dt);
            if (velocity.sqrMagnitude > 0) transform.position += velocity * dt;
        }
    }
}
