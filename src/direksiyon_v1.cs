/*
 * Turns screen touches into the steering angle difAngle and the throttle, brake and gear flags
 * that car reads. In mode 0, a drag on the collider tagged direksiyon spins the wheel texture and
 * adds to tAngle, up to plus or minus 360. difAngle is then tAngle divided by 5, clamped to plus
 * or minus 20, and on release the wheel springs back 20 degrees per frame. Any other mode steers
 * by device tilt. Each frame, touches on colliders tagged gaz or fren set gazStatus and
 * frenStatus, while Set_R and Set_D set gearStatus; onpause and offpause freeze all of this.
 */
using UnityEngine;

public class direksiyon_v1 : MonoBehaviour {
	
	Camera kamera;
	public GameObject direksiyon;
	public GameObject direksiyonTexture;
	public float difAngle;
	
	public bool frenStatus;
	public bool gazStatus;
	public bool gearStatus;
	
	public string gazNorm;
	public string gazClick;
	
	public string frenNorm;
	public string frenClick;
	
	public string vites_r;
	public string vites_d;
	
	
	public GameObject gazSprite;
	public GameObject frenSprite;
	public GameObject vitesSprite;
	
	
	/// <summary>
	/// Angle of the last touch sample; each drag step turns by the difference from it.
	/// </summary>
	private float firstAng;
	private int TouchID = -1;
	private float sensitive = 1f;
	
	private string yon = string.Empty;
	
	/// <summary>
	/// Accumulated wheel rotation in degrees, kept within plus or minus 360; the texture is rotated
	/// by its negative.
	/// </summary>
	private float tAngle;
	/// <summary>
	/// Degrees per frame the wheel returns toward centre after release.
	/// </summary>
	private float backStep = 20;
	private float sensWheel = 5;
	private bool touchOut;
	
	private int CONTROL;
	
	private float g_steering = 30f;
	
	private bool frenStatus_temp;
	private bool gazStatus_temp;
	
	private bool L_R; // from menu scene
	
	private bool pause;
	
	
	void Start () {
		kamera = NGUITools.FindCameraForLayer(gameObject.layer);
		// A missing preference defaults to 1, which Update treats as tilt steering.
		CONTROL = PlayerPrefs.GetInt("CONTROL", 1);
		TouchID= -1;
		direksiyon.transform.rotation = Quaternion.Euler(0,0,0); 
		firstAng = direksiyon.transform.rotation.eulerAngles.z; 
		// Overrides the field's initial 1, so each drag turn is scaled by 0.6.
		sensitive = 0.6f; 
		
		// direksiyon modu icin texturenin gösterilip gösterilmemesi kontrol ediliyor..
		// direksiyon texture state
		if(CONTROL == 0)
			direksiyonTexture.SetActive(true);
		else
			direksiyonTexture.SetActive(false);
		
		// left or right side mode position fit
		// left by default
		if(PlayerPrefs.GetInt("L_R", 0) == 0)
			LeftFit();
		else
			RightFit();
		

	}
	
	void Update () {
		// Returning before GearTouch leaves gazStatus and frenStatus at their last values while
		// paused.
		if(pause)
			return;

		// steering mode control
		if(CONTROL == 0) {
			TouchTest();
		
			// Return example: tAngle -55 becomes -35, then -15, then 5. That overshoots, so it
			// snaps to 0, both objects are reset and firstAng is re-read.
			if(touchOut) {
				if(tAngle != 0)
				{
					if(tAngle < 0) {
						direksiyonTexture.transform.rotation = direksiyonTexture.transform.rotation * Quaternion.Euler(0,0,-backStep);
						tAngle += backStep;
						if(tAngle > 0)
						{
							tAngle = 0;
							direksiyonTexture.transform.rotation = Quaternion.Euler(0,0,0);
							direksiyon.transform.rotation = Quaternion.Euler(0,0,0);
							firstAng = direksiyon.transform.rotation.eulerAngles.z; 
							touchOut = false;
						}
					} else {
						direksiyonTexture.transform.rotation = direksiyonTexture.transform.rotation * Quaternion.Euler(0,0,backStep);
						tAngle -= backStep;
						if(tAngle < 0)
						{
							tAngle = 0;
							direksiyonTexture.transform.rotation = Quaternion.Euler(0,0,0);
							direksiyon.transform.rotation = Quaternion.Euler(0,0,0);
							firstAng = direksiyon.transform.rotation.eulerAngles.z; 
							touchOut = false;
						}
					}
				}else {
					touchOut = false;
				}
			
				// Full lock comes at tAngle 100, since 100 / 5 = 20; anything beyond stays clamped
				// at 20.
				difAngle = tAngle / sensWheel;
				difAngle = Mathf.Clamp(difAngle, -20, 20);
			}
		} else {
			// Tilt steering is unclamped: an x reading of 1 gives 30 degrees, and nothing here
			// limits larger readings.
			difAngle = Input.acceleration.x * g_steering;
		}

		GearTouch();
	}
	
