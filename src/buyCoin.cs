using UnityEngine;

public class buyCoin : MonoBehaviour {
	public GameObject main, body;
	
	/// <summary>
	/// Shows the store body, then calls StartBling on the IABtool of this object.
	/// </summary>
	public void ShowBuyNow() {
		body.SetActive(true);
		GetComponent<IABtool>().StartBling();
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
