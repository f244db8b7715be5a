// Stand-in for the Unity engine's Transform: the hierarchy with local and world position,
// rotation and scale computed for real. Own code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> _children = new List<Transform>();
        Transform _parent;
        Vector3 _local_position = Vector3.zero;
        Quaternion _local_rotation = Quaternion.identity;
        Vector3 _local_scale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool was_active = gameObject.activeInHierarchy;
            SetParentRaw(p);
            if (p != null && p.gameObject._is_asset && !gameObject._is_asset) EngineLoop.MakeAsset(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            EngineLoop.ActiveChanged(gameObject, was_active);
        }

        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        internal void SetParentRaw(Transform p)
        {
            if (_parent != null) _parent._children.Remove(this);
            _parent = p;
            if (p != null) p._children.Add(this);
        }

        public int childCount { get { return _children.Count; } }
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException, where Unity throws
        /// a UnityException ("Transform child out of bounds").
        /// </summary>
        public Transform GetChild(int index) { return _children[index]; }
        public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

        // A name, or a path of names separated by '/'.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t._children) if (c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public Vector3 localPosition { get { return _local_position; } set { _local_position = value; } }
        public Quaternion localRotation
        {
            get { return _local_rotation; }
            set { _local_rotation = value; }
        }
        public Vector3 localScale { get { return _local_scale; } set { _local_scale = value; } }

        public Vector3 localEulerAngles
        {
            get { return _local_rotation.eulerAngles; }
            set { _local_rotation = Quaternion.Euler(value); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(_local_position, _local_rotation, _local_scale);
                return _parent == null ? local : _parent.localToWorldMatrix * local;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 position
        {
            get { return _parent == null ? _local_position : _parent.localToWorldMatrix.MultiplyPoint3x4(_local_position); }
            set { _local_position = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _local_rotation : _parent.rotation * _local_rotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // Multiplies the ancestors' scales axis by axis and ignores their rotations. Unity's
            // lossyScale is taken from the world matrix, so the two differ under a rotated parent
            // with uneven scale.
            get { return _parent == null ? _local_scale : Vector3.Scale(_parent.lossyScale, _local_scale); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
        public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
        public void LookAt(Vector3 target, Vector3 worldUp)
        {
            Vector3 dir = target - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public void Rotate(Vector3 eulers) { localRotation = _local_rotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
    }
}
