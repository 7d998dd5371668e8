using UnityEngine;
using System.Collections;

/// <summary>
/// The mascot pop-up on "-lucy": shows a message on its TextMesh for a number of seconds.
/// </summary>
public class CwwLucy : MonoBehaviour {

	public GameObject _pop;
	public TextMesh _text;

	// By id: 0 IAP done, 1 upgrade done, 2 car got, 3 item got, 4 error.
	private string[] message = {
		"Thank you! Your purchase is done~",
		"Upgrade done~",
		"You got a new car~",
		"You got the item~",
		"Oops~ something went wrong."
	};

	public void ShowLucy(string text, float time) {
		Debug.Log("Lucy: " + text);
		_text.text = text;
		_pop.SetActive(true);
		StopCoroutine("Hide");
		StartCoroutine("Hide", time);
	}

	public void ShowLucy(int id, float time) {
		ShowLucy(message[id], time);
	}

	public void ShowLucyGotItem(int itemId, int amount, float time) {
		ShowLucy("You got item " + itemId + " x" + amount + "~", time);
	}

	private IEnumerator Hide(float time) {
		yield return new WaitForSeconds(time);
		_pop.SetActive(false);
	}
}
