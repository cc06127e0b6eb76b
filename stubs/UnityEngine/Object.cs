// Stand-in for Unity's Object: identity, "fake null" for destroyed objects, Instantiate, Destroy, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        string objName = string.Empty;
        internal bool isDestroyed;

        public virtual string name { get { return objName; } set { objName = value ?? string.Empty; } }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override int GetHashCode() { return instanceId; }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && !Alive(this)); }

        internal static bool Alive(Object o) { return (object)o != null && !o.isDestroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return la == lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        // ---- Instantiate ----
        /// <summary>Clones a GameObject tree (or the tree holding a component) into the scene as "name(Clone)".</summary>
        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Cloner.CloneTree(go, null);
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                Cloner.CloneTree(c.gameObject, map);
                return map[c];
            }
            var copy = original is Material mat ? new Material(mat) : (Object)original.MemberwiseCloneObject();
            copy.name = original.name + "(Clone)";
            return copy;
        }
        internal object MemberwiseCloneObject()
        {
            var o = (Object)MemberwiseClone();
            typeof(Object).GetField("instanceId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, ++nextId);
            return o;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            // Only GameObjects and components are queued in this stub, and any other object counts
            // as destroyed at once, while Unity delays destroying every object until after the
            // current Update loop.
            if (obj is GameObject || obj is Component) Engine.ScheduleDestroy(obj, t);
            else obj.isDestroyed = true;
        }
        public static void DestroyImmediate(Object obj)
        {
            if (!Alive(obj)) return;
            if (obj is GameObject g) Engine.DestroyGameObject(g);
            else if (obj is Component c) Engine.DestroyComponent(c);
            else obj.isDestroyed = true;
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.keepOnLoad = true;
        }
    }

    /// <summary>Copies a GameObject tree with its components; references into the tree are pointed at the copy.</summary>
    static class Cloner
    {
        public static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            map = map ?? new Dictionary<Object, Object>();
            GameObject clone = Copy(src, null, map);
            clone.name = src.name + "(Clone)";
            clone.transform.localPosition = src.transform.position;
            clone.transform.localRotation = src.transform.rotation;
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
            Engine.Sync(clone);
            return clone;
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = GameObject.Create(src.name, parent);
            g.tag = src.tag; g.layer = src.layer; g.activeFlag = src.activeFlag;
            map[src] = g; map[src.transform] = g.transform;
            Transform st = src.transform, ct = g.transform;
            ct.localPositionV = st.localPositionV; ct.localRotationQ = st.localRotationQ; ct.localScaleV = st.localScaleV;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.isDestroyed) continue;
                var nc = Engine.NewComponent(c.GetType(), g);
                map[c] = nc;
            }
            foreach (var child in st.children.ToList()) Copy(child.gameObject, ct, map);
            return g;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(EngineStateAttribute), false)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool serialized = engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false) || f.Name.EndsWith("k__BackingField");
                    if (!serialized) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map), i);
                return na;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map));
                return nl;
            }
            return v;
        }
    }

    /// <summary>Marks the stand-in's own bookkeeping fields, which Instantiate does not copy.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    sealed class EngineStateAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only the one-type form exists here; Unity's attribute also takes two or three types and
        /// keeps them in m_Type1 and m_Type2.
        /// </summary>
        public RequireComponent(Type t) { m_Type0 = t; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
