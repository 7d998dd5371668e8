/*
 * Static data held for the whole program: friend ids, friend records and ranking lists, car and
 * upgrade prices, and purchasable item tables keyed by string. The lists and dictionaries start
 * empty and the gift flag starts false.
 */
using UnityEngine;

using System.Collections.Generic;

public static class CwwDatabank {
	public static string tmpTxt = string.Empty;
	
	public static int key0 = 2000;
	public static int key1 = 2000;
	
	public static List<string> friendInGameID = new List<string>();
	public static List<FriendObject> friend = new List<FriendObject>();
	
	public static List<CwwRank> friendRanks = new List<CwwRank>();
	public static List<CwwRank> fullFriendRanks = new List<CwwRank>();
	public static List<CwwRank> worldRanks = new List<CwwRank>();
	
	public static List<int> carPriceCoin = new List<int>();
	public static List<int> carPriceGem = new List<int>();
	
	public static List<List<int>> carUpgradePrice = new List<List<int>>();
	
	public static Dictionary<string, IAPItem> iapItems = new Dictionary<string, IAPItem>();
	public static Dictionary<string, GemXItem> gemXItems = new Dictionary<string, GemXItem>();
	
	public static bool canReceiveGift = false;
}
