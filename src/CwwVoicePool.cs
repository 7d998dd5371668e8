using UnityEngine;

/// <summary>
/// The race's voices, by id, and the voice played when the player is hit.
/// </summary>
public class CwwVoicePool : MonoBehaviour {
	public VoicesObject[] voice;
	public VoicesObject hitMe;

	public void PlayHitMe() {
		hitMe.Play(3f);
	}
}
