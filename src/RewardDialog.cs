/*
 * Declares a dialog with no members beyond what BaseDialog provides.
 */
using UnityEngine;
using UnityEngine.UI;


public class RewardDialog : BaseDialog{
}
