/*
 * Displays one level entry in the menu grid: SetProperties writes its number to the label, and on
 * Start the entry fades its background to full alpha and its label to 0.8 while scaling to full
 * size over 0.2 s.
 */
using UnityEngine;

public class MenuLevelItem : MonoBehaviour {
	
	public GameObject openedBG;
	public GameObject lockedBG;
	public UILabel levelNumber;
	
	void Start () {
		TweenAlpha.Begin (openedBG, 0.2f, 1);
		TweenAlpha.Begin (levelNumber.gameObject, 0.2f , 0.8f);
		TweenScale.Begin (gameObject, 0.2f , Vector3.one);
	}
	
	public void SetProperties (int lvlNo) {
		levelNumber.text = lvlNo.ToString ();
	}
}
