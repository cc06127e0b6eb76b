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
        public GameObject(string name) { Init(name, null, false); }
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
        /// <summary>
        /// Any string is accepted as a tag here, and null becomes Untagged; Unity throws for a tag
        /// that is not defined in its tag list.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }

        internal bool IsAsset { get { return tr.root.gameObject.assetFlag; } }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy
        {
            get { return activeFlag && !isDestroyed && (tr.parentT != null ? tr.parentT.go.activeInHierarchy : !assetFlag); }
        }
        public void SetActive(bool value)
        {
            if (isDestroyed || activeFlag == value) return;
            activeFlag = value;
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

        internal Component Existing(Type type)
        {
            foreach (var c in comps) if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(Type type)
        {
            if (isDestroyed) return null;
            // A missing component is added here unless Engine.Complete marked the object; Unity's
            // GetComponent, by type or by name, returns null instead.
            return Existing(type) ?? (!complete && Engine.CanAdd(type) ? AddComponent(type) : null);
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (var c in comps) if (!c.isDestroyed && c.GetType().Name == type) return c;
            var t = Engine.FindType(type);
            return t != null && !complete && Engine.CanAdd(t) ? AddComponent(t) : null;
        }
        public T[] GetComponents<T>() { return comps.Where(c => !c.isDestroyed && c is T).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            foreach (var g in SelfAndDescendants())
            {
                if (!g.activeInHierarchy && !IsAsset) continue;
                var c = g.Existing(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        // ---- messages ----
        public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false); }
        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true); }

        // ---- Unity 4 shortcuts ----
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        // ---- finding ----
        /// <summary>Finds an object by name or "a/b/c" path; a missing one is created as blank active objects.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var found = Engine.FindInScene(name);
            if (found != null) return found;
            // Here the missing path is built from blank objects; Unity's Find returns null for a
            // missing object and never returns an inactive one.
            var segs = name.TrimStart('/').Split('/');
            GameObject root = Engine.Best(Engine.roots.Where(r => !r.isDestroyed && r.name == segs[0]));
            if (root == null) root = Create(segs[0], null);
            return segs.Length == 1 ? root : root.transform.Find(string.Join("/", segs.Skip(1))).gameObject;
        }
    }
}
