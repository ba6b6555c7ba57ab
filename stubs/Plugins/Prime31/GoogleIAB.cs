// Stands in for the Prime31 Google IAB plug-in: billing that is supported but takes no payment.
using System;
using System.Collections.Generic;

/// <summary>
/// Billing is supported (billingSupportedEvent follows init), the inventory holds nothing, and
/// every purchase fails with purchaseFailedEvent. Only a test may set
/// <see cref="testPurchasesSucceed"/>: then a purchase succeeds (purchaseCompleteAwaitingVerificationEvent,
/// then purchaseSucceededEvent) and the product stays owned until consumed, as Google Play keeps it
/// (so it shows in queryInventory, and buying it again fails with "7:Item Already Owned").
/// Every answer comes on the next frame, on the game's main loop.
/// </summary>
public static class GoogleIAB
{
	/// <summary>Test switch: when true, purchases succeed. Nothing in the game or the host sets it.</summary>
	public static bool testPurchasesSucceed;

	static bool bound;
	static readonly List<string> owned = new List<string>();

	public static void init(string publicKey)
	{
		bound = true;
		PluginLoop.After(1, () => GoogleIABManager.RaiseBillingSupported());
	}

	/// <summary>Answers with the owned products among the skus (none unless a test bought some) and no sku details.</summary>
	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>();
		if (skus != null)
		{
			foreach (string sku in skus)
			{
				if (sku != null && owned.Contains(sku))
					purchases.Add(new GooglePurchase(sku));
			}
		}
		List<GoogleSkuInfo> details = new List<GoogleSkuInfo>();
		PluginLoop.After(1, () => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, details));
	}

	public static void purchaseProduct(string sku)
	{
		if (!bound)
		{
			PluginLoop.After(1, () => GoogleIABManager.RaisePurchaseFailed("Unable to buy item (response: 3:Billing Unavailable)"));
			return;
		}
		if (!testPurchasesSucceed)
		{
			PluginLoop.After(1, () => GoogleIABManager.RaisePurchaseFailed("Unable to buy item (response: 1:User Canceled)"));
			return;
		}
		if (owned.Contains(sku))
		{
			PluginLoop.After(1, () => GoogleIABManager.RaisePurchaseFailed("Unable to buy item (response: 7:Item Already Owned)"));
			return;
		}

		owned.Add(sku);
		GooglePurchase purchase = new GooglePurchase(sku);
		PluginLoop.After(1, () => {
			GoogleIABManager.RaisePurchaseCompleteAwaitingVerification(purchase.originalJson, purchase.signature);
			GoogleIABManager.RaisePurchaseSucceeded(purchase);
		});
	}

	/// <summary>Uses up an owned product so that it can be bought again.</summary>
	public static void consumeProduct(string sku)
	{
		owned.Remove(sku);
	}

	public static void unbindService()
	{
		bound = false;
	}
}
