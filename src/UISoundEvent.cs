/*
 * Plays the configured sound event each time the Button on the same object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Button))]
public class UISoundEvent : MonoBehaviour
{
	/// <summary>
	/// Serialized so the event can be chosen per button in the inspector; the property exposes it
	/// to code.
	/// </summary>
	[SerializeField] private GameDefine.SOUND_EVENT soundEvent;
	public GameDefine.SOUND_EVENT SoundEvent { get { return soundEvent; } set { soundEvent = value; } }

	private void Awake()
	{
		GetComponent<Button>().onClick.AddListener(PlaySoundByEventID);
	}

	private void PlaySoundByEventID()
	{
		SimpleSoundManager.Instance.PlayMusic(SoundEvent, true);
	}
}
