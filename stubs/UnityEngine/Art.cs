// Stand-in for Unity's rendering, animation, audio and physics types: they keep values; only a Rigidbody moves (by its velocity).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here; Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public int width { get; set; } = 4;
        public int height { get; set; } = 4;
    }

    public class Texture2D : Texture
    {
        Color[] px;
        Color[] pixels { get { return px ?? (px = new Color[width * height]); } set { px = value; } }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = Math.Max(1, width); this.height = Math.Max(1, height);
        }
        public Color GetPixel(int x, int y) { return pixels[Idx(x, y)]; }
        public void SetPixel(int x, int y, Color c) { pixels[Idx(x, y)] = c; }
        /// <summary>
        /// Both do nothing here: the pixels stay as set, where Unity would upload them or copy the
        /// screen into them.
        /// </summary>
        public void Apply() { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        int Idx(int x, int y) { x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1); return y * width + x; }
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
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        T Get<T>(string key, T def) { return props.TryGetValue(key, out var v) && v is T t ? t : def; }
        public Texture GetTexture(string n) { return Get<Texture>(n, null); }
        public void SetTexture(string n, Texture t) { props[n] = t; }
        public void SetColor(string n, Color c) { props[n] = c; }
        public float GetFloat(string n) { return Get(n, 0f); }
        public void SetFloat(string n, float f) { props[n] = f; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
    }

    public class MeshFilter : Component
    {
        Mesh m;
        public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
    }

    public class Renderer : Component
    {
        Material[] mats;
        /// <summary>
        /// Gives the shared material itself, making one if there is none; Unity's renderer.material
        /// hands back a copy owned by that renderer.
        /// </summary>
        public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material()); } set { sharedMaterial = value; } }
        public Material sharedMaterial
        {
            get { return mats != null && mats.Length > 0 ? mats[0] : null; }
            set { if (mats == null || mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);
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
        // Plain maps: the screen centre shows the camera's position, one world unit per pixel; z is the distance along z.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(p.x - c.x + Screen.width / 2f, p.y - c.y + Screen.height / 2f, p.z - c.z);
        }
    }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    /// <summary>Keeps a state per clip name; nothing plays.</summary>
    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public AnimationState this[string name] { get { return State(name); } }
        AnimationState State(string n)
        {
            if (string.IsNullOrEmpty(n)) n = clip != null ? clip.name : "default";
            var s = states.FirstOrDefault(x => x.name == n);
            if (s == null) { s = new AnimationState { name = n }; states.Add(s); }
            return s;
        }
        public bool Play() { return Play(null); }
        public bool Play(string animation) { State(animation); return true; }
        public void Stop() { }
        public void AddClip(AnimationClip c, string newName) { State(newName); }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute;
        /// <summary>
        /// Neither makes a sound here; Unity's Play starts the clip and Stop ends it.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startSpeed = 5f;
    }

    public class PhysicMaterial : Object
    {
        public float bounciness;
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public PhysicMaterial material { get; set; }
        /// <summary>A unit box scaled like the object unless set.</summary>
        public Bounds bounds
        {
            get { return boundsSet ? boundsV : new Bounds(transform.position, Vector3.Scale(transform.lossyScale, Vector3.one)); }
            set { boundsV = value; boundsSet = true; }
        }
        Bounds boundsV; bool boundsSet;
    }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }

    public class Collision
    {
        public Collider collider;
    }

    /// <summary>Moves its transform by its velocity each frame; forces change the velocity; no gravity, spin or collisions.</summary>
    public class Rigidbody : Component
    {
        Vector3 force;
        public Vector3 velocity;
        public void AddForce(Vector3 f) { force += f; }
        public void AddTorque(float x, float y, float z) { }
        /// <summary>Below Unity's default sleep velocity (0.005) with no force pending.</summary>
        public bool IsSleeping() { return velocity.sqrMagnitude < 0.005f * 0.005f && force.sqrMagnitude == 0; }

        internal void Step(float dt)
        {
            // Takes the mass as 1: Unity's default force mode divides the force by the body's
            // mass.
            velocity += force * dt;
            force = Vector3.zero;
            if (velocity.sqrMagnitude > 0) transform.position += velocity * dt;
        }
    }
}
