/*
 * Fills one store button from a Google Play SKU and starts that product's purchase on click,
 * saving the coin amount under ACTIVEPURC just before the purchase call.
 */
using UnityEngine;

public class buyItem : MonoBehaviour {
	public UILabel buyLabel, priceLabel;
	private string productID;
	private int coin;
	
	public void SetSkus(GoogleSkuInfo sku) {
		productID = sku.productId;
		string[] words = sku.description.Split(' ');
		// The coin count is the first space-separated word of the description with dots removed,
		// so a description starting "1.000 Coins" gives 1000.
		coin = System.Convert.ToInt32(words[0].Replace(".", string.Empty));
		buyLabel.text = coin.ToString();
		priceLabel.text = sku.price;
	}
	
	void OnClick () {
		PlayerPrefs.SetInt ("ACTIVEPURC", coin);
		GoogleIAB.purchaseProduct(productID);
	}
	
}
