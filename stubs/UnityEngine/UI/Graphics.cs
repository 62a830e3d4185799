// Stand-in for Unity UI's Graphic, Image and Text: the values the scripts set, nothing drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        // Material in Unity; typed Object until the Material stand-in exists (callers assign a Material or null).
        public virtual Material material { get; set; }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }
}
