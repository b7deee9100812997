/*
 * Drives an in-app purchase store screen through the GoogleIAB plugin's events. StartBilling shows
 * the loader and initialises billing; when billing is supported, the inventory for the configured
 * skus is queried and each returned product is handed to a buyItem slot, while failures show the
 * error panel. A successful purchase adds an amount read from PlayerPrefs to the XP balance,
 * consumes the product and closes the buy panel. Handlers are subscribed in OnEnable and removed
 * in OnDisable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IABtool : MonoBehaviour {

	public string[] skus;
	public string AppKey;
	public GameObject loader;
	public GameObject errorMessage;
	public Transform itemsParent;
	public buyItem[] items;
	public GameObject buyPanel;
	public UILabel coinLabel;
	public GameObject main;
	bool billingEn;

	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps the static events from calling
		// into a disabled or destroyed component.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	

	void GoogleIABManager_purchaseFailedEvent (string obj)
	{

	}

	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}


	void billingSupportedEvent()
	{

		billingEn = true;
		Debug.Log ("Billing Ok");
		// Inventory is requested only after billing is confirmed.
		GoogleIAB.queryInventory(skus);
		itemsParent.gameObject.SetActive(true);


	}

	private void billingNotSupportedEvent(string error)
	{
		billingEn = false;
		errorMessage.SetActive(true);
		itemsParent.gameObject.SetActive(false);
		loader.SetActive (false);

		Debug.Log ("Billing Error: " + error);
	}

	private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		// Sorting by productId fixes which product lands in which slot, so items[0] receives the
		// lowest productId; items needs at least as many entries as the returned skus.
		skus.Sort(delegate(GoogleSkuInfo p1, GoogleSkuInfo p2) {
			return p1.productId.CompareTo(p2.productId);
		});
		for (int i = 0; i != skus.Count; i++) {
			items[i].SetSkus(skus[i]);
			Debug.Log (skus[i].description + " / " + skus[i].price + " / " + skus[i].priceAmountMicros + " / "
					   + skus[i].priceCurrencyCode + " / " + skus[i].title + " / "+skus[i].type);
		}
		
		errorMessage.SetActive(false);
		loader.SetActive (false);
	}

	private void queryInventoryFailedEvent(string error)
	{
		Debug.Log ("Skus IAB Error " + error);
		errorMessage.SetActive(true);
		loader.SetActive (false);
	}

	private void purchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log ("Satin alindi " + purchase.packageName);
		// The credited amount is whatever ACTIVEPURC holds when the event arrives, not anything
		// taken from the purchase itself; for example, 500 added to an XP of 120 stores 620.
		int gold = PlayerPrefs.GetInt("ACTIVEPURC");
		int xp = PlayerPrefs.GetInt ("XP");
		xp = xp + gold;
		PlayerPrefs.SetInt ("XP", xp);
		if(coinLabel)
			coinLabel.text = xp.ToString ();
		
		// Consuming the product lets the same sku be bought again.
		GoogleIAB.consumeProduct(purchase.productId );
		if(main)
			main.SendMessage ("refreshCoins");
		buyPanel.SetActive (false);
	}

	private void purchaseFailedEvent(string error)
	{
		Debug.Log ("purchaseFailedEvent: " + error);
	}

	private void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log ("consumePurchaseSucceededEvent: " + purchase);
	}

	private void consumePurchaseFailedEvent(string error)
	{
		Debug.Log ("consumePurchaseFailedEvent: " + error);
	}
	

	public void StartBilling()
	{

			loader.SetActive(true);
			Debug.Log ("Start Blink");
			GoogleIAB.init(AppKey);

	}
	


	// Use this for initialization
	void Start () 
	{
		errorMessage.SetActive (false);
	}
	

}
