// Stands in for the in-app billing plug-in (IAP.init and the purchase that CwwLib.Cww.IAPStart asks
// for). There is no store here: a purchase answers unpaid. Only a test may make it go through, by
// setting IAP.TestPurchasesPaid itself.
using System;
using UnityEngine;

public static class IAP
{
	// Test only: when true, a purchase succeeds with a made-up confirmation code.
	public static bool TestPurchasesPaid;

	public static void init(string androidPublicKey)
	{
		Debug.Log("IAP.init(" + androidPublicKey + ")");
	}

	// Answers (paid, confirmation code): (false, null) unless a test has set TestPurchasesPaid.
	public static void purchaseProduct(string productId, Action<bool, string> onComplete)
	{
		Debug.Log("IAP.purchaseProduct(" + productId + ")");
		if (TestPurchasesPaid)
			onComplete(true, "TEST-" + productId + "-" + Guid.NewGuid().ToString("N"));
		else
			onComplete(false, null);
	}
}
