using UnityEngine;

/// <summary>
/// The race's sound effects: one AudioSource object per sound id, plus the striker and turbo loops.
/// </summary>
public class CwwSfxPool : MonoBehaviour {
	public GameObject[] _sfx;
	public GameObject _striker;
	public GameObject _turbo;

	public void PlayOnce(int id) {
		Play(_sfx[id], false);
	}

	public void PlayLoop(int id) {
		Play(_sfx[id], true);
	}

	public void PlayStriker() {
		Play(_striker, true);
	}

	public void StopStriker() {
		_striker.audio.Stop();
	}

	public void PlayTurbo() {
		Play(_turbo, true);
	}

	public void StopTurbo() {
		_turbo.audio.Stop();
	}

	void Play(GameObject go, bool loop) {
		go.audio.volume = CoreSetting.volSfx;
		go.audio.loop = loop;
		go.audio.Play();
	}
}
