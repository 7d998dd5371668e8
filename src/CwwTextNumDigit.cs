/// <summary>
/// Shows an integer across an array of digit displays, least significant digit first, with optional
/// comma objects for thousands and millions. Values at or above max show all nines; the gold
/// variant also blanks leading zeros.
/// </summary>
public class CwwTextNumDigit : UnityEngine.MonoBehaviour
{
	public CwwNumSet[] _num;
	
	public UnityEngine.GameObject[] _comma;
	
	public int max;
	
	private int r;
	
	private int tmp;
	public CwwTextNumDigit()
	{
	}

	public void Reset()
	{
		foreach (CwwNumSet num in _num)
		{
			num.Reset();
			foreach (UnityEngine.GameObject comma in _comma)
			{
				comma.SetActive(false);
			}
		}
	}

	public void SetNum(int n)
	{
		Reset();
		if (n < max)
		{
			for (r = 0; r < _num.Length; r++)
			{
				// Digit r is (n mod 10^(r+1)) / 10^r; for n 4072 and r 1, 4072 mod 100 is 72, and
				// 72 / 10 is 7.
				tmp = n % (int)UnityEngine.Mathf.Pow(10f, r + 1);
				tmp = tmp / (int)UnityEngine.Mathf.Pow(10f, r);
				_num[r].Num(tmp);
			}
		}
		else
		{
			for (r = 0; r < _num.Length; r++)
			{
				_num[r].Num(9);
			}
		}
		UpdateCommas(n);
	}

	public void SetNumGold(int n)
	{
		Reset();
		if (n < max)
		{
			for (r = 0; r < _num.Length; r++)
			{
				tmp = n % (int)UnityEngine.Mathf.Pow(10f, r + 1);
				tmp = tmp / (int)UnityEngine.Mathf.Pow(10f, r);
				_num[r].NumGold(tmp);
			}
		}
		else
		{
			for (r = 0; r < _num.Length; r++)
			{
				_num[r].NumGold(9);
			}
		}
		// Resets zero digits from the top down until the first nonzero one, where setting r to 0
		// ends the loop; digit 0 is never reset, so zero still shows.
		for (r = _num.Length - 1; r > 0; r--)
		{
			if (_num[r].val == 0)
			{
				_num[r].Reset();
			}
			else
			{
				r = 0;
			}
		}
		UpdateCommas(n);
	}

	private void UpdateCommas(int n)
	{
		if (_comma.Length == 0)
		{
			return;
		}
		// Example: 1234567 turns on both commas, 1234 only the first, and 999 hides them all.
		if (n > 999)
		{
			_comma[0].SetActive(true);
		}
		else
		{
			foreach (UnityEngine.GameObject comma in _comma)
			{
				comma.SetActive(false);
			}
		}
		if (n > 999999)
		{
			_comma[1].SetActive(true);
		}
	}
}
