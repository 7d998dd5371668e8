/*
 * Activation sets _delay to 0.5 and shakes scale, ignoring time scale.
 */
using UnityEngine;

public class CwwBtnForce : Button{

	public override void Activate(){
		_delay = .5f;
		iTween.ShakeScale(this.gameObject, iTween.Hash("time", .33f, "amount" , new Vector3(.5f,.5f,.5f), "ignoretimescale", true ));
	}
}
