/*
 * Collects combo points in a pending pool shown by a number display, then drains the pool into the
 * player's score. Each Bung(amt) call bumps the combo system, adds scaled points, resets a
 * three-second countdown and starts Updat only if it is not already running. When the countdown
 * lapses, FillDown zeroes the combo system and moves the pool into _score0 over several frames.
 */
using UnityEngine;
using System.Collections;

public class CwwComboNum : MonoBehaviour {

	public CwwGame _game;
	public CwwTextNum _num;
	public int comboVal;
	public float cd;
	public CwwComboSystem _comboSys;
	private bool isUpdating;

	private Vector3 _scale1 = Vector3.one * 2f;
	private Vector3 _scale0 = Vector3.one;

	public void Bung () {
		float c = .6f;
		iTween.ShakeScale(gameObject, new Vector3(c,c,c), .2f);
		_num.SetNum(comboVal);
	}

	public void Bung (int amt) {
		_comboSys.Up();
		cd = 3f;
		// For example, amt 100 at realCombo 5 adds 100*5*0.1 = 50; the cast drops any fraction.
		comboVal += (int) (amt * _comboSys.realCombo*.1f);

		Bung();
		if( ! isUpdating ) {
			StartCoroutine("Updat");
		}
	}

	public void BungFriend (int amt) {
		_comboSys.UpBreakFriendCombo();
		cd = 3f;
		comboVal += (int) (amt * _comboSys.realCombo*.1f);

		Bung();
		if( ! isUpdating ) {
			StartCoroutine("Updat");
		}
	}

	private void Start () {
		_num.Reset();
		comboVal = 0;
	}

	IEnumerator Updat () {
		bool done = false;
		isUpdating = true;
		while(!done) {
			cd -= Time.deltaTime;
			if( cd <= 0 )	done = true;
			yield return 0;

		}
		isUpdating = false;
		StartCoroutine("FillDown");
	}
	
	IEnumerator FillDown () {
		bool done = false;
		int dc = 0;
		_comboSys.Zero();
		while(!done) {
			dc = (int) ( (comboVal*0.2f+ 3000) *Time.deltaTime);
			if( comboVal > dc ) {
				_game._data._score0 += dc;
				comboVal -= dc;
			} else {
				_game._data._score0 += comboVal;
				comboVal = 0;
			}

			_num.SetNum(comboVal);

			if( comboVal == 0 ) done = true;
			yield return 0;
		}
		_num.Reset();
	}

	public void InstantFill () {
		_game._data._score0 += comboVal;
		comboVal = 0;
		_num.Reset();
	}
}
