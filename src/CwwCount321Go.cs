/*
 * Shows one countdown object at a time: Count(c) hides every entry in obj, shows obj[c], shakes
 * its rotation for half a second and then hides it again.
 */
using UnityEngine;
using System.Collections;

public class CwwCount321Go : MonoBehaviour {

	public GameObject[] obj;

	private void Start () {
		foreach( GameObject go in obj) {
			go.SetActive(false);
		}
	}

	public void Count (int c) {
		Trigger(c);
		StartCoroutine(Anim(obj[c]));
	}

	private void Trigger (int c) {
		foreach( GameObject go in obj) {
			go.SetActive(false);
		}
		obj[c].SetActive( true );
	}

	IEnumerator Anim ( GameObject go ) {
		iTween.ShakeRotation(go, new Vector3(11, 11, 11), 0.5f);
		yield return new WaitForSeconds(0.5f);
		go.SetActive(false);
	}
}
