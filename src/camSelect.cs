/*
 * Cycles the camera through a list of height and distance presets, sending each preset to the cams
 * object by SendMessage and keeping the index in the CAM preference across runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class camSelect : MonoBehaviour {
	public GameObject cams;
	[System.Serializable]
	public class camSetting {
		public float height, distance;
	}
	public List<camSetting> camSettings;
	
	private int camSwitch;

	void Start () {
		SetStartCam();
	}
	void OnClick () {
		print("click");
		// The index is saved before the wrap check, so after the last preset CAM holds Count and
		// SetStartCam wraps it to 0; with 3 presets, a click from index 2 stores 3 and applies
		// preset 0.
		camSwitch++;
		PlayerPrefs.SetInt("CAM", camSwitch);
		if (camSwitch < camSettings.Count) {
			cams.SendMessage("setHeight", camSettings[camSwitch].height);
			cams.SendMessage("setDistance", camSettings[camSwitch].distance);
		}
		else { 
		camSwitch = 0;
		cams.SendMessage("setHeight", camSettings[camSwitch].height);
		cams.SendMessage("setDistance", camSettings[camSwitch].distance);
		}
	}
	
	void SetStartCam() {
		camSwitch = PlayerPrefs.GetInt ("CAM", 0);
		if (camSwitch < camSettings.Count) {
			cams.SendMessage("setHeight", camSettings[camSwitch].height);
			cams.SendMessage("setDistance", camSettings[camSwitch].distance);
		}
		else { 
		camSwitch = 0;
		cams.SendMessage("setHeight", camSettings[camSwitch].height);
		cams.SendMessage("setDistance", camSettings[camSwitch].distance);
		}
	}
}
