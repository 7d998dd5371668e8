/*
 * On entering via S.Pop, this scene shows the settings control, hides the money bar and parks the
 * car at position 0.
 */
using UnityEngine;

public class CwwFriendScene : CwwMenuScene
{
	public override void Init (int r){
		currentScene = r; 
		base.Init (r);
		_setting.SetActive (true);
		_moneyBar.Hide ();
		switch(r){
		case S.Pop:  
			carController.SetPos(0);
			break;
		}
	}

	public override void DeInit (int r){
		base.DeInit (r);
	}

	protected override void Update () {
		base.Update();
	}

}