	void GearTouch() {
		// Flags are rebuilt from scratch each frame, so lifting a finger clears them without any
		// release event, and separate fingers may press both at once.
		frenStatus_temp = false;
		gazStatus_temp = false;
		for(int i = 0; i < Input.touchCount; i ++) {
			Touch t = Input.GetTouch(i);
			int c = TouchIn(t);
			if(c == 2) {
				frenStatus_temp = true;
			} else if(c == 3) {
				gazStatus_temp = true;
			}
				
		}
		gazStatus = gazStatus_temp;
		frenStatus = frenStatus_temp;
		
		if(gazStatus)
			gazSprite.GetComponent<UISprite>().spriteName = gazNorm;
		else
			gazSprite.GetComponent<UISprite>().spriteName = gazClick;
		
		if(frenStatus)
			frenSprite.GetComponent<UISprite>().spriteName = frenNorm;
		else
			frenSprite.GetComponent<UISprite>().spriteName = frenClick;
	}
	
	void TouchTest() {
		
		for(int i=0; i<Input.touchCount; i++)
		{
			Touch t = Input.GetTouch(i);
		
			switch (t.phase)
			{
				case TouchPhase.Began:
					if(TouchIn(t)==1)
					{
						
					}
					break;
				case TouchPhase.Moved:		// direksiyon state degisimleri burada kullaniliyor..
					if(TouchIn(t) == 1)
					{
						// Uses tAngle as it stood before this move's turn is added below.
						difAngle = tAngle / sensWheel;
						difAngle = Mathf.Clamp(difAngle, -20, 20);
						
						TouchID = t.fingerId;
						touchOut = false;
						
						// The offset from the wheel's centre to the touch point is packed into a
						// quaternion, and its z Euler angle serves as the touch's current angle.
						Vector3 worldSpace = kamera.ScreenToWorldPoint(t.position);
						direksiyon.transform.rotation = new Quaternion(direksiyon.transform.position.x - worldSpace.x,
						                                               direksiyon.transform.position.y - worldSpace.y, 
						                                               0, 0);
						
						float currAng = direksiyon.transform.rotation.eulerAngles.z; 
						float angDif = currAng - firstAng;
						float turn = angDif * sensitive;
						
						// firstAng advances even when the step below is discarded for being 50 or
						// more. For example, an angle wrapping from 359 to 1 gives (1 - 359) * 0.6
						// = -214.8, and the next step then measures from 1.
						firstAng = currAng;
						Quaternion tempRot = direksiyonTexture.transform.rotation;
						
						//to be Safe.....
						if(turn < 50 && turn > -50)
						{
							//turn roture here
							if(turn < -0.01f) {
								yon = "<--";
								// Near the stop the wheel snaps to the limit: tAngle -340 with
								// turn -15 gives -355, which is past -350, so tAngle becomes -360.
								if(tAngle + turn < -350) {
									yon += " Durdur";
									direksiyonTexture.transform.rotation = Quaternion.Euler(0,0,-360);
									tAngle = -360;
								} else {
									direksiyonTexture.transform.rotation = tempRot * Quaternion.Euler(0,0,-turn);
									tAngle += turn;
								}
							} else if(turn > 0.01f) {
								yon = "-->";
								if(tAngle + turn > 350) {
									yon += " Durdur";
									direksiyonTexture.transform.rotation = Quaternion.Euler(0,0,360);
									tAngle = 360;
								} else {
									direksiyonTexture.transform.rotation = tempRot * Quaternion.Euler(0,0,-turn);
									tAngle += turn;
								}
							}	
						}
					
					}else {
						// Dragging off the wheel releases it only when a single finger is down.
						if(Input.touchCount == 1) {				// tek touch'lik bir kullanma 
							TouchID = -1;
							touchOut = true;
						}
					}
					break;
				case TouchPhase.Ended:					// touch birakilirsa direksiyon burali notune dönüyor..
				case TouchPhase.Canceled:
					// Only the finger that last dragged the wheel releases it; other lifted
					// fingers are ignored.
					if(TouchID == t.fingerId) {
						touchOut = true;
					}
					break;
			}
		}
	}
	
	int TouchIn(Touch drag) {
		
		// Only the first collider hit within 100 units decides: 2 for fren, 3 for gaz, 1 for
		// direksiyon, and 0 for anything else or no hit.
		Ray ray = kamera.ScreenPointToRay(drag.position);
		RaycastHit hit;

		if(Physics.Raycast(ray.origin, ray.direction, out hit, 100.0f))
		{
			if(hit.collider.gameObject.tag == "fren")
				return 2;
			else if(hit.collider.gameObject.tag == "gaz")
				return 3;
			else if(hit.collider.gameObject.transform.tag == "direksiyon")
				return 1;
			else
				return 0;					// hic birine basma durumu neredeyse
		}
		else
		{
			return 0;
		}
		
	}
	
