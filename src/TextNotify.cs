using System;
using DG.Tweening;
using I2.Loc;
using Simple_Utility_Template;
using TMPro;
using UnityEngine;

/// <summary>
/// Floating notices: a text at a world position that rises and fades out over the given seconds.
/// The text is a localization term or shown as it is; the colour is "#RRGGBB" or "#RRGGBBAA". The
/// outline colour is not drawn. Notices are made under this object, which stands in a canvas.
/// </summary>
public class TextNotify : Singleton_Template<TextNotify>
{
    // How far a notice rises, in world units, while it shows.
    private const float riseDistance = 1f;

    public void ShowTextNotify(string text, Vector3 position, string colorHex, string outlineHex = "", float time = 1f)
    {
        string translation = LocalizationManager.GetTranslation(text);
        if (!string.IsNullOrEmpty(translation))
            text = translation;
        GameObject item = new GameObject("text_notify", typeof(RectTransform), typeof(TextMeshProUGUI));
        item.transform.SetParent(transform, false);
        item.transform.position = position;
        TextMeshProUGUI label = item.GetComponent<TextMeshProUGUI>();
        label.text = TMPRichTextX.ToTMPText(text);
        label.color = HexToColor(colorHex);
        label.DOFade(0f, time);
        item.transform.DOMove(position + Vector3.up * riseDistance, time).OnComplete(() => Destroy(item));
    }

    private static Color32 HexToColor(string hex)
    {
        string digits = hex.TrimStart('#');
        if (digits.Length == 6)
            digits += "FF";
        uint value = Convert.ToUInt32(digits, 16);
        return new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
    }
}
