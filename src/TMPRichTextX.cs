using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

/// <summary>
/// Sets its TextMeshProUGUI's text, writing each "&lt;sprite&gt;name&lt;/sprite&gt;" as TMP's
/// sprite tag for that sprite name.
/// </summary>
[RequireComponent(typeof(TextMeshProUGUI))]
public class TMPRichTextX : MonoBehaviour
{
    private static readonly Regex spriteTag = new Regex("<sprite>(.*?)</sprite>");

    public void SetText(string text)
    {
        GetComponent<TextMeshProUGUI>().text = ToTMPText(text);
    }

    public static string ToTMPText(string text)
    {
        return spriteTag.Replace(text, "<sprite name=\"$1\">");
    }
}