	public void Set_R() {
		// Gear changes are ignored while paused.
		if(pause)
			return;
		
		gearStatus = true;
		vitesSprite.GetComponent<UISprite>().spriteName = vites_r;
		
	}
	
	public void Set_D() {
		
		if(pause)
			return;
		
		gearStatus = false;
		vitesSprite.GetComponent<UISprite>().spriteName = vites_d;
	}
	
	void OnClickVites() {
		
	}

	// Control position fit and rotation...
	
	void LeftFit() {
		// Records the side so rotateControls can swap to the other one; RightFit mirrors these
		// offsets and sides.
		L_R = false;
		direksiyon.GetComponent<UIAnchor>().relativeOffset.x = 0.15f;
		direksiyon.GetComponent<UIAnchor>().relativeOffset.y = 0.26f;
		direksiyon.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
		direksiyon.GetComponent<UIAnchor>().enabled = true;
		
		direksiyonTexture.GetComponent<UIAnchor>().relativeOffset.x = 0.15f; 
		direksiyonTexture.GetComponent<UIAnchor>().relativeOffset.y = 0.23f;
		direksiyonTexture.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
		direksiyonTexture.GetComponent<UIAnchor>().enabled = true;
		
		gazSprite.GetComponent<UIAnchor>().relativeOffset.x = -0.06f; 
		gazSprite.GetComponent<UIAnchor>().relativeOffset.y = 0f;
		gazSprite.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
		gazSprite.GetComponent<UIAnchor>().enabled = true;
		
		frenSprite.GetComponent<UIAnchor>().relativeOffset.x = -0.2f; 
		frenSprite.GetComponent<UIAnchor>().relativeOffset.y = 0f;
		frenSprite.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
		frenSprite.GetComponent<UIAnchor>().enabled = true;
		
		vitesSprite.GetComponent<UIAnchor>().relativeOffset.x = -0.06f; 
		vitesSprite.GetComponent<UIAnchor>().relativeOffset.y = 0.4f;
		vitesSprite.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
		vitesSprite.GetComponent<UIAnchor>().enabled = true;
		
		
		
	}
	
	void RightFit() {
		L_R = true;
		direksiyon.GetComponent<UIAnchor>().relativeOffset.x = -0.15f;
		direksiyon.GetComponent<UIAnchor>().relativeOffset.y = 0.26f;
		direksiyon.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
		direksiyon.GetComponent<UIAnchor>().enabled = true;
		
		direksiyonTexture.GetComponent<UIAnchor>().relativeOffset.x = -0.15f; 
		direksiyonTexture.GetComponent<UIAnchor>().relativeOffset.y = 0.23f;
		direksiyonTexture.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
		direksiyonTexture.GetComponent<UIAnchor>().enabled = true;
		
		
		gazSprite.GetComponent<UIAnchor>().relativeOffset.x = 0.06f; 
		gazSprite.GetComponent<UIAnchor>().relativeOffset.y = 0f;
		gazSprite.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
		gazSprite.GetComponent<UIAnchor>().enabled = true;
		
		frenSprite.GetComponent<UIAnchor>().relativeOffset.x = 0.2f; 
		frenSprite.GetComponent<UIAnchor>().relativeOffset.y = 0f;
		frenSprite.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
		frenSprite.GetComponent<UIAnchor>().enabled = true;
		
		vitesSprite.GetComponent<UIAnchor>().relativeOffset.x = 0.06f; 
		vitesSprite.GetComponent<UIAnchor>().relativeOffset.y = 0.4f;
		vitesSprite.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
		vitesSprite.GetComponent<UIAnchor>().enabled = true;
		
	}
	
	void rotateControls() {
		// Swaps sides: a right-side layout becomes left and the reverse.
		if(L_R) {
			LeftFit();
		} else {
			RightFit();
		}
	}
	
	
	public void SetMode(int mode) {
		// Update checks only for 0, so modes 1 and 2 both steer by tilt. A mode outside 0 to 2
		// changes CONTROL but leaves visibility as it was.
		CONTROL = mode;
		switch(mode) {
		case 0:		// direksiyon
			direksiyon.SetActive(true);
			direksiyonTexture.SetActive(true);
			break;
		case 1:		// touch
			direksiyon.SetActive(false);
			direksiyonTexture.SetActive(false);
			break;
		case 2:		// gyro
			direksiyon.SetActive(false);
			direksiyonTexture.SetActive(false);
			break;
		}
	}
	
	public void onpause() {
		pause = true;
	}
	
	public void offpause() {
		Debug.Log("offpause direksiyon");
		pause = false;
	}
	
}
