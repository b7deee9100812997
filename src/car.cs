/*
 * Drives a wheel-collider car each frame from the steering, throttle, gear and brake state held by
 * a direksiyon_v1 component, or from the input axes when running in the Windows editor. It also
 * derives a road speed that sets engine pitch, a speed cap and skid trails. Crashes and pickups
 * are reported to the endlessManager given through SetManager, so that call must come before any
 * collision or trigger. onPause holds the car with brake torque and forwards the pause to the
 * wheel object by message. While paused, Update does nothing, so the held torques last until the
 * first unpaused frame.
 */
using UnityEngine;

public class car : MonoBehaviour {
	
	public GameObject arka_sag;
	public GameObject arka_sol;
	public GameObject on_sag;
	public GameObject on_sol;
	
	public WheelCollider wArka_sag;
	public WheelCollider wArka_sol;
	public WheelCollider wOn_sag;
	public WheelCollider wOn_sol;
	
	public Vector3 centerOfMass;
	
	public float speedLimit;
	public float MaxSteeringAngle = 25f;
	public GameObject direksiyon;
	private direksiyon_v1 direksiyon_v1;
	public GameObject camTarget;
	
	/// <summary>
	/// Torque per wheel, multiplied by GetSpeed, so on device each wheel gets 15, 0 or -15.
	/// </summary>
	private float MaxEngineSpeed = 15;
	private bool breakEn;
	
	private AudioSource carSource;
	private float RotationValueFL;
    private float RotationValueFR;
	private float cSpeed;
	private endlessManager endMan;
	private bool pauseState;
	private Material defaultMaterial;
	
	public Material blinkMaterial;
	public float startPick = 1f;
	
	public GameObject breakiz;
	private GameObject trailLeft;
	private GameObject trailRight;
	private bool trailLeftEn, trailRightEn;
	private int repairItemCount;
	private int timeItemCount;
	private int gameMode;
	
	public void SetManager(endlessManager _endMan) {
		endMan = _endMan;
	}
	
	public void onPause(bool state) {
		pauseState = state;
		if(state) {
			direksiyon.SendMessage("onpause");
		} else {
			direksiyon.SendMessage("offpause");
		}
		
		if(state){
			// These 90s last only while paused: the first unpaused Update overwrites every brake
			// torque.
			wArka_sag.brakeTorque = 90;
	        wArka_sol.brakeTorque = 90;
	        wOn_sag.brakeTorque = 90;
	        wOn_sol.brakeTorque = 90;
			
			carSource.Stop();
		}
	}
	
    // Use this for initialization
    void Start () {
		carSource = GetComponent<AudioSource>();
		direksiyon_v1 = direksiyon.GetComponent<direksiyon_v1>();
		gameMode = PlayerPrefs.GetInt("GameMode", 0);
		this.rigidbody.centerOfMass = centerOfMass;
		// Kept so setNormalMaterial can restore the look after a pickup blink.
		defaultMaterial = transform.renderer.material;
		
    }
	 
    // Update is called once per frame
    void Update () {
		if(pauseState)
			return;
		
		// Taking the radius as metres, circumference times rpm gives metres per minute, and times
		// 60 then divided by 1000 gives km/h. For example, radius 0.3 at rpm 500 gives about 56.5.
		cSpeed = 2 * Mathf.PI * wOn_sag.radius * wOn_sol.rpm * 60 / 1000;
		if(PlayerPrefs.GetInt("SOUND", 1) == 1) {
			// Exact boundary values (plus or minus 1, 30, 60, 80) match no band, so they fall to
			// the final else and fade pitch toward 0.
			if((cSpeed > 1) && (cSpeed < 30))
			{
				carSource.pitch = Mathf.Lerp(carSource.pitch, startPick, Time.deltaTime * 2);
				if(!carSource.isPlaying)
					carSource.Play();
			}
			// bosta calis
			else if((cSpeed < 1) && (cSpeed > -1))
			{
				if(!carSource.isPlaying)
					carSource.Play();
				carSource.pitch = startPick / 2;
			}
			// geri gidis hizi
			else if(cSpeed < -1)
			{
				carSource.pitch = startPick / 1.5f;
			}
			else if((cSpeed > 30) && (cSpeed < 60))
			{
				carSource.pitch = Mathf.Lerp(carSource.pitch, startPick + 0.5f, Time.deltaTime * 2);
			}
			else if((cSpeed > 60) && (cSpeed < 80))
			{
				carSource.pitch = Mathf.Lerp(carSource.pitch, startPick + 1f, Time.deltaTime * 2);
			}
			else if(cSpeed > 80)
			{
				carSource.pitch = Mathf.Lerp(carSource.pitch, startPick + 1.5f, Time.deltaTime * 2);
			}
			else
			{
				carSource.pitch = Mathf.Lerp(carSource.pitch, 0, Time.deltaTime * 2);
			}
		}
		
		if(cSpeed > 50)
			breakEn = true; 
		else
			breakEn = false;
		
		if(!GetBrake()){
			// Past speedLimit the motor is cut without braking, so the car coasts.
			if(cSpeed > speedLimit) {
				wArka_sag.motorTorque = 0;
				wArka_sol.motorTorque = 0;
				wOn_sag.motorTorque = 0;
				wOn_sol.motorTorque = 0;
			} else {
				wArka_sag.motorTorque = MaxEngineSpeed * GetSpeed();
				wArka_sol.motorTorque = MaxEngineSpeed * GetSpeed();
				wOn_sag.motorTorque = MaxEngineSpeed * GetSpeed();
				wOn_sol.motorTorque = MaxEngineSpeed * GetSpeed();
			}
			// Zeroing here releases both the brake input's 70 and onPause's 90.
			wArka_sag.brakeTorque = 0;
	        wArka_sol.brakeTorque = 0;
	        wOn_sag.brakeTorque = 0;
	        wOn_sol.brakeTorque = 0;
		}else{
			wArka_sag.motorTorque = 0;
			wArka_sol.motorTorque = 0;
			wOn_sag.motorTorque = 0;
			wOn_sol.motorTorque = 0;
			
			wArka_sag.brakeTorque = 70;
	        wArka_sol.brakeTorque = 70;
	        wOn_sag.brakeTorque = 70;
	        wOn_sol.brakeTorque = 70;
		}
	   
		   
         wOn_sol.steerAngle = GetInputLR(); //teker aci degisimi 
         wOn_sag.steerAngle = GetInputLR(); //teker aci degisimi
		
		// Steering past 9 degrees either way above 50 spawns one breakiz trail per side. Once
		// spawned, a trail is only moved to follow its wheel object and is never recreated.
		if(wOn_sol.steerAngle > 9f && breakEn)
		{
			if(!trailLeftEn)
			{
				trailLeft = Instantiate(breakiz, arka_sol.transform.position, Quaternion.identity) as GameObject;
				
				trailLeft.GetComponent<TrailRenderer>().time = 1f;
				trailLeftEn = true;
			}
			else
			{
				trailLeft.transform.position = arka_sol.transform.position;
			}
		}
		
		if(wOn_sol.steerAngle < -9 && breakEn )
		{
			if(!trailRightEn)
			{
				trailRight = Instantiate(breakiz, arka_sag.transform.position, Quaternion.identity) as GameObject;
				trailRight.GetComponent<TrailRenderer>().time = 1f;
				trailRightEn = true;
			}
			else
			{
				trailRight.transform.position = arka_sag.transform.position;
			}
		}
		
    }
	
