// Stand-in for the Unity engine's Transform (UnityEngine), not Unity's code: a hierarchy whose world
// pose composes through the parents, with Unity's euler rules.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Quaternion localRot = Quaternion.identity;
        // A rotation set through euler angles reads back as set while the rotation stays that one.
        Quaternion localHintFor, worldHintFor;
        Vector3 localHint, worldHint;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return Same(localRot, localHintFor) ? localHint : localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); localHintFor = localRot; localHint = Quaternion.Wrap(value); }
        }

        public Vector3 eulerAngles
        {
            get { Quaternion r = rotation; return Same(r, worldHintFor) ? worldHint : r.eulerAngles; }
            set { rotation = Quaternion.Euler(value); worldHintFor = rotation; worldHint = Quaternion.Wrap(value); }
        }

        static bool Same(Quaternion a, Quaternion b) { return a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w; }

        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

        Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPosition + localRot * Vector3.Scale(localScale, p);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRot) * (inParent - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        // Keeps the world pose, as Unity's SetParent does.
        public void SetParent(Transform p)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            position = pos;
            rotation = rot;
            Vector3 s = p == null ? new Vector3(1f, 1f, 1f) : p.lossyScale;
            localScale = new Vector3(scale.x / s.x, scale.y / s.y, scale.z / s.z);
        }

        /// <summary>
        /// Only a direct child's exact name matches here; Unity's Find also follows slash-separated
        /// paths.
        /// </summary>
        public Transform Find(string childName) { return children.Find(c => c.name == childName); }

        public void Rotate(Vector3 axis, float angle) { localRot = localRot * Quaternion.AngleAxis(angle, axis); }

        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }
    }
}
