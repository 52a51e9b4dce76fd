// Stand-in for the Unity engine (not Unity's code): 2D colliders with trigger calls, the point
// raycast, OnMouseDown and the orthographic camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
        internal abstract bool OverlapPoint(Vector2 point);
        internal abstract bool Overlaps(Collider2D other);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius => radius * System.MathF.Max(System.MathF.Abs(transform.lossyScale.x), System.MathF.Abs(transform.lossyScale.y));
        public override Bounds bounds => new Bounds(transform.position, new Vector3(2 * WorldRadius, 2 * WorldRadius, 0f));
        internal override bool OverlapPoint(Vector2 point) => Vector2.Distance(point, transform.position) <= WorldRadius;

        internal override bool Overlaps(Collider2D other)
        {
            if (other is CircleCollider2D circle) return Vector2.Distance(transform.position, other.transform.position) < WorldRadius + circle.WorldRadius;
            Bounds box = other.bounds;
            Vector2 centre = transform.position;
            var nearest = new Vector2(Mathf.Clamp(centre.x, box.min.x, box.max.x), Mathf.Clamp(centre.y, box.min.y, box.max.y));
            return Vector2.Distance(nearest, centre) < WorldRadius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        /// <summary>
        /// The box never turns with the transform's rotation, so a turned object keeps an upright
        /// box. Unity's box collider turns with its object.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position, new Vector3(size.x * transform.lossyScale.x, size.y * transform.lossyScale.y, 0f));

        internal override bool OverlapPoint(Vector2 point) =>
            point.x >= bounds.min.x && point.x <= bounds.max.x && point.y >= bounds.min.y && point.y <= bounds.max.y;

        internal override bool Overlaps(Collider2D other) => other is CircleCollider2D ? other.Overlaps(this) : bounds.Intersects(other.bounds);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Only a zero direction is cast here: the hit is the nearest collider holding the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            new RaycastHit2D { collider = Nearest(origin, c => (layerMask & (1 << c.gameObject.layer)) != 0) };

        private static Collider2D[] Colliders() =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();

        private static Collider2D Nearest(Vector2 point, System.Func<Collider2D, bool> filter) =>
            Colliders().Where(c => filter(c) && c.OverlapPoint(point)).OrderBy(c => c.transform.position.z).FirstOrDefault();

        /// <summary>Each frame: trigger calls for overlapping pairs, then OnMouseDown on a press.</summary>
        internal static void Step()
        {
            Collider2D[] all = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // A pair reports here without any Rigidbody2D. Unity sends trigger calls only
                    // when at least one of the two has one.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b)) now.Add((a, b));
                }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Engine.SendMessage(a.gameObject, message, b);
                Engine.SendMessage(b.gameObject, message, a);
            }
            // Pairs that stopped overlapping simply drop out, and no OnTriggerExit2D is sent as
            // Unity would send.
            touching.Clear();
            touching.UnionWith(now);
            if (Input.GetMouseButtonDown(0) && Camera.main != null)
            {
                Collider2D hit = Nearest(Camera.main.ScreenToWorldPoint(Input.mousePosition), c => true);
                if (hit != null) Engine.SendMessage(hit.gameObject, "OnMouseDown");
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>
        /// This takes whichever camera is found first, enabled or not. Unity's main camera is the
        /// first enabled one tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
        }
    }
}
