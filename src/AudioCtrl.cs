/*
 * Plays the attached audio source at the given volume and pitch for a set time, counted in scaled
 * frame time, then stops it and hands its object back to the pool.
 */
using UnityEngine;

using System.Collections;

public class AudioCtrl : MonoBehaviour {
	public CwwPool _pool;
	
	// Use this for initialization
	public void Init(float time = 0.30f, float vol = 1f, float pitch = 1f) {
		StartCoroutine(PlayAudi(time, vol, pitch));
	}
	
	IEnumerator PlayAudi(float time, float vol, float pitch) {
		audio.volume = vol;
		audio.pitch = pitch;
		
		audio.Play();
		
		float t = 0;
		while(t < time) {
			t += Time.deltaTime;
			yield return 0;
		}
		
		audio.Stop();
		
		_pool.Absorb(gameObject);
	}
}
