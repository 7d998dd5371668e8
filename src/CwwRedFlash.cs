/*
 * Flash restarts Step1, which resets the material to opaque grey and then fades its alpha to zero
 * over 0.66 seconds with iTween.
 */
using UnityEngine;
using System.Collections;

public class CwwRedFlash : UniCache {

	void Awake () {
		Cache();
	}

	// Use this for initialization
	void Start () {
	
	}

	public void Flash () {
		StopCoroutine("Step1");
		StartCoroutine("Step1");
	}

	public IEnumerator Step1 () {
		renderer.material.color = new Color( .5f, .5f, .5f, 1f);
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.66f));
		yield return new WaitForSeconds(1f);
	}
}
