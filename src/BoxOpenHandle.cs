/*
 * Forwards OnOpenBox to the referenced box's OpenBoxAfterAnim.
 */
using UnityEngine;

public class BoxOpenHandle : MonoBehaviour
{
    [SerializeField] BoxControl box;
    public void OnOpenBox()
    {
        box.OpenBoxAfterAnim();
    }
}
