/*
 * Three volume bars, voice, sfx and music, each drawn by scaling its Transform on x. A touch
 * inside the band from 20% to 80% of screen width sets the target of whichever bar's vertical band
 * holds it. Every frame, each bar's scale eases toward its target. Targets load from CoreSetting
 * on enable and are written back and saved when a touch in the band ends or the object is
 * disabled.
 */
using UnityEngine;

public class VelvelinSettingSlider : MonoBehaviour {

	Touch touch;
	float touchPosX;
	float touchPosY;
	float sliderLeft = .2f;
	float sliderRight = .8f;

	/// <summary>
	/// Each pair bounds a bar's band as fractions of screen height measured from the bottom; voice
	/// spans 0.527 to 0.562.
	/// </summary>
	float voice0 = .562f;
	float voice1 = .527f;

	float sfx0 = .485f;
	float sfx1 = .450f;

	float music0 = .407f;
	float music1 = .376f;

	float graphics0 = .334f;
	float graphics1 = .300f;

	public Transform voice, sfx, music, graphics;
	public LogGuy Log;

	float speed = 11f;

	Vector3 voiceTarget = new Vector3(.5f, 1, 1);
	Vector3 sfxTarget = new Vector3(.5f, 1, 1);
	Vector3 musicTarget = new Vector3(.5f, 1, 1);
	Vector3 graphicsTarget = new Vector3(.5f, 1, 1);

	void Start () {
		Log = GameObject.Find("+LogGuy").GetComponent<LogGuy>();
	}

	void OnEnable(){
		Init();
	}

	void OnDisable(){
		DeInit();
	}

	void Update () {

		if(Input.touchCount > 0){
			for (int i = 0; i < Input.touches.Length; i++) {
				touch = Input.touches[i];

				touchPosX = touch.position.x / Screen.width;
				touchPosY = touch.position.y / Screen.height;

				if(touchPosX > sliderLeft && touchPosX < sliderRight){

					switch(touch.phase) {
					case TouchPhase.Began:
						UpdateAllSlider(touch);
					   break;
					   
					case TouchPhase.Moved:
						UpdateAllSlider(touch);
					   break;
					   
					case TouchPhase.Ended:
						DeInit();
					   break;
					}
				}
			}
		}

		// The easing factor is 11 * deltaTime, about 0.18 of the remaining gap per frame at 60
		// fps.
		voice.localScale = Vector3.Lerp(voice.localScale, voiceTarget, speed * Time.deltaTime);
		sfx.localScale = Vector3.Lerp(sfx.localScale, sfxTarget, speed * Time.deltaTime);
		music.localScale = Vector3.Lerp(music.localScale, musicTarget, speed * Time.deltaTime);
		graphics.localScale = Vector3.Lerp(graphics.localScale, graphicsTarget, speed * Time.deltaTime);

	}

	void UpdateAllSlider(Touch touch){

		if(touchPosY < voice0 && touchPosY > voice1){

			// The touch is strictly inside the band, so the target stays between 0 and 1. A touch
			// at x 0.5 gives (0.5 - 0.2) / 0.6 = 0.5.
			voiceTarget = new Vector3( ( touchPosX - sliderLeft ) / (sliderRight - sliderLeft) , 1, 1);
		}

		if(touchPosY < sfx0 && touchPosY > sfx1){

			sfxTarget = new Vector3( ( touchPosX - sliderLeft ) / (sliderRight - sliderLeft) , 1, 1);
		}

		if(touchPosY < music0 && touchPosY > music1){

			musicTarget = new Vector3( ( touchPosX - sliderLeft ) / (sliderRight - sliderLeft) , 1, 1);

		}

	}

	void UpdateSlider(Transform slider, float scale){

		slider.localScale = Vector3.Lerp(slider.localScale, new Vector3(scale, 1, 1), 1 * Time.deltaTime);
	}

	void Init(){
		voiceTarget = new Vector3( CoreSetting.volVoice, 1, 1);
		sfxTarget = new Vector3( CoreSetting.volSfx, 1, 1);
		musicTarget = new Vector3( CoreSetting.volMusic, 1, 1);

	}

	/// <summary>
	/// Stores each bar's target rather than its current scale, so a value is saved even while the
	/// bar is still easing.
	/// </summary>
	void DeInit(){
		CoreSetting.volVoice = voiceTarget.x;
		CoreSetting.volSfx = sfxTarget.x;
		CoreSetting.volMusic = musicTarget.x;
		CoreSetting.SaveLocal();

	}
}
