/// <summary>
/// Shows a price and a value on two number displays, first from the inspector fields at Start, then
/// from each Udt call.
/// </summary>
public class CwwBtnTag : UnityEngine.MonoBehaviour
{
	public int _price;
	public int _val;
	public CwwTextNum priceTxt;
	public CwwTextNum valTxt;
	public CwwBtnTag()
	{
	}

	private void Start()
	{
		priceTxt.SetNum(_price);
		valTxt.SetNum(_val);
	}

	public void Udt(int price, int value)
	{
		_price = price;
		_val = value;
		priceTxt.SetNum(_price);
		valTxt.SetNum(_val);
	}
}
