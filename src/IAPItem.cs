/*
 * Links an in-app item id to its Apple and Android ids.
 */
using UnityEngine;

public class IAPItem
{
	public string IAPItemId;
	public string appleId;
	public string androidId;
}