	public float GetInputLR()
	{
		// On device the angle comes straight from difAngle and is not scaled or limited by
		// MaxSteeringAngle.
		if(Application.platform == RuntimePlatform.WindowsEditor)
			return MaxSteeringAngle * Input.GetAxis("Horizontal");
		else
			return direksiyon_v1.difAngle;
	}
	
	public float GetSpeed()
	{
		if(Application.platform == RuntimePlatform.WindowsEditor)
			return Input.GetAxis("Vertical"); // -1  (geri sürüs) veya 1 degerini dönüyor..
		else {
			float val = 0f;
			// Only throttle moves the car: gearStatus true gives -1, false gives 1, and no
			// throttle gives 0.
			if(direksiyon_v1.gearStatus) {
				if(direksiyon_v1.gazStatus)
					val = -1;
			}else {
				if(direksiyon_v1.gazStatus)
					val = 1;
			}
			return val;
		}
	}
	
	public bool GetBrake()
	{
		return direksiyon_v1.frenStatus;
	}
	
	void OnCollisionEnter(Collision collision)
    {
		// Only children of tagged objects count, and retagging to Untagged makes each obstacle
		// report once. The area check reads the hit object's own tag and runs only when that
		// object has a parent.
		if(collision.gameObject.transform.parent != null)
		{
	        if(collision.gameObject.transform.parent.gameObject.tag == "engel02") {
				collision.gameObject.transform.parent.gameObject.tag = "Untagged";
				endMan.OnCrash(1);
			}
			else if(collision.gameObject.transform.parent.gameObject.tag == "engel03") {
				collision.gameObject.transform.parent.gameObject.tag = "Untagged";
				endMan.OnCrash(0);
			} else if(collision.gameObject.tag == "area") {
				endMan.OnCrash(0);
			}
		}
    }
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "repairItem") {
			repairItemCount++;
			Destroy(other.gameObject);
			transform.renderer.material = blinkMaterial;
			// Invoke finds setNormalMaterial by name, so renaming that method silently stops the
			// restore.
			Invoke("setNormalMaterial", 0.3f);
			endMan.CarRepair();
		} else if(other.gameObject.tag == "timeItem") {
			timeItemCount++;
			Destroy(other.gameObject);
			transform.renderer.material = blinkMaterial;
			Invoke("setNormalMaterial", 0.3f);
			endMan.TimeItem();
		} else if(other.gameObject.tag == "finish") {
			// Retagging stops the same finish object from adding time twice.
			other.gameObject.tag = "Untagged";
			other.gameObject.SendMessage("RemoveLater");
			endMan.AddTime();
		}
	}
	
	void setNormalMaterial() {
		transform.renderer.material = defaultMaterial;
	}
	
	public float GetSpeedCar() {
		return cSpeed;
	}
	
	public int getitemCount() {
		return repairItemCount + timeItemCount;
	}
	
	public int getRepairItem() {
		return repairItemCount;
	}
	
	public int getTimeItem() {
		return timeItemCount;
	}
	
	public int getGameMode() {
		return gameMode;
	}
}
