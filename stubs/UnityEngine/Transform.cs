// Stand-in for Unity's Transform: the parent/child tree, plain positions (world = parent's world + local), Find by path.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [EngineState] internal Transform parentT;
        [EngineState] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionV;
        internal Quaternion localRotationQ = Quaternion.identity;
        internal Vector3 localScaleV = Vector3.one;

        // ---- tree ----
        /// <summary>Setting it keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return parentT; }
            set
            {
                if (value == parentT || go == null || go.isDestroyed) return;
                for (var a = value; a != null; a = a.parentT) if (a == this) return; // would make a loop
                Vector3 wp = position; Quaternion wr = rotation;
                bool wasRootAsset = parentT == null && go.assetFlag;
                if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(go);
                parentT = value;
                if (value != null) { value.children.Add(this); go.assetFlag = false; }
                else if (!wasRootAsset) Engine.roots.Add(go);
                position = wp; rotation = wr;
                Engine.Sync(go);
            }
        }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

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
        public Vector3 localPosition { get { return localPositionV; } set { localPositionV = value; } }
        /// <summary>
        /// Unity rotates and scales the local offset by the parent before adding it, but here
        /// neither the parent's rotation nor its scale affects the world position.
        /// </summary>
        public Vector3 position
        {
            get { return parentT == null ? localPositionV : parentT.position + localPositionV; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }
        public Quaternion localRotation { get { return localRotationQ; } set { localRotationQ = value; } }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotationQ : parentT.rotation * localRotationQ; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotationQ.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 localScale { get { return localScaleV; } set { localScaleV = value; } }
        public Vector3 lossyScale { get { return parentT == null ? localScaleV : Vector3.Scale(parentT.lossyScale, localScaleV); } }

        public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }
    }
}
