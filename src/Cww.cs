/*
 * Keeps the player's session state in static fields and runs the game's server calls as
 * coroutines. Each request builds an address from host plus a query and hashes the user id, any
 * request values and secretKey with Md5Sum. It then waits on a WWW and hands the reply text to one
 * of the Decrypt parsers, which write into CoreSetting, CwwDatabank or the achievement arrays
 * declared here. Multi-row replies go through Rows before being split on tab. A loader object
 * registered with SetIndicator is shown and hidden around some requests; until one is set,
 * ShowLoader and HideLoader return at once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace CwwLib {

// The game's server addresses, the request hash and the parsers of the server's replies.
// Replies are plain text: fields split by tab, rows by newline.
public static class Cww {
	/// <summary>
	/// Read once, when the class is first used, from an environment variable; the fallback applies
	/// only when the variable is unset.
	/// </summary>
	public static string versioncheckerurl = Environment.GetEnvironmentVariable("CWW_VERSIONCHECKER_URL") ?? "http://localhost:8080/versioncheck";
	/// <summary>
	/// Every address property below prepends host, so with the empty default each address is just
	/// its path, such as "loadgift?".
	/// </summary>
	public static string host = string.Empty;
	/// <summary>
	/// Concatenated into four addresses; double formatting writes 1.0 as "1", so loadcarurl becomes
	/// host + "loadcar?version=1".
	/// </summary>
	public static double version = 1.0;
	public static bool fullwallet = false;
	
	/// <summary>
	/// Always the last piece of a hashed string, as in Md5Sum(userId + itemId + secretKey) in
	/// GemExchange.
	/// </summary>
	public static string secretKey = "cww-local-secret";
	public static string appId = "100000000000001";
	
	public static string userId = string.Empty;
	public static FacebookMeResult mr;
	public static FacebookFriendsResult ffr;
	public static Texture2D myFace;
	
	/// <summary>
	/// The achievement arrays have 31 slots indexed by server id minus one, so id 1 lands in slot 0
	/// and id 31 in slot 30. A larger id throws IndexOutOfRangeException in the parsers.
	/// </summary>
	public static int[] acProgress = new int[31];
	public static int[] acThreshold = new int[31];
	public static int[] acClaimed = new int[31];
	/// <summary>
	/// The distance-unlock arrays follow the same id-minus-one rule with 7 slots, for ids 1 to 7.
	/// </summary>
	public static int[] duProgress = new int[7];
	public static int[] duThreshold = new int[7];
	public static int[] duClaimed = new int[7];
	
	/// <summary>
	/// Set by IAPStart only when the purchase succeeds, so a failed purchase leaves the previous
	/// pair in place. They match the two arguments IAPEnd takes.
	/// </summary>
	public static string lastIAPItemId;
	public static string lastIAPConfirmCode;
	
	private static GameObject indicator;
	
	// Each address ends ready for name=value& pairs, but for the four loaded with only "&hash=".
	public static string fanpageurl { get { return host + "fanpage"; } }
	public static string iconurl { get { return host + "icon.png"; } }
	public static string verifyuser { get { return host + "verifyuser?"; } }
	public static string loaduserinfourl { get { return host + "loaduserinfo?"; } }
	public static string fullwalleturl { get { return host + "fullwallet?"; } }
	public static string loadunlockedcarurl { get { return host + "loadunlockedcar?"; } }
	public static string loadshowcaseurl { get { return host + "loadshowcase?"; } }
	public static string loaddistanceunlock_showcaseurl { get { return host + "loaddistanceunlock_showcase?"; } }
	public static string loadgifturl { get { return host + "loadgift?"; } }
	public static string receivegifturl { get { return host + "receivegift?"; } }
	public static string loadinventoryurl { get { return host + "loadinventory?"; } }
	public static string loadcarupgradeurl { get { return host + "loadcarupgrade?"; } }
	/// <summary>
	/// These four addresses already hold one query pair, so any pair added after them must begin
	/// with "&amp;".
	/// </summary>
	public static string loadcarurl { get { return host + "loadcar?version=" + version; } }
	public static string loadcarupgradepriceurl { get { return host + "loadcarupgradeprice?"; } }
	public static string loadachievementurl { get { return host + "loadachievement?version=" + version; } }
	public static string loaddistanceunlockurl { get { return host + "loaddistanceunlock?version=" + version; } }
	public static string loadgemexchangeurl { get { return host + "loadgemexchange?version=" + version; } }
	public static string iaplisturl { get { return host + "iaplist?"; } }
	public static string mobile_chargeing_starturl { get { return host + "mobile_chargeing_start?"; } }
	public static string mobile_chargeing_endurl { get { return host + "mobile_chargeing_end?"; } }
	public static string prepaidurl { get { return host + "prepaid?"; } }
	public static string loadfriendrank { get { return host + "loadfriendrank?"; } }
	public static string loadfullfriendrank { get { return host + "loadfullfriendrank?"; } }
	public static string loadworldrank { get { return host + "loadworldrank?"; } }
	public static string decreaselifeurl { get { return host + "decreaselife?"; } }
	public static string verifylifeurl { get { return host + "verifylife?"; } }
	public static string dailyrewardurl { get { return host + "dailyreward?"; } }
	public static string buycarurl { get { return host + "buycar?"; } }
	public static string upgradecarurl { get { return host + "upgradecar?"; } }
	public static string upgraderandomurl { get { return host + "upgraderandom?"; } }
	public static string updateupgradeitemurl { get { return host + "updateupgradeitem?"; } }
	public static string loaditemupgradeurl { get { return host + "loaditemupgrade?"; } }
	public static string loadcarpricesurl { get { return host + "loadcarprices?"; } }
	public static string loaditempriceurl { get { return host + "loaditemprice?"; } }
	public static string buyitemurl { get { return host + "buyitem?"; } }
	public static string playlottourl { get { return host + "playlotto?"; } }
	public static string additemurl { get { return host + "additem?"; } }
	public static string addcarurl { get { return host + "addcar?"; } }
	public static string updatecurcarurl { get { return host + "updatecurcar?"; } }
	public static string loadbreakfriendurl { get { return host + "loadbreakfriend?"; } }
	public static string updateachieveurl { get { return host + "updateachieve?"; } }
	public static string claimacrewardurl { get { return host + "claimacreward?"; } }
	public static string claimdistancerewardurl { get { return host + "claimdistancereward?"; } }
	public static string postscoreurl { get { return host + "postscore?"; } }
	/// <summary>
	/// Private, so only GemExchange and IAPEnd reach these two addresses.
	/// </summary>
	private static string gemexchangeurl { get { return host + "gemexchange?"; } }
	private static string iapendurl { get { return host + "iapend?"; } }
	
	/// <summary>
	/// Hashes the UTF-8 bytes with MD5 and writes each of the 16 digest bytes as two lowercase hex
	/// digits, giving a 32-character string. For example, a byte of 10 becomes "0a".
	/// </summary>
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] hashBytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strToEncrypt));
		string hashString = "";
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += hashBytes[i].ToString("x2");
		}
		return hashString;
	}
	
	/////
	/// Loader, analytics, notifications
	
	public static void SetIndicator(GameObject g)
	{
		indicator = g;
	}
	
	/// <summary>
	/// When the indicator carries a TextMesh, title and message go on two lines, as in
	/// "Syncing...\nSharing.". Without a TextMesh the object is only activated.
	/// </summary>
	public static void ShowLoader(string title, string message)
	{
		if (indicator == null) return;
		indicator.SetActive(true);
		TextMesh t = indicator.GetComponent<TextMesh>();
		if (t != null)
			t.text = title + "\n" + message;
	}
	
	public static void HideLoader()
	{
		if (indicator == null) return;
		indicator.SetActive(false);
	}
	
	public static void FlurryLog(string eventName, bool isTimed)
	{
		FlurryAndroid.logEvent(eventName, isTimed);
	}
	
	public static void FlurryEnd(string eventName)
	{
		FlurryAndroid.endTimedEvent(eventName);
	}
	
	public static void ScheduleLocalNotification(int seconds, string title, string subtitle, string tickerText)
	{
		EtceteraAndroid.scheduleNotification(seconds, title, subtitle, tickerText);
	}
	
	/////
	/// Requests
	
	// Shares the game's icon with a line about the player; withLoader shows the loader meanwhile.
	public static IEnumerator postImageToFacebook(MonoBehaviour caller, bool withLoader, Action<bool> onFinish)
	{
		if (withLoader) ShowLoader("Syncing...", "Sharing.");
		// Downloads the icon from the server first; its bytes are what gets posted.
		WWW hs_get = new WWW(iconurl);
		yield return hs_get;
		bool shared = false;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		} else {
			bool done = false;
			// Reads mr.name, so mr has to be filled before this runs. The callback sets done, and
			// the loop after it polls once per frame until then; shared is true only when no error
			// came back.
			Facebook.instance.postImage(hs_get.bytes, mr.name + " is racing!", delegate(string error, object result) {
				if (error != null) Debug.Log(error);
				shared = error == null;
				done = true;
			});
			while (!done) yield return 0;
		}
		// Reached after a download error as well, in which case shared is still false when
		// onFinish gets it.
		if (withLoader) HideLoader();
		if (onFinish != null) onFinish(shared);
	}
	
	public static IEnumerator UpdateAchievement()
	{
		WWWForm form = new WWWForm();
		// Sends count as the array length, 31, but posts only the seven slots 0, 1, 6, 11, 16, 21
		// and 26.
		form.AddField("count", acProgress.Length);
		form.AddField("ac0", acProgress[0]);
		form.AddField("ac1", acProgress[1]);
		form.AddField("ac6", acProgress[6]);
		form.AddField("ac11", acProgress[11]);
		form.AddField("ac16", acProgress[16]);
		form.AddField("ac21", acProgress[21]);
		form.AddField("ac26", acProgress[26]);
		// The hash covers userId and secretKey only, not the form fields.
		string hash = Md5Sum(userId + secretKey);
		WWW hs_get = new WWW(updateachieveurl + "userId=" + WWW.EscapeURL(userId) + "&hash=" + hash, form);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		} else {
			// The reply has the showcase row format, so acProgress and acClaimed are refreshed
			// from it.
			DecryptShowcase(hs_get.text);
		}
	}
	
	// Reply: userId \t status \t itemId \t amount; status 0 means the exchange went through.
	public static IEnumerator GemExchange(string itemId, Action<int, int> onFinish, Action onFail)
	{
		// On status "0", onFinish gets fields 2 and 3 as ints and the coroutine ends there. A
		// network error or any other status hides the loader and calls onFail if one was given.
		ShowLoader("Syncing...", "Exchanging gems.");
		string hash = Md5Sum(userId + itemId + secretKey);
		WWW hs_get = new WWW(gemexchangeurl + "userId=" + WWW.EscapeURL(userId) + "&itemId=" + WWW.EscapeURL(itemId) + "&hash=" + hash);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		} else {
			string[] s = hs_get.text.Split('\t');
			// A reply with fewer than two tab-separated fields throws here.
			if (s[1] == "0") {
				onFinish(Convert.ToInt32(s[2]), Convert.ToInt32(s[3]));
				yield break;
			}
		}
		HideLoader();
		if (onFail != null) onFail();
	}
	
	/// <summary>
	/// Looks up androidId in CwwDatabank.iapItems, which DecryptIAPList fills; an unknown iapItemId
	/// throws KeyNotFoundException. onComplete is invoked without a null check, and only after the
	/// purchase callback has set done.
	/// </summary>
	public static IEnumerator IAPStart(string iapItemId, Action<bool> onComplete)
	{
		ShowLoader("Syncing...", "Buying gems.");
		bool done = false;
		bool paid = false;
		string confirmCode = null;
		IAP.purchaseProduct(CwwDatabank.iapItems[iapItemId].androidId, delegate(bool success, string code) {
			paid = success;
			confirmCode = code;
			done = true;
		});
		while (!done) yield return 0;
		if (paid) {
			lastIAPItemId = iapItemId;
			lastIAPConfirmCode = confirmCode;
		}
		onComplete(paid);
	}
	
	public static IEnumerator IAPEnd(string iapItemId, string confirmCode)
	{
		// Posts the values as a form rather than in the query; the server's reply is only logged.
		string hash = Md5Sum(userId + iapItemId + confirmCode + secretKey);
		WWWForm form = new WWWForm();
		form.AddField("userId", userId);
		form.AddField("iapItemId", iapItemId);
		form.AddField("confirmCode", confirmCode);
		form.AddField("hash", hash);
		WWW hs_get = new WWW(iapendurl, form);
		yield return hs_get;
		if (hs_get.error != null) {
			Debug.Log(hs_get.error);
		} else {
			Debug.Log(hs_get.text);
		}
	}
	
	/////
	/// DecryptFunction
	
	// Rows split on newline; the last piece (after the final newline) is dropped.
	private static List<string[]> Rows(string txt)
	{
		// For "a\tb\nc\td\n" the split gives ["a\tb", "c\td", ""] and two rows come back. Without
		// the trailing newline, "a\tb\nc\td" yields one row.
		List<string[]> rows = new List<string[]>();
		string[] carrier = txt.Split('\n');
		for (int i = 0; i < carrier.Length - 1; i++)
		{
			rows.Add(carrier[i].Split('\t'));
		}
		return rows;
	}
	
	// userId \t name \t coin \t gem \t life \t curCar
	public static void DecryptUserInfo(string txt)
	{
		// Field 1 (name) is skipped; a reply needs at least six fields.
		string[] s = txt.Split('\t');
		userId = s[0];
		CoreSetting.coin = Convert.ToInt32(s[2]);
		CoreSetting.gem = Convert.ToInt32(s[3]);
		CoreSetting.life = Convert.ToInt32(s[4]);
		CoreSetting.curCar = Convert.ToInt32(s[5]);
	}
	
	// userId \t status \t owned flag (1/0) of car 0, 1, ...
	public static void DecryptUnlockedCar(string txt)
	{
		// Owned flags start at field 2, so "u\t0\t1\t0" sets _carUnlock[0] true and _carUnlock[1]
		// false. The status field is not checked.
		string[] s = txt.Split('\t');
		for (int i = 2; i < s.Length; i++)
		{
			CoreSetting._carUnlock[i - 2] = s[i] == "1";
		}
	}
	
	// userId \t item0 .. item5 \t itemLv0 .. itemLv3
	public static void DecryptInventrory(string txt)
	{
		string[] s = txt.Split('\t');
		// The +1 skips userId. The +7 assumes six items come first, so itemLv[0] is read from
		// s[7].
		for (int i = 0; i < CoreSetting.item.Length; i++)
		{
			CoreSetting.item[i] = Convert.ToInt32(s[i + 1]);
		}
		for (int i = 0; i < CoreSetting.itemLv.Length; i++)
		{
			CoreSetting.itemLv[i] = Convert.ToInt32(s[i + 7]);
		}
	}
	
	// userId \t coin \t gem \t life \t item0 .. item5
	public static void DecryptAddItem(string txt)
	{
		string[] s = txt.Split('\t');
		// Items start at field 4, after userId, coin, gem and life.
		CoreSetting.coin = Convert.ToInt32(s[1]);
		CoreSetting.gem = Convert.ToInt32(s[2]);
		CoreSetting.life = Convert.ToInt32(s[3]);
		for (int i = 0; i < CoreSetting.item.Length; i++)
		{
			CoreSetting.item[i] = Convert.ToInt32(s[i + 4]);
		}
	}
	
	// userId \t status
	public static bool DecryptPlayLotto(string txt)
	{
		// True only for status "0"; a reply without a tab throws.
		return txt.Split('\t')[1] == "0";
	}
	
	// Rows: userId \t carId \t pow \t speed \t fuel \t control
	public static void DecryptUpgradeCar(string txt)
	{
		foreach (string[] s in Rows(txt))
		{
			// Unlike the achievement ids, carId indexes the upgrade arrays directly, with no
			// offset.
			int carId = Convert.ToInt32(s[1]);
			CoreSetting.upgradeLvPow[carId] = Convert.ToInt32(s[2]);
			CoreSetting.upgradeLvSpeed[carId] = Convert.ToInt32(s[3]);
			CoreSetting.upgradeLvFuel[carId] = Convert.ToInt32(s[4]);
			CoreSetting.upgradeLvControl[carId] = Convert.ToInt32(s[5]);
		}
	}
	
	// Rows: carId \t coinPrice \t gemPrice
	public static void DecryptCar(string txt)
	{
		// Both lists are cleared, then refilled in row order. The carId field is not read, so list
		// index i belongs to the i-th row.
		CwwDatabank.carPriceCoin.Clear();
		CwwDatabank.carPriceGem.Clear();
		foreach (string[] s in Rows(txt))
		{
			CwwDatabank.carPriceCoin.Add(Convert.ToInt32(s[1]));
			CwwDatabank.carPriceGem.Add(Convert.ToInt32(s[2]));
		}
	}
	
	// Rows: carId \t price by level (coin for levels 0-8, then gem for levels 0-9)
	public static void DecryptUpgradeCarPrice(string txt)
	{
		CwwDatabank.carUpgradePrice.Clear();
		foreach (string[] s in Rows(txt))
		{
			List<int> prices = new List<int>();
			// Takes every field after carId, so a row of carId plus 19 prices gives a 19-element
			// list.
			for (int i = 1; i < s.Length; i++)
			{
				prices.Add(Convert.ToInt32(s[i]));
			}
			CwwDatabank.carUpgradePrice.Add(prices);
		}
	}
	
	// Rows: achievementId \t threshold
	public static void DecryptAchievementData(string txt)
	{
		foreach (string[] s in Rows(txt))
		{
			acThreshold[Convert.ToInt32(s[0]) - 1] = Convert.ToInt32(s[1]);
		}
	}
	
	// Rows: achievementId \t progress \t claimed
	public static void DecryptShowcase(string txt)
	{
		foreach (string[] s in Rows(txt))
		{
			int id = Convert.ToInt32(s[0]) - 1;
			acProgress[id] = Convert.ToInt32(s[1]);
			acClaimed[id] = Convert.ToInt32(s[2]);
		}
	}
	
	// Rows: distanceUnlockedId \t threshold
	public static void DecryptDistanceUnlockData(string txt)
	{
		foreach (string[] s in Rows(txt))
		{
			duThreshold[Convert.ToInt32(s[0]) - 1] = Convert.ToInt32(s[1]);
		}
	}
	
	// Rows: distanceUnlockedId \t progress \t claimed
	public static void DecryptDistanceUnlockShowcase(string txt)
	{
		foreach (string[] s in Rows(txt))
		{
			int id = Convert.ToInt32(s[0]) - 1;
			duProgress[id] = Convert.ToInt32(s[1]);
			duClaimed[id] = Convert.ToInt32(s[2]);
		}
	}
	
	// The number of gifts waiting.
	public static void DecryptLoadGift(string txt)
	{
		// Any positive count sets canReceiveGift; zero or a negative count clears it, and a
		// non-number throws FormatException.
		CwwDatabank.canReceiveGift = Convert.ToInt32(txt) > 0;
	}
	
	// Rows: itemId \t amount, one per gift received.
	public static void DecryptReceiveGift(string txt, Action<int, int, int> onGift)
	{
		List<string[]> rows = Rows(txt);
		foreach (string[] s in rows)
		{
			// Each call gets the total row count first, so three gifts mean three calls that each
			// start with 3; an empty reply makes no call.
			onGift(rows.Count, Convert.ToInt32(s[0]), Convert.ToInt32(s[1]));
		}
	}
	
	// Rows: gemXId \t hidden (1/0) \t amount \t add_amount \t gem
	public static void DecryptGemXList(string txt)
	{
		CwwDatabank.gemXItems.Clear();
		foreach (string[] s in Rows(txt))
		{
			GemXItem item = new GemXItem();
			item.hidden = s[1] == "1";
			item.amount = Convert.ToInt32(s[2]);
			item.add_amount = Convert.ToInt32(s[3]);
			item.gem = Convert.ToInt32(s[4]);
			// Keyed by the gemXId string, so a repeated id overwrites the earlier row.
			CwwDatabank.gemXItems[s[0]] = item;
		}
	}
	
	// Rows: IAPItemId \t appleId \t androidId
	public static void DecryptIAPList(string txt)
	{
		CwwDatabank.iapItems.Clear();
		foreach (string[] s in Rows(txt))
		{
			IAPItem item = new IAPItem();
			item.IAPItemId = s[0];
			item.appleId = s[1];
			item.androidId = s[2];
			// Keyed by IAPItemId, so a repeated id keeps only its last row.
			CwwDatabank.iapItems[item.IAPItemId] = item;
		}
	}
	
	// The gems that carrier billings settled since last time gave.
	public static void DecryptMobileChargingEnd(string txt, Action<int> onCharged)
	{
		// The callback fires only for a positive amount; zero or less does nothing.
		int gem = Convert.ToInt32(txt);
		if (gem > 0 && onCharged != null) onCharged(gem);
	}
	
	public static void DecryptFriendRank(string txt)
	{
		DecryptRank(txt, CwwDatabank.friendRanks);
	}
	
	public static void DecryptFullFriendRank(string txt)
	{
		DecryptRank(txt, CwwDatabank.fullFriendRanks);
	}
	
	public static void DecryptWorldRank(string txt)
	{
		DecryptRank(txt, CwwDatabank.worldRanks);
	}
	
	// Rows: userId \t facebookId \t name \t rank \t score \t currentCar
	private static void DecryptRank(string txt, List<CwwRank> ranks)
	{
		// The list is cleared, then refilled in reply order; the rank field is stored but does not
		// decide the order.
		ranks.Clear();
		foreach (string[] s in Rows(txt))
		{
			CwwRank rank = new CwwRank();
			rank.userId = s[0];
			rank.facebookId = s[1];
			rank.name = s[2];
			rank.rank = Convert.ToInt32(s[3]);
			rank.score = Convert.ToInt32(s[4]);
			rank.currentCar = Convert.ToInt32(s[5]);
			ranks.Add(rank);
		}
	}
}

}
