// Stand-in for Unity's Transform: the parent/child tree, plain positions (world = parent's world + local), Find by path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        [EngineState] internal Transform parentT;
        [EngineState] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionV;
        internal Quaternion localRotationQ = Quaternion.identity;
        internal Vector3 localScaleV = Vector3.one;
        public bool hasChanged;

        // ---- tree ----
        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT || go == null || go.isDestroyed) return;
            for (var a = p; a != null; a = a.parentT) if (a == this) return; // would make a loop
            Vector3 wp = position; Quaternion wr = rotation;
            bool wasRootAsset = parentT == null && go.assetFlag;
            if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(go);
            parentT = p;
            if (p != null) { p.children.Add(this); go.assetFlag = false; }
            else if (!wasRootAsset) Engine.roots.Add(go);
            if (worldPositionStays) { position = wp; rotation = wr; }
            hasChanged = true;
            Engine.Sync(go);
        }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentT) if (t == p) return true; return false; }
        public void DetachChildren() { foreach (var c in children.ToList()) c.parent = null; }
        public int GetSiblingIndex() { return parentT != null ? parentT.children.IndexOf(this) : Engine.roots.IndexOf(go); }
        public void SetSiblingIndex(int i)
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(Math.Max(0, Math.Min(i, parentT.children.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// <summary>Finds a child by "a/b/c" path; missing parts are created as blank active objects.</summary>
        public Transform Find(string path)
        {
            var t = FindStrict(path);
            if (t != null) return t;
            t = this;
            foreach (var seg in path.Split('/'))
            {
                if (seg.Length == 0) continue;
                var next = Engine.Best(t.children.Where(c => !c.go.isDestroyed && c.go.name == seg).Select(c => c.go));
                t = next != null ? next.transform : GameObject.Create(seg, t).transform;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        /// <summary>The same lookup without creating anything: null when a part is missing.</summary>
        internal Transform FindStrict(string path)
        {
            if (path == null) return null;
            var segs = path.Split('/').Where(s => s.Length > 0).ToArray();
            return FindStrict(segs, 0);
        }
        Transform FindStrict(string[] segs, int i)
        {
            if (i == segs.Length) return this;
            Transform inactiveHit = null;
            foreach (var c in children)
            {
                if (c.go.isDestroyed || c.go.name != segs[i]) continue;
                var hit = c.FindStrict(segs, i + 1);
                if (hit == null) continue;
                if (hit.go.activeInHierarchy) return hit;
                if (inactiveHit == null) inactiveHit = hit;
            }
            return inactiveHit;
        }

        // ---- position, rotation, scale ----
        public Vector3 localPosition { get { return localPositionV; } set { localPositionV = value; hasChanged = true; } }
        public Vector3 position
        {
            get { return parentT == null ? localPositionV : parentT.position + localPositionV; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }
        public Quaternion localRotation { get { return localRotationQ; } set { localRotationQ = value; hasChanged = true; } }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotationQ : parentT.rotation * localRotationQ; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotationQ.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 localScale { get { return localScaleV; } set { localScaleV = value; hasChanged = true; } }
        public Vector3 lossyScale { get { return parentT == null ? localScaleV : Vector3.Scale(parentT.lossyScale, localScaleV); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public void Translate(Vector3 v) { Translate(v, Space.Self); }
        public void Translate(Vector3 v, Space space) { position += space == Space.Self ? rotation * v : v; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Translate(float x, float y, float z, Space space) { Translate(new Vector3(x, y, z), space); }
        public void Translate(Vector3 v, Transform relativeTo) { position += relativeTo != null ? relativeTo.rotation * v : v; }
        public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
        public void Rotate(Vector3 euler, Space space)
        {
            var q = Quaternion.Euler(euler);
            if (space == Space.Self) localRotation = localRotationQ * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(float x, float y, float z, Space space) { Rotate(new Vector3(x, y, z), space); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space space)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (space == Space.Self) localRotation = localRotationQ * q; else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }
        // Points compose the same plain way as positions: offset by this transform's world position.
        public Vector3 TransformPoint(Vector3 p) { return position + p; }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
    }
}
