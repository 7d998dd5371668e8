using UnityEngine;

public class CwwRankBox : MonoBehaviour {
	
	public GameObject face;
	public GameObject[] carPot;
	public CwwTextNum score;
	public TextMesh name;
	public TextMesh rank;
	public string userId;
	public string facebookId;
	public GameObject gift;
	public VelvelinWeeklyReward reward;
	
	public void SetCurCar()
	{
		SetCurCar(CoreSetting.curCar);
	}
	
	public void SetCurCar(int index)
	{
		// index must lie within carPot; only that car stays shown.
		foreach (GameObject go in carPot)
			go.SetActive(false);
		carPot[index].SetActive(true);
	}
	
	// A friend's bar, its rank set: the weekly reward for that rank.
	public void Init()
	{
		// Ranks are 1-based, reward indexes 0-based; non-numeric rank text throws.
		reward.Init(System.Convert.ToInt32(rank.text) - 1);
	}
	
	// A world bar: no gift to send.
	public void RemoveGift()
	{
		gift.SetActive(false);
	}
}
