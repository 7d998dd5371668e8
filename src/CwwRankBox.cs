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
		foreach (GameObject go in carPot)
			go.SetActive(false);
		carPot[index].SetActive(true);
	}
	
	// A friend's bar: no weekly reward.
	public void Init()
	{
		reward.gameObject.SetActive(false);
	}
	
	// A world bar: no gift to send.
	public void RemoveGift()
	{
		gift.SetActive(false);
	}
}
