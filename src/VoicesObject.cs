/*
 * Plays a voice clip in the language chosen by CoreSetting: it spawns that language's clip from
 * the pool named "v" plus the index, sets the volume, plays it, and despawns it after the clip
 * length.
 */
using UnityEngine;


public class VoicesObject : MonoBehaviour {
	public string		description;
	
	public Transform[] 	voice;
	
	int pool;
	Transform	trans;
	
	public void Play(float vol = 3) {
		vol = CoreSetting.volVoice;
		pool = CoreSetting.voiceLang;
		
		try {
			trans = PoolManager.Pools["v" + pool].Spawn(voice[pool]);
			
			trans.audio.volume = vol;
			
			trans.audio.Play();
			
			PoolManager.Pools["v" + pool].Despawn(trans, voice[pool].audio.clip.length);
		} catch (UnityException) {
			
		}
	}
	
	public void PlayParticleFx() {
	}
	
	public float GetLength() {
		pool = CoreSetting.voiceLang;
		return voice[pool].audio.clip.length;
	}
}
