/*
 * Shows an integer on digit slots, with slot 0 as the ones digit: all nines at or above max,
 * leading zeros hidden, and commas above 999 and 999999.
 */
using UnityEngine;


public class CwwTextNum : MonoBehaviour {
	public CwwNumSet[] _num;
	public GameObject[] _comma;
	
	public int max;
	
	private int	r;
	private int	tmp;
	
	public void Reset() {
		foreach(CwwNumSet numset in _num) {
			numset.Reset();
			
			foreach(GameObject _go in _comma)
				_go.SetActive(false);
		}
	}
	
	public void SetNum(int n) {
		Reset();
		
		if(n < max) {
			for(r = 0; r < _num.Length; r++) {
				// Digit r is n mod 10^(r+1) divided by 10^r: for n = 4721 and r = 2, 4721 % 1000 =
				// 721, then 721 / 100 = 7.
				tmp = n % (int) Mathf.Pow(10, r + 1);
				tmp = tmp / (int) Mathf.Pow(10, r);
				
				_num[r].Num(tmp);
			}
		} else {
			for(r = 0; r < _num.Length; r++) {
				_num[r].Num(9);
			}
		}
		
		// Walks down from the highest slot hiding zeros until the first nonzero digit, where r = 0
		// ends the loop; slot 0 is never hidden, so zero still shows.
		for(r = _num.Length - 1; r > 0; r--) {
			if(_num[r].val == 0) {
				_num[r].Reset();
			} else {
				r = 0;
			}
		}
		
		if(_comma.Length > 0) {
			if(n > 999) {
				_comma[0].SetActive(true);
			} else {
				foreach(GameObject cm in _comma)
					cm.SetActive(false);
			}
			
			if(n > 999999) {
				_comma[1].SetActive(true);
			}
		}
	}
	
	public void SetNumGold(int n) {
		Reset();
		
		if(n < max) {
			for(r = 0; r < _num.Length; r++) {
				tmp = n % (int) Mathf.Pow(10, r + 1);
				tmp = tmp / (int) Mathf.Pow(10, r);
				
				_num[r].NumGold(tmp);
			}
		} else {
			for(r = 0; r < _num.Length; r++) {
				_num[r].NumGold(9);
			}
		}
		
		for(r = _num.Length - 1; r > 0; r--) {
			if(_num[r].val == 0) {
				_num[r].Reset();
			} else {
				r = 0;
			}
		}
		
		if(_comma.Length > 0) {
			if(n > 999) {
				_comma[0].SetActive(true);
			} else {
				foreach(GameObject cm in _comma)
					cm.SetActive(false);
			}
			
			if(n > 999999) {
				_comma[1].SetActive(true);
			}
		}
	}
}
