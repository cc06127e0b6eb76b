// Stand-in for Unity's GameObject: active state, components (GetComponent adds a missing one), messages, Find by path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool activeFlag = true;
        internal bool assetFlag;   // root of a prefab asset (Resources.Load): not in the scene
        internal bool keepOnLoad;  // DontDestroyOnLoad
        internal bool complete;    // Engine.Complete: its scene fixes its components, GetComponent adds none
        string tagName = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            Init(name, null, false);
            foreach (var t in components) AddComponent(t);
        }
        GameObject(bool dummy) { }

        /// <summary>Creates an object under a parent (or as a scene root, or as an asset root).</summary>
        internal static GameObject Create(string name, Transform parent, bool asset = false)
        {
            var g = new GameObject(true);
            g.Init(name, parent, asset);
            return g;
        }

        void Init(string n, Transform parent, bool asset)
        {
            name = n;
            assetFlag = asset && parent == null;
            tr = new Transform();
            tr.go = this;
            comps.Add(tr);
            if (parent != null) { tr.parentT = parent; parent.children.Add(tr); }
            else if (!asset) Engine.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return tr; } }
        public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
        public bool CompareTag(string t) { return tagName == t; }

        internal bool IsAsset { get { return tr.root.gameObject.assetFlag; } }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy
        {
            get { return activeFlag && !isDestroyed && (tr.parentT != null ? tr.parentT.go.activeInHierarchy : !assetFlag); }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            if (isDestroyed || activeFlag == value) return;
            activeFlag = value;
            Engine.Sync(this);
        }
        public void SetActiveRecursively(bool value)
        {
            foreach (var g in SelfAndDescendants()) g.activeFlag = value;
            Engine.Sync(this);
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in tr.children.ToList())
                foreach (var g in c.go.SelfAndDescendants()) yield return g;
        }

        // ---- components ----
        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className)
        {
            var t = Engine.FindType(className);
            return t == null ? null : AddComponent(t);
        }

        internal Component Existing(Type type)
        {
            foreach (var c in comps) if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(Type type)
        {
            if (isDestroyed) return null;
            return Existing(type) ?? (!complete && Engine.CanAdd(type) ? AddComponent(type) : null);
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (var c in comps) if (!c.isDestroyed && c.GetType().Name == type) return c;
            var t = Engine.FindType(type);
            return t != null && !complete && Engine.CanAdd(t) ? AddComponent(t) : null;
        }
        public Component[] GetComponents(Type type) { return comps.Where(c => !c.isDestroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T[] GetComponents<T>() { return comps.Where(c => !c.isDestroyed && c is T).Cast<T>().ToArray(); }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (var g in SelfAndDescendants())
            {
                if (!includeInactive && !g.activeInHierarchy && !IsAsset) continue;
                var c = g.Existing(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            foreach (var g in SelfAndDescendants())
                if (includeInactive || g.activeInHierarchy || IsAsset) list.AddRange(g.GetComponents(type));
            return list.ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component GetComponentInParent(Type type)
        {
            for (var t = tr; t != null; t = t.parentT) { var c = t.go.Existing(type); if (c != null) return c; }
            return null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        // ---- messages ----
        public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false); }
        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, true); }
        public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, false); }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
        public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { BroadcastMessage(methodName, value, options, true); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options, false); }
        void BroadcastMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
        {
            foreach (var g in SelfAndDescendants().ToList()) Engine.Send(g, methodName, value, hasValue);
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (var t = tr; t != null; t = t.parentT) Engine.Send(t.go, methodName, value, value != null);
        }

        // ---- Unity 4 shortcuts ----
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        // ---- finding ----
        /// <summary>Finds an object by name or "a/b/c" path; a missing one is created as blank active objects.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var found = Engine.FindInScene(name);
            if (found != null) return found;
            var segs = name.TrimStart('/').Split('/');
            GameObject root = Engine.Best(Engine.roots.Where(r => !r.isDestroyed && r.name == segs[0]));
            if (root == null) root = Create(segs[0], null);
            return segs.Length == 1 ? root : root.transform.Find(string.Join("/", segs.Skip(1))).gameObject;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Roots().SelectMany(r => r.SelfAndDescendants()).Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var g = new GameObject(type.ToString());
            g.AddComponent<MeshFilter>(); g.AddComponent<Renderer>(); g.AddComponent<Collider>();
            return g;
        }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
