/*
 * Runs the shop scene, which has five screens: an item-pack store priced from a server list, a
 * gem-pack carousel bought through in-app purchase, a gem exchange for coins, lives, keys and
 * special keys, a nine-plate lotto played with a normal or gold key, and the main menu. Init picks
 * the starting screen. Select routes each button name to a purchase, a server request or a screen
 * change. Update0 turns horizontal touch drags into carousel moves and places the mobile-payment
 * buttons every frame. Server requests are coroutines that hash their fields with
 * CwwLib.Cww.secretKey, wait for a WWW reply and decode or parse it before refreshing the wallet
 * display. The lotto runs InitLotto, LottoIn, LottoBeforeSel, LottoNormalKey or LottoGoldKey, then
 * Reward, and these steps share keyType, lottoSelected, lottoLeft and the prize stored on each
 * lottoAnchor.
 */
using UnityEngine;
using System;
using System.Collections;
using com.cleawing.flexrank;
using System.Collections.Generic;

/// <summary>
/// Scene controller built on CwwMenuScene: it overrides Start, Init, DeInit, Select and Update0 and
/// uses inherited members such as carController, _moneyBar, lucy and _camera to drive the shop's
/// screens.
/// </summary>
public class VelvelinItemShopNew : CwwMenuScene
{
    int lottoState = 0;
    bool keyType = false; // true = gold key, false = normal key

    int lottoRound = 0;
    /// <summary>
    /// Scratch values that the lotto touch loops overwrite on every frame: the current touch, the
    /// camera ray through its position and the raycast hit used to find which plate or key was
    /// tapped.
    /// </summary>
    Touch ltouch;
    Ray lray;
    RaycastHit lhit;

    /// <summary>
    /// Reward state written by ProcessReward and sent by Reward; when a prize case sets no amount,
    /// amount keeps whatever the previous reward left in it.
    /// </summary>
    int itemId = 0;
    int amount = 0;
    /// <summary>
    /// Working values for RandomPrize: the total of the counted lottoWeight entries and the draw
    /// that is walked down through them.
    /// </summary>
    int sumWeight = 0;
    int prizeRand = 0;
    /// <summary>
    /// sel1 is the item-pack index from 0 to 17 that Select assigns; SetPrice reads _price[sel1]
    /// and BuyItem sends it as packId, so the two must agree on pack order.
    /// </summary>
    int sel0, sel1;
    Action action;

    private enum Action
    {
        striker1500,
        striker3000,
        fuelHalf,
        fuelFull,
        buffalo,
        foreceShield,
        coin,
        trophy
    }

    public GameObject[] _item;
    public GameObject[] _description;
    /// <summary>
    /// Starts with the Inspector values and is replaced by LoadItemPrice with one price per server
    /// row, in the same order as the sel1 pack indices.
    /// </summary>
    public int[] _price;
    public GameObject _itemPrice;
    public CwwTextNum _itemPriceNum;

    /// <summary>
    /// Slot passed to carController.SetPos: 5 when a screen opens, 1 while an item description is
    /// shown, 0 on the item screen.
    /// </summary>
    public int carPos;
    /// <summary>
    /// Indexed by Toggler: 0 main, 1 gem packs, 2 lotto, 3 item packs, 4 gem exchange, as used by
    /// the Active methods; Update0 reads slots 1 and 3 to decide which carousel gets touches.
    /// </summary>
    public GameObject[] scenes;
    public GameObject nameBg;

    /// <summary>
    /// pos0 is where parent stood at Start and pos1 is 1.5 units above it; Update0 moves parent to
    /// one of them each frame depending on mobileChargingOn.
    /// </summary>
    private Vector3 pos0, pos1;
    public GameObject parent;
    public GameObject shop_exchange;
    public GameObject shop_gem;
    public GameObject shop_item;
    public GameObject shop_lotto;
    public GameObject shop_mc;
    public GameObject shop_truemoney;

    protected override void Start()
    {
        base.Start();
        // Prize indices listed here (0 to 10 and 42 to 46) make a normal-key lotto prize go
        // through the car unlock or upgrade path in Reward; any other prize goes to the add-item
        // endpoint.
        selList.Add(0); // mega
        selList.Add(1); // giga
        selList.Add(2); // ultra
        selList.Add(3); // bumper
        selList.Add(4); // turbo
        selList.Add(5); // attack
        selList.Add(6); // star
        selList.Add(7); // heart
        selList.Add(8); // buffalo
        selList.Add(9); // force
        selList.Add(10); // ice
        selList.Add(42); // striker1500
        selList.Add(43); // striker3000
        selList.Add(44); // fuelHalf
        selList.Add(45); // fuelFull
        selList.Add(46); // buffalo

        // Read once at Start, so pos0 keeps the untouched position even after Update0 has moved
        // parent to pos1.
        pos0 = parent.transform.position;
        pos1 = pos0 + Vector3.up * 1.5f;

        IAP.init("YOUR_STORE_LICENSE_PUBLIC_KEY");
    }

    /// <summary>
    /// Opens the shop on sub-screen r: S.Pop for the main menu, 3 for gem packs, and 4 to 7 for the
    /// coin, life, key and special exchange tabs. LottoBeforeSel also calls Init(6) or Init(7) when
    /// a lotto play is refused, which lands the player on the matching key exchange tab.
    /// </summary>
    public override void Init(int r)
    {
        Log.Push("internetReachability : " + Application.internetReachability);
        // Sets mobileChargingOn from the network type, carrier country and tutorial progress
        // before the screen opens, so Update0 shows or hides the mobile-payment buttons from the
        // first frame.
        CheckConnection();
        logEvent = LogEvent.Shopping.ToString();
        Handheld.ClearShaderCache();

        currentScene = r;
        base.Init(r);

        _setting.SetActive(true);
        _moneyBar.Show();
        _wheelBar.Hide();

        defaultSpecial = 1;

        // Reloads lottoWeight from txtFile each time the shop opens, so RandomPrize always draws
        // from the text asset's weights and not from leftover Inspector values.
        SetLottoWeight();

        switch (r)
        {
            case S.Pop: // shop main
                // The main menu opens when defaultSpecial is positive or the tutorial is before
                // step 10; the other branch opens the exchange screen on the special tab.
                if (defaultSpecial > 0 || Tutorial.tutorialStep < 10)
                {
                    sel0 = 0;

                    carPos = 5;
                    carController.SetState(0);
                    carController.SetPos(carPos);

                    // Each screen starts with no description and an empty price, so a pack chosen
                    // on an earlier visit does not show a stale price.
                    HideDescription();
                    _itemPriceNum.Reset();
                    UpdateWallet();
                    ActiveMain(true);
                }
                else
                {
                    defaultSpecial++;

                    sel0 = 0;

                    carPos = 5;
                    carController.SetState(0);
                    carController.SetPos(carPos);

                    HideDescription();
                    _itemPriceNum.Reset();
                    UpdateWallet();
                    ActiveGemX(true);
                    xCoin.SetActive(false);
                    xKey.SetActive(false);
                    xLife.SetActive(false);
                    xSpecial.SetActive(true);
                }
                break;
            case 3: // gem shop
                sel0 = 0;

                carPos = 5;
                carController.SetState(0);
                carController.SetPos(carPos);

                HideDescription();
                _itemPriceNum.Reset();
                UpdateWallet();
                ActiveGem(true);
                break;
            case 4: // exchange - coin
                sel0 = 0;

                carPos = 5;
                carController.SetState(0);
                carController.SetPos(carPos);

                HideDescription();
                _itemPriceNum.Reset();
                UpdateWallet();
                // ActiveGemX itself leaves only xSpecial active, so the tab choice must come after
                // it; here the coin tab is the only one left visible.
                ActiveGemX(true);
                xCoin.SetActive(true);
                xKey.SetActive(false);
                xLife.SetActive(false);
                xSpecial.SetActive(false);
                break;
            // Same setup as the coin tab, but only the life panel stays visible.
            case 5: // exchange - life
                sel0 = 0;

                carPos = 5;
                carController.SetState(0);
                carController.SetPos(carPos);

                HideDescription();
                _itemPriceNum.Reset();
                UpdateWallet();
                ActiveGemX(true);
                xCoin.SetActive(false);
                xKey.SetActive(false);
                xLife.SetActive(true);
                xSpecial.SetActive(false);
                break;
            // Opened directly when a normal-key lotto play is refused, showing the key panel.
            case 6: // exchange - key
                sel0 = 0;

                carPos = 5;
                carController.SetState(0);
                carController.SetPos(carPos);

                HideDescription();
                _itemPriceNum.Reset();
                UpdateWallet();
                ActiveGemX(true);
                xCoin.SetActive(false);
                xKey.SetActive(true);
                xLife.SetActive(false);
                xSpecial.SetActive(false);
                break;
            // Opened directly when a gold-key lotto play is refused, showing the special panel.
            case 7: // exchange - special
                sel0 = 0;

                carPos = 5;
                carController.SetState(0);
                carController.SetPos(carPos);

                HideDescription();
                _itemPriceNum.Reset();
                UpdateWallet();
                ActiveGemX(true);
                xCoin.SetActive(false);
                xKey.SetActive(false);
                xLife.SetActive(false);
                xSpecial.SetActive(true);
                break;
        }
        // Runs for every r, so the exchange slots are filled from CwwLib.Cww data even when the
        // exchange screen is not the one opened.
        StartCoroutine(InitGemX());
    }

    /// <summary>
    /// Hides _bg after the base class has torn the scene down.
    /// </summary>
    public override void DeInit(int r)
    {
        base.DeInit(r);
        _bg.SetActive(false);
    }

