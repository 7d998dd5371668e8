using UnityEngine;

public class CwwRankBox : MonoBehaviour {
	
	public GameObject face;
	public GameObject[] carPot;
	public CwwTextNum score;
	public TextMesh name;
	public TextMesh rank;
	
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
}
