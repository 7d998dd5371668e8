/*
 * Activation sets _delay, shakes scale ignoring time scale, and sets _player's state to "Striker".
 */
using UnityEngine;

public class CwwBtnTurbo : Button{

	public override void Activate(){
		_delay = .5f;
		iTween.ShakeScale(this.gameObject, iTween.Hash("time", .33f, "amount" , new Vector3(.5f,.5f,.5f), "ignoretimescale", true ));
		_player.SetState("Striker");
	}
}
