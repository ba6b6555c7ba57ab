// Stands in for the Prime31 Google IAB plug-in: a purchase and a product's details.
using System;

/// <summary>One owned product.</summary>
public class GooglePurchase
{
	public string productId;
	public string orderId;
	public string originalJson;
	public string signature;

	public GooglePurchase()
	{
	}

	internal GooglePurchase(string sku)
	{
		productId = sku;
		orderId = "test." + Guid.NewGuid().ToString("N").Substring(0, 12);
		originalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0}";
		signature = string.Empty;
	}
}

/// <summary>A product's store details; the stand-in store has none to give.</summary>
public class GoogleSkuInfo
{
	public string productId;
}
