// Stand-in for TextMesh Pro's TMP_Text and TextMeshProUGUI: text and settings, no mesh.
// bounds is derived plainly from the text: widest line (rich-text tags removed) x half the font size
// wide, one font size per line high, centred.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { Left = 0x1001, Right = 0x1004 }

    public abstract class TMP_Text : Graphic
    {
        string m_text = "";
        float m_fontSize = 36f;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public bool enableWordWrapping { get; set; } = true;
        public TextAlignmentOptions alignment { get; set; }

        public void SetText(string sourceText) => text = sourceText;

        public void ForceMeshUpdate(bool ignoreActiveState = false) { }

        public Bounds bounds
        {
            get
            {
                string[] lines = Regex.Replace(m_text, "<[^>]*>", "").Split('\n');
                int widest = 0;
                foreach (var l in lines) if (l.Length > widest) widest = l.Length;
                if (widest == 0) return new Bounds();
                return new Bounds(Vector3.zero, new Vector3(widest * m_fontSize * 0.5f, lines.Length * m_fontSize, 0f));
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
