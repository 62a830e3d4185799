/*
 * Wraps the highlight animator's In and End bools, keyed by hashes computed in Start. EndAnim sets
 * End and has HighlightBuyButton remove the finished front card.
 */
using UnityEngine;

public class HighlightDataBinding : MonoBehaviour
{
    public Animator animator;

    private int Key_In;
    private int Key_End;

    public bool In
    {
        set
        {
            animator.SetBool(Key_In, value);
        }
    }

    public bool End
    {
        set
        {
            animator.SetBool(Key_End, value);
        }
    }

    private void Start()
    {
        Key_In = Animator.StringToHash("In");
        Key_End = Animator.StringToHash("End");
    }

    public void EndAnim()
    {
        End = true;
        HighlightBuyButton.Instance.DeleteAndClearList(HighlightBuyButton.Instance.CleanList);
    }
}
