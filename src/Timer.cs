/*
 * Shows a minutes:seconds countdown with a blinking separator, and fetches a life count and
 * remaining countdown seconds from a server. OnEnable starts the blink loop and one server check.
 * The reply lights wheel icons and, when seconds remain, fixes a local target time that Update
 * counts down toward. Once that time passes, Update runs the check again.
 */
using UnityEngine;
using System.Collections;
using System;
using CwwLib;


public class Timer : MonoBehaviour{
	public CwwTextNum _min;
	public CwwTextNumDigit _sec;
	public GameObject _sep;
	
	public GameObject[] wheels;
	public CwwTextNum moreWheels;

	int life;
	int countdown_time;
	int max_life;

	bool isCountDown = false;
	DateTime targetTime;

	void OnEnable(){
		StartCoroutine("Tick");
		StartCoroutine("VerifyLife");

		SetText(0, 0);
	}

	void Update(){

		if(isCountDown){
			DateTime present = DateTime.Now;
			if(present.CompareTo(targetTime) > 0){
				isCountDown = false;
				StartCoroutine("VerifyLife");
			}else{
				TimeSpan ts = targetTime - present;
				// The cast truncates and minutes are not capped, so 3725 seconds left shows as
				// 62:05.
				int it_min = (int)ts.TotalMinutes;
				int it_sec = ts.Seconds;
				if(it_min >= 0 && it_sec >= 0){
					SetText(it_min, it_sec);
				}
			}
		}
	}

	public void SetText(int min, int sec){
		_min.SetNum(min);
		_sec.SetNum(sec);
	}

	IEnumerator Tick(){
		while(true){

			_sep.SetActive(!_sep.activeSelf); // Tick every half second
			
			yield return new WaitForSeconds(.5f);
		}
	}

	IEnumerator VerifyLife(){
		string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.userId + CwwLib.Cww.secretKey);


		WWW post_url = new WWW(Cww.verifylifeurl + "userId=" + WWW.EscapeURL(CwwLib.Cww.userId) + "&hash=" + hash); 

		yield return post_url;
		
		if(post_url.error != null){
			Debug.Log(post_url.error);
		}else{

			string result = post_url.text;


			
			// The reply is tab-separated, life first and seconds second: "7\t90" gives life 7 and
			// countdown_time 90.
			string[] buffer = result.Split("\t"[0]);


			life = Convert.ToInt32(buffer[0]);
			countdown_time = Convert.ToInt32(buffer[1]);

			int temp_life = life;

			// With life 7 and five wheels, all five show and the leftover 2 goes to moreWheels.
			for(int i=0; i < wheels.Length; i++){
				if(temp_life > 0){
					wheels[i].SetActive(true);
					temp_life -= 1;
				}else{	wheels[i].SetActive(false);	}
			}

			if(temp_life > 0){
				moreWheels.SetNumGold(temp_life);
			}else{
				 moreWheels.SetNumGold(0);
			}

			if(countdown_time > 0){
				targetTime = System.DateTime.Now.AddMilliseconds( countdown_time * 1000 );
				isCountDown = true;
			}

		}
	}
	
}
