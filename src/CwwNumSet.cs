/*
 * Shows one digit by hiding every object in both sets and then activating one entry; NumGold picks
 * from num, Num from gnum.
 */
using UnityEngine;


public class CwwNumSet : MonoBehaviour {
	public GameObject[] num;
	public GameObject[] gnum;
	
	public int val;
	
	public void NumGold(int n) {
		Reset();
		
		val = n;
		num[val].SetActive(true);
	}
	public void Num(int n) {
		Reset();
		
		val = n;
		gnum[val].SetActive(true);
	}
	
	public void Reset() {
		foreach(GameObject go in num) go.SetActive(false);
		foreach(GameObject go in gnum) go.SetActive(false);
	}
}
