/*
 * Exposes the unlock animator's In, Unlock, End and Again bools as write-only properties, which
 * UnlockAnimManager sets in that order. The hashed ids are computed in Start, so the setters
 * depend on Start having run.
 */
using UnityEngine;

public class UnlockDatabinding : MonoBehaviour
{
    public Animator animator;
    
    private int Key_In;
    private int Key_Unlock;
    private int Key_End;
    private int Key_Again;

    public bool In
    {
        set
        {
            animator.SetBool(Key_In, value);
        }
    }

    public bool Unlock
    {
        set
        {
            animator.SetBool(Key_Unlock, value);
        }
    }

    public bool End
    {
        set
        {
            animator.SetBool(Key_End, value);
        }
    }

    public bool Again
    {
        set
        {
            animator.SetBool(Key_Again, value);
        }
    }

    private void Start()
    {
        Key_In = Animator.StringToHash("In");
        Key_Unlock = Animator.StringToHash("Unlock");
        Key_End = Animator.StringToHash("End");
        Key_Again = Animator.StringToHash("Again");
    }
}
