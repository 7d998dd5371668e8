/*
 * Caps rendering at 60 frames per second when the object awakes.
 */
using UnityEngine;

public class AppControl : MonoBehaviour {
	void Awake() {
		Application.targetFrameRate = 60;
	}
}
