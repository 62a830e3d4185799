/*
 * Places a TextMeshPro label and an icon side by side inside a container named "AlignGroup" under
 * this object, sizing the container to fit both and putting the icon before or after the text.
 * Alignment runs at once in Start, one frame after OnEnable, and one frame after SetText while the
 * object is active. While it is inactive, SetText only raises isPendingAlign, and the next
 * OnEnable alignment clears it. DoAlign reparents both children on each run and reuses an
 * "AlignGroup" parent it finds on the text, so repeated calls do not nest containers.
 * [ExecuteInEditMode] makes this run in the editor as well.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
[ExecuteInEditMode]
public class AutoAlignTextIconGroup : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI text;
    [SerializeField]
    Image icon;
    [SerializeField]
    AlignTextIconDirection alignText;
    [SerializeField]
    int padding;

    /// <summary>
    /// Raised by SetText while the object is inactive, and cleared by Start and by the delayed
    /// OnEnable alignment.
    /// </summary>
    bool isPendingAlign;

    /// <summary>
    /// Holds text.text as it was at the start of the last DoAlign run.
    /// </summary>
    string currentText = string.Empty;
    
    private void Start()
    {
        isPendingAlign = false;
        DoAlign();
    }

    private void OnEnable()
    {
        // The one-frame wait means text.bounds is measured after the enabling frame has run, not
        // during OnEnable itself.
        StartCoroutine(UtilityHandler.WaitForFrames(1, () =>
        {
            DoAlign();
            isPendingAlign = false;
        }));
    }

    public void DoAlign()
    {
        // Both references must be assigned, by hand or through AutoFindUI, or no layout happens.
        if (text == null||icon==null) return;

        currentText = text.text;
        RectTransform parentRect = transform.GetComponent<RectTransform>();
        RectTransform iconRect = icon.GetComponent<RectTransform>();

        RectTransform textRect = text.GetComponent<RectTransform>();
        // Bounds extents are half-sizes, so doubling them gives the full rendered size; extents
        // (40,12) become sizeDelta (80,24). Wrapping is switched off after the resize so the label
        // is not rewrapped to its new width.
        textRect.sizeDelta = text.bounds.extents * 2f;
        float widthText = textRect.sizeDelta.x;
        text.enableWordWrapping = false;

        GameObject groupRoot = null;
        RectTransform groupRootRect = null;
        // The group is found only through the text's parent name, so renaming that parent makes
        // every later call create a fresh container under this transform.
        if (text.transform.parent != null&&text.transform.parent.name == "AlignGroup")
        {
            groupRoot = text.transform.parent.gameObject;
            groupRootRect = groupRoot.GetComponent<RectTransform>();
        }
        else
        {
            groupRoot = new GameObject("AlignGroup");
            groupRootRect = groupRoot.AddComponent<RectTransform>();
            groupRoot.transform.SetParent(transform, false);
        }

        text.transform.SetParent(groupRoot.transform, false);
        icon.transform.SetParent(groupRoot.transform, false);


        // The y sum is replaced two lines later by the taller of the two children. With text
        // (80,24), icon (20,20) at scale 1 and padding 5, the group is 105 by 24. The text's own
        // localScale is not included here, although the positions below do use it.
        Vector2 groupSize = textRect.sizeDelta + (iconRect.sizeDelta * (Vector2)iconRect.localScale);
        groupSize.x += padding;
        groupSize.y=Mathf.Max(textRect.sizeDelta.y, iconRect.sizeDelta.y*iconRect.localScale.y);
        groupRootRect.sizeDelta = groupSize;
        switch (alignText)
        {
            case AlignTextIconDirection.Left:
                text.alignment = TextAlignmentOptions.Left;
                // With the 105-wide group: the icon centre is -52.5+10 = -42.5, covering
                // -52.5..-32.5. The text centre is 5-52.5+40+20 = 12.5, covering -27.5..52.5. This
                // leaves the 5-unit padding gap and puts the text flush with the right edge.
                iconRect.anchoredPosition = new Vector2((-groupSize.x) * 0.5f + iconRect.sizeDelta.x * iconRect.localScale.x * 0.5f, 0);
                textRect.anchoredPosition = new Vector2(padding+(-groupSize.x) * 0.5f + textRect.sizeDelta.x*textRect.localScale.x * 0.5f + iconRect.sizeDelta.x*iconRect.localScale.x , 0);
                break;
            case AlignTextIconDirection.Right:
                text.alignment = TextAlignmentOptions.Right;
                // Mirror of Left using the same numbers: the text centre is -52.5+40 = -12.5,
                // covering -52.5..27.5, and the icon centre is 5-52.5+10+80 = 42.5, covering
                // 32.5..52.5.
                textRect.anchoredPosition = new Vector2((-groupSize.x) * 0.5f + textRect.sizeDelta.x*textRect.localScale.x * 0.5f, 0);
                iconRect.anchoredPosition = new Vector2(padding+(-groupSize.x) * 0.5f + iconRect.sizeDelta.x*iconRect.localScale.x * 0.5f + textRect.sizeDelta.x * textRect.localScale.x, 0);

                break;
        }
        // Rebuilds the text mesh now rather than waiting for TextMeshPro's own update.
        text.ForceMeshUpdate(true);
    }

   

    /// <summary>
    /// The string changes at once, but the layout is rebuilt a frame later, or on the next enable
    /// if the object is inactive.
    /// </summary>
    public void SetText(string content)
    {
        if (text == null || icon == null)
            return;
        text.SetText(content);
        if (!gameObject.activeInHierarchy)
        {
            isPendingAlign = true;
        }
        else
            StartCoroutine(UtilityHandler.WaitForFrames(1, () =>
           {
               DoAlign();
               text.ForceMeshUpdate(true);
           }));
    }
    /// <summary>
    /// GetComponentsInChildren includes this object's own Image first, so index 1 skips it. With
    /// too few Images the indexing throws.
    /// </summary>
    public void AutoFindUI()
    {
        text = GetComponentInChildren<TextMeshProUGUI>();
        if (GetComponent<Image>() != null)
            icon = GetComponentsInChildren<Image>()[1];
        else
            icon = GetComponentsInChildren<Image>()[0];
    }

    public enum AlignTextIconDirection
    {
      Left,Right
    }

}
