// Stands in for the Prime31 Google IAB plug-in: its billing events.
using System;
using System.Collections.Generic;

/// <summary>The events GoogleIAB answers with, raised on the game's main loop.</summary>
public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	/// <summary>
	/// Nothing in this stub raises billingNotSupportedEvent, unlike the Prime31 plug-in, which
	/// fires it when the device cannot bill.
	/// </summary>
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent();
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(purchases, skus);
	}

	internal static void RaisePurchaseCompleteAwaitingVerification(string purchaseData, string signature)
	{
		if (purchaseCompleteAwaitingVerificationEvent != null)
			purchaseCompleteAwaitingVerificationEvent(purchaseData, signature);
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(purchase);
	}

	internal static void RaisePurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error);
	}
}
