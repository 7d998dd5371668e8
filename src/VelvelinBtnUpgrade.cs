/*
 * Upgrade button that can hide or show itself, display one icon from a set, and show a price.
 */
using UnityEngine;

public class VelvelinBtnUpgrade : MonoBehaviour {

	public GameObject[] icon;
	public CwwTextNum text;

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void SetType(int index)
	{
		// An index outside the array leaves every icon hidden.
		for(int a=0;a<icon.Length;a++)
		{
			if(a==index)
				icon[a].SetActive(true);
			else
				icon[a].SetActive(false);
		}
	}

	public void SetPrice(int price)
	{
		text.SetNum(price);
	}
}
