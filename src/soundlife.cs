/*
 * Plays the attached audio when spawned and stops it on despawn.
 */
using UnityEngine;

public class SoundLife : MonoBehaviour
{
	public void OnSpawned()
	{		
		
		audio.Play();
	}
	
	public void OnDespawn()
	{
		audio.Stop();
	}
}
