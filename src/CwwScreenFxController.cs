/*
 * Plays screen overlays by name: PlayFx starts the matching coroutine by its string name and
 * StopFX ends the looping ones. Skill notices show one _skillNotice entry with its animation for 2
 * s; panic lines and speed lines flicker until stopped, and the emo coroutines blink one _emo
 * object for 4 s while its _emob flag is set. The speed On flags and _emob[2] keep a second copy
 * of those effects from starting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CwwScreenFxController : MonoBehaviour {

	public CwwGame _game;
	public GameObject[] _linePanic;

	public GameObject[] _fxSpeedCen;
	public GameObject[] _fxSpeedLeft;
	public GameObject[] _fxSpeedRight;
	
	
	bool _fxSpeedCenOn;
	bool _fxSpeedLeftOn;
	bool _fxSpeedRightOn;
	
	
	
	public GameObject[] _skillNotice;
	public bool _skillNoticeIsPlaying;
	
	public GameObject[] _emo;
	public bool[] _emob;
	
	public GameObject _face;
	

	/// <summary>
	/// Hides panic lines and skill notices at start; speed and emo objects are left as set in the
	/// scene.
	/// </summary>
	void Start () {
		

		
		
		foreach(GameObject go in _linePanic){
			go.SetActive(false);	
		}
		
		foreach(GameObject go in _skillNotice){
			go.SetActive(false);
		}
		
		_skillNoticeIsPlaying = false;
	}
	
	
	
	/// <summary>
	/// Stop before Play restarts MoveIn from the beginning even if it is still running.
	/// </summary>
	public void PlayFace(){
		_face.animation.Stop();
		_face.animation.Play("MoveIn");
	}
	
	
	public void PlayFx(string fx){
		switch(fx){
		case "FxPanic":
			// Stopping first restarts panic, resetting its 99 s timer; the notice effects are not
			// stopped, so repeated calls run side by side.
			StopCoroutine("FxPanic");
			StartCoroutine("FxPanic");
			break;
		case "FxStriker":
			StartCoroutine("FxStriker");		
			
			PlayFace();
			break;
		case "FxTurbo":
			StartCoroutine("FxTurbo");
			break;
		case "FxTitan":
			StartCoroutine("FxTitan");
			break;
		case "FxForceShield":
			StartCoroutine("FxForceShield");
			break;
		case "FxBuffalo":
			StartCoroutine("FxBuffalo");
			break;
		case "FxRefuel":
			StartCoroutine("FxRefuel");
			break;
		case "FxFever":
			StartCoroutine("FxFever");
			break;
			
			
			
		case "FxMagnet":
			if(_emob[2] == false)
				StartCoroutine("EmoMagnet");
			break;
		case "FxHiding":
			break;
		case "FxHit":
			break;
			
			
		case "FxSpeedCen":
			// The flag is set inside the coroutine, but StartCoroutine runs it to its first yield
			// at once, so a second call in the same frame is already blocked.
			if(_fxSpeedCenOn == false)
				StartCoroutine("FxSpeedCen");
			break;
		case "FxSpeedLeft":
			if(_fxSpeedLeftOn == false)
				StartCoroutine("FxSpeedLeft");
			break;
		case "FxSpeedRight":
			if(_fxSpeedRightOn == false)
				StartCoroutine("FxSpeedRight");
			break;
		}
	}
	
	
	

	
	public void StopFX(string fx){
		
		switch(fx){
		case "FxPanic":
			// Stopping the coroutine skips its own cleanup, so both panic lines are hidden here;
			// the speed cases only clear the flag, and their loops exit on the next frame and hide
			// their objects themselves.
			StopCoroutine("FxPanic");
			_linePanic[0].SetActive(false);
			_linePanic[1].SetActive(false);
			break;
		case "FxSpeedCen":
			_fxSpeedCenOn = false;
			break;
		case "FxSpeedLeft":
			_fxSpeedLeftOn = false;
			break;
		case "FxSpeedRight":
			_fxSpeedRightOn = false;
			break;
		case "FxHiding":
			break;
		}
	}
	
	
	
	
	
	IEnumerator FxPanic(){
		float t = 0;
		float time = 99;
		float ct = 0;
		float interval = 0.06f;
		int lineCt = 0;
		while(t < time){
			t += Time.deltaTime;
			ct += Time.deltaTime;
			if(ct > interval){
				ct = 0;
				lineCt++;
				lineCt %= 2;
				switch(lineCt){
				case 0: _linePanic[0].SetActive(false);	_linePanic[1].SetActive(true);					
					break;
				case 1: _linePanic[0].SetActive(true);	_linePanic[1].SetActive(false);
					break;
				}
			}
			yield return 0;
		}	
		_linePanic[0].SetActive(false);
		_linePanic[1].SetActive(false);		
	}
	
	
	/// <summary>
	/// Every 0.02 s each center speed line is shown or hidden with even odds, until StopFX clears
	/// _fxSpeedCenOn.
	/// </summary>
	IEnumerator FxSpeedCen(){
		
		float ct = 0;
		float interval = 0.02f;
		
		_fxSpeedCenOn = true;
		while(_fxSpeedCenOn){
			
			ct += Time.deltaTime;
			
			if(ct > interval){
				ct = 0;
				
				for(int i = 0; i < _fxSpeedCen.Length;i++){
					if(Random.Range(0,2) == 0)
						_fxSpeedCen[i].SetActive(true);
					else 
						_fxSpeedCen[i].SetActive(false);
				}
			}
			
			
			yield return 0;
		}
		
		foreach(GameObject go in _fxSpeedCen){
			go.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Every 0.03 s lights only index u, cycling 1, 2, 0, so entries past index 2 stay hidden;
	/// FxSpeedRight works the same way.
	/// </summary>
	IEnumerator FxSpeedLeft(){
		float ct = 0;
		float interval = 0.03f;
		int u = 0;
		
		_fxSpeedLeftOn = true;
		while(_fxSpeedLeftOn){
			
			ct += Time.deltaTime;
			
			if(ct > interval){
				ct = 0;
				
				u++;
				u %= 3;
				
				for(int i = 0; i < _fxSpeedLeft.Length;i++){
					if(i == u)
						_fxSpeedLeft[i].SetActive(true);
					else 
						_fxSpeedLeft[i].SetActive(false);
				}
			}
			
			
			yield return 0;
		}
		
		foreach(GameObject go in _fxSpeedLeft){
			go.SetActive(false);
		}
	}
		
	IEnumerator FxSpeedRight(){
		float ct = 0;
		float interval = 0.03f;
		int u = 0;
		
		_fxSpeedRightOn = true;
		while(_fxSpeedRightOn){
			
			ct += Time.deltaTime;
			
			if(ct > interval){
				ct = 0;
				
				u++;
				u %= 3;
				
				for(int i = 0; i < _fxSpeedRight.Length;i++){
					if(i == u)
						_fxSpeedRight[i].SetActive(true);
					else 
						_fxSpeedRight[i].SetActive(false);
				}
			}
			
			
			yield return 0;
		}
		
		foreach(GameObject go in _fxSpeedRight){
			go.SetActive(false);
		}
	}


	
	/// <summary>
	/// Notice indexes: Turbo 0, Striker 1, Titan 2, Refuel 3, Buffalo 4, ForceShield 5, Fever 6, so
	/// _skillNotice needs seven entries.
	/// </summary>
	IEnumerator FxTurbo(){
		int sel = 0;
		
		_skillNotice[sel].SetActive(true);
		_skillNotice[sel].animation.Play("skillNotice");
		
		yield return new WaitForSeconds(2);
		
		_skillNotice[sel].animation.Stop();
		_skillNotice[sel].SetActive(false);			
	}
	
	IEnumerator FxStriker(){
		int sel = 1;
		
		_skillNotice[sel].SetActive(true);
		_skillNotice[sel].animation.Play("skillNotice");
		
		yield return new WaitForSeconds(2);
		
		_skillNotice[sel].animation.Stop();
		_skillNotice[sel].SetActive(false);			
	}
		
	IEnumerator FxTitan(){
		int sel = 2;
		
		_skillNotice[sel].SetActive(true);
		_skillNotice[sel].animation.Play("skillNotice");
		
		yield return new WaitForSeconds(2);
		
		_skillNotice[sel].animation.Stop();
		_skillNotice[sel].SetActive(false);			
	}
	
	IEnumerator FxForceShield(){
		int sel = 5;
		
		_skillNotice[sel].SetActive(true);
		_skillNotice[sel].animation.Play("skillNotice");
		
		yield return new WaitForSeconds(2);
		
		_skillNotice[sel].animation.Stop();
		_skillNotice[sel].SetActive(false);			
	}
	
	IEnumerator FxBuffalo(){
		int sel = 4;
		
		_skillNotice[sel].SetActive(true);
		_skillNotice[sel].animation.Play("skillNotice");
		
		yield return new WaitForSeconds(2);
		
		_skillNotice[sel].animation.Stop();
		_skillNotice[sel].SetActive(false);			
	}
	
	IEnumerator FxRefuel(){
		int sel = 3;
		
		_skillNotice[sel].SetActive(true);
		_skillNotice[sel].animation.Play("skillNotice");
		
		yield return new WaitForSeconds(2);
		
		_skillNotice[sel].animation.Stop();
		_skillNotice[sel].SetActive(false);			
	}
	
	IEnumerator FxFever(){
		int sel = 6;
		
		_skillNotice[sel].SetActive(true);
		_skillNotice[sel].animation.Play("skillNotice");
		
		yield return new WaitForSeconds(2);
		
		_skillNotice[sel].animation.Stop();
		_skillNotice[sel].SetActive(false);			
	}
	
	/// <summary>
	/// Toggles the emo object about every 0.2 s for 4 s, then hides it and clears its _emob flag;
	/// EmoHit and EmoMagnet differ only in the index.
	/// </summary>
	IEnumerator EmoHid(){
		int emoType = 0;
		bool sel = false;
		
		float t = 0;
		float time = 4;
		float ct = 0;
		float interval = 0.2f;
		_emob[emoType] = true;
		while(t < time){
			
			t += Time.deltaTime;
			ct += Time.deltaTime;
			
			if(ct > interval){
				ct = 0;
				sel = !sel;
				_emo[emoType].SetActive(sel);
			}
			
			
			yield return 0;
		}
		_emob[emoType] = false;
		_emo[emoType].SetActive(false);
		
	}
	
	IEnumerator EmoHit(){
		int emoType = 1;
		bool sel = false;
		
		float t = 0;
		float time = 4;
		float ct = 0;
		float interval = 0.2f;
		_emob[emoType] = true;
		while(t < time){
			
			t += Time.deltaTime;
			ct += Time.deltaTime;
			
			if(ct > interval){
				ct = 0;
				sel = !sel;
				_emo[emoType].SetActive(sel);
			}
			
			
			yield return 0;
		}
		_emob[emoType] = false;
		_emo[emoType].SetActive(false);
		
	}
	
	
	IEnumerator EmoMagnet(){
		int emoType = 2;
		bool sel = false;
		
		float t = 0;
		float time = 4;
		float ct = 0;
		float interval = 0.2f;
		
		_emob[emoType] = true;
		while(t < time){
			
			t += Time.deltaTime;
			ct += Time.deltaTime;
			
			if(ct > interval){
				ct = 0;
				sel = !sel;
				_emo[emoType].SetActive(sel);
			}
			
			
			yield return 0;
		}
		_emob[emoType] = false;
		_emo[emoType].SetActive(false);
	}
}