    public IEnumerator InitGemX()
    {
        // Waits one frame before reading CwwDatabank.gemXItems and the slot arrays.
        yield return 0;

        // The id arrays are rebuilt on every run and sized to match their slot arrays; a slot that
        // is hidden or has no matching key keeps a null id.
        sCoinId = new string[sCoin.Length];
        sLifeId = new string[sLife.Length];
        sKeyId = new string[sKey.Length];
        sSpecialId = new string[sSpecial.Length];
        int type = 0; //0 = "coin", 1 = "life", 2 = "key", 3 = "special"
        // Each key names one exchange offer; its prefix selects the tab and its last
        // underscore-separated part selects the slot.
        foreach (string key in CwwDatabank.gemXItems.Keys)
        {
            string[] key_splited = key.Split('_');
            int index = -1;

            // For example "GEMX_COIN_2" splits into "GEMX", "COIN", "2" and gives index 2; a key
            // whose last part is not an integer is skipped entirely.
            if (int.TryParse(key_splited[key_splited.Length - 1], out index))
            {
                GemXItem item = CwwDatabank.gemXItems[key];
                GameObject[] sTarget = new GameObject[0];
                CwwTextNum[] sTargetAddAmount = new CwwTextNum[0];
                CwwTextNum[] sTargetAmount = new CwwTextNum[0];
                CwwTextNum[] sTargetGem = new CwwTextNum[0];

                // The Substring cuts the trailing "0", so the test is for the prefix "GEMX_COIN_".
                // The four tests are separate ifs rather than else-ifs, and the prefixes are
                // distinct, so at most one of them matches a given key.
                if (key.Contains("GEMX_COIN_0".Substring(0, "GEMX_COIN_0".Length - 1)))
                {
                    sTarget = sCoin;
                    sTargetAddAmount = sCoinAddAmount;
                    sTargetAmount = sCoinAmount;
                    sTargetGem = sCoinGem;
                    type = 0;
                }
                if (key.Contains("GEMX_LIFE_0".Substring(0, "GEMX_LIFE_0".Length - 1)))
                {
                    sTarget = sLife;
                    sTargetAddAmount = sLifeAddAmount;
                    sTargetAmount = sLifeAmount;
                    sTargetGem = sLifeGem;
                    type = 1;
                }
                if (key.Contains("GEMX_KEY_0".Substring(0, "GEMX_KEY_0".Length - 1)))
                {
                    sTarget = sKey;
                    sTargetAddAmount = sKeyAddAmount;
                    sTargetAmount = sKeyAmount;
                    sTargetGem = sKeyGem;
                    type = 2;
                }
                // "GEMX_GKEY_" does not contain "GEMX_KEY_", so gold-key offers go only to the
                // special tab and normal-key offers only to the key tab.
                if (key.Contains("GEMX_GKEY_0".Substring(0, "GEMX_GKEY_0".Length - 1)))
                {
                    sTarget = sSpecial;
                    sTargetAddAmount = sSpecialAddAmount;
                    sTargetAmount = sSpecialAmount;
                    sTargetGem = sSpecialGem;
                    type = 3;
                }

                // A key with none of the four prefixes leaves every target array empty and fails
                // here. The index checks keep a slot number from the server within all four arrays
                // before any of them is indexed.
                if (sTarget.Length > 0 &&
                    sTargetGem.Length > 0 &&
                    sTargetAmount.Length > 0 &&
                    sTargetAddAmount.Length > 0 &&
                    index < sTarget.Length &&
                    index < sTargetAddAmount.Length &&
                    index < sTargetAmount.Length &&
                    index < sTargetGem.Length &&
                    sTarget[index] != null)
                {
                    // Offers flagged hidden deactivate their slot, and their id is not recorded.
                    if (item.hidden)
                    {
                        sTarget[index].SetActive(false);
                    }
                    else
                    {
                        sTarget[index].SetActive(true);
                        if (sTargetAmount[index] != null)
                        {
                            // Labels may be missing for some slots, so each one is checked for
                            // null separately; the added amount is drawn with SetNumGold.
                            sTargetAmount[index].SetNum(item.amount);
                        }
                        if (sTargetAddAmount[index] != null)
                        {
                            sTargetAddAmount[index].SetNumGold(item.add_amount);
                        }
                        if (sTargetGem[index] != null)
                        {
                            sTargetGem[index].SetNum(item.gem);
                        }

                        // The stored key is what Select later passes to GemExchange when the slot
                        // with the same index is tapped.
                        if (type == 0)
                            sCoinId[index] = key;
                        if (type == 1)
                            sLifeId[index] = key;
                        if (type == 2)
                            sKeyId[index] = key;
                        if (type == 3)
                            sSpecialId[index] = key;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles a button press by name. Exchange slots are matched first by comparing the name with
    /// every slot object, then the switch handles item packs, purchases, tab changes and lotto
    /// keys.
    /// </summary>
    protected override void Select(CwwButton btn, string name)
    {
        base.Select(btn, name);

        // Runs after base.Select, so the base class sees every press, but this shop ignores
        // presses while CoreSetting.acceptInput is false.
        if (CoreSetting.acceptInput == false) return;

        // A tapped exchange slot is found by its GameObject name, and the id at the same index,
        // filled by InitGemX, names the offer sent to CwwLib.Cww.GemExchange, which reports back
        // through OnGemXFinish or OnGemXFail.
        for (int i = 0; i < sCoin.Length; i++)
        {
            GameObject g = sCoin[i];
            if (g.name.Equals(name) && sCoinId != null && i <= sCoinId.Length)
            {
                StartCoroutine(CwwLib.Cww.GemExchange(sCoinId[i], OnGemXFinish, OnGemXFail));
            }
        }

        for (int i = 0; i < sLife.Length; i++)
        {
            GameObject g = sLife[i];
            if (g.name.Equals(name) && sLifeId != null && i <= sLifeId.Length)
            {
                StartCoroutine(CwwLib.Cww.GemExchange(sLifeId[i], OnGemXFinish, OnGemXFail));
            }
        }

        for (int i = 0; i < sKey.Length; i++)
        {
            GameObject g = sKey[i];
            if (g.name.Equals(name) && sKeyId != null && i <= sKeyId.Length)
            {
                StartCoroutine(CwwLib.Cww.GemExchange(sKeyId[i], OnGemXFinish, OnGemXFail));
            }
        }

        for (int i = 0; i < sSpecial.Length; i++)
        {
            GameObject g = sSpecial[i];
            if (g.name.Equals(name))
            {
                StartCoroutine(CwwLib.Cww.GemExchange(sSpecialId[i], OnGemXFinish, OnGemXFail));
            }
        }

        switch (name)
        {
            // Each item button stores its pack index in sel1 and shows its price. sel1 % 6 picks
            // one of six shared descriptions, so the x3 and x5 packs reuse the single-pack text:
            // item_gigax5 sets sel1 13 and 13 % 6 = 1 shows the giga description.
            case "item_mega":
                HideDescription();
                sel1 = 0;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_giga":
                HideDescription();
                sel1 = 1;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_ultra":
                HideDescription();
                sel1 = 2;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_bumper":
                HideDescription();
                sel1 = 3;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_buffaloshield":
                HideDescription();
                sel1 = 4;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_forceshield":
                HideDescription();
                sel1 = 5;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_megax3":
                HideDescription();
                sel1 = 6;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_gigax3":
                HideDescription();
                sel1 = 7;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_ultrax3":
                HideDescription();
                sel1 = 8;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_bumperx3":
                HideDescription();
                sel1 = 9;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_buffaloshieldx3":
                HideDescription();
                sel1 = 10;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_forceshieldx3":
                HideDescription();
                sel1 = 11;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_megax5":
                HideDescription();
                sel1 = 12;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_gigax5":
                HideDescription();
                sel1 = 13;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_ultrax5":
                HideDescription();
                sel1 = 14;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_bumperx5":
                HideDescription();
                sel1 = 15;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_buffaloshieldx5":
                HideDescription();
                sel1 = 16;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            case "item_forceshieldx5":
                HideDescription();
                sel1 = 17;
                carPos = 1;
                carController.SetPos(carPos);
                SetPrice();
                Toggler(sel1 % 6, _description);
                break;
            // Buys the pack last chosen in sel1, paying with the type "coin".
            case "item_box_price":
                StartCoroutine(BuyItem("coin"));
                break;





            // The g1 to g8 buttons each start the in-app purchase with the same number;
            // OnIAPComplete receives the result.
            case "g1": // IAP 1
                Log.Push("g1 pressed");
                StartCoroutine(CwwLib.Cww.IAPStart("IAP_1", OnIAPComplete));
                break;
            case "g2": // IAP 2
                Log.Push("g2 pressed");
                StartCoroutine(CwwLib.Cww.IAPStart("IAP_2", OnIAPComplete));
                break;
            case "g3": // IAP 3
                Log.Push("g3 pressed");
                StartCoroutine(CwwLib.Cww.IAPStart("IAP_3", OnIAPComplete));
                break;
            case "g4": // IAP 4
                Log.Push("g4 pressed");
                StartCoroutine(CwwLib.Cww.IAPStart("IAP_4", OnIAPComplete));
                break;
            case "g5": // IAP 5
                Log.Push("g5 pressed");
                StartCoroutine(CwwLib.Cww.IAPStart("IAP_5", OnIAPComplete));
                break;
            case "g6": // IAP 6
                Log.Push("g6 pressed");
                StartCoroutine(CwwLib.Cww.IAPStart("IAP_6", OnIAPComplete));
                break;
            case "g7": // IAP 7
                Log.Push("g7 pressed");
                StartCoroutine(CwwLib.Cww.IAPStart("IAP_7", OnIAPComplete));
                break;
            case "g8": // IAP 8
                Log.Push("g8 pressed");
                StartCoroutine(CwwLib.Cww.IAPStart("IAP_8", OnIAPComplete));
                break;
            // Before tutorial step 10 the exchange opens on the coin tab; afterwards it opens on
            // the special tab.
            case "shop_exchange":
                ActiveGemX(true);
                if (Tutorial.instance != null && Tutorial.tutorialStep < 10)
                {
                    xCoin.SetActive(true);
                    xKey.SetActive(false);
                    xLife.SetActive(false);
                    xSpecial.SetActive(false);
                }
                else
                {
                    xCoin.SetActive(false);
                    xKey.SetActive(false);
                    xLife.SetActive(false);
                    xSpecial.SetActive(true);
                }
                break;
            case "shop_gem":
                ActiveGem(true);
                break;
            case "shop_item":
                ActiveItem(true);
                break;
            case "shop_lotto":
                ActiveLotto(true);
                break;
            // Opens an external payment page in the browser; both buttons are visible only while
            // mobileChargingOn is true.
            case "pay_mobile":
                StartCoroutine(CallMobileCharging());
                break;
            case "pay_true":
                StartCoroutine(CallPrepaid());
                break;
            case "Tapjoy":
                tapjoy.ShowOffer();
                break;
            // The four tab buttons inside the exchange screen do nothing until tutorial step 10,
            // which keeps the player on the tab the tutorial opened.
            case "tap_coin":
                if (Tutorial.tutorialStep >= 10)
                {
                    xCoin.SetActive(true);
                    xKey.SetActive(false);
                    xLife.SetActive(false);
                    xSpecial.SetActive(false);
                }
                break;
            case "tap_key":
                if (Tutorial.tutorialStep >= 10)
                {
                    xCoin.SetActive(false);
                    xKey.SetActive(true);
                    xLife.SetActive(false);
                    xSpecial.SetActive(false);
                }
                break;
            case "tap_life":
                if (Tutorial.tutorialStep >= 10)
                {
                    xCoin.SetActive(false);
                    xKey.SetActive(false);
                    xLife.SetActive(true);
                    xSpecial.SetActive(false);
                }
                break;
            case "tap_spc":
                if (Tutorial.tutorialStep >= 10)
                {
                    xCoin.SetActive(false);
                    xKey.SetActive(false);
                    xLife.SetActive(false);
                    xSpecial.SetActive(true);
                }
                break;
            // Starts the in-app purchase "IAP_9" for this button.
            case "SPL":
                StartCoroutine(CwwLib.Cww.IAPStart("IAP_9", OnIAPComplete));
                break;
            // Closes the key-choice popup and starts a lotto round with the normal key; the gold
            // key below is accepted only after tutorial step 10.
            case "lottok0":
                lottoPopup[0].transform.parent.gameObject.SetActive(false);
                keyType = false;
                InitLotto();
                break;
            case "lottok1":
                if (Tutorial.tutorialStep >= 10)
                {
                    lottoPopup[0].transform.parent.gameObject.SetActive(false);
                    keyType = true;
                    Debug.Log("lottokey1");
                    InitLotto();
                }
                break;
            // Shortcut buttons for buying more keys: Add_key0 opens the key tab and Add_key1 the
            // special tab, both only after tutorial step 10.
            case "Add_key0":
                if (Tutorial.tutorialStep >= 10)
                {
                    ActiveGemX(true);
                    xCoin.SetActive(false);
                    xKey.SetActive(true);
                    xLife.SetActive(false);
                    xSpecial.SetActive(false);
                }
                break;
            case "Add_key1":
                if (Tutorial.tutorialStep >= 10)
                {
                    ActiveGemX(true);
                    xCoin.SetActive(false);
                    xKey.SetActive(false);
                    xLife.SetActive(false);
                    xSpecial.SetActive(true);
                }
                break;
        }
    }


    /// <summary>
    /// Fetches the pack price list and fills _price, then refreshes the item counts. A failed
    /// request only logs the error, so _price keeps its previous values.
    /// </summary>
    IEnumerator LoadItemPrice()
    {
        CwwLib.Cww.ShowLoader("Syncing...", "Loading item prices.");

        // The server checks this hash of user id, mr.id and secretKey concatenated in that order,
        // so any change to the order must also be made on the server.
        string hash = CwwLib.Cww.Md5Sum
                                        (
                                            CwwLib.Cww.userId
                                            + CwwLib.Cww.mr.id
                                            + CwwLib.Cww.secretKey
                                        );
        WWWForm form = new WWWForm();
        form.AddField("userId", CwwLib.Cww.userId);
        form.AddField("facebookId", CwwLib.Cww.mr.id);
        form.AddField("hash", hash);
        string post_url = CwwLib.Cww.loaditempriceurl;
        WWW hs_get = new WWW(post_url, form);
        yield return hs_get;

        if (hs_get.error != null)
        {
            Debug.Log(hs_get.error);
        }
        else
        {
            // The reply has one row per pack with tab-separated columns. The last split element is
            // dropped because it is the text after the final newline: "a\nb\n" splits into "a",
            // "b" and "" and gives two prices.
            string[] row = hs_get.text.Split("\n"[0]);
            _price = new int[row.Length - 1];

            for (int i = 0; i < row.Length - 1; i++)
            {
                string[] buffer = row[i].Split("\t"[0]);
                // Column 2 holds a discounted price and column 1 the normal price. A row
                // "0\t100\t80" gives 80, while "1\t200\t0" gives 200 because a discount of 0 means
                // there is none.
                if (Convert.ToInt32(buffer[2]) > 0) // if has discounted item
                {
                    _price[i] = Convert.ToInt32(buffer[2]); // set price as discounted item
                }
                else // no discounted item
                {
                    _price[i] = Convert.ToInt32(buffer[1]);
                }
            }
        }

        yield return 0;

        // Runs after both success and failure, which also hides the loader shown at the start.
        UpdateItemNum();
        CwwLib.Cww.HideLoader();
    }

    /// <summary>
    /// Buys pack sel1 with the given currency type, updates the inventory from the reply, then
    /// reloads user info so the wallet shows the new balance.
    /// </summary>
    IEnumerator BuyItem(string type)
    {
        CwwLib.Cww.ShowLoader("Syncing...", "Buying item(s).");

        // Plain string concatenation: with sel1 7 and type "coin", the hashed text is userId +
        // "7coin" + secretKey.
        string hash = CwwLib.Cww.Md5Sum
                                        (
                                            CwwLib.Cww.userId
                                            + sel1
                                            + type
                                            + CwwLib.Cww.secretKey
                                        );
        WWWForm form = new WWWForm();
        form.AddField("userId", CwwLib.Cww.userId);
        form.AddField("packId", "" + sel1);
        form.AddField("type", type);
        form.AddField("hash", hash);
        string post_url = CwwLib.Cww.buyitemurl;
        WWW hs_get = new WWW(post_url, form);
        yield return hs_get;

        if (hs_get.error != null)
        {
            Debug.Log(hs_get.error);
            CwwLib.Cww.HideLoader();
        }
        else
        {
            CwwLib.Cww.DecryptInventrory(hs_get.text);
            Debug.Log(hs_get.text);

            CwwLib.Cww.HideLoader();
        }

        yield return 0;

        // Reloads user info whether or not the purchase request succeeded.
        StartCoroutine(LoadUserInfo());
    }

    /// <summary>
    /// Opens the mobile charging page with mr.id and the escaped device value from
    /// PelnetiaPlugin.GetSSIDName as query parameters; the page itself is handled outside the game.
    /// </summary>
    IEnumerator CallMobileCharging()
    {
        yield return 0;

        string url = CwwLib.Cww.mobile_chargeing_starturl + "GUserID=" + CwwLib.Cww.mr.id + "&deviceID=" + WWW.EscapeURL(PelnetiaPlugin.GetSSIDName());
        Application.OpenURL(url);
    }

    /// <summary>
    /// Opens the prepaid page with userId and mr.id in the query string.
    /// </summary>
    IEnumerator CallPrepaid()
    {
        string url = CwwLib.Cww.prepaidurl + "guserid=" + CwwLib.Cww.userId + "&fbid=" + CwwLib.Cww.mr.id;
        Application.OpenURL(url);

        yield return 0;
    }

    /// <summary>
    /// Callback for every IAPStart. The loader is hidden in all cases, and only a successful
    /// purchase goes on to confirm it with the server.
    /// </summary>
    void OnIAPComplete(bool isSuccess)
    {
        Log.Push("--OnIAPComplete : " + isSuccess);
        CwwLib.Cww.HideLoader();

        if (isSuccess)
        {
            StartCoroutine(IAPCompleted());
        }
    }

    IEnumerator IAPCompleted()
    {
        Log.Push("--IAPCompleted");

        // Each yield return StartCoroutine waits for the inner coroutine to finish, so the
        // purchase is confirmed with the last item id and confirm code before user info and
        // unlocked cars are reloaded, in that order.
        yield return StartCoroutine
                                    (
                                        CwwLib.Cww.IAPEnd
                                                            (
                                                                CwwLib.Cww.lastIAPItemId,
                                                                CwwLib.Cww.lastIAPConfirmCode
                                                            )
                                    );

        yield return StartCoroutine(LoadUserInfo());
        yield return StartCoroutine(LoadUnlockedCar());

        lucy.ShowLucy(0, 2);
        CwwLib.Cww.HideLoader();
    }

    /// <summary>
    /// Called by GemExchange on success: it refreshes the wallet from the server and shows the
    /// received item id and amount through lucy.
    /// </summary>
    void OnGemXFinish(int itemId, int Amount)
    {
        CwwLib.Cww.HideLoader();

        StartCoroutine(LoadUserInfo());
        lucy.ShowLucyGotItem(itemId, Amount, 2);
    }

    void OnGemXFail()
    {
        CwwLib.Cww.HideLoader();
        lucy.ShowLucy(4, 2);
    }

    /// <summary>
    /// Reloads the unlocked-car list with a GET whose user id and name are URL-escaped, then
    /// decodes it; a failure only logs the error.
    /// </summary>
    IEnumerator LoadUnlockedCar()
    {
        Log.Push(CwwLib.Cww.loadunlockedcarurl);
        string hash = CwwLib.Cww.Md5Sum
                                        (
                                            CwwLib.Cww.userId
                                            + CwwLib.Cww.mr.name
                                            + CwwLib.Cww.secretKey
                                        );
        string post_url = CwwLib.Cww.loadunlockedcarurl
                            + "userId=" + WWW.EscapeURL(CwwLib.Cww.userId)
                            + "&name=" + WWW.EscapeURL(CwwLib.Cww.mr.name)
                            + "&hash=" + hash;
        WWW hs_get = new WWW(post_url);
        yield return hs_get;

        if (hs_get.error != null)
        {
            Debug.Log(hs_get.error);
        }
        else
        {
            CwwLib.Cww.DecryptUnlockedCar(hs_get.text);
        }
    }


    /// <summary>
    /// Copies the first six item counts from CoreSetting.item into _itemNo, so _itemNo must hold at
    /// least six labels.
    /// </summary>
    private void UpdateItemNum()
    {
        for (int i = 0; i < 6; i++)
        {
            _itemNo[i].SetNum(CoreSetting.item[i]);
        }
    }

    /// <summary>
    /// Hides all pack descriptions and the price box and clears the price number.
    /// </summary>
    private void HideDescription()
    {
        for (int i = 0; i < _description.Length; i++)
        {
            _description[i].SetActive(false);
        }
        _itemPrice.SetActive(false);
        _itemPriceNum.Reset();
    }

    /// <summary>
    /// Shows the price of pack sel1, which must be a valid index into _price; for example sel1 17
    /// needs at least 18 prices loaded.
    /// </summary>
    private void SetPrice()
    {
        _itemPrice.SetActive(true);
        _itemPriceNum.SetNum(_price[sel1]);
        Debug.Log(_price[sel1]);
    }

    private void UpdateWallet() // for all use
    {
        _moneyBar.UpdateText();
        UpdateItemNum();
    }

    /// <summary>
    /// Reloads the player's info, keyed by mr.id, and refreshes the wallet. A failed request waits
    /// one second and starts a fresh copy of itself, so it retries until a request succeeds, and
    /// the wallet is still refreshed with the existing values after each failure.
    /// </summary>
    IEnumerator LoadUserInfo()
    {
        string hash = CwwLib.Cww.Md5Sum
                                        (
                                            CwwLib.Cww.mr.id +
                                            CwwLib.Cww.secretKey
                                        );
        string post_url = CwwLib.Cww.loaduserinfourl
                            + "facebookId=" + WWW.EscapeURL(CwwLib.Cww.mr.id)
                            + "&hash=" + hash;
        WWW hs_get = new WWW(post_url);
        yield return hs_get;

        if (hs_get.error != null)
        {
            yield return new WaitForSeconds(1f);
            StartCoroutine(LoadUserInfo());
            Debug.Log(hs_get.error);
        }
        else
        {
            CwwLib.Cww.DecryptUserInfo(hs_get.text);
        }

        UpdateWallet();
    }

    /// <summary>
    /// Shows screen 0 and sets the four tab buttons to e.
    /// </summary>
    private void ActiveMain(bool e)
    {
        _moneyBar.Show();
        Toggler(0, scenes);
        shop_exchange.SetActive(e);
        shop_gem.SetActive(e);
        shop_item.SetActive(e);
        shop_lotto.SetActive(e);
        nameBg.SetActive(true);
    }
    private void ActiveGem(bool e)
    {
        _moneyBar.Show();
        Toggler(1, scenes);
        carController.SetState(0); carController.SetPos(5);
        nameBg.SetActive(true);
    }
    /// <summary>
    /// Lotto screen: the money bar is hidden, the key-choice popup is opened and the inventory is
    /// reloaded so key counts are current. Reward also calls this to end a round.
    /// </summary>
    private void ActiveLotto(bool e)
    {
        _moneyBar.Hide();
        Toggler(2, scenes);
        carController.SetState(0);
        carController.SetPos(5);
        lottoPopup[0].transform.parent.gameObject.SetActive(true);
        UpdateKey();
        StartCoroutine(LoadInventory());
    }

    /// <summary>
    /// Opens the item screen, starts the price download and resets the carousel so pack 0 sits in
    /// the centre.
    /// </summary>
    private void ActiveItem(bool e)
    {
        StartCoroutine(LoadItemPrice());
        _moneyBar.Show();
        Toggler(3, scenes);
        carController.SetState(0);
        carController.SetPos(0);
        for (int i = 0; i < _description.Length; i++)
        {
            _description[i].SetActive(false);
        }
        // Moves the pack that was centred to the right slot before resetting itemSel, so only pack
        // 0 ends up in the centre, itemPos[1].
        itemPack[itemSel].transform.position = itemPos[2].transform.position;
        itemSel = 0;
        itemPack[itemSel].transform.position = itemPos[1].transform.position;
        Toggler(itemSel, eggYellow);
        nameBg.SetActive(true);
    }

    /// <summary>
    /// Opens the exchange screen with only the special panel visible. When e is true it also
    /// refills the slots through InitGemX; callers that want another tab must switch panels after
    /// this call.
    /// </summary>
    private void ActiveGemX(bool e)
    {
        _moneyBar.Show();
        Toggler(4, scenes);
        carController.SetState(0); carController.SetPos(5);
        nameBg.SetActive(true);
        xCoin.SetActive(false);
        xKey.SetActive(false);
        xLife.SetActive(false);
        xSpecial.SetActive(true);
        if (e)
        {
            StartCoroutine(InitGemX());
        }
    }

    // [Used in all]
    private void Toggler(int i, GameObject[] go)
    {
        // Switches off every object in go, then switches on only go[i]; i must be a valid index
        // into go.
        for (int n = 0; n < go.Length; n++)
        {
            go[n].SetActive(false);
        }
        go[i].SetActive(true);
    }


    /// <summary>
    /// Filled in Start with the car prize indices that Reward checks.
    /// </summary>
    public List<int> selList = new List<int>();

    /// <summary>
    /// Set by CheckConnection and read every frame by Update0.
    /// </summary>
    public bool mobileChargingOn = true;
    /// <summary>
    /// Each frame, touches drive the carousel of whichever screen is active: item packs on
    /// scenes[3], gem packs on scenes[1]. Then the payment buttons and parent are placed to match
    /// mobileChargingOn.
    /// </summary>
    protected override void Update0()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touches.Length; i++)
            {
                ix = Input.touches[i];
                switch (ix.phase)
                {
                    case TouchPhase.Began:
                        if (scenes[3].activeSelf)
                        {
                            // x is divided by Screen.width, so drag distances are fractions of
                            // screen width and the 0.05 threshold works the same at any
                            // resolution.
                            StartDrag(ix.position.x / Screen.width);
                        }
                        else if (scenes[1].activeSelf)
                        {
                            StartDragGem(ix.position.x / Screen.width);
                        }
                        break;
                    case TouchPhase.Moved:
                        if (scenes[3].activeSelf)
                        {
                            CheckDrag(ix.position.x / Screen.width);
                        }
                        else if (scenes[1].activeSelf)
                        {
                            CheckDragGem(ix.position.x / Screen.width);
                        }
                        break;
                    case TouchPhase.Stationary:
                        break;
                    // Canceled and Ended both finish the drag, so a touch that never crossed the
                    // threshold simply clears dragActive and highlights the current pack.
                    case TouchPhase.Canceled:
                        if (scenes[3].activeSelf)
                        {
                            EndDrag();
                        }
                        else if (scenes[1].activeSelf)
                        {
                            EndDragGem();
                        }
                        break;
                    case TouchPhase.Ended:
                        if (scenes[3].activeSelf)
                        {
                            EndDrag();
                        }
                        else if (scenes[1].activeSelf)
                        {
                            EndDragGem();
                        }
                        break;
                }
            }
        }

        // Applied every frame: with charging on, parent is lifted to pos1 and both payment buttons
        // are shown; otherwise parent returns to pos0 and the buttons are hidden.
        if (mobileChargingOn)
        {
            parent.transform.position = pos1;

            shop_mc.SetActive(true);
            shop_truemoney.SetActive(true);
        }
        else
        {
            parent.transform.position = pos0;
            shop_mc.SetActive(false);
            shop_truemoney.SetActive(false);
        }
    }

    //-------------------------------------------------------------

    public bool dragActive;
    /// <summary>
    /// Drag state shared by both carousels: the start and current x as screen fractions and the
    /// distance needed to trigger a move.
    /// </summary>
    public float dragX0, dragX1, dragTreshold;

    /// <summary>
    /// itemPack holds the pack objects; itemPos[0], [1] and [2] are the left, centre and right
    /// positions they move between.
    /// </summary>
    public GameObject[] itemPack;
    public GameObject[] itemPos;
    public float itemTranSpeed;

    /// <summary>
    /// itemSel is the index of the centred pack and itemTotal the number of packs the carousel
    /// cycles through.
    /// </summary>
    public int itemSel, itemTotal;

    public GameObject[] eggWhite; // 0 megaGiga 1 ultraBumper 2 forceBuffalo
    public GameObject[] eggYellow; // 0 mega 1 giga 2 ultra 3 bumper 4 force 5 buffalo

    /// <summary>
    /// Starts a drag at x and fixes the threshold at 5% of screen width and the pack count at
    /// three.
    /// </summary>
    public void StartDrag(float x)
    {
        dragActive = true;
        dragX0 = x;
        dragX1 = x;
        dragTreshold = 0.05f;

        itemTotal = 3;
    }

    /// <summary>
    /// Moves at most one pack per swipe: starting at 0.40 and moving to 0.46 gives 0.06 &gt; 0.05
    /// and calls DragRight, which ends the drag, so further movement does nothing until a new touch
    /// begins.
    /// </summary>
    public void CheckDrag(float x)
    {
        if (dragActive)
        {
            dragX1 = x;
            if (dragX1 - dragX0 > dragTreshold)
            {
                DragRight();
            }
            else if (dragX1 - dragX0 < -dragTreshold)
            {
                DragLeft();
            }
        }
    }

    /// <summary>
    /// The centred pack slides out to the right, and the previous pack (index 0 wraps to 2) jumps
    /// to the left slot and slides into the centre over itemTranSpeed seconds.
    /// </summary>
    public void DragRight()
    {
        iTween.MoveTo(itemPack[itemSel], itemPos[2].transform.position, itemTranSpeed);
        itemSel = itemSel - 1;
        if (itemSel < 0) itemSel = 2;

        itemPack[itemSel].transform.position = itemPos[0].transform.position;
        iTween.MoveTo(itemPack[itemSel], itemPos[1].transform.position, itemTranSpeed);

        EndDrag();
    }

    /// <summary>
    /// Mirror of DragRight: the centred pack slides left and the next pack enters from the right,
    /// wrapping with modulo, so itemSel 2 becomes (2 + 1) % 3 = 0.
    /// </summary>
    public void DragLeft()
    {
        iTween.MoveTo(itemPack[itemSel], itemPos[0].transform.position, itemTranSpeed);
        itemSel = itemSel + 1; itemSel = itemSel % itemTotal;

        itemPack[itemSel].transform.position = itemPos[2].transform.position;
        iTween.MoveTo(itemPack[itemSel], itemPos[1].transform.position, itemTranSpeed);

        EndDrag();
    }

    /// <summary>
    /// Highlights the egg matching the new centred pack and closes the drag.
    /// </summary>
    public void EndDrag()
    {
        Toggler(itemSel, eggYellow);
        dragActive = false;
    }


    //-------------------------------------------------------------

    public GameObject[] gemPack;
    /// <summary>
    /// gemPos uses the same left, centre and right layout as itemPos.
    /// </summary>
    public GameObject[] gemPos;

    /// <summary>
    /// gemSel is the centred gem pack and gemTotal the number of gem packs; the two-pack wrap below
    /// relies on gemTotal being 2.
    /// </summary>
    public int gemSel, gemTotal;
    public GameObject[] gemEgg;

    /// <summary>
    /// Same as StartDrag but for the gem carousel, with two packs.
    /// </summary>
    public void StartDragGem(float x)
    {
        dragActive = true;
        dragX0 = x;
        dragX1 = x;
        dragTreshold = 0.05f;

        gemTotal = 2;
    }

    public void CheckDragGem(float x)
    {
        if (dragActive)
        {
            dragX1 = x;
            if (dragX1 - dragX0 > dragTreshold)
            {
                DragRightGem();
            }
            else if (dragX1 - dragX0 < -dragTreshold)
            {
                DragLeftGem();
            }
        }
    }

    /// <summary>
    /// With two packs, stepping back from 0 wraps to 1, so both directions alternate between the
    /// same two packs.
    /// </summary>
    public void DragRightGem()
    {
        iTween.MoveTo(gemPack[gemSel], gemPos[2].transform.position, itemTranSpeed);
        gemSel = gemSel - 1;
        if (gemSel < 0) gemSel = 1;

        gemPack[gemSel].transform.position = gemPos[0].transform.position;
        iTween.MoveTo(gemPack[gemSel], gemPos[1].transform.position, itemTranSpeed);

        EndDragGem();
    }

    public void DragLeftGem()
    {
        iTween.MoveTo(gemPack[gemSel], gemPos[0].transform.position, itemTranSpeed);
        gemSel = gemSel + 1; gemSel = gemSel % gemTotal;

        gemPack[gemSel].transform.position = gemPos[2].transform.position;
        iTween.MoveTo(gemPack[gemSel], gemPos[1].transform.position, itemTranSpeed);

        EndDragGem();
    }

    /// <summary>
    /// Highlights the gem egg for the centred pack and closes the drag.
    /// </summary>
    public void EndDragGem()
    {
        Toggler(gemSel, gemEgg);
        dragActive = false;
    }

    //-------------------------------------------------------------

    public GameObject gemX;
    /// <summary>
    /// The four exchange tab panels; callers keep exactly one of them active.
    /// </summary>
    public GameObject xCoin;
    public GameObject xLife;
    public GameObject xKey;
    public GameObject xSpecial;

    /// <summary>
    /// Exchange slot buttons per tab; Select matches their GameObject names against pressed button
    /// names.
    /// </summary>
    public GameObject[] sCoin;
    public GameObject[] sLife;
    public GameObject[] sKey;
    public GameObject[] sSpecial;

    /// <summary>
    /// Offer keys per slot, rebuilt by InitGemX; a null entry means the slot had no visible offer.
    /// </summary>
    public string[] sCoinId;
    public string[] sLifeId;
    public string[] sKeyId;
    public string[] sSpecialId;

    /// <summary>
    /// Labels per slot for the amount, the added amount and the gem cost, filled by InitGemX when
    /// present.
    /// </summary>
    public CwwTextNum[] sCoinAmount;
    public CwwTextNum[] sCoinAddAmount;
    public CwwTextNum[] sCoinGem;
    public CwwTextNum[] sLifeAmount;
    public CwwTextNum[] sLifeAddAmount;
    public CwwTextNum[] sLifeGem;
    public CwwTextNum[] sKeyAmount;
    public CwwTextNum[] sKeyAddAmount;
    public CwwTextNum[] sKeyGem;
    public CwwTextNum[] sSpecialAmount;
    public CwwTextNum[] sSpecialAddAmount;
    public CwwTextNum[] sSpecialGem;


    public VelvelinTapjoy tapjoy;
    public GameObject tap_coin;
    public GameObject tap_key;
    public GameObject tap_life;
    public GameObject tap_spc;

    /// <summary>
    /// Item count labels; UpdateItemNum writes the first six.
    /// </summary>
    public CwwTextNum[] _itemNo;

    /// <summary>
    /// One integer weight per line, loaded into lottoWeight by SetLottoWeight.
    /// </summary>
    public TextAsset txtFile;

    /// <summary>
    /// Holds the "shuffle" animation played between normal-key picks.
    /// </summary>
    public GameObject plateSystem;

    /// <summary>
    /// Only lottoPopup[0]'s parent is used, as the key-choice popup that opens and closes.
    /// </summary>
    public GameObject[] lottoPopup;

    public GameObject[] lottoCon; // 0 normal 1 gold
    public GameObject[] lottoLucy;
    /// <summary>
    /// Indexed by the number of plates already picked, so the first pick costs lottoPrice[0], the
    /// second lottoPrice[1], and so on; it is shown and sent to the server as the play amount.
    /// </summary>
    public int[] lottoPrice;
    public CwwTextNum lottoPriceNum;

    /// <summary>
    /// Plate indices 0 to 8 the player has picked in the current round; Reward keeps these plates
    /// turned and ends a normal-key round after nine.
    /// </summary>
    List<int> lottoSelected = new List<int>();
    /// <summary>
    /// Plates not yet picked this round; Shuffle moves prizes only among these.
    /// </summary>
    List<VelvelinLottoAnchor> lottoLeft = new List<VelvelinLottoAnchor>();
    /// <summary>
    /// The nine plates, whose order matches the lottoPlateAnchor0 to lottoPlateAnchor8 names used
    /// to compute sel.
    /// </summary>
    public VelvelinLottoAnchor[] lottoAnchor;

    /// <summary>
    /// One weight per prize index, read by RandomPrize.
    /// </summary>
    public int[] lottoWeight;

    private static Dictionary<string, int> lwn = new Dictionary<string, int>() //this is for normal key
  {
    {"500", 24},
        {"200", 27},
        {"100", 30},
        {"items1", 33},
        {"items3", 36},
        {"item5", 39},
        {"heart1", 18},
        {"heart3", 21},
        {"heart5", 15},
        {"spin", 6},
        {"cash_s", 6},
        {"cash_m", 4},
        {"cash_l", 3},
        {"mega1", 48},
        {"mega3", 51},
        {"mega5", 54},
        {"giga1", 57},
        {"giga3", 60},
        {"giga5", 63},
        {"ultra1", 66},
        {"ultra3", 69},
        {"ultra5", 72},
        {"bumper1", 75},
        {"bumper3", 78},
        {"bumper5", 81},
        {"turbo1", 84},
        {"turbo3", 87},
        {"turbo5", 90},
        {"attack1", 93},
        {"attack3", 96},
        {"attack5", 99},
        {"star1", 102},
        {"star3", 105},
        {"star5", 108},
        {"buffalo1", 111},
        {"buffalo3", 114},
        {"sheilbuff5", 117},
        {"ice1", 120},
        {"ice3", 123},
        {"ice5", 126},
        {"form1", 129},
        {"form3", 132},
        {"force5", 135},
        {"s500", 10},
        {"s200", 12},
        {"s100", 16},
        {"sitems1", 20},
        {"sitems3", 25},
        {"sitems5", 30},
        {"shart1", 36},
        {"shart3", 43},
        {"shart5", 50},
        {"sspin", 120},
        {"scash_l", 20},
        {"scash_m", 40},
        {"scash_s", 80},
        {"smega1", 10},
        {"smega3", 12},
        {"smega5", 16},
        {"sgiga1", 20},
        {"sgiga3", 25},
        {"sgiga5", 30},
        {"sultra1", 36},
        {"sultra3", 43},
        {"sultra5", 50},
        {"sbumper1", 10},
        {"sbumper3", 12},
        {"sbumper5", 16},
        {"sturbo1", 20},
        {"sturbo3", 25},
        {"sturbo5", 30},
        {"sattack1", 36},
        {"sattack3", 43},
        {"sattack5", 50},
        {"sstar1", 10},
        {"sstar3", 12},
        {"sstar5", 16},
        {"sbuffalo1", 20},
        {"sbuffalo3", 25},
        {"ssheilbuff5", 30},
        {"sice1", 36},
        {"sice3", 43},
        {"sice5", 50},
        {"sform1", 10},
        {"sform3", 12},
        {"sforce5", 16},
        {"striker1", 15},
        {"striker3", 30},
        {"striker5", 30},
        {"refueling5", 30},
        {"refueling50", 15},
        {"larry1", 30},
        {"larry3", 30},
        {"small_key", 30},
        {"boss_key", 10},
        {"slot", 7}


  };

    /// <summary>
    /// Same prize names as lwn up to "larry3", with different weights; "small_key", "boss_key" and
    /// "slot" have no entry here.
    /// </summary>
    private static Dictionary<string, int> lgn = new Dictionary<string, int>() //this is for golden key
{
    {"500", 36},
        {"200", 39},
        {"100", 42},
        {"items1", 45},
        {"items3", 48},
        {"item5", 51},
        {"heart1", 30},
        {"heart3", 36},
        {"heart5", 26},
        {"spin", 10},
        {"cash_s", 9},
        {"cash_m", 6},
        {"cash_l", 5},
        {"mega1", 60},
        {"mega3", 63},
        {"mega5", 66},
        {"giga1", 69},
        {"giga3", 72},
        {"giga5", 75},
        {"ultra1", 78},
        {"ultra3", 81},
        {"ultra5", 84},
        {"bumper1", 87},
        {"bumper3", 90},
        {"bumper5", 93},
        {"turbo1", 96},
        {"turbo3", 99},
        {"turbo5", 102},
        {"attack1", 105},
        {"attack3", 108},
        {"attack5", 111},
        {"star1", 114},
        {"star3", 117},
        {"star5", 120},
        {"buffalo1", 123},
        {"buffalo3", 126},
        {"sheilbuff5", 129},
        {"ice1", 132},
        {"ice3", 135},
        {"ice5", 138},
        {"form1", 141},
        {"form3", 144},
        {"force5", 147},
        {"s500", 11},
        {"s200", 13},
        {"s100", 15},
        {"sitems1", 19},
        {"sitems3", 23},
        {"sitems5", 27},
        {"shart1", 35},
        {"shart3", 45},
        {"shart5", 60},
        {"sspin", 70},
        {"scash_l", 30},
        {"scash_m", 60},
        {"scash_s", 75},
        {"smega1", 10},
        {"smega3", 12},
        {"smega5", 16},
        {"sgiga1", 20},
        {"sgiga3", 25},
        {"sgiga5", 30},
        {"sultra1", 36},
        {"sultra3", 43},
        {"sultra5", 50},
        {"sbumper1", 10},
        {"sbumper3", 12},
        {"sbumper5", 16},
        {"sturbo1", 20},
        {"sturbo3", 25},
        {"sturbo5", 30},
        {"sattack1", 36},
        {"sattack3", 43},
        {"sattack5", 50},
        {"sstar1", 10},
        {"sstar3", 12},
        {"sstar5", 16},
        {"sbuffalo1", 20},
        {"sbuffalo3", 25},
        {"ssheilbuff5", 30},
        {"sice1", 36},
        {"sice3", 43},
        {"sice5", 50},
        {"sform1", 10},
        {"sform3", 12},
        {"sforce5", 16},
        {"striker1", 15},
        {"striker3", 45},
        {"striker5", 30},
        {"refueling5", 30},
        {"refueling50", 40},
        {"larry1", 42},
        {"larry3", 45}

};
    /// <summary>
    /// Gives each prize name its own index, running from 0 to 116 without gaps.
    /// </summary>
    private static Dictionary<string, int> ln = new Dictionary<string, int>()
{
    {"500", 0},
        {"200", 1},
        {"100", 2},
        {"items1", 3},
        {"items3", 4},
        {"item5", 5},
        {"heart1", 6},
        {"heart3", 7},
        {"heart5", 8},
        {"spin", 9},
        {"cash_s", 10},
        {"cash_m", 11},
        {"cash_l", 12},
        {"mega1", 13},
        {"mega3", 14},
        {"mega5", 15},
        {"giga1", 16},
        {"giga3", 17},
        {"giga5", 18},
        {"ultra1", 19},
        {"ultra3", 20},
        {"ultra5", 21},
        {"bumper1", 22},
        {"bumper3", 23},
        {"bumper5", 24},
        {"turbo1", 25},
        {"turbo3", 26},
        {"turbo5", 27},
        {"attack1", 28},
        {"attack3", 29},
        {"attack5", 30},
        {"star1", 31},
        {"star3", 32},
        {"star5", 33},
        {"buffalo1", 34},
        {"buffalo3", 35},
        {"sheilbuff5", 36},
        {"ice1", 37},
        {"ice3", 38},
        {"ice5", 39},
        {"form1", 40},
        {"form3", 41},
        {"force5", 42},
        {"s500", 43},
        {"s200", 44},
        {"s100", 45},
        {"sitems1", 46},
        {"sitems3", 47},
        {"sitems5", 48},
        {"shart1", 49},
        {"shart3", 50},
        {"shart5", 51},
        {"sspin", 52},
        {"scash_l", 53},
        {"scash_m", 54},
        {"scash_s", 55},
        {"smega1", 56},
        {"smega3", 57},
        {"smega5", 58},
        {"sgiga1", 59},
        {"sgiga3", 60},
        {"sgiga5", 61},
        {"sultra1", 62},
        {"sultra3", 63},
        {"sultra5", 64},
        {"sbumper1", 65},
        {"sbumper3", 66},
        {"sbumper5", 67},
        {"sturbo1", 68},
        {"sturbo3", 69},
        {"sturbo5", 70},
        {"sattack1", 71},
        {"sattack3", 72},
        {"sattack5", 73},
        {"sstar1", 74},
        {"sstar3", 75},
        {"sstar5", 76},
        {"sbuffalo1", 77},
        {"sbuffalo3", 78},
        {"ssheilbuff5", 79},
        {"sice1", 80},
        {"sice3", 81},
        {"sice5", 82},
        {"sform1", 83},
        {"sform3", 84},
        {"sforce5", 85},

        {"shield_month0", 86},
        {"shield_month1", 87},
        {"shield_month3", 88},
        {"energy_day0", 89},
        {"energy_day1", 90},
        {"energy_day3", 91},
        {"fever_day0", 92},
        {"fever_day1", 93},
        {"fever_day3", 94},
        {"freeze_day0", 95},
        {"freeze_day1", 96},
        {"freeze_day3", 97},
        {"gyro_day0", 98},
        {"gyro_day1", 99},
        {"gyro_day3", 100},
        {"kickstart_time0", 101},
        {"kickstart_time1", 102},
        {"kickstart_time3", 103},
        {"auto_time0", 104},
        {"auto_time1", 105},
        {"auto_time3", 106},
        {"shuffle_day0", 107},
        {"shuffle_day1", 108},
        {"shuffle_day3", 109},

        {"striker1", 110},
        {"striker3", 111},
        {"striker5", 112},
        {"larry1", 113},
        {"larry3", 114},
        {"refueling5", 115},
        {"refueling50", 116}

    };

    private static Dictionary<string, int> ssn = new Dictionary<string, int>()
{
    {"ready_use", 21},
        {"weak_ready_use", 22},
        {"fuel", 23},
        {"life_change_piece", 24},
        {"lucky_bombs", 25}

};

    /// <summary>
    /// Line i of txtFile becomes lottoWeight[i], so the array must be at least as long as the file
    /// has lines.
    /// </summary>
    private void SetLottoWeight()
    {
        var s = txtFile.text.Split("\n"[0]);
        for (int i = 0; i < s.Length; i++)
        {
            lottoWeight[i] = Convert.ToInt32(s[i]);
        }
    }

    /// <summary>
    /// Starts a new lotto round with the key chosen in keyType. It is started by name so that
    /// StopCoroutine("LottoIn") can halt a round still in progress; inventory is reloaded
    /// alongside.
    /// </summary>
    void InitLotto()
    {
        lottoState = 0;
        StopCoroutine("LottoIn");
        StartCoroutine("LottoIn");
        nameBg.SetActive(false);
        StartCoroutine(LoadInventory());
    }

    public int defaultSpecial = 0;

    /// <summary>
    /// Clears the picks, marks all nine plates as unpicked, resets their rotation and deals new
    /// prizes before waiting for the key tap.
    /// </summary>
    IEnumerator LottoIn()
    {
        lottoSelected.Clear();
        lottoLeft.Clear();
        lottoLeft.AddRange(lottoAnchor);
        foreach (VelvelinLottoAnchor g in lottoAnchor)
        {
            g.ResetRotation();
        }

        RandomPrize(keyType);
        yield return 0;
        StartCoroutine(LottoBeforeSel());
    }

    /// <summary>
    /// Waits for the player to tap a key, asks the server to charge the current price, then hands
    /// over to the pick coroutine for keyType or, if the charge is refused or fails, reopens the
    /// shop on the key exchange tab.
    /// </summary>
    IEnumerator LottoBeforeSel()
    {
        lottoCon[0].SetActive(!keyType);
        lottoCon[1].SetActive(keyType);

        lottoCon[0].GetComponent<Vibrator>().Wait(true);
        lottoCon[1].GetComponent<Vibrator>().Wait(true);

        // Uses the number of picks so far as the price index, so each later pick in the same round
        // shows the next price.
        lottoPriceNum.SetNumGold(lottoPrice[lottoSelected.Count]);

        bool done = false;
        // Polls touches once per frame; a raycast of up to 300 units must hit a CwwBtn0 collider
        // named _goldKey or _normalKey to end the wait, and either name works because keyType was
        // already chosen.
        while (!done)
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touches.Length; i++)
                {
                    ltouch = Input.touches[i];
                    switch (ltouch.phase)
                    {
                        case TouchPhase.Began:
                            lray = _camera.ScreenPointToRay(ltouch.position);
                            if (Physics.Raycast(lray, out lhit, 300))
                            {
                                if (lhit.collider.gameObject.GetComponent<CwwBtn0>())
                                {
                                    switch (lhit.collider.name)
                                    {
                                        case "_goldKey":
                                            done = true;
                                            break;
                                        case "_normalKey":
                                            done = true;
                                            break;
                                    }
                                }
                            }
                            break;
                        case TouchPhase.Moved:
                            break;
                        case TouchPhase.Stationary:
                            break;
                        case TouchPhase.Canceled:
                            break;

                        case TouchPhase.Ended:
                            break;
                    }
                }
            }
            yield return 0;
        }

