/*
 * Drives the game's main menu. On start it applies quality, audio and ad settings, reads coins and
 * car ownership from PlayerPrefs, shows a buy or select button for each extra car, and signs in to
 * Google Play Games one second later. UI callbacks move between the start panel and car selection
 * through tweens and record the chosen mode and scene in PlayerPrefs. Update uses backIndex to
 * decide what the Escape key undoes. Car purchases compare the cached coin count against fixed
 * prices and write ownership flags back to PlayerPrefs, and level pages are built one item per 0.1
 * s through InvokeRepeating.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour {
	public GameObject selectionSelect, levelSelect, loadingPanel;
	public GameObject startPanel;
	public TweenPosition startPanelTween;
	public GameObject loginButton;
	public GameObject settingPanel, carSelect;
	public TweenAlpha carSelectTween;
	public UILabel coinGlobalLabel;
	public GameObject storePanel;
	public GameObject levelPrefab;
	public Transform levelParent;
	public GameObject confirmPopup,car02_select,car03_select,car02_buy,car03_buy, rateusCoin;
	/// <summary>
	/// levelNumber is the slot (0 to 9) that CreateLevels fills next, xPosNumber is its column from
	/// -2 to 2, page is the one-based level page, and backIndex records which screen Escape steps
	/// back from.
	/// </summary>
	int levelNumber, backIndex, xPosNumber = -2, page = 1;
	bool tableOpenClose;
	/// <summary>
	/// Cached copies of CAR2_EN, CAR3_EN and XP; the purchase checks read these cached values, so
	/// they must be refreshed whenever XP or the ownership keys change.
	/// </summary>
	int car2_en, car3_en, coing;
	public int MaxLevelCount = 40;
	List<GameObject> levelList = new List<GameObject>();
	void Start () {
		// Quality level index 1 is set only on screens at least 1280 pixels wide; smaller screens
		// keep the project default.
		if (Screen.width >= 1280) {
			QualitySettings.SetQualityLevel(1);
		}
		AdMobAndroid.createBanner("YOUR_ADMOB_BANNER_UNIT_ID", AdMobAndroidAd.smartBanner, AdMobAdPlacement.TopCenter);
		// The rate-us reward button stays hidden once RATEUS is 1, matching the one-time reward in
		// rateus.
		if (PlayerPrefs.GetInt("RATEUS", 0) == 1) {
			rateusCoin.SetActive(false);
		}
		
		// MUSIC defaults to 1, so music plays until the setting is turned off; SoundChange repeats
		// this check.
		if(PlayerPrefs.GetInt("MUSIC", 1) == 1) {
			this.GetComponent<AudioSource>().Play();
		}
		else {
			this.GetComponent<AudioSource>().Stop();
		}

		settingPanel.SetActive(false);
		PlayGameServices.init("YOUR_PLAY_GAMES_APP_ID", true, true, true);
		
		// Coins are stored under "XP". If the keys were never written, both cars read as locked.
		coing = PlayerPrefs.GetInt("XP",0);
		coinGlobalLabel.text = coing.ToString();
		car2_en = PlayerPrefs.GetInt("CAR2_EN", 0);
		car3_en = PlayerPrefs.GetInt("CAR3_EN", 0);
		
		// An unowned car shows its buy button and hides its select button; ConfirmCar repeats this
		// toggle after a purchase.
		if (car2_en == 0) {
			car02_buy.SetActive(true);
			car02_select.SetActive(false);
		}
		else {
			car02_buy.SetActive(false);
			car02_select.SetActive(true);
		}
		
		if (car3_en == 0) {
			car03_buy.SetActive(true);
			car03_select.SetActive(false);
		}
		else {
			car03_buy.SetActive(false);
			car03_select.SetActive(true);
		}
		
		// Sign-in starts one second after Start, through Invoke.
		Invoke ("loginClick", 1f);
	}

	// Update is called once per frame
	void Update () {
		// backIndex 2 closes car selection and slides the start panel back, 1 only slides the
		// panel back, and 0 quits the app; both back paths reset it to 0.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Debug.Log(backIndex);
						if (backIndex == 1) {
								// The start panel slides from y -520 back to -320, the reverse of
								// the move in PlayClick.
								startPanelTween.from = new Vector3 (0, -520, 0);
								startPanelTween.to = new Vector3 (0, -320, 0);
								startPanelTween.ResetToBeginning ();
								startPanelTween.enabled = true;
								startPanelTween.Play (true);
								backTables ();
								backIndex = 0;
						}
						else if (backIndex == 2) {
								carSelect.SetActive (false);
								carSelectTween.from = 1;
								carSelectTween.to = 0;
								carSelectTween.delay = 0;
								carSelectTween.duration = 0.3f;
								carSelectTween.ResetToBeginning ();
								carSelectTween.Play (true);
								
								startPanelTween.from = new Vector3 (0, -520, 0);
								startPanelTween.to = new Vector3 (0, -320, 0);
								startPanelTween.ResetToBeginning ();
								startPanelTween.enabled = true;
								startPanelTween.Play (true);
								
								backTables ();
								backIndex = 0;
						}
						else if (backIndex == 0) {
								
								Application.Quit ();
						}
		}
	}

	void PlayClick () {
		// Slides the start panel down from y -320 to -520 and fades car selection in over 0.5 s.
		startPanelTween.from = new Vector3(0, -320, 0);
		startPanelTween.to = new Vector3(0, -520, 0);
		startPanelTween.ResetToBeginning();
		startPanelTween.enabled = true;
		startPanelTween.Play(true);
		
		carSelectTween.from = 0;
		carSelectTween.to = 1;
		carSelectTween.delay = 0;
		carSelectTween.duration = 0.5f;
		carSelectTween.ResetToBeginning();
		carSelectTween.Play(true);
		carSelect.SetActive(true);
		
		
		// backIndex 2 lets Escape undo this screen; OPEN names the scene that carselect01,
		// carselect02 and carselect03 load.
		backIndex = 2;
		PlayerPrefs.SetInt ("GameMode", 0);
		PlayerPrefs.SetString ("OPEN", "endlessV2");
	}

	/// <summary>
	/// Runs once per InvokeRepeating tick and places one level item per call, so a page of ten
	/// appears over about a second. Slots 0 to 4 fill the top row at y 80 and slots 5 to 9 the
	/// bottom row at y -160, each at x = 190 × xPosNumber, giving -380, -190, 0, 190 and 380.
	/// </summary>
	void CreateLevels () {
		if (levelNumber < 10) {
			if (levelNumber < 5) {
				GameObject go = Instantiate (levelPrefab, new Vector3 (190 * xPosNumber, 80, 0), Quaternion.identity) as GameObject;
				go.transform.parent = levelParent;
				// localPosition is set again after parenting so the item sits at these coordinates
				// relative to levelParent.
				go.transform.localPosition = new Vector3 (190 * xPosNumber, 80, 0);
				go.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
				// The shown number is (page - 1) × 10 + slot + 1, so page 2, slot 3 shows 14.
				go.GetComponent<MenuLevelItem> ().SetProperties ((page - 1) * 10 + levelNumber + 1);
				levelList.Add (go);
				go.SetActive (true);
				xPosNumber++;
				
				levelNumber++;
				if (levelNumber == 5) {
					xPosNumber = -2;
				}
			} else {
				GameObject go = Instantiate (levelPrefab, new Vector3 (190 * xPosNumber, -160, 0), Quaternion.identity) as GameObject;
				go.transform.parent = levelParent;
				go.transform.localPosition = new Vector3 (190 * xPosNumber, -160, 0);
				go.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
				go.GetComponent<MenuLevelItem> ().SetProperties ((page - 1) * 10 + levelNumber + 1);
				levelList.Add (go);
				go.SetActive (true);
				xPosNumber++;
				
				levelNumber++;
				// After the tenth item the slot and column reset and the repeating invoke cancels
				// itself.
				if (levelNumber == 10) {
					levelNumber = 0;
					CancelInvoke ("CreateLevels");
					xPosNumber = -2;
				}
			}
		}
	}
	
	public void NextLevelPage () {
		// The page limit is MaxLevelCount / 10 in integer division, so the default of 40 allows
		// pages 1 to 4.
		if (page < MaxLevelCount / 10) {
			page++;
			for (int i = 0; i < levelList.Count; i++) {
				Destroy (levelList [i]);
			}
			// If the previous page is still being built, its counters reset so the new page starts
			// at slot 0 and column -2.
			if (IsInvoking ("CreateLevels")) {
				levelNumber = 0;
				CancelInvoke ("CreateLevels");
				xPosNumber = -2;
			}
			InvokeRepeating ("CreateLevels", 0.1f, 0.1f);
		}
	}
	
	public void PreviousLevelPage () {
		if (page > 1) {
			page--;
			for (int i = 0; i < levelList.Count; i++) {
				Destroy (levelList [i]);
			}
			if (IsInvoking ("CreateLevels")) {
				levelNumber = 0;
				CancelInvoke ("CreateLevels");
				xPosNumber = -2;
			}
			InvokeRepeating ("CreateLevels", 0.1f, 0.1f);
		}
	}
	
	/// <summary>
	/// Unlike PlayClick, this leaves the start panel tween alone; GameMode 1 marks this mode, while
	/// EndlessModeClick writes 0.
	/// </summary>
	void StoryModeClick () {
		backTables();
		
		carSelectTween.from = 0;
		carSelectTween.to = 1;
		carSelectTween.delay = 0;
		carSelectTween.duration = 0.5f;
		carSelectTween.ResetToBeginning();
		carSelectTween.Play(true);
		carSelect.SetActive(true);
		
		backIndex = 2;
		PlayerPrefs.SetInt ("GameMode", 1);
		PlayerPrefs.SetString ("OPEN", "endlessV2");
	}
	
	void EndlessModeClick() {
		
		backTables ();
		carSelectTween.from = 0;
		carSelectTween.to = 1;
		carSelectTween.delay = 0;
		carSelectTween.duration = 0.5f;
		carSelectTween.ResetToBeginning();
		carSelectTween.Play(true);
		carSelect.SetActive(true);
		
		backIndex = 2;
		PlayerPrefs.SetInt ("GameMode", 0);
		PlayerPrefs.SetString ("OPEN", "endlessV2");
	}
	
	void backPange02() {
		levelSelect.SetActive(false);
	}
	
	public void OnFinishStartTween() {
	}
	

	public void backTables () {
	}
	
	void OnEnable() {
		// Each handler added here is removed in OnDisable, so the static events stop calling this
		// menu once it is disabled.
		GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += authenticationFailedEvent;
		GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
		GPGManager.profileImageLoadedAtPathEvent += profileImageLoadedAtPathEvent;
		AdMobAndroidManager.receivedAdEvent += receivedAdEvent;
	}
	void OnDisable() {
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
		GPGManager.submitScoreFailedEvent -= submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent -= submitScoreSucceededEvent;
		GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
		AdMobAndroidManager.receivedAdEvent -= receivedAdEvent;
	}
	
	
	#region AdMob event listeners
	void receivedAdEvent()
	{
	}
	
	#endregion
	
	void loginClick() {
		PlayGameServices.authenticate();
	}
	
	void rateus() {
		// The store page opens on every call, but the 1000-coin reward is given only while RATEUS
		// is still 0; coing is re-read so later price checks include the reward.
		Application.OpenURL ("market://details?id=com.cvcgames.drivingmadness");
		if (PlayerPrefs.GetInt("RATEUS",0) == 0) {
			PlayerPrefs.SetInt("XP",PlayerPrefs.GetInt("XP",0)+1000);
			int xp = PlayerPrefs.GetInt("XP",0);
			coinGlobalLabel.text = xp.ToString();
		}
		PlayerPrefs.SetInt("RATEUS",1);
		rateusCoin.SetActive(false);
		coing = PlayerPrefs.GetInt("XP",0);
	}
	
	void more() {
		Application.OpenURL("market://search?q=pub:DORVOVIK%20Games");
	}
	
	void settingClick() {
		settingPanel.SetActive(true);
	}
	
	void closeSetting() {
		settingPanel.SetActive(false);
	}
	
	void best() {
		// When the player is not signed in, this starts authentication instead of showing the
		// leaderboard; showAchievements works the same way.
		if (PlayGameServices.isSignedIn()) {
			PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID", GPGLeaderboardTimeScope.AllTime);
		}
		else {
			PlayGameServices.authenticate();
		}
	}
	
	void clickFacebook() {
		Application.OpenURL("https://www.facebook.com/drivingmadness");
	}
	
	void showAchievements() {
		
		if (PlayGameServices.isSignedIn())  {
			
			PlayGameServices.showAchievements();
		}
		else {
			PlayGameServices.authenticate();
		}
	}
	
	void openStore () {
		storePanel.GetComponent<buyCoin>().ShowBuyNow();
	}
	
	
	void carselect01() {
		// The first car needs no purchase: it stores car index 0 and loads the scene named by
		// OPEN, which PlayClick and the mode buttons set.
		loadingPanel.SetActive(true);
		PlayerPrefs.SetInt("car", 0);
		Application.LoadLevel(PlayerPrefs.GetString ("OPEN"));
	}
	
	
	void authenticationSucceededEvent( string param ) {
		Debug.Log( "authenticationSucceededEvent: " + param );
		// A half-transparent login button marks a signed-in player.
		loginButton.GetComponent<UISprite>().alpha = 0.5f;
	}
	
	
	void authenticationFailedEvent( string error ) {
		Debug.Log( "authenticationFailedEvent: " + error );
	}
	
	
	
	void submitScoreFailedEvent( string leaderboardId, string error ) {
		Debug.Log( "submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
	}
	
	
	void submitScoreSucceededEvent( string leaderboardId, Dictionary<string,object> scoreReport ) {
		Debug.Log( "submitScoreSucceededEvent" );
		Prime31.Utils.logObject( scoreReport );
	}
	
	
	void profileImageLoadedAtPathEvent( string path ) {
		Debug.Log( "profileImageLoadedAtPathEvent: " + path );
	}
	
	/// <summary>
	/// Completes the purchase that carselect02 started, using the car stored in ACTCLICK: 2 costs
	/// 3000 coins and 3 costs 7000. For example, 3500 coins with ACTCLICK 2 leave 500 and set
	/// CAR2_EN; any other ACTCLICK value only refreshes the display.
	/// </summary>
	void ConfirmCar () {
		if (PlayerPrefs.GetInt ("ACTCLICK", 0) == 2) {
			coing -= 3000;
			PlayerPrefs.SetInt("XP",coing);
			PlayerPrefs.SetInt("CAR2_EN",1);
		}
		else if (PlayerPrefs.GetInt ("ACTCLICK", 0) == 3) {
			coing -= 7000;
			PlayerPrefs.SetInt("XP",coing);
			PlayerPrefs.SetInt("CAR3_EN",1);
		}
		// Values are read back from PlayerPrefs so the cache, label and buttons match what was
		// saved.
		coing = PlayerPrefs.GetInt("XP",0);
		coinGlobalLabel.text = coing.ToString();
		car2_en = PlayerPrefs.GetInt("CAR2_EN", 0);
		car3_en = PlayerPrefs.GetInt("CAR3_EN", 0);

		// The achievement unlocks once both extra cars are owned.
		if (car2_en == 1 && car3_en == 1) {
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID",true);
		}
		confirmPopup.SetActive(false);
		
		if (car2_en == 0) {
			car02_buy.SetActive(true);
			car02_select.SetActive(false);
		}
		else {
			car02_buy.SetActive(false);
			car02_select.SetActive(true);
		}
		
		if (car3_en == 0) {
			car03_buy.SetActive(true);
			car03_select.SetActive(false);
		}
		else {
			car03_buy.SetActive(false);
			car03_select.SetActive(true);
		}
	}
	
	void CancelConfirm () {
		confirmPopup.SetActive (false);
	}
	
	void carselect02() {
		// ACTCLICK is recorded first so ConfirmCar knows which car to charge. An owned car loads
		// at once as index 1; with fewer than 3000 coins the store opens (2999 is not enough);
		// otherwise the confirm popup asks before buying.
		PlayerPrefs.SetInt("ACTCLICK", 2);
		if (car2_en == 1) {
			loadingPanel.SetActive(true);
			PlayerPrefs.SetInt("car", 1);
			Application.LoadLevel(PlayerPrefs.GetString ("OPEN"));
		}
		else if (coing < 3000)  {
			openStore();
		}
		else  {
			confirmPopup.SetActive(true);
		}
	}
	
	void carselect03() {
		PlayerPrefs.SetInt ("ACTCLICK", 3);
		if (car3_en == 1) {
			loadingPanel.SetActive(true);
			PlayerPrefs.SetInt("car", 2);
			Application.LoadLevel(PlayerPrefs.GetString ("OPEN"));
		}
		else if (coing < 7000)  {
			openStore();		
		}
		else  {
			coing -= 7000;
			PlayerPrefs.SetInt("XP",coing);
			PlayerPrefs.SetInt("CAR3_EN",1);
			coinGlobalLabel.text = coing.ToString();
			car3_en = 1;
			if (car2_en == 1 && car3_en == 1) {
				PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID",true);
			}
			
			car03_buy.SetActive(false);
			car03_select.SetActive(true);
		}
	}
	
	void refreshCoins () {
		// Re-reads XP so the cached coin count and the label pick up a balance changed in
		// PlayerPrefs since it was last read.
		coing = PlayerPrefs.GetInt("XP",0);
		coinGlobalLabel.text = coing.ToString();
	}
	
	void SoundChange () {
		// Re-applies the MUSIC preference, the same check that Start makes.
		if(PlayerPrefs.GetInt("MUSIC", 1) == 1) {
			this.GetComponent<AudioSource>().Play();
		}
		else {
			this.GetComponent<AudioSource>().Stop();
		}
	}
}
