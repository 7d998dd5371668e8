/*
 * Shows coin, distance and score on the first three text counters.
 */
using UnityEngine;

public class CwwResult : MonoBehaviour {

	public CwwTextNum[] _txt;

	public void SetVal(int coin, int distance, int score){
		_txt[0].SetNum(coin);
		_txt[1].SetNum(distance);
		_txt[2].SetNum(score);		
	}
}
