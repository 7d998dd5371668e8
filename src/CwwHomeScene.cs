/*
 * Home menu with three tabs (Friend, World, Mission), each drawn as a pair of objects of which
 * exactly one is active. Init with S.Pop selects the Friend tab and parks the car at position 0.
 * Select handles button names: "Start" loads the play scene, and each tab button highlights its
 * own tab and un-highlights the other two. All input is ignored while CoreSetting.acceptInput is
 * false.
 */
using UnityEngine;

public class CwwHomeScene : CwwMenuScene
{
	int sel0 = 0;
	int sel1 = 0;

	/// <summary>
	/// Each array holds two objects: index 0 is shown while the tab is unselected, index 1 while it
	/// is selected.
	/// </summary>
	public GameObject[] _friend;
	public GameObject[] _world;
	public GameObject[] _mission;

	public override void Init (int r){
		currentScene = r; 
		base.Init (r);
		_setting.SetActive (true);
		_moneyBar.Hide ();
		switch(r){
		case S.Pop:  
			// sel0の初期化
			sel0 = 0;
			// 画像の変更 Friend
			_friend[0].SetActive(false);
			_friend[1].SetActive(true);
			// 画像の変更 World
			_world[0].SetActive(true);
			_world[1].SetActive(false);
			// 画像の変更 Mission
			_mission[0].SetActive(true);
			_mission[1].SetActive(false);

			carController.SetPos(0);
			break;
		}
	}

	public override void DeInit (int r){
		base.DeInit (r);
	}

	protected override void Select (CwwButton btn, string name){
		base.Select (btn, name);
		// The base class still handles the press before this guard, so only this scene's reactions
		// are blocked.
		if (!CoreSetting.acceptInput) {
			return;
		}
		switch (name) {
		default: break;	
		case "Start":
			Application.LoadLevel("ProtoPlay");
			break;
		// Each tab case hides index 0 and shows index 1 for its own group, and does the reverse
		// for the other two.
		case "Friend0":
			// 画像の変更 Friend
			sel0 = 0;
			_friend[0].SetActive(false);
			_friend[1].SetActive(true);
			// 画像の変更 World
			_world[0].SetActive(true);
			_world[1].SetActive(false);
			// 画像の変更 Mission
			_mission[0].SetActive(true);
			_mission[1].SetActive(false);
			break;
		case "World0":
			// 画像の変更 Friend
			sel0 = 0;
			_friend[0].SetActive(true);
			_friend[1].SetActive(false);
			// 画像の変更 World
			_world[0].SetActive(false);
			_world[1].SetActive(true);
			// 画像の変更 Mission
			_mission[0].SetActive(true);
			_mission[1].SetActive(false);
			break;
		case "Mission0":
			// 画像の変更 Friend
			sel0 = 0;
			_friend[0].SetActive(true);
			_friend[1].SetActive(false);
			// 画像の変更 World
			_world[0].SetActive(true);
			_world[1].SetActive(false);
			// 画像の変更 Mission
			_mission[0].SetActive(false);
			_mission[1].SetActive(true);
			break;
		}
	}


	protected override void Update () {
		base.Update();
	}

}
