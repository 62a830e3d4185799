/*
 * Wraps the leaf Animator as write-only properties, each setting one bool or float parameter by a
 * hash cached in Start.
 */
using UnityEngine;

public class LeafDataBinding : MonoBehaviour
{
  public Animator animator;
  private int Key_Grow;
  private int Key_Growing;
  private int Key_Harvest;
  private int Key_Again;

  public bool Grow
  {
    set => this.animator.SetBool(this.Key_Grow, value);
  }

  public bool Harvest
  {
    set => this.animator.SetBool(this.Key_Harvest, value);
  }

  public bool Again
  {
    set => this.animator.SetBool(this.Key_Again, value);
  }

  public float TimeGrow
  {
    set => this.animator.SetFloat(this.Key_Growing, value);
  }

  /// <summary>
  /// Hashing once here lets the setters pass ints instead of strings on every change.
  /// </summary>
  private void Start()
  {
    this.Key_Grow = Animator.StringToHash("grow");
    this.Key_Growing = Animator.StringToHash("time");
    this.Key_Harvest = Animator.StringToHash("havert");
    this.Key_Again = Animator.StringToHash("again");
  }
}
