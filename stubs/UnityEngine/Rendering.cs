// Stand-in for Unity's Renderer, SpriteRenderer, Material and ParticleSystem: state only, nothing is drawn.
//
// SpriteRenderer.bounds: the sprite's rectangle in world space (rect / pixelsPerUnit around its pivot; a blank
// sprite, or none, counts as 1x1 unit around the transform), through the transform's position, rotation and scale.
// ParticleSystem: isPlaying from Play until Stop; Play and Stop include the child systems, as Unity's default
// withChildren = true; Play does nothing on an inactive object and deactivating one stops it. No particles exist.
namespace UnityEngine
{
    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }

        public override Bounds bounds
        {
            get
            {
                Vector2 min = new Vector2(-0.5f, -0.5f), size = Vector2.one;
                if (sprite != null && sprite.rect.width > 0f && sprite.rect.height > 0f)
                {
                    size = sprite.rect.size / sprite.pixelsPerUnit;
                    min = -sprite.pivot / sprite.pixelsPerUnit;
                }
                var t = transform;
                Vector3 lo = t.TransformPoint(min), hi = lo;
                foreach (var c in new[] { new Vector2(min.x + size.x, min.y), new Vector2(min.x, min.y + size.y), min + size })
                {
                    Vector3 p = t.TransformPoint(c);
                    lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
                    hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
    }

    public sealed class ParticleSystem : Component
    {
        [System.NonSerialized] bool m_Playing;

        public bool isPlaying => m_Playing && gameObject.activeInHierarchy;

        public void Play() { foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.m_Playing = true; }
        public void Stop() { foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.m_Playing = false; }
        public void Clear() { }

        void OnDisable() => m_Playing = false;
    }
}
