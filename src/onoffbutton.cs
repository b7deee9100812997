/*
 * Toggles an integer preference between 0 and 1 on each click, showing the on object for 0 and the
 * off object for 1; a missing key reads as 0.
 */
using UnityEngine;

public class onoffbutton : MonoBehaviour {

	public 	GameObject on;
	public	GameObject off;
	public	string		PlayerPrefs_Key;

	int	status=1;
	
	void Start () 
	{
		status = PlayerPrefs.GetInt(PlayerPrefs_Key,0);
		
		if(status == 0)
		{
			on.SetActive(true);
			off.SetActive(false);
		}else {
			on.SetActive(false);
			off.SetActive(true);
		}
	}
	
	void OnClick()
	{
		if(status == 0)
		{
			status = 1;
			
			on.SetActive(false);
			off.SetActive(true);
		}else{
			status = 0;
			
			on.SetActive(true);
			off.SetActive(false);
		}

		PlayerPrefs.SetInt(PlayerPrefs_Key, status);
	}
}
