/*
 * Shop screen. Item buttons set sel1, which indexes _description and _price, and show that item's
 * description and price with the car at position 1. The "item_box_price" button then acts on
 * whichever item sel1 last pointed at. Coins and item counts live in CoreSetting; purchases change
 * them, save them, and refresh the wallet, item counters and money bar.
 */
using UnityEngine;

public class CwwItemScene : CwwMenuScene
{
	int sel0 = 0;
	int sel1 = 0;

	enum Action {
		striker1500,
		striker3000,
		fuelHalf,
		fuelFull,
		buffalo,
		foreceShield,
		coin,
		trophy,
	}
	Action action;

	public GameObject[] _item;
	/// <summary>
	/// Indices 0 to 5 line up with CoreSetting.item slots and with the buyable sel1 values 0 to 5.
	/// </summary>
	public CwwTextNum[] _itemNum;

	/// <summary>
	/// Indexed by sel1. Slot 6 (gachapon) is never activated, though HideDescription still iterates
	/// over it.
	/// </summary>
	public GameObject[] _description;

	// 購入キーを押したときの価格表記
	public int[] _price;
	public GameObject _itemPrice;
	public CwwTextNum _itemPriceNum;

	// マイカーのポジション
	public int carPos;

	// ウォレット
	public CwwTextNum _walletCoin;
	public CwwTextNum _walletGem;

	public override void Init (int r){
		Handheld.ClearShaderCache ();
		currentScene = r; 
		base.Init (r);
		_setting.SetActive (true);
		_moneyBar.Show ();
		_wheelBar.Hide ();
		switch(r){
		case S.Pop:  
			// sel0の初期化
			sel0 = 0;
			carPos = 0;
			carController.SetState(0);
			carController.SetPos(carPos);
			HideDescription();
			_itemPriceNum.Reset();
			// The saved state is loaded before the wallet and counters are drawn, so they show
			// stored values.
			CoreSetting.Load();
			UpdateWallet();
			UpdateItemNum();
			break;
		}
	}


	public override void DeInit (int r){
		base.DeInit (r);
		_bg.SetActive (false);
	}
	
	protected override void Select (CwwButton btn, string name){
		base.Select (btn, name);
		if (!CoreSetting.acceptInput) {
			return;
		}
		switch (name) {
		default: break;	

		// 以下、item内のメソッド
		case "item_mega":
			// Hiding first leaves only the newly chosen description and price visible.
			HideDescription();
			sel1 = 0;
			_description[sel1].SetActive(true);
			carPos = 1; carController.SetPos(carPos);
			SetPrice();
			break;
		case "item_giga":
			HideDescription();
			sel1 = 1;
			_description[sel1].SetActive(true);
			carPos = 1; carController.SetPos(carPos);
			SetPrice();
			break;
		case "item_ultra":
			HideDescription();
			sel1 = 2;
			_description[sel1].SetActive(true);
			carPos = 1; carController.SetPos(carPos);
			SetPrice();
			break;
		case "item_bumper":
			HideDescription();
			sel1 = 3;
			_description[sel1].SetActive(true);
			carPos = 1; carController.SetPos(carPos);
			SetPrice();
			break;
		case "item_buffaloshield":
			HideDescription();
			sel1 = 4;
			_description[sel1].SetActive(true);
			carPos = 1; carController.SetPos(carPos);
			SetPrice();
			break;
		case "item_forceshield":
			HideDescription();
			sel1 = 5;
			_description[sel1].SetActive(true);
			carPos = 1; carController.SetPos(carPos);
			SetPrice();
			break;
		// Gachapon shows no description or price and returns the car to position 0. Pressing buy
		// then does nothing but save.
		case "item_gachapon1":
			HideDescription();
			sel1 = 6;
			carPos = 0; carController.SetPos(carPos);
			_itemPriceNum.Reset();
			break;
		case "item_coin":
			HideDescription();
			sel1 = 7;
			_description[sel1].SetActive(true);
			carPos = 1; carController.SetPos(carPos);
			SetPrice();
			break;
		case "item_gem":
			HideDescription();
			sel1 = 8;
			_description[sel1].SetActive(true);
			carPos = 1; carController.SetPos(carPos);
			SetPrice();
			break;
		// sel1 is not reset in Init, so a buy acts on the last item chosen, or on 0 if none has
		// been chosen yet.
		case "item_box_price":
			UpdateWallet();
			switch(sel1){
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
				// With 2000 coins and a price of 1500, this spends 1500, adds one of the item and
				// reloads. With 1000 coins, nothing changes.
				if(CoreSetting.coin >= _price[sel1]){
					CoreSetting.UseCoin( _price[sel1]);  
					CoreSetting.AddItem(sel1, 1);
					CoreSetting.Load();
					_itemNum[sel1].SetNum(CoreSetting.item[sel1]);
				}
				break;
			case 6:  /*ガチャガチャ*/
				break;
			// Slot 7 grants coins equal to its price. Slot 8 always grants 100 gems, whatever
			// _price[8] holds.
			case 7: CoreSetting.AddCoin( _price[sel1]); break;
			case 8: CoreSetting.AddGem( 100); break;
			}
			// The save runs on every buy press, even when nothing was bought.
			CoreSetting.Save ();
			UpdateWallet();
			_moneyBar.UpdateText();
			break;
		/*以上、itemメソッド*/
		}
	}

	void UpdateItemNum(){
		// Only the six buyable slots have counters.
		for(int i = 0; i < 6; i++){
			_itemNum[i].SetNum (CoreSetting.item[i]);
		}
	}

	void HideDescription(){
		foreach(GameObject go in _description){
			go.SetActive (false);
		}
		_itemPrice.SetActive (false);
		_itemPriceNum.Reset();
	}
	/// <summary>
	/// This needs sel1 to be set first, since it reads the price for the current selection.
	/// </summary>
	void SetPrice(){
		_itemPrice.SetActive (true);
		_itemPriceNum.SetNum (_price [sel1]);
	}

	void UpdateWallet(){
		_walletCoin.SetNum (CoreSetting.coin);
		_walletGem.SetNum (CoreSetting.gem);
	}
	
}
