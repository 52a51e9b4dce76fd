// Stand-in for the Unity engine (not Unity's code): transforms in 2D (a turn about z), with
// parents that keep world position, rotation and scale, and the RectTransform of the UI.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private float angle;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position, worldScale = lossyScale;
                float worldAngle = Angle;
                Attach(value);
                position = worldPosition;
                Angle = worldAngle;
                Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
        }

        internal virtual void CopyPlacement(Transform from)
        {
            localPosition = from.localPosition;
            angle = from.angle;
            localScale = from.localScale;
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        private float Angle
        {
            get => angle + (parent == null ? 0f : parent.Angle);
            set => angle = value - (parent == null ? 0f : parent.Angle);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => Quaternion.AboutZ(Angle);
            set => Angle = value.ZAngle;
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                return new Vector3(localScale.x * parentScale.x, localScale.y * parentScale.y, localScale.z * parentScale.z);
            }
        }

        public Vector3 right
        {
            get => new Vector3(Mathf.Cos(Angle * Mathf.Deg2Rad), Mathf.Sin(Angle * Mathf.Deg2Rad), 0f);
            set => Angle = Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg;
        }

        public Vector3 forward => new Vector3(0f, 0f, 1f);

        /// <summary>
        /// Only the z part of the axis counts, and it also scales the turn, so (0, 0, 2) turns
        /// twice as far. Unity turns about the normalised axis, x and y included.
        /// </summary>
        public void Rotate(Vector3 axis, float degrees) => angle += axis.z * degrees;

        /// <summary>
        /// This finds direct children by exact name only. Unity's Find also accepts a path such as
        /// a/b.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        private Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector2 turned = Turn(new Vector2(p.x * s.x, p.y * s.y), Angle);
            return position + new Vector3(turned.x, turned.y, p.z * s.z);
        }

        private Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, d = p - position;
            Vector2 turned = Turn(d, -Angle);
            return new Vector3(turned.x / s.x, turned.y / s.y, d.z / s.z);
        }

        private static Vector2 Turn(Vector2 v, float degrees)
        {
            float c = Mathf.Cos(degrees * Mathf.Deg2Rad), s = Mathf.Sin(degrees * Mathf.Deg2Rad);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 sizeDelta;
        public Vector2 anchorMin, anchorMax;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>
        /// The rect is always centred, as if the pivot were (0.5, 0.5). Unity's rect starts at
        /// minus the pivot times the size.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        internal override void CopyPlacement(Transform from)
        {
            base.CopyPlacement(from);
            var rectFrom = (RectTransform)from;
            sizeDelta = rectFrom.sizeDelta;
            anchorMin = rectFrom.anchorMin;
            anchorMax = rectFrom.anchorMax;
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
        }
    }
}
