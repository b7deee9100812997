/*
 * Five-page tutorial that shows one step object at a time. Start hides the banner ad, shows the
 * first page, and picks which hint objects to show from the saved CONTROL and L_R values. next
 * moves step from 0 to 4. The call made on the last page saves TUTORIAL as 1 and loads the
 * endlessV2 scene.
 */
using UnityEngine;

public class tutorial : MonoBehaviour {

	int step;

	public GameObject step01,step02,step03,step04,step05;
	public GameObject leftD,rightD,leftDr,rightDr,gyroLeft,gyroRight;
	public GameObject nextButton,endButton;

	// Use this for initialization
	void Start () {
		AdMobAndroid.hideBanner (true);

		step01.SetActive(true);

		// With CONTROL 0, both the leftD/rightD and the leftDr/rightDr hints show for the chosen
		// side, with no gyro hint. Otherwise only leftD or rightD shows, plus the gyro hint for
		// that side.
		if(PlayerPrefs.GetInt("CONTROL",1)==0){
			if(PlayerPrefs.GetInt("L_R",0)==0){
				leftD.SetActive(true);
				rightD.SetActive(false);
				leftDr.SetActive(true);
				rightDr.SetActive(false);
			}else{
				leftD.SetActive(false);
				rightD.SetActive(true);
				leftDr.SetActive(false);
				rightDr.SetActive(true);
			}

			gyroLeft.SetActive(false);
			gyroRight.SetActive(false);
		}else{
			if(PlayerPrefs.GetInt("L_R",0)==0){
				leftD.SetActive(true);
				rightD.SetActive(false);
				leftDr.SetActive(false);
				rightDr.SetActive(false);
				
				gyroLeft.SetActive(true);
				gyroRight.SetActive(false);
			}else{
				leftD.SetActive(false);
				rightD.SetActive(true);
				leftDr.SetActive(false);
				rightDr.SetActive(false);
				
				gyroLeft.SetActive(false);
				gyroRight.SetActive(true);
			}
		}
	}

	void next(){
		switch(step){
		case 0:
			step=1;
			step01.SetActive(false);
			step02.SetActive(true);
			step03.SetActive(false);
			step04.SetActive(false);
			step05.SetActive(false);
		break;
		case 1:
			step=2;
			step01.SetActive(false);
			step02.SetActive(false);
			step03.SetActive(true);
			step04.SetActive(false);
			step05.SetActive(false);
		break;
		case 2:
			step=3;
			step01.SetActive(false);
			step02.SetActive(false);
			step03.SetActive(false);
			step04.SetActive(true);
			step05.SetActive(false);
		break;
		case 3:
			step=4;
			step01.SetActive(false);
			step02.SetActive(false);
			step03.SetActive(false);
			step04.SetActive(false);
			step05.SetActive(true);

			// On the last page the next button is replaced by the end button.
			nextButton.SetActive(false);
			endButton.SetActive(true);
		break;
		case 4:
			PlayerPrefs.SetInt("TUTORIAL",1);
			Application.LoadLevel("endlessV2");
		break;
			
		}
	}
}
