// Stand-in for Unity's 2D physics queries and bodies (Physics2D, Collider2D, BoxCollider2D, Rigidbody2D, Collision2D) and the Rigidbody type.
//
// Nothing is simulated: bodies do not move by themselves (MovePosition places the transform at once, AddForce and
// AddTorque do nothing), and trigger/collision messages are delivered by a test with SendMessage.
// Collider bounds come from the transform (position, rotation, scale) and the collider's offset and size.
// Physics2D.OverlapPoint returns, of the enabled colliders on active objects whose bounds hold the point (x, y)
// and whose layer is in the mask, the one with the lowest Z, as Unity does; among equal Z, the one whose bounds
// centre is nearest the point (ties: the earlier created; the default mask skips layer 2, Ignore Raycast).
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        // The collider's shape in local space, as a rectangle.
        internal abstract Rect LocalRect { get; }

        public Bounds bounds
        {
            get
            {
                Rect r = LocalRect;
                var t = transform;
                Vector3 lo = t.TransformPoint(r.position), hi = lo;
                foreach (var c in new[] { new Vector2(r.x + r.width, r.y), new Vector2(r.x, r.y + r.height), r.position + r.size })
                {
                    Vector3 p = t.TransformPoint(c);
                    lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
                    hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Rect LocalRect => new Rect(offset - size * 0.5f, size);
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }

        public void MovePosition(Vector2 position) =>
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        public void AddForce(Vector2 force) { }
        public void AddTorque(float torque) { }
    }

    public sealed class Rigidbody : Component { }

    // Built by a test to deliver OnCollisionEnter2D/OnCollisionExit2D; gameObject is the other object's.
    public class Collision2D
    {
        public Collision2D(Collider2D collider, Collider2D otherCollider = null)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
        }

        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
    }

    public static class Physics2D
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        public static Collider2D OverlapPoint(Vector2 point) => OverlapPoint(point, DefaultRaycastLayers);

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            Collider2D best = null;
            float bestZ = float.MaxValue, bestDistance = float.MaxValue;
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                Vector3 lo = b.min, hi = b.max;
                if (point.x < lo.x || point.x > hi.x || point.y < lo.y || point.y > hi.y) continue;
                float d = Vector2.Distance(b.center, point);
                if (b.center.z < bestZ || (b.center.z == bestZ && d < bestDistance)) { best = c; bestZ = b.center.z; bestDistance = d; }
            }
            return best;
        }
    }
}
