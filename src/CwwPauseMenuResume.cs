/*
 * A CwwBtn0 whose Activate shakes it and then activates the linked pause button.
 */
using UnityEngine;

public class CwwPauseMenuResume : CwwBtn0 {

	public CwwBtnPause _btnPause;

	public override void Activate () {
		Shake();
		_btnPause.Activate();
	}
}
