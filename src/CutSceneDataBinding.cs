/*
 * Exposes the cut-scene animator's Move, End and Again bools as write-only properties. Their
 * hashed ids are filled in Start, so the setters depend on Start having run.
 */
using UnityEngine;

public class CutSceneDataBinding : MonoBehaviour
{
	public Animator animator;

	private int Key_Move;
	private int Key_End;
	private int Key_Again;

	public bool Move
	{
		set
		{
			animator.SetBool(Key_Move, value);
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
		Key_Move = Animator.StringToHash("Move");
		Key_End = Animator.StringToHash("End");
		Key_Again = Animator.StringToHash("Again");
	}
}
