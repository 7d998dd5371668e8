using UnityEngine;

/// <summary>
/// Pitch follows time scale, so a time scale of 0.5 plays at half pitch.
/// </summary>
public class SoundScale : MonoBehaviour {
	// Update is called once per frame
	void Update () {
		audio.pitch = Time.timeScale;
	}
}
