/*
 * Holds two price arrays for car upgrades, one in coins, one in gems.
 */
using UnityEngine;


public class CarUpgradePriceObject {
	public int[] 		priceCoin;
	public int[] 		priceGem;
}
