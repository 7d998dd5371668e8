/*
 * A CwwBtn0 whose Activate only plays the shake effect.
 */
using UnityEngine;

public class CwwPauseMenuHome : CwwBtn0 {
	public override void Activate () {
		Shake();
	}
}
