/*
 * Settings screen that shows four saved PlayerPrefs choices (SOUND, MUSIC, CONTROL, L_R) as pairs
 * of on and off objects. Start reads each key with its default and calls the matching click
 * handler, so the screen shows the stored state and saves it again. Each handler swaps its pair of
 * objects and writes its key, and the music handlers also send SoundChange to main.
 */
using UnityEngine;

public class setting : MonoBehaviour {

	public GameObject soundOpen;
	public GameObject soundClose;
	public GameObject musicOpen;
	public GameObject musicClose;
	public GameObject controlGyro;
	public GameObject controlSteering;
	public GameObject leftControl;
	public GameObject rightControl;
	public GameObject main;

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("SOUND",1)==1){
			Click_OpenSound();
		}else{
			Click_CloseSound();
		}

		if(PlayerPrefs.GetInt("MUSIC",1)==1){
			Click_OpenMusic();
		}else{
			Click_CloseMusic();
		}

		// CONTROL 0 selects Gyro, and any other value, including the default 1, selects Steering.
		if(PlayerPrefs.GetInt("CONTROL",1)==0){
			Click_Gyro();
		}else{
			Click_Steering();
		}

		if(PlayerPrefs.GetInt("L_R",0)==0){
			Click_RightControl();
		}else{
			Click_LeftControl();
		}
	}

	public void Click_OpenSound(){
		soundOpen.SetActive(true);
		soundClose.SetActive(false);
		PlayerPrefs.SetInt("SOUND",1);

	}

	public void Click_CloseSound(){
		soundOpen.SetActive(false);
		soundClose.SetActive(true);
		PlayerPrefs.SetInt("SOUND",0);
	}

	public void Click_CloseMusic(){
		musicOpen.SetActive(false);
		musicClose.SetActive(true);
		PlayerPrefs.SetInt("MUSIC",0);
		main.SendMessage("SoundChange");
	}

	public void Click_OpenMusic(){
		musicOpen.SetActive(true);
		musicClose.SetActive(false);
		PlayerPrefs.SetInt("MUSIC",1);
		main.SendMessage("SoundChange");
	}

	/// <summary>
	/// Choosing gyro hides controlGyro and shows controlSteering. Steering does the opposite, and
	/// the left and right pair is swapped the same way.
	/// </summary>
	public void Click_Gyro(){
		controlSteering.SetActive(true);
		controlGyro.SetActive(false);
		PlayerPrefs.SetInt("CONTROL",0);
	}

	public void Click_Steering(){
		controlSteering.SetActive(false);
		controlGyro.SetActive(true);
		PlayerPrefs.SetInt("CONTROL",1);
	}

	public void Click_LeftControl(){
		leftControl.SetActive(false);
		rightControl.SetActive(true);
		PlayerPrefs.SetInt("L_R",1);
	}

	public void Click_RightControl(){
		leftControl.SetActive(true);
		rightControl.SetActive(false);
		PlayerPrefs.SetInt("L_R",0);
	}
}
