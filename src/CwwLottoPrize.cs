/// <summary>
/// Shows one prize object out of an array, hiding all the others, and records the chosen index in
/// prize.
/// </summary>
public class CwwLottoPrize : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject[] _prize;
	
	public int prize;
	public CwwLottoPrize()
	{
	}

	public void SetPrize(int p)
	{
		prize = p;
		Toggler(prize, _prize);
	}

	private void Toggler(int i, UnityEngine.GameObject[] go)
	{
		foreach (UnityEngine.GameObject item in go)
		{
			item.SetActive(false);
		}
		// An index outside the array throws after every item is already hidden.
		go[i].SetActive(true);
	}
}
