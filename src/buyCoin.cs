using UnityEngine;

public class buyCoin : MonoBehaviour {
	public GameObject main, body;
	
	/// <summary>
	/// Shows the store body, then calls StartBilling on the IABtool of this object.
	/// </summary>
	public void ShowBuyNow() {
		body.SetActive(true);
		GetComponent<IABtool>().StartBilling();
	}
	
	public void ClickClose () {
		Debug.Log ("Click CLose");
		body.SetActive(false);
	}

	void Start () {
	}
	void Update () {	
	}
}
