/*
 * Keeps ad network settings in static fields that start from built-in defaults and are overwritten
 * from PlayerPrefs on start. They are then refreshed from a JSON document downloaded from a
 * settings address. A successful download replaces every field and saves them all to PlayerPrefs
 * with a timestamp, and those saved values become the starting values on the next run. One
 * instance survives scene loads, and _isUpdating keeps a second request from starting while one is
 * in flight.
 */
using UnityEngine;
using System.Collections;

public class WebSettings : MonoBehaviour {
	private static bool _isUpdating = false;
	private static WebSettings _instance;
	public static string admobPubId = "YOUR_ADMOB_PUBLISHER_ID";
	public static string admobInterAd = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	public static string admobBannerAd = "YOUR_ADMOB_BANNER_UNIT_ID";
	public static string admobExitAd = "YOUR_ADMOB_EXIT_UNIT_ID";
	public static string chartboostAppid = "YOUR_CHARTBOOST_APP_ID";
	public static string chartboostSecret = "YOUR_CHARTBOOST_APP_SIGNATURE";
	public static string interstitialPrimary = "admob";
	public static string interstitialSecondary = "chartboost";
	public static int interstitialDailyLimit = 10;
	public static int spAdmob = 1;
	public static int mpAdmob = 1;
	public static int spBigScreen = 1;
	public static int mpBigScreen = 1;

	private static string settingsURL = "http://bearride.solnozo.net/settings.php";
	
	void Awake()
	{
		// Only the first instance is kept in _instance; later copies destroy their own GameObject.
		if(_instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			_instance = this;
		}
	}

	void Start () {
		gameObject.name = "WebSettings";
		
		// created is static, so DontDestroyOnLoad runs only for the first instance to reach Start.
		if(!created) {
			DontDestroyOnLoad(gameObject);
			created = true;
		}
		_loadPrefValues();
		_updateVars ();
	}
		
	private static bool created = false;
	
	/// <summary>
	/// The time since lastSettingsUpdate must exceed this many seconds before _updateVars starts a
	/// request.
	/// </summary>
	private static int _maxInterval = -86400;
	
	
	
	private static void _loadPrefValues() {
		// Each read falls back to the field's current value, so a key that was never saved keeps
		// the built-in default.
		admobPubId = PlayerPrefs.GetString("admobPubId", admobPubId);
		admobInterAd = PlayerPrefs.GetString("admobInterAd", admobInterAd);
		admobBannerAd = PlayerPrefs.GetString("admobBannerAd", admobBannerAd);
		admobExitAd = PlayerPrefs.GetString("admobExitAd", admobExitAd);
		chartboostAppid = PlayerPrefs.GetString("chartboostAppid", chartboostAppid);
		chartboostSecret = PlayerPrefs.GetString("chartboostSecret", chartboostSecret);
		interstitialPrimary = PlayerPrefs.GetString("interstitialPrimary", interstitialPrimary);
		interstitialSecondary = PlayerPrefs.GetString("interstitialSecondary", interstitialSecondary);
		interstitialDailyLimit = PlayerPrefs.GetInt("interstitialDailyLimit", interstitialDailyLimit);
		spAdmob = PlayerPrefs.GetInt("spAdmob", spAdmob);
		spBigScreen = PlayerPrefs.GetInt("spBigScreen", spBigScreen);
		mpAdmob = PlayerPrefs.GetInt("mpAdmob", mpAdmob);
		mpBigScreen = PlayerPrefs.GetInt("mpBigScreen", mpBigScreen);
	}
	
	private void _updateVars() {
		// Seconds since 1970, computed from local time and truncated to int; it is compared with
		// the stamp saved after the last successful download, which defaults to 0.
		int now = (int)System.DateTime.Now.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
		if(!_isUpdating && now - PlayerPrefs.GetInt("lastSettingsUpdate", 0) > _maxInterval) {
			_isUpdating = true;
			StartCoroutine(WaitForSettingsRequest(new WWW(settingsURL)));
		}
	}
	
	private System.Collections.IEnumerator WaitForSettingsRequest(WWW www)
	{
		// Yielding the WWW object suspends the coroutine until the download finishes.
		yield return www;
		if(www.error == null)
		{
			
			
			try {
				int unixTimestamp = (int)System.DateTime.Now.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
				
				// If the decoded result is not a Hashtable, the cast gives null and no field
				// changes.
				Hashtable sonuc = Prime31.Json.jsonDecode(www.text) as Hashtable;
				
				if(sonuc != null)
				{
					admobPubId = (string)sonuc["admobPubId"];
					admobInterAd = (string)sonuc["admobInterAd"];
					admobBannerAd = (string)sonuc["admobBannerAd"];
					admobExitAd = (string)sonuc["admobExitAd"];
					chartboostAppid = (string)sonuc["chartboostAppid"];
					chartboostSecret = (string)sonuc["chartboostSecret"];
					interstitialPrimary = (string)sonuc["interstitialPrimary"];
					interstitialSecondary = (string)sonuc["interstitialSecondary"];
					// Numbers are unboxed as double and truncated to int. A missing numeric key,
					// or a number boxed as another type, throws here; fields assigned before that
					// point keep their new values, but nothing is saved.
					interstitialDailyLimit = (int)((double)sonuc["interstitialDailyLimit"]);
					spAdmob = (int)((double)sonuc["spAdmob"]);
					spBigScreen = (int)((double)sonuc["spBigScreen"]);
					mpAdmob = (int)((double)sonuc["mpAdmob"]);
					mpBigScreen = (int)((double)sonuc["mpBigScreen"]);
					
					// The timestamp and values are saved only after every field has been read, so
					// a failed read leaves the previous stamp and stored values.
					PlayerPrefs.SetInt("lastSettingsUpdate", unixTimestamp);
					PlayerPrefs.SetString("admobPubId", admobPubId);
					PlayerPrefs.SetString("admobInterAd", admobInterAd);
					PlayerPrefs.SetString("admobBannerAd", admobBannerAd);
					PlayerPrefs.SetString("admobExitAd", admobExitAd);
					PlayerPrefs.SetString("chartboostAppid", chartboostAppid);
					PlayerPrefs.SetString("chartboostSecret", chartboostSecret);
					PlayerPrefs.SetString("interstitialPrimary", interstitialPrimary);
					PlayerPrefs.SetString("interstitialSecondary", interstitialSecondary);
					PlayerPrefs.SetInt("interstitialDailyLimit", interstitialDailyLimit);
					PlayerPrefs.SetInt("spAdmob", spAdmob);
					PlayerPrefs.SetInt("spBigScreen", spBigScreen);
					PlayerPrefs.SetInt("mpAdmob", mpAdmob);
					PlayerPrefs.SetInt("mpBigScreen", mpBigScreen);
					
					
				}
			}
			catch (System.Exception ex)
			{ 
				Debug.Log("WebSettingsWWWError: "+ex.ToString());
				_isUpdating = false;
			}
			
		}
		else
		{
			Debug.Log("WebSettingsWWWError: "+www.error);
		}
		// _isUpdating is cleared after success, download error or exception alike, so a later
		// _updateVars call can start a new request.
		_isUpdating = false;
	}
}
