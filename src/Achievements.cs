/*
 * Tracks a run's distance, collected items and crash state, and unlocks Play Games achievements
 * when thresholds are crossed while the player is signed in; distance and item counts also feed
 * lifetime totals kept in PlayerPrefs.
 */
using UnityEngine;

public class Achievements : MonoBehaviour {

	private float km;
	private int time;
	private bool onCrash;
	private int itemTotal;


	public float Km{
		get{
			return km;
		}
		set{
			// Adds only the change since the last assignment, so going from 2.5 to 3.0 adds 0.5 to
			// the stored total.
			PlayerPrefs.SetFloat ("TOTALKM", PlayerPrefs.GetFloat ("TOTALKM", 0) + value - km);
			km = value;
			if(!onCrash && km >=1 && PlayGameServices.isSignedIn())
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_THANKS", true);
			if(km >= 5 && PlayGameServices.isSignedIn())
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_WITH_NO_FEAR", true);
			if(PlayerPrefs.GetFloat("TOTALKM", 0) >= 100 && PlayGameServices.isSignedIn())
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_IN_A_ROW", true);

		}
	}
	
	public int Time{
		get{
			return time;
		}
		set{
			time = value;
		}
	}

	public bool OnCrash{
		get{
			return onCrash;
		}
		set{
			onCrash = value;
		}

	}

	public int ItemTotal{
		get{
			return itemTotal;
		}
		set{
			itemTotal = value;
			if(itemTotal >= 15 && PlayGameServices.isSignedIn())
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_PARTY", true);

		}
	}
	
	public void AddItems(){
		// Goes through the property so the per-run threshold of 15 is checked, while the lifetime
		// threshold of 100 uses the stored count.
		ItemTotal ++;
		PlayerPrefs.SetInt ("ITEMS", PlayerPrefs.GetInt ("ITEMS", 0)+1);
			if(PlayerPrefs.GetInt("ITEMS", 0) >=100 && PlayGameServices.isSignedIn())
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_GENEROUS", true);

	}

	public void reset(){
		 time = 0;
		 onCrash  = false;
		 itemTotal = 0;
	}


	void Start () {
	
	}
	

	void Update () {
	
	}
}
