// Plain stand-in for the Google billing plugin: billing is supported, the inventory is the product
// list the host hands it, and every purchase fails as unpaid. Only a test may set paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase {
	public string packageName, productId;
	public override string ToString() { return "<GooglePurchase> productId: " + productId; }
}

public class GoogleSkuInfo {
	public string title, price, type, description, productId, priceCurrencyCode;
	public long priceAmountMicros;
}

public static class GoogleIABManager {
#pragma warning disable 67
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, purchaseFailedEvent, consumePurchaseFailedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
#pragma warning restore 67

	internal static void Raise(Action a) { if (a != null) a(); }
	internal static void BillingSupported() { Raise(billingSupportedEvent); }
	internal static void Inventory(List<GoogleSkuInfo> skus) {
		// In this stub, the inventory result always carries an empty purchase list, so owned
		// purchases never come back, unlike Google Play's inventory.
		if (skus == null) { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent("no connection to the store"); }
		else if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(new List<GooglePurchase>(), skus);
	}
	internal static void Purchase(string productId, bool paid) {
		var purchase = new GooglePurchase { packageName = "stand-in", productId = productId };
		if (!paid) { if (purchaseFailedEvent != null) purchaseFailedEvent("unpaid: " + productId); }
		else if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}
	internal static void Consumed(string productId) {
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(new GooglePurchase { packageName = "stand-in", productId = productId });
	}
}

public static class GoogleIAB {
	/// <summary>The store's products, handed in by the host; null: the store can't be reached.</summary>
	public static List<GoogleSkuInfo> products;
	/// <summary>Only a test sets this.</summary>
	public static bool paid;

	public static void init(string publicKey) {
		Debug.Log("GoogleIAB: init, billing supported");
		// In this stub, billingSupportedEvent fires inside init, so handlers subscribed after init
		// miss it. The plugin raises it later.
		GoogleIABManager.BillingSupported();
	}
	public static void queryInventory(string[] skus) {
		Debug.Log("GoogleIAB: inventory asked for " + string.Join(", ", skus));
		GoogleIABManager.Inventory(products == null ? null : products.FindAll(p => Array.IndexOf(skus, p.productId) >= 0));
	}
	public static void purchaseProduct(string sku) {
		Debug.Log("GoogleIAB: purchase " + sku + (paid ? " paid" : " unpaid"));
		GoogleIABManager.Purchase(sku, paid);
	}
	public static void consumeProduct(string sku) {
		Debug.Log("GoogleIAB: consumed " + sku);
		GoogleIABManager.Consumed(sku);
	}
}
