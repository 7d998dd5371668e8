using UnityEngine;

/// <summary>
/// The first-run guide. Its steps are not in the code; the menu, the shop and the race need the
/// step reached, kept in PlayerPrefs so that a returning player stays past the guide, and the calls
/// that move it on. 10 or more is past the guide and opens the parts it gates. instance is the guide
/// in the scene while the player is not past it, otherwise null.
/// </summary>
public class Tutorial : MonoBehaviour {

	public static Tutorial instance;

	public static int tutorialStep {
		get { return PlayerPrefs.GetInt("tutorialStep"); }
		set {
			PlayerPrefs.SetInt("tutorialStep", value);
			PlayerPrefs.Save();
		}
	}

	void OnEnable () {
		if(tutorialStep < 10) instance = this;
	}

	void OnDisable () {
		if(instance == this) instance = null;
	}

	public void MenuSceneButtonClicked (CwwButton btn, string name) {
		Next();
	}

	public void LottoShuffled (VelvelinItemShopNew shop) {
		Next();
	}

	public void LottoSelected (VelvelinItemShopNew shop, int sel) {
		Next();
	}

	void Next () {
		tutorialStep++;
		if(tutorialStep >= 10) instance = null;
	}
}