        lottoCon[0].GetComponent<Vibrator>().Wait(false);
        lottoCon[1].GetComponent<Vibrator>().Wait(false);

        CwwLib.Cww.ShowLoader("Syncing...", "Updating player's wallet.");

        bool completed = false;
        // The hashed text is userId, "gold" or "normal", and the price, concatenated; for a price
        // of 30 with a normal key it is userId + "normal30" + secretKey.
        string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.userId + (keyType == true ? "gold" : "normal") + lottoPrice[lottoSelected.Count] + CwwLib.Cww.secretKey);
        string post_url = CwwLib.Cww.playlottourl
                            + "userId=" + WWW.EscapeURL(CwwLib.Cww.userId)
                            + "&keyType=" + WWW.EscapeURL("" + (keyType == true ? "gold" : "normal"))
                            + "&amount=" + WWW.EscapeURL("" + lottoPrice[lottoSelected.Count]) // amount
                            + "&hash=" + hash;

        WWW hs_get = new WWW(post_url);
        yield return hs_get;
        CwwLib.Cww.HideLoader();

        if (hs_get.error != null)
        {
            Debug.Log(hs_get.error);
            Log.Push(hs_get.error);
        }
        else
        {
            // completed comes only from DecryptPlayLotto, so it stays false when the request
            // itself fails and the flow falls through to the exchange tab.
            completed = CwwLib.Cww.DecryptPlayLotto(hs_get.text);
            UpdateItemNum();
            UpdateWallet();
        }
        if (completed == true)
        {
            if (keyType == false)
            {
                StartCoroutine(LottoNormalKey());
            }
            else
            {
                StartCoroutine(LottoGoldKey());
            }
        }
        else
        {
            if (keyType == false)
            {
                Init(6);
            }
            else
            {
                Init(7);
            }
        }
    }

    /// <summary>
    /// Lets the player pick one plate with a normal key, then starts Reward for it.
    /// </summary>
    IEnumerator LottoNormalKey()
    {
        // Gives the tutorial a hook at the moment plates become pickable.
        if (Tutorial.instance != null)
        {
            Tutorial.instance.LottoShuffled(this);
        }

        lottoCon[0].SetActive(!keyType);
        lottoCon[1].SetActive(keyType);

        foreach (VelvelinLottoAnchor g in lottoAnchor)
        {
            g.Wait(true);
        }
        bool done = false;
        int sel = 0;
        while (!done)
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touches.Length; i++)
                {
                    ltouch = Input.touches[i];
                    switch (ltouch.phase)
                    {
                        case TouchPhase.Began:
                            lray = _camera.ScreenPointToRay(ltouch.position);
                            if (Physics.Raycast(lray, out lhit, 300))
                            {
                                // Any plate collider ends the wait: it is flipped, removed from
                                // lottoLeft, and its name is mapped to its index 0 to 8.
                                if (lhit.collider.gameObject.GetComponent<VelvelinLottoAnchor>())
                                {
                                    done = true;
                                    VelvelinLottoAnchor anc = lhit.collider.gameObject.GetComponent<VelvelinLottoAnchor>();
                                    anc.Flip(true);
                                    lottoLeft.Remove(anc);
                                    switch (lhit.collider.name)
                                    {
                                        case "lottoPlateAnchor0":
                                            sel = 0;
                                            break;
                                        case "lottoPlateAnchor1":
                                            sel = 1;
                                            break;
                                        case "lottoPlateAnchor2":
                                            sel = 2;
                                            break;
                                        case "lottoPlateAnchor3":
                                            sel = 3;
                                            break;
                                        case "lottoPlateAnchor4":
                                            sel = 4;
                                            break;
                                        case "lottoPlateAnchor5":
                                            sel = 5;
                                            break;
                                        case "lottoPlateAnchor6":
                                            sel = 6;
                                            break;
                                        case "lottoPlateAnchor7":
                                            sel = 7;
                                            break;
                                        case "lottoPlateAnchor8":
                                            sel = 8;
                                            break;
                                    }
                                }
                            }
                            break;
                        case TouchPhase.Moved:
                            break;
                        case TouchPhase.Stationary:
                            break;
                        case TouchPhase.Canceled:
                            break;
                        case TouchPhase.Ended:
                            break;
                    }
                }
            }
            // If the tapped plate was already picked this round, done is reset and the loop keeps
            // waiting for a different plate.
            if (lottoSelected.Contains(sel))
            {
                done = false;
            }
            yield return 0;
        }
        // The pick is recorded before Reward so that Reward's reveal and the end-of-round count
        // include it.
        lottoSelected.Add(sel);
        foreach (VelvelinLottoAnchor g in lottoAnchor)
        {
            g.Wait(false);
        }

        StartCoroutine(Reward(sel));
    }

    /// <summary>
    /// Gold-key version of the pick loop, with no tutorial hook and no check against earlier picks;
    /// Reward ends the round after this one pick.
    /// </summary>
    IEnumerator LottoGoldKey()
    {
        lottoCon[0].SetActive(!keyType);
        lottoCon[1].SetActive(keyType);
        foreach (VelvelinLottoAnchor g in lottoAnchor)
        {
            g.Wait(true);
        }
        bool done = false;
        int sel = 0;
        while (!done)
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touches.Length; i++)
                {
                    ltouch = Input.touches[i];
                    switch (ltouch.phase)
                    {
                        case TouchPhase.Began:
                            lray = _camera.ScreenPointToRay(ltouch.position);
                            if (Physics.Raycast(lray, out lhit, 300))
                            {
                                if (lhit.collider.gameObject.GetComponent<VelvelinLottoAnchor>())
                                {
                                    done = true;
                                    VelvelinLottoAnchor anc = lhit.collider.gameObject.GetComponent<VelvelinLottoAnchor>();
                                    anc.Flip(true);
                                    lottoLeft.Remove(anc);
                                    switch (lhit.collider.name)
                                    {
                                        case "lottoPlateAnchor0":
                                            sel = 0;
                                            break;
                                        case "lottoPlateAnchor1":
                                            sel = 1;
                                            break;
                                        case "lottoPlateAnchor2":
                                            sel = 2;
                                            break;
                                        case "lottoPlateAnchor3":
                                            sel = 3;
                                            break;
                                        case "lottoPlateAnchor4":
                                            sel = 4;
                                            break;
                                        case "lottoPlateAnchor5":
                                            sel = 5;
                                            break;
                                        case "lottoPlateAnchor6":
                                            sel = 6;
                                            break;
                                        case "lottoPlateAnchor7":
                                            sel = 7;
                                            break;
                                        case "lottoPlateAnchor8":
                                            sel = 8;
                                            break;
                                    }
                                }
                            }
                            break;
                        case TouchPhase.Moved:
                            break;
                        case TouchPhase.Stationary:
                            break;
                        case TouchPhase.Canceled:
                            break;
                        case TouchPhase.Ended:
                            break;
                    }
                }
            }
            yield return 0;
        }
        lottoSelected.Add(sel);

        foreach (VelvelinLottoAnchor g in lottoAnchor)
        {
            g.Wait(false);
        }

        StartCoroutine(Reward(sel));
    }

    /// <summary>
    /// Turns the plate's prize index into the itemId and amount sent by Reward. Indices without a
    /// case keep itemId equal to the prize and leave amount unchanged; for example prize 16 gives
    /// itemId 6 with amount 3, and prize 5 gives itemId 5.
    /// </summary>
    void ProcessReward(int sel)
    {
        itemId = lottoAnchor[sel].GetPrize();
        switch (lottoAnchor[sel].GetPrize())
        {
            case 12:
                itemId = 8;
                amount = 1000;
                break;
            case 13:
                itemId = 8;
                amount = 5000;
                break;
            case 14:
                itemId = 8;
                amount = 50000;
                break;
            case 15:
                itemId = 6;
                amount = 1;
                break;
            case 16:
                itemId = 6;
                amount = 3;
                break;
            case 17:
                itemId = 6;
                amount = 10;
                break;
            case 18:
                itemId = 7;
                amount = 1;
                break;
            case 19:
                itemId = 7;
                amount = 2;
                break;
            case 20:
                itemId = 7;
                amount = 5;
                break;
            case 21:
                itemId = 9;
                amount = 1;
                break;
            case 22:
                itemId = 9;
                amount = 3;
                break;
            case 23:
                itemId = 9;
                amount = 10;
                break;


            case 24:
                itemId = 0;
                amount = 1;
                break;
            case 25:
                itemId = 0;
                amount = 3;
                break;
            case 26:
                itemId = 0;
                amount = 10;
                break;
            case 27:
                itemId = 1;
                amount = 1;
                break;
            case 28:
                itemId = 1;
                amount = 3;
                break;
            case 29:
                itemId = 1;
                amount = 10;
                break;
            case 30:
                itemId = 2;
                amount = 1;
                break;
            case 31:
                itemId = 2;
                amount = 3;
                break;
            case 32:
                itemId = 2;
                amount = 10;
                break;
            case 33:
                itemId = 3;
                amount = 1;
                break;
            case 34:
                itemId = 3;
                amount = 3;
                break;
            case 35:
                itemId = 3;
                amount = 10;
                break;
            case 36:
                itemId = 4;
                amount = 1;
                break;
            case 37:
                itemId = 4;
                amount = 3;
                break;
            case 38:
                itemId = 4;
                amount = 10;
                break;

            case 39:
                itemId = 5;
                amount = 1;
                break;
            case 40:
                itemId = 5;
                amount = 3;
                break;
            case 41:
                itemId = 5;
                amount = 10;
                break;
            // Prizes 42 to 46 become itemId 11 to 15 and set no amount; Reward sends these through
            // the car path, where amount is not used.
            case 42:
                itemId = 11;
                break;
            case 43:
                itemId = 12;
                break;
            case 44:
                itemId = 13;
                break;
            case 45:
                itemId = 14;
                break;
            case 46:
                itemId = 15;
                break;
        }
    }

    /// <summary>
    /// Grants the prize on plate sel, then either starts the next pick or returns to the key
    /// choice.
    /// </summary>
    IEnumerator Reward(int sel)
    {
        CwwLib.Cww.ShowLoader("Syncing...", "Claiming reward.");
        // A normal-key prize is granted as an item unless its index is in selList; in that case it
        // takes the car path, which unlocks the car or upgrades it if already unlocked.
        if (keyType == false)
        {
            if (Tutorial.instance != null)
            {
                // Reports the picked plate to the tutorial before the reward is processed.
                Tutorial.instance.LottoSelected(this, sel);
            }
            ProcessReward(sel);

            Log.Push("selList contains sel : " + selList.Contains(lottoAnchor[sel].GetPrize()));
            if (!selList.Contains(lottoAnchor[sel].GetPrize()))
            {
                // Hashes userId, itemId and amount as concatenated text: itemId 6 with amount 3
                // gives userId + "63" + secretKey.
                string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.userId + itemId + amount + CwwLib.Cww.secretKey);
                string post_url = CwwLib.Cww.additemurl
                                    + "userId=" + WWW.EscapeURL(CwwLib.Cww.userId)
                                    + "&itemId=" + WWW.EscapeURL("" + itemId) // 0-2 items, 3-5 racers
                                    + "&amount=" + WWW.EscapeURL("" + amount)
                                    + "&hash=" + hash;
                WWW hs_get = new WWW(post_url);
                yield return hs_get;
                CwwLib.Cww.HideLoader();

                if (hs_get.error != null)
                {
                    Debug.Log(hs_get.error);
                    Log.Push(hs_get.error);
                    lucy.ShowLucy(4, 2);
                }
                else
                {
                    CwwLib.Cww.DecryptAddItem(hs_get.text);
                    UpdateItemNum();
                    UpdateWallet();
                    lucy.ShowLucy(3, 2);
                }
            }
            else
            {
                // The car id is the itemId from ProcessReward: prize 3 stays car 3, and prize 43
                // becomes car 12, which must be a valid index into CoreSetting._carUnlock.
                string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.userId + itemId + CwwLib.Cww.secretKey);
                Log.Push("Car : " + itemId + " unlocked : " + CoreSetting._carUnlock[itemId]);
                if (!(CoreSetting._carUnlock[itemId]))
                {
                    string post_url = CwwLib.Cww.addcarurl
                                       + "userId=" + WWW.EscapeURL(CwwLib.Cww.userId)
                                       + "&carId=" + WWW.EscapeURL("" + itemId) // 0-2 items, 3-5 racers
                                       + "&hash=" + hash;
                    WWW hs_get = new WWW(post_url);
                    yield return hs_get;
                    CwwLib.Cww.HideLoader();

                    if (hs_get.error != null)
                    {
                        Log.Push(hs_get.error);
                        lucy.ShowLucy(4, 2);
                    }
                    else
                    {
                        CwwLib.Cww.DecryptUnlockedCar(hs_get.text);
                        UpdateItemNum();
                        UpdateWallet();
                        lucy.ShowLucy(2, 2);
                    }
                }
                else
                {
                    // An already unlocked car is sent to the random upgrade endpoint as a POST
                    // form rather than a query string.
                    WWWForm form = new WWWForm();
                    form.AddField("userId", CwwLib.Cww.userId);
                    form.AddField("carId", "" + itemId);
                    form.AddField("hash", hash);
                    string post_url = CwwLib.Cww.upgraderandomurl;
                    WWW hs_get = new WWW(post_url, form);
                    yield return hs_get;
                    CwwLib.Cww.HideLoader();

                    if (hs_get.error != null)
                    {
                        Log.Push(hs_get.error);
                        lucy.ShowLucy(4, 2);
                    }
                    else
                    {

                        Debug.Log(hs_get.text);
                        // The reply holds tab-separated fields: user, car id, then power, speed,
                        // fuel and control levels. "u\t3\t2\t5\t1\t4" sets car 3 to power 2, speed
                        // 5, fuel 1 and control 4.
                        string[] buffer = hs_get.text.Split("\t"[0]);
                        int carId = Convert.ToInt32(buffer[1]);
                        CoreSetting.upgradeLvPow[carId] = Convert.ToInt32(buffer[2]);
                        CoreSetting.upgradeLvSpeed[carId] = Convert.ToInt32(buffer[3]);
                        CoreSetting.upgradeLvFuel[carId] = Convert.ToInt32(buffer[4]);
                        CoreSetting.upgradeLvControl[carId] = Convert.ToInt32(buffer[5]);

                        Log.Push("User : " + buffer[0] + " Car : " + buffer[1] + " Stat : " + buffer[2] + " " + buffer[3] + " " + buffer[4] + " " + buffer[5]);
                        lucy.ShowLucy(1, 2);
                    }
                }
            }
        }
        else
        {
            // A gold-key prize always takes the car path, whatever its index, using the itemId
            // ProcessReward produced.
            itemId = lottoAnchor[sel].GetPrize();
            ProcessReward(sel);
            string hash = CwwLib.Cww.Md5Sum(CwwLib.Cww.userId + itemId + CwwLib.Cww.secretKey);

            if (!(CoreSetting._carUnlock[itemId]))
            {
                string post_url = CwwLib.Cww.addcarurl
                                    + "userId=" + WWW.EscapeURL(CwwLib.Cww.userId)
                                    + "&carId=" + WWW.EscapeURL("" + itemId) // 0-2 items, 3-5 racers
                                    + "&hash=" + hash;
                WWW hs_get = new WWW(post_url);
                yield return hs_get;
                CwwLib.Cww.HideLoader();

                if (hs_get.error != null)
                {
                    Log.Push(hs_get.error);
                    lucy.ShowLucy(4, 2);
                }
                else
                {
                    CwwLib.Cww.DecryptUnlockedCar(hs_get.text);
                    UpdateItemNum();
                    UpdateWallet();
                    lucy.ShowLucy(2, 2);
                }
            }
            else
            {
                WWWForm form = new WWWForm();
                form.AddField("userId", CwwLib.Cww.userId);
                form.AddField("carId", "" + itemId);
                form.AddField("hash", hash);
                string post_url = CwwLib.Cww.upgraderandomurl;
                WWW hs_get = new WWW(post_url, form);
                yield return hs_get;
                CwwLib.Cww.HideLoader();

                if (hs_get.error != null)
                {
                    Log.Push(hs_get.error);
                }
                else
                {

                    Debug.Log(hs_get.text);
                    string[] buffer = hs_get.text.Split("\t"[0]);
                    int carId = Convert.ToInt32(buffer[1]);
                    CoreSetting.upgradeLvPow[carId] = Convert.ToInt32(buffer[2]);
                    CoreSetting.upgradeLvSpeed[carId] = Convert.ToInt32(buffer[3]);
                    CoreSetting.upgradeLvFuel[carId] = Convert.ToInt32(buffer[4]);
                    CoreSetting.upgradeLvControl[carId] = Convert.ToInt32(buffer[5]);

                    Log.Push("User : " + buffer[0] + " Car : " + buffer[1] + " Stat : " + buffer[2] + " " + buffer[3] + " " + buffer[4] + " " + buffer[5]);
                    lucy.ShowLucy(1, 2);
                }
            }
            // After the reward, every plate is flipped for 1.66 seconds to show all prizes, then
            // only the picked plates stay flipped.
            yield return new WaitForSeconds(1f);

            for (int i = 0; i < lottoAnchor.Length; i++)
            {
                lottoAnchor[i].Flip(true);
            }

            yield return new WaitForSeconds(1.66f);

            for (int i = 0; i < lottoAnchor.Length; i++)
            {
                bool flip = false;
                foreach (int l in lottoSelected)
                {
                    if (i == l)
                    {
                        flip = true;
                    }
                }
                lottoAnchor[i].Flip(flip);
            }
        }

        yield return new WaitForSeconds(1f);

        if (keyType == false)
        {
            // Nine picks means every plate has been taken, so the round ends and the key-choice
            // popup returns.
            if (lottoSelected.Count == 9)
            {
                ActiveLotto(true);
            }
            else
            {
                // Briefly reveals every prize, hides the unpicked ones again, plays the shuffle
                // animation from its start at normal speed, then reshuffles the hidden prizes
                // before the next paid pick.
                for (int i = 0; i < lottoAnchor.Length; i++)
                {
                    lottoAnchor[i].Flip(true);
                }

                yield return new WaitForSeconds(1.66f);

                for (int i = 0; i < lottoAnchor.Length; i++)
                {
                    bool flip = false;
                    foreach (int l in lottoSelected)
                    {
                        if (i == l)
                        {
                            flip = true;
                        }
                    }
                    lottoAnchor[i].Flip(flip);
                }

                yield return new WaitForSeconds(0.5f);
                plateSystem.animation["shuffle"].speed = 1f;
                plateSystem.animation.Stop();
                plateSystem.animation.Play("shuffle");
                // Only plates still in lottoLeft exchange prizes, so picked plates keep what they
                // showed.
                Shuffle();
                yield return new WaitForSeconds(1f);
                StartCoroutine(LottoBeforeSel());
            }
        }
        else
        {
            // A gold key allows one pick per round, so the lotto returns to the key choice.
            ActiveLotto(true);
        }

        // Final hide for the loader, covering paths where no request ran.
        CwwLib.Cww.HideLoader();
    }

    /// <summary>
    /// Performs count squared random swaps among the unpicked plates; with six plates left that is
    /// 36 swaps. Both indices are drawn from 0 to count minus 1 and may be equal, in which case the
    /// swap changes nothing.
    /// </summary>
    private void Shuffle()
    {
        for (int i = lottoLeft.Count * lottoLeft.Count; i > 0; i--)
        {
            LottoSwap(lottoLeft[UnityEngine.Random.Range(0, lottoLeft.Count)],
                        lottoLeft[UnityEngine.Random.Range(0, lottoLeft.Count)]);
        }
    }

    /// <summary>
    /// Exchanges only the prize values, so the plate objects and their positions stay put.
    /// </summary>
    private void LottoSwap(VelvelinLottoAnchor a, VelvelinLottoAnchor b)
    {
        int temp_prize0 = a.prize.prize;
        int temp_prize1 = b.prize.prize;
        a.SetPrize(temp_prize1);
        b.SetPrize(temp_prize0);
    }

    public void UpdateKey()
    {
    }

    /// <summary>
    /// Draws from 0 to max minus 1 four times and returns the last draw.
    /// </summary>
    private int PelnetiaRand(int max)
    {
        int r = 0;
        for (int i = 0; i < 4; i++)
        {
            r = UnityEngine.Random.Range(0, max);
        }
        return r;
    }

    /// <summary>
    /// Deals a prize to each of the nine plates by weighted random choice over lottoWeight. Normal
    /// keys count every index except 11; gold keys count indices 0 to 10 and 42 onward.
    /// </summary>
    private void RandomPrize(bool isGold)
    {
        if (!isGold)
        {
            // The total must cover exactly the indices the draw loop walks, so both loops skip the
            // same entries.
            sumWeight = 0;
            for (int i = 0; i < lottoWeight.Length; i++)
            {
                if (i == 11)
                {
                    i++;
                }

                sumWeight = sumWeight + lottoWeight[i];
            }

            for (int i = 0; i < 9; i++)
            {
                // A draw below sumWeight is walked down through the weights in index order, and
                // the first index that takes it below zero wins. With weights 5, 3, 2 a draw of 6
                // becomes 1 after the first and -2 after the second, so prize 1 is chosen.
                prizeRand = PelnetiaRand(sumWeight);

                for (int j = 0; j < lottoWeight.Length; j++)
                {
                    if (j == 11)
                    {
                        j++;
                    }

                    prizeRand -= lottoWeight[j];
                    if (prizeRand < 0)
                    {
                        lottoAnchor[i].SetPrize(j);
                        // Setting j to 999 ends the inner loop once a prize has been assigned.
                        j = 999;
                    }
                }
            }
        }
        else
        {
            sumWeight = 0;
            for (int i = 0; i < lottoWeight.Length; i++)
            {
                if (i == 11)
                {
                    // Jumping from 11 to 42 makes the gold total, and the gold draw below, cover
                    // only indices 0 to 10 and 42 onward.
                    i = 42;
                }

                sumWeight = sumWeight + lottoWeight[i];
            }

            for (int i = 0; i < 9; i++)
            {
                prizeRand = PelnetiaRand(sumWeight);

                for (int j = 0; j < lottoWeight.Length; j++)
                {
                    if (j == 11)
                    {
                        j = 42;
                    }
                    prizeRand -= lottoWeight[j];
                    if (prizeRand < 0)
                    {
                        lottoAnchor[i].SetPrize(j);
                        j = 999;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enables the mobile-payment buttons only when the device is on carrier data,
    /// PelnetiaCarrierChecker.GetCountry returns "th" and the tutorial has reached step 10; in
    /// every other case they are turned off.
    /// </summary>
    public void CheckConnection(){
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork
            && 
            PelnetiaCarrierChecker.GetCountry() == "th"
            && Tutorial.tutorialStep >= 10)
        {
            mobileChargingOn = true;
        }else{
            mobileChargingOn = false;
        }
    }

    /// <summary>
    /// Reloads the inventory with a hashed GET and decodes it. A failed request waits one second
    /// and starts a fresh copy, so it keeps retrying until one succeeds.
    /// </summary>
    IEnumerator LoadInventory()
    {
        string hash = CwwLib.Cww.Md5Sum
                                        (
                                            CwwLib.Cww.userId
                                            + CwwLib.Cww.mr.name
                                            + CwwLib.Cww.secretKey
                                        );
        string post_url = CwwLib.Cww.loadinventoryurl
                            + "userId=" + WWW.EscapeURL(CwwLib.Cww.userId)
                            + "&name=" + WWW.EscapeURL(CwwLib.Cww.mr.name)
                            + "&hash=" + hash;
        WWW hs_get = new WWW(post_url);
        yield return hs_get;

        if (hs_get.error != null)
        {
            Debug.Log(hs_get.error);
            yield return new WaitForSeconds(1f);
            StartCoroutine(LoadInventory());
        }
        else
        {
            CwwLib.Cww.DecryptInventrory(hs_get.text);
            Debug.Log(hs_get.text);
        }
    }
}
