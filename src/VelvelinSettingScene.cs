/*
 * Settings scene for graphics quality. On Pop, Init loads local settings and shows the saved
 * level. Select maps "low", "mid", "high" and "ultra" to levels 0 to 3, saves, and sets a
 * fullscreen resolution of CoreSetting.Resolution divided by 4, 3, 2 or 1. For example, 1920x1080
 * at "mid" gives 640x360. DeInit saves again when the scene is left.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using CwwLib;

public class VelvelinSettingScene : CwwMenuScene {
	private Touch touch;
	int lang;

	public GameObject[] _langBtn;
	public GameObject[] _graph;

	// The level picked is the one saved: a pick is in CoreSetting.graphicsLv before SaveLocal, and DeInit keeps it.
	int gSel { get { return CoreSetting.graphicsLv; } set { CoreSetting.graphicsLv = value; } }

	public override void Init(int r){
		logEvent = LogEvent.HomeStart.ToString();
		Handheld.ClearShaderCache();
		currentScene = r;
		base.Init(r);

		_setting.SetActive(false);
		
		_moneyBar.Show();
		_wheelBar.Hide();		

		switch(r){
		case S.Pop:
			CoreSetting.LoadLocal();
			carController.SetState(0);
			carController.SetPos(5);

			gSel = CoreSetting.graphicsLv;
			Toggler(_graph, gSel);

			break;
		}
	}
	
	public override void DeInit(int r){
		CoreSetting.graphicsLv = gSel;
		CoreSetting.SaveLocal();
		base.DeInit(r);
	}

	protected override void Select(CwwButton btn, string name){
		base.Select (btn, name);

		// After base.Select, buttons are ignored while CoreSetting.acceptInput is false.
		if(!CoreSetting.acceptInput) return;

		switch(name){
		case "low":
			gSel = 0;
			Toggler(_graph, gSel);
			CoreSetting.SaveLocal();
			// Integer division: a width of 1366 at "low" gives 341.
			Screen.SetResolution(CoreSetting.Resolution[0]/4, CoreSetting.Resolution[1]/4, true);

			break;
		case "mid":
			gSel = 1;
			Toggler(_graph, gSel);
			CoreSetting.SaveLocal();
			Screen.SetResolution(CoreSetting.Resolution[0]/3, CoreSetting.Resolution[1]/3, true);

			break;
		case "high":
			gSel = 2;
			Toggler(_graph, gSel);
			CoreSetting.SaveLocal();
			Screen.SetResolution(CoreSetting.Resolution[0]/2, CoreSetting.Resolution[1]/2, true);

			break;
		case "ultra":
			gSel = 3;
			Toggler(_graph, gSel);
			CoreSetting.SaveLocal();
			Screen.SetResolution(CoreSetting.Resolution[0], CoreSetting.Resolution[1], true);

			break;
		}
	}

}
