/*
 * Holds one price as a coin amount and a gem amount.
 */
using UnityEngine;


public class PriceObject {
	public int		coin;
	public int		gem;
}
