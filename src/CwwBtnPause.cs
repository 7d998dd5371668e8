using UnityEngine;

/// <summary>
/// Pauses the race and shows the pause menu; pressed again (or Resume on the menu), it resumes.
/// </summary>
public class CwwBtnPause : Button {
	public CwwGame _game;
	public GameObject _pauseMenu;

	public override void Activate(){
		_game._isPause = !_game._isPause;
		Time.timeScale = _game._isPause ? 0f : 1f;
		_pauseMenu.SetActive(_game._isPause);
	}
}
