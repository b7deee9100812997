/*
 * Shows and hides the pause and result overlay and fills its labels. endlessManager calls pause
 * with overType 2 for a pause and onCrash with 0 for time out or 1 for crash. AllClose hides
 * everything when a run continues.
 */
using UnityEngine;

public class playPanel : MonoBehaviour {
	
	public	GameObject crashPanel; 
	public	GameObject backTexture; 
	
	public UILabel lbtime; 
	public UILabel lbtimeBonus;
	public UILabel lbrepairItem;
	public UILabel lbdistance;
	public UILabel lbcoins;

	public GameObject timeOut;
	public GameObject crash; 
	public	GameObject pauseIco; 
	
	public	GameObject lines;
	public	GameObject texts;
	public	GameObject labels;
	
	/// <summary>
	/// Toggles the overlay pieces without touching crashPanel or the labels.
	/// </summary>
	public void pause(bool state)
	{
		if(state)
		{
			backTexture.SetActive(true);
			pauseIco.SetActive(true);
			
			lines.SetActive(true);
			texts.SetActive(true);
			labels.SetActive(true);
		}
		else
		{
			backTexture.SetActive(false);
			pauseIco.SetActive(false);
			
			lines.SetActive(false);
			texts.SetActive(false);
			labels.SetActive(false);
		}
	}
	
	/// <summary>
	/// overType 0 shows the time-out header, 1 the crash header and 2 the pause icon; any other
	/// value leaves them as they were.
	/// </summary>
	public void pause(string time,string timeBonus,string repairBonus ,string distance,string coins,int overType)
	{
		lbtime.text=time;
		lbtimeBonus.text=timeBonus;
		lbrepairItem.text=repairBonus;
		lbdistance.text=distance + " Km";
		
		lbcoins.text=coins;
		
		if(overType == 0)
		{
			timeOut.SetActive(true);
			crash.SetActive(false);
			pauseIco.SetActive(false);
		}
		else if (overType == 1){
			timeOut.SetActive(false);
			crash.SetActive(true);
			pauseIco.SetActive(false);
		}
		else if (overType == 2){
			timeOut.SetActive(false);
			crash.SetActive(false);
			pauseIco.SetActive(true);
		}
		
		lines.SetActive(true);
		texts.SetActive(true);
		labels.SetActive(true);
		
		crashPanel.SetActive(true);
		backTexture.SetActive(true);
	}
	
	/// <summary>
	/// Shows the overlay without changing the labels.
	/// </summary>
	public void onCrash()
	{
		lines.SetActive(true);
		texts.SetActive(true);
		labels.SetActive(true);
		
		crashPanel.SetActive(true);
		backTexture.SetActive(true);
	}
	
	public void AllClose()
	{
		crashPanel.SetActive(false);
		backTexture.SetActive(false);
		
		lines.SetActive(false);
		texts.SetActive(false);
		labels.SetActive(false);
	}
	
	/// <summary>
	/// Works like the labelled pause overload, but leaves the pause icon alone and handles only
	/// overType 0 and 1.
	/// </summary>
	public void onCrash(string time,string timeBonus,string repairBonus ,string distance,string coins,int overType)
	{
		
		lines.SetActive(true);
		texts.SetActive(true);
		labels.SetActive(true);
		
		lbtime.text=time;
		lbtimeBonus.text=timeBonus;
		lbrepairItem.text=repairBonus;
		lbdistance.text=distance+" Km";
		
		lbcoins.text=coins;
		
		if(overType == 0)
		{
			timeOut.SetActive(true);
			crash.SetActive(false);
		}
		else if (overType == 1){
			timeOut.SetActive(false);
			crash.SetActive(true);
		}
		
		
		crashPanel.SetActive(true);
		backTexture.SetActive(true);
	}
}
