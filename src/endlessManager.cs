/*
 * Runs one endless-driving session. It grows the road by snapping pooled track parts onto open
 * connection points, spawns the chosen car, and counts down a time limit on a one-second
 * System.Timers.Timer. The timer thread only changes counters and sets flags, and Update reads
 * timerUpdate and gameover on the main thread to refresh the UI and end the run. A run ends when
 * time runs out or when OnCrash empties the crash bar. Both paths pause the car, show the result
 * panel, pay coins into the XP preference and submit distance as a score.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class endlessManager : MonoBehaviour {
 
    /// <summary>
    /// Pool of track parts that FillPoint reuses; a part is in use while its loopPartV2.valid is
    /// true.
    /// </summary>
    public List<GameObject> parts;
    System.Random rnd = new System.Random();
    /// <summary>
    /// Makes FillPoint ask for part type 1, then type 2, then 1 again, alternating.
    /// </summary>
    int typeCount = 0;
    /// <summary>
    /// Finish prefabs indexed by connection point type minus one.
    /// </summary>
    public List<GameObject> finish;
    public sounds sound;
    public TweenScale timeAnm1;
    public TweenColor timeAnm2;
    /// <summary>
    /// Whether the low-time warning may start; cleared when a run ends and set again on continue or
    /// repair.
    /// </summary>
    private bool timeAnmEnb = true;
    public AudioSource timeSound;
    public int lifePartLimit;	
    /// <summary>
    /// Seconds left; the timer thread decrements it and the bonuses raise it, so those writes go
    /// through Interlocked.
    /// </summary>
    public int startTimeSn = 120;	
	
    public Achievements _Ach;
	
	public GameObject tutorial;

	/// <summary>
	/// Decoration level from distance (0 to 4), passed to each newly placed part.
	/// </summary>
	private int activeLevel;
	private int gameMode;
	/// <summary>
	/// Counts snaps; SnapObject places a finish marker whenever it reaches 2.
	/// </summary>
	private int finishCount;
	/// <summary>
	/// 0 means time ran out and 1 means crash, matching the overType codes in playPanel.
	/// </summary>
	private int gameovertype;
	/// <summary>
	/// Bonus coins from AddTime, included in both the shown bonus and the paid coins, and zeroed
	/// after each payout.
	/// </summary>
	private int endCoinCalc;
	/// <summary>
	/// One hundredth of the seconds left at the last refill, used to scale the time bar.
	/// </summary>
	private float timeDiff;
	private bool tutorialEn;

	void Update()
	{
		// While the tutorial runs no timer exists, so nothing here is updated.
		if(tutorialEn)
			return;
		// Set once per tick by the timer thread; the UI work is done here on the main thread,
		// where Unity objects are driven.
		if(timerUpdate)
		{
			timerUpdate=false;
			
			timeLabel.GetComponent<UILabel>().text=time2string(startTimeSn);
			// Fraction of time left since the last refill: with 120 seconds timeDiff is 1.2, so at
			// 60 seconds this gives 60 / 1.2 / 100 = 0.5.
			timeProgress.GetComponent<UISprite>().fillAmount=startTimeSn/timeDiff/100;
			// Called once per tick, so calcKm adds one second of driving.
			calcKm();
			// At ten seconds or less the time tweens loop and, if the SOUND preference is on, the
			// warning sound plays.
			if(startTimeSn <= 10)
			{
				if(timeAnmEnb)
				{
					if(!timeAnm1.enabled)
					{
						timeAnm1.style = UITweener.Style.Loop;
						timeAnm2.style = UITweener.Style.Loop;
						timeAnm1.enabled = true;
						timeAnm2.enabled = true;
						
						if (PlayerPrefs.GetInt("SOUND",1) == 1) 
						{
							if(timeAnmEnb)
							{
								if(!timeSound.isPlaying)
								{
									timeSound.loop = true;
									timeSound.Play();
								}
								else
								{
									timeSound.Stop();
								}
							}		
						}
					}
				}
				else
				{
					timeSound.Stop();
				}
			}
			else
			{	
				// Above ten seconds a running warning is switched to play once so it can finish,
				// and its sound stops.
				if(timeAnm1.enabled)
				{
					timeAnm1.style = UITweener.Style.Once;
					timeAnm2.style = UITweener.Style.Once;
					if (PlayerPrefs.GetInt("SOUND",1) == 1) 
					{
						if(timeSound.isPlaying)
							timeSound.Stop();
					}
				}
			}
			
		}
		// The flag is cleared at once so the end sequence runs only one time.
		if(gameover)
		{
            Invoke("ShowAd",1f);

            timeAnm1.style = UITweener.Style.Once;
			timeAnm2.style = UITweener.Style.Once;
			gameover=false;
			timeAnmEnb = false;
			OnGameOver();
			sound.play_gameover(true);
			timeSound.loop = false;
			timeSound.Stop();
		}
	}

    void ShowAd()
    {
        AdMobAndroid.displayInterstital();
        
    }
	
	/// <summary>
	/// With the TUTORIAL preference at 0, only the track is built: no car, timer or music.
	/// </summary>
	void Start () {
		
		
		if(PlayerPrefs.GetInt("TUTORIAL", 0) == 0)
		{
			tutorial.SetActive(true);
			tutorialEn=true;
			FillPart(activeObj);
		}
		else{
			Destroy(tutorial);
			
		    AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_ID");
		    AdMobAndroid.hideBanner(true);
		    _Ach.reset();
		    
		    
		    
		    // Makes the time bar start full: 120 seconds gives timeDiff 1.2.
		    timeDiff=startTimeSn/100f;
		    
		    gameMode = 0;
			FillPart(activeObj);
			createCar();
			time=0;
			// Without a synchronizing object, Elapsed is raised on a thread-pool thread every
			// second.
			tmr = new System.Timers.Timer();
	 		
			tmr.Interval = 1000;
			tmr.Elapsed += new System.Timers.ElapsedEventHandler(tmr_Elapsed);
			tmr.Start();	
			
			if(PlayerPrefs.GetInt("MUSIC",1) == 1)
			{
				sound.play_gameplay(true);
			}
		}
	}
	
	/// <summary>
	/// Resumes a run after a paid repair: elapsed time restarts at zero, the timer runs again, the
	/// panels close, the car is unpaused and the crash bar is full again.
	/// </summary>
	void ExStart()
	{
		time = 0;
		tmr.Interval = 1000;
		tmr.Start();
		PlayPanel.GetComponent<playPanel>().AllClose();
		activeCar.GetComponent<car>().onPause(false);
		crashProgress.GetComponent<UISprite>().fillAmount=1;
	}
	private System.Timers.Timer tmr;
	private int time;
	private bool pauseState;

	bool timerUpdate = false;
	/// <summary>
	/// Distance so far, shown with two decimals and submitted as a score times 100.
	/// </summary>
	float kmTotal = 0f;
	float kmTotalSubTime=0f;
	void OnDisable()
	{
		// In tutorial mode Start never creates the timer.
		if(tmr == null) return;
		
		tmr.Stop();
		tmr.Dispose();
	}
	/// <summary>
	/// Once the countdown has reached 0, the following tick ends the run. A tick that goes from 1
	/// to 0 therefore flags game over only on the next tick.
	/// </summary>
	void tmr_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
	{
		
		time++;
		_Ach.Time=time;
		
		
		if(startTimeSn > 0)
		{
			// Interlocked keeps this decrement from clashing with the additions made on the main
			// thread.
			System.Threading.Interlocked.Decrement(ref startTimeSn);		
		}
		else 
		{
			gameovertype=0;
			gameover=true;
			tmr.Stop();
		}
	
		timerUpdate = true;
	}
	
	void timerStart()
	{
		tmr.Start();
	}
	
	void timerStop()
	{
		tmr.Stop();
	}

	void timerReset()
	{
		tmr.Start();
		time = 0;
	}
   	/// <summary>
   	/// Snaps parts[1] onto parts[0], using connection point index 1 on each.
   	/// </summary>
   	void setDebug()
    {
       	GameObject key = parts[0];
       	GameObject exkey = parts[1];
       	int keyPoint=1,exkeyPoint=1;
       	
       	SnapObject(key,exkey,keyPoint,exkeyPoint);
    }
    
    /// <summary>
    /// Reverses an axis-aligned forward direction using Unity's approximate vector equality; any
    /// other direction yields Vector3.zero.
    /// </summary>
    private Vector3 OppositeDirection(GameObject point)
    {
    	if(point.transform.forward == Vector3.forward)
    		return Vector3.back;
    	else if (point.transform.forward == Vector3.back)
    		return Vector3.forward;
    	else if (point.transform.forward == Vector3.left)
    		return Vector3.right;
    	else if(point.transform.forward == Vector3.right)
    		return Vector3.left;
    
    	return Vector3.zero;
    	
    }
    private bool gameover=false;
    /// <summary>
    /// Both points are marked taken and linked to each other. snapObj is then turned in 90 degree
    /// steps until its point faces opposite the target point, and moved so the two points coincide.
    /// It expects snapObj at the origin, which FillPoint sets up.
    /// </summary>
    void SnapObject(GameObject target, GameObject snapObj, int targetPoint, int snapPoint)
    {
    	// The count goes 1, 2, and the third call resets it and places a marker; after that every
    	// second call places one (call 5, call 7, and so on).
    	if(finishCount == 2)
    	{
    		finishCount=0;
    		int finishPoint = target.GetComponent<loopPartV2>().pointList[targetPoint].pointType - 1;
    		var placeHolder =target.GetComponent<loopPartV2>().pointList[targetPoint];
			var finishPos = placeHolder.point.transform.position;
			// The marker sits at height 0.05 and is parented to the point, so it moves with the
			// part.
			finishPos.y = 0.05f;
			var rotation = placeHolder.point.transform.rotation;
			var finishPlane = Instantiate(finish[finishPoint],finishPos,rotation
			 ) as GameObject;
			finishPlane.transform.parent = placeHolder.point.transform;
		}
    	finishCount++;
    	target.GetComponent<loopPartV2>().pointList[targetPoint].status=true;
    	snapObj.GetComponent<loopPartV2>().pointList[snapPoint].status = true;

    	snapObj.GetComponent<loopPartV2>().pointList[snapPoint].atachPoint = 
    	target.GetComponent<loopPartV2>().pointList[targetPoint];
    	
    	target.GetComponent<loopPartV2>().pointList[targetPoint].atachPoint = 
    	snapObj.GetComponent<loopPartV2>().pointList[snapPoint];

    	Vector3 rotatePos = OppositeDirection(target.GetComponent<loopPartV2>().pointList[targetPoint].point);
    	while(snapObj.GetComponent<loopPartV2>().pointList[snapPoint].point.transform.forward != rotatePos)
    	{
    		snapObj.transform.Rotate(new Vector3(0,90f,0));
    	}

    	Vector3 targetPos = target.GetComponent<loopPartV2>().pointList[targetPoint].point.transform.position;
    	// With snapObj at the origin, its point's world position equals its offset, so subtracting
    	// puts that point on the target. A target point at (10,0,5) and an offset of (-2,0,0) give
    	// a position of (12,0,5).
    	snapObj.transform.position = targetPos - 
    	snapObj.GetComponent<loopPartV2>().pointList[snapPoint].point.transform.position;
 
     	lastObjV2=snapObj;
    }
    

    
    private GameObject lastObjV2;
    
    /// <summary>
    /// Fills each connection point of target that is not yet taken, one new part per point.
    /// </summary>
    void FillPart(GameObject target)
    {
    	int count = target.GetComponent<loopPartV2>().pointList.Count;
    	for(int i = 0;i!=count;i++)
    	{
    		if(!target.GetComponent<loopPartV2>().pointList[i].status)
    		{
    				FillPoint(target,i);
    		}
    	}
    	
    }
    
    /// <summary>
    /// Picks a free pool part that has a point of the same type as target's open point, resets it,
    /// dresses it for the current level and snaps it on.
    /// </summary>
    void FillPoint(GameObject target, int targetPoint)
    {
    	int pointType = target.GetComponent<loopPartV2>().pointList[targetPoint].pointType;
    	int newPartIndex = 0;
    	
    	int partType =1;
    	// typeCount goes to 1 and asks for type 1, then goes to 2, resets to 0 and asks for type
    	// 2. validPoint filters only on type 1, so the second call accepts any type.
    	typeCount++;
    	if(typeCount > 1 )
    	{
    		typeCount=0;
    		partType=2;
    	}
    	else{
    		partType=1;
    	}
    	
    	int limitFail = 50;
    	// Starts at a random index from 0 to Count-2 and steps one part per try, wrapping to 0,
    	// for at most 50 tries. With Count 5 and start 2 the tries go 3, 4, 0, 1, 2 and so on. If
    	// no part fits, the point stays open.
    	int actValue = rnd.Next(0, parts.Count-1);
    	do
    	{
			if(limitFail == 0)
			{
	    		Debug.Log("uygun parça bulunamadı");
	    		return;
	    	}
	    
			limitFail--;
			
			if(actValue < parts.Count-1)
				actValue++;
			else
				actValue = 0;
			
			newPartIndex = actValue;
    	}while(!parts[newPartIndex].GetComponent<loopPartV2>().validPoint(pointType,partType));
    	
    	GameObject newPart = parts[newPartIndex];
    	
    	// SnapObject needs the part at the origin with no rotation.
    	newPart.transform.position = Vector3.zero;
    	newPart.transform.rotation = Quaternion.identity;
    	// Marks the part in use so later searches skip it.
    	newPart.GetComponent<loopPartV2>().valid = true;
    	int snapPoint=0;
    	
	

    	
    	// Clears the taken state each point kept from the part's previous placement.
    	for(int i =0;i!=newPart.GetComponent<loopPartV2>().pointList.Count;i++)
    	{
    		newPart.GetComponent<loopPartV2>().pointList[i].status=false;	
    	}

    	// Takes the first point whose type matches the open point; validPoint has already shown
    	// that one exists.
    	for(int i =0;i!=newPart.GetComponent<loopPartV2>().pointList.Count;i++)
    	{
    		newPart.GetComponent<loopPartV2>().pointList[i].status=false;	    	
    		if(newPart.GetComponent<loopPartV2>().pointList[i].pointType == pointType)
    		{
    			snapPoint = i;
    			break;
    		}
    	}
    	
    	AddLifePart(newPart);
    	
    	newPart.GetComponent<loopPartV2>().SetLevel(activeLevel);
    	 
    	SnapObject(target,newPart,targetPoint,snapPoint);
    }
    
    void ExFillPart(GameObject exPart)
    {
    	FillPart(exPart);
    }
        
    void AddLifePart(GameObject lastPart)
    {
    }
    
    public GameObject activeObj;
    public GameObject[] cars;
    public GameObject direksiyon;
    public GameObject camerafl;
    public GameObject activeCar;
     
    /// <summary>
    /// Spawns the car named by the car preference at height 1, gives it the steering object, points
    /// the camera at its camTarget and hands it this manager.
    /// </summary>
    void createCar()
    {
    	var carObj = getSelectCar();
    	GameObject newcar = Instantiate(carObj, new Vector3(0, 1f, 0), Quaternion.identity) as GameObject;
    	newcar.SetActive(true);
    	activeCar = newcar;
    	
    	newcar.GetComponent<car>().direksiyon = direksiyon;
    	
    	camerafl.SendMessage("setTarget",newcar.GetComponent<car>().camTarget.transform);

    	newcar.GetComponent<car>().SetManager(this);
    }
    
    public	 GameObject crashProgress;
    public   GameObject timeProgress;
    public   GameObject PlayPanel;
    public	 GameObject timeLabel;
    public	 GameObject kmLabel;
    public	 GameObject crashTimeLabel;
    public	 GameObject crashBonus;
    public 	 GameObject crashText;
    public	 GameObject crashCoin;
    
    public	 GameObject timeAnmObj;
    
    public 	 GameObject loadingPanel;
    
    public GameObject silinecek;
    
    GameObject getSelectCar()
    {
    	// Index from the car preference, default 0; it must be a valid index into cars.
    	int id = PlayerPrefs.GetInt("car",0);
    	
    	return cars[id];
    }
    
    /// <summary>
    /// A typ of 0 plays the normal crash sound and any other value the plastic one. Each crash
    /// takes 0.1 from the crash bar; if that would go below zero, the run ends as a crash. For
    /// example, at 0.3 the bar drops to 0.2, and at 0.05 the run ends.
    /// </summary>
    public void OnCrash(int typ)
    {
        GetComponent<Achievements>().OnCrash=true;
    
    	float progresVal = crashProgress.GetComponent<UISprite>().fillAmount;
    	if(progresVal - 0.1f >= 0f)
    	{
    		crashProgress.GetComponent<UISprite>().fillAmount=progresVal - 0.1f;
    		if(typ == 0)
    			sound.play_crash(true);
    		else
    			sound.play_Plastic(true);
    	}
    	else 
    	{
			timeAnmEnb = false;
    		gameovertype = 1;
    		sound.play_gameover(true);
    	
    	// Both coin sums read endCoinCalc, so coins are computed before it is zeroed below.
    	int coinAdd = calcCoin();
        
    	crashProgress.GetComponent<UISprite>().fillAmount=0;
    	PlayPanel.GetComponent<playPanel>().onCrash(time2string(time),
    	activeCar.GetComponent<car>().getTimeItem().ToString(),
    	activeCar.GetComponent<car>().getRepairItem().ToString(),
    	kmTotal.ToString("0.##"),
    	calcBonus().ToString(),
		gameovertype
    	);
    	
    	// Distance is submitted in hundredths: 2.37 km becomes 237.
    	PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", (int) (kmTotal * 100));
    	
    	Invoke("ShowAd", 1f);
    	
    	activeCar.GetComponent<car>().onPause(true);
    	timerStop();
    	addCoin(coinAdd);
    	endCoinCalc=0;
		Debug.Log("oncrash");
		
		timeSound.Stop();
		
		timeAnm1.style = UITweener.Style.Once;
		timeAnm2.style = UITweener.Style.Once;
    	}
    }
    
    /// <summary>
    /// Coins are kept in the XP preference; this adds to the saved balance.
    /// </summary>
    void addCoin(int coinAdd)
    {
    	
    	Debug.Log("Mevcut : " + PlayerPrefs.GetInt("XP",0) + " - Ekle : " + coinAdd);
    	int coin = PlayerPrefs.GetInt("XP", 0);
    	coin+=coinAdd;
    	PlayerPrefs.SetInt("XP", coin);
    	Debug.Log("Eklenmis Mevcut : " + PlayerPrefs.GetInt("XP",0));
    }
    
    /// <summary>
    /// Bonus shown on the panels: endCoinCalc plus one for each time item and each repair item the
    /// car collected.
    /// </summary>
    float calcBonus()
    {
    	float extra = endCoinCalc;
    	extra += activeCar.GetComponent<car>().getTimeItem();
    	extra += activeCar.GetComponent<car>().getRepairItem();
    	
    	return extra;
    }
    
    /// <summary>
    /// Coins actually paid: endCoinCalc plus 20 per time item and per repair item. With endCoinCalc
    /// 30, two time items and one repair item, the panel shows 33 and 90 coins are paid.
    /// </summary>
    int calcCoin()
    {
    	float extra = endCoinCalc;
    	extra += activeCar.GetComponent<car>().getTimeItem() * 20;
    	extra += activeCar.GetComponent<car>().getRepairItem() * 20;
    	
    	return (int)extra;
    }
    
    /// <summary>
    /// Ends a run whose time ran out once Update sees gameover. The car pauses, the timer stops,
    /// the panel shows the time-out result, coins are paid and the score is submitted.
    /// </summary>
    void OnGameOver()
    {
		timeAnmEnb = false;
    	crashProgress.GetComponent<UISprite>().fillAmount=0;
    	
    	activeCar.GetComponent<car>().onPause(true);
    	timerStop();
    	PlayPanel.GetComponent<playPanel>().onCrash(time2string(time),
    	activeCar.GetComponent<car>().getTimeItem().ToString(),
    	activeCar.GetComponent<car>().getRepairItem().ToString(),
    	kmTotal.ToString("0.##"),
    	calcBonus().ToString(),
		gameovertype
    	);
    	
    	Debug.Log("On Game Over");
    	    	int coinAdd = calcCoin();
    	addCoin(coinAdd);
    	
    	endCoinCalc=0;
    	
    	PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", (int) (kmTotal * 100));
    }
    
    /// <summary>
    /// Shows the pause panel with overType 2, pauses the car and the timer and silences the
    /// warning; does nothing during the tutorial.
    /// </summary>
    void pauseClick()
    {
    	if(tutorialEn)
    		return;
    	PlayPanel.GetComponent<playPanel>().pause(time2string(time),
    	activeCar.GetComponent<car>().getTimeItem().ToString(),
    	activeCar.GetComponent<car>().getRepairItem().ToString(),
    	kmTotal.ToString("0.##"),
    	calcBonus().ToString(),
		2
    	);
    	activeCar.GetComponent<car>().onPause(true);
    	pauseState=true;
    	timerStop();	
		timeAnm1.style = UITweener.Style.Once;
		timeAnm2.style = UITweener.Style.Once;
		timeSound.Stop();
    }
    /// <summary>
    /// Hides the pause overlay, unpauses the car, lets the warning run again and restarts the
    /// timer.
    /// </summary>
    void continueClick()
    {
    	PlayPanel.GetComponent<playPanel>().pause(false);
    	activeCar.GetComponent<car>().onPause(false);
    	
    	pauseState=false;
		timeAnmEnb = true;
    	timerStart();
    }
    void resetEndless()
    {
    	Application.LoadLevel("endlessV2");
    	
    }
    
    void goMailMenu()
    {
        PlayPanel.GetComponent<playPanel>().AllClose();
        
        loadingPanel.SetActive(true);
        
    	Application.LoadLevel("menu");
    	
    }
    
    public 		GameObject carDamage;
    
    void repairClick()
    {
    	repairpopup.GetComponent<rapairPopup>().OnShow();
    }
    
    public GameObject repairpopup;
    public GameObject buyPopup;
    
    /// <summary>
    /// Formats seconds as mm:ss without capping minutes: 125 gives 02:05 and 6000 gives 100:00.
    /// </summary>
    string time2string(int seconds)
	{
		int minutes = seconds/60;
		
		int restSeconds = seconds%60;

		return minutes.ToString("00") + ":" + restSeconds.ToString("00");
	}
	
	/// <summary>
	/// Adds 10 seconds and 30 bonus coins, and shows a +10 label that shrinks from scale 5 to 1 and
	/// is hidden by EndAnm a second later.
	/// </summary>
	public void AddTime()
	{
		sound.play_TimeBonus(true);
		endCoinCalc+=30;
			timeAnmObj.SetActive(true);
		timeAnmObj.GetComponent<UILabel>().text="+10";
		timeAnmObj.GetComponent<TweenScale>().ResetToBeginning();
    			timeAnmObj.GetComponent<TweenScale>().from = new Vector3(5f,5f,5f);
    			timeAnmObj.GetComponent<TweenScale>().to = new Vector3(1f,1f,1f);
    			timeAnmObj.GetComponent<TweenScale>().Play(true);
    			
    			Invoke("EndAnm",1);

		
		// Recomputing timeDiff from the new total makes the time bar full again.
		System.Threading.Interlocked.Add(ref startTimeSn, 10);
		timeDiff=startTimeSn/100f;
	}
	
	public	int repairCoin = 10;
	
	/// <summary>
	/// Adds one second of travel as speed divided by 3600, so a speed of 72 adds 0.02. A negative
	/// speed adds nothing.
	/// </summary>
	void calcKm()
	{
		 float speed = activeCar.GetComponent<car>().GetSpeedCar();
		
		if(speed < 0)
		{
			return;	
		}
				
		float kmPer = speed / 60.0f /60.0f;
		kmTotal+=kmPer;
		kmTotalSubTime +=kmPer;
		_Ach.Km=kmTotal;
		
		kmLabel.GetComponent<UILabel>().text=kmTotal.ToString("00.00");
		
		// Above 0.5 km the level is 1, above 1 it is 2, above 1.5 it is 3 and above 2 it is 4, and
		// it stays 4 after that. A value exactly on a boundary keeps the previous level.
		// loopPartV2.SetLevel indexes its levels list with this value.
		if(kmTotal > 0.5f && kmTotal < 1f)
		{
			activeLevel=1;
		}
		else if ( kmTotal > 1f && kmTotal <1.5f)
		{
			activeLevel=2;
		}
		else if( kmTotal > 1.5f && kmTotal < 2f )
		{
			activeLevel=3;
		}
		else if ( kmTotal > 2f && kmTotal < 2.5f )
		{
			activeLevel=4;
		}
	}
	void EndAnm()
	{
				timeAnmObj.SetActive(false);

	}
	/// <summary>
	/// Gives back 0.1 of the crash bar for a collected repair item.
	/// </summary>
	public void CarRepair()
	{
		crashProgress.GetComponent<UISprite>().fillAmount+=0.1f;
		
		sound.play_repairBonus(true);
		
		_Ach.AddItems();
	}
	
	/// <summary>
	/// Same as AddTime but without bonus coins, and the item is counted for achievements.
	/// </summary>
	public void TimeItem()
	{
		sound.play_TimeBonus(true);

		System.Threading.Interlocked.Add(ref startTimeSn, 10);
		timeDiff=startTimeSn/100f;
		
		timeAnmObj.SetActive(true);
		timeAnmObj.GetComponent<UILabel>().text="+10";
		timeAnmObj.GetComponent<TweenScale>().ResetToBeginning();
    			timeAnmObj.GetComponent<TweenScale>().from = new Vector3(5f,5f,5f);
    			timeAnmObj.GetComponent<TweenScale>().to = new Vector3(1f,1f,1f);
    			timeAnmObj.GetComponent<TweenScale>().Play(true);
    			
    			Invoke("EndAnm",1);
    			
    			_Ach.AddItems();
	}
	
	/// <summary>
	/// With at least repairCoin coins, it deducts them, sets the countdown to 30 seconds, refills
	/// the crash bar through ExStart and resets achievements; otherwise it opens the buy popup. For
	/// example, 25 coins with repairCoin 10 leaves 15.
	/// </summary>
	public void OnConfirmRepair()
	{
		
		Debug.Log("(Repair) Mevcut : " + PlayerPrefs.GetInt("XP",0));
		int coin = PlayerPrefs.GetInt("XP");
		
		if(coin < repairCoin)
		{
			buyPopup.GetComponent<buyCoin>().ShowBuyNow();
		}
		else{
			timeAnmEnb = true;
			coin -= repairCoin;	
			
			
			startTimeSn = 30;
					timeDiff=startTimeSn/100f;

			PlayerPrefs.SetInt("XP", coin);
			endCoinCalc=0;
			
			ExStart();
			

			_Ach.reset();
			
			Debug.Log("(Repair sonrasi) Mevcut : " + PlayerPrefs.GetInt("XP",0));
		}
	}
    
    public int 	scoreBase;
    public int 	coinBase;
}
