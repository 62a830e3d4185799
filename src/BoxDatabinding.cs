/*
 * Exposes the animator's "open" bool as a write-only property, using a hash that Start computes.
 */
using UnityEngine;

public class BoxDatabinding : MonoBehaviour
{
    public Animator animator;

    private int Key_Open;

    public bool Open
    {
        set
        {
            animator.SetBool(Key_Open, value);
        }
    }
    void Start()
    {
        Key_Open = Animator.StringToHash("open");
    }
}
