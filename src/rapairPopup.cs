/*
 * Repair confirmation popup. OnShow opens it with the coin balance from the XP preference. Yes
 * asks endlessManager to confirm the repair and then closes; no and close just hide it.
 */
using UnityEngine;

public class rapairPopup : MonoBehaviour {

	public	GameObject body;
	public GameObject main;

	public UILabel myCoin;
	
	public void OnShow()
	{
		body.SetActive(true);
		
		myCoin.text = PlayerPrefs.GetInt("XP", 0).ToString();
	}
	
	void ClickNo()
	{
		body.SetActive(false);
	}
	
	void ClickYes()
	{
		main.GetComponent<endlessManager>().OnConfirmRepair();
		body.SetActive(false);
	}

	void ClickClose()
	{
		body.SetActive(false);
	}
}
