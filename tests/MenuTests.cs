/*
 * Plays the menu scene through the Play helpers and checks first-start state, panel navigation,
 * car purchases, level pages, stored settings, the store and the download of ad settings. Server,
 * FreePort and Answer set up local HTTP endpoints; tests that use them point
 * HttpClient.DefaultProxy at that port and set it back to the closed port 9 in finally, so later
 * tests again get failed downloads. WaitFor polls until the settings update has either logged its
 * error or stored its timestamp. Scenes.Start reloads a scene without clearing stored values,
 * unlike Play.Start, which the settings and on/off tests use to check persistence.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests {
	[Fact]
	public void M1_StartShowsCoinsLocksBothCarsOnANewInstallAndSignsInASecondLater() {
		// Quality is set to 0 beforehand: at the default 1280 width the menu raises it to 1, while
		// at width 800 in the next test it stays 0.
		QualitySettings.SetQualityLevel(0);
		Start("menu", "XP 1234");
		Do("wait 0.1");
		Assert.Equal("1234", Get<UILabel>("coinGlobalLabel").text);
		// On a new install both extra cars show buy buttons, not select buttons.
		Assert.True(Active("car02_buy") && !Active("car02_select") && Active("car03_buy") && !Active("car03_select"));
		Assert.True(Get<AudioSource>("MainMenu").isPlaying);
		Assert.Contains("AdMob: banner", Log);
		Assert.Contains("PlayGames: init", Log);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		// The login button is fully opaque until sign-in, a second after start, then drops to 0.5.
		Assert.Equal(1f, Get<UISprite>("loginButton").alpha);
		Do("wait 1");
		Assert.Contains("PlayGames: signed in", Log);
		Assert.Equal(0.5f, Get<UISprite>("loginButton").alpha);
	}

	[Fact]
	public void M1_OwnedCarsMutedMusicAndASmallScreen() {
		QualitySettings.SetQualityLevel(0);
		Start("menu", "CAR2_EN 1", "CAR3_EN 1", "MUSIC 0");
		// Set after Start, which resets the width to 1280, and before the first command, so the
		// menu's scripts see 800.
		Screen.width = 800;
		Do("wait 0.1");
		Assert.True(Active("car02_select") && !Active("car02_buy") && Active("car03_select"));
		Assert.False(Get<AudioSource>("MainMenu").isPlaying);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void M2_PlaySlidesTheStartPanelAndShowsCarSelectBackUndoesItAndQuitsAtTheRoot() {
		Start("menu");
		Do("click MainMenu PlayClick", "wait 1.1");
		// Play slides the start panel from -320 to -520; Escape slides it back, and a second
		// Escape at the root quits.
		Assert.Equal(-520f, Obj("startPanel").transform.position.y, 1);
		Assert.True(Active("carSelect"));
		Assert.Equal(1f, Get<UISprite>("carSelect").alpha);
		Assert.Equal(0, Pref("GameMode"));
		Assert.Equal("endlessV2", PlayerPrefs.GetString("OPEN"));
		Do("key Escape", "wait 1.1");
		Assert.Equal(-320f, Obj("startPanel").transform.position.y, 1);
		Assert.False(Active("carSelect"));
		Assert.False(Application.quit);
		Do("key Escape");
		Assert.True(Application.quit);
	}

	[Fact]
	public void M3_StoryAndEndlessModesStoreTheirModeAndOpenCarSelect() {
		Start("menu");
		Do("click MainMenu StoryModeClick");
		Assert.Equal(1, Pref("GameMode"));
		Assert.Equal("endlessV2", PlayerPrefs.GetString("OPEN"));
		Assert.True(Active("carSelect"));
		Do("key Escape");
		Assert.False(Active("carSelect"));
		Do("click MainMenu EndlessModeClick");
		Assert.Equal(0, Pref("GameMode"));
		Assert.True(Active("carSelect"));
	}

	[Fact]
	public void M4_AnOwnedCarIsStoredAndItsSceneLoads() {
		Start("menu", "OPEN endlessV2");
		Do("wait 0.1", "click MainMenu carselect01");
		Assert.Equal(0, Pref("car"));
		Assert.Equal("endlessV2", Application.loadedLevelName);
		Assert.NotNull(Obj("LoopManager"));
	}

	[Fact]
	public void M4_CarPurchasesBranchByCoins() {
		// 2999 coins cannot buy the second car, so the store opens; with 5000, the purchase leaves
		// 2000, so it costs 3000.
		Start("menu", "XP 2999");
		Do("wait 0.1", "click MainMenu carselect02");
		Assert.True(Active("storePanel/body"));
		Assert.False(Active("confirmPopup"));

		Start("menu", "XP 5000");
		Do("wait 0.1", "click MainMenu carselect02");
		Assert.True(Active("confirmPopup"));
		// Cancel closes the confirmation and keeps every coin.
		Do("click MainMenu CancelConfirm");
		Assert.False(Active("confirmPopup"));
		Assert.Equal(5000, Pref("XP"));
		Do("click MainMenu carselect02", "click MainMenu ConfirmCar");
		Assert.Equal(2000, Pref("XP"));
		Assert.Equal(1, Pref("CAR2_EN"));
		Assert.True(Active("car02_select") && !Active("car02_buy"));
		Assert.Equal("2000", Get<UILabel>("coinGlobalLabel").text);
		Assert.DoesNotContain("achievement unlocked", Log);

		// The third car costs 7000 (7500 leaves 500), so 6999 opens the store; buying it unlocks
		// an achievement, buying the second does not.
		Start("menu", "XP 6999", "CAR2_EN 1");
		Do("wait 0.1", "click MainMenu carselect03");
		Assert.Equal(0, Pref("CAR3_EN"));
		Assert.True(Active("storePanel/body"));

		Start("menu", "XP 7500", "CAR2_EN 1");
		Do("wait 0.1", "click MainMenu carselect03");
		Assert.Equal(500, Pref("XP"));
		Assert.Equal(1, Pref("CAR3_EN"));
		Assert.True(Active("car03_select") && !Active("car03_buy"));
		Assert.Contains("achievement unlocked", Log);
	}

	[Fact]
	public void M5_LevelPagesBuildTenNumberedItemsThatFadeAndScaleIn() {
		Start("menu");
		// Items are built one after another: after 0.35 s some but not all ten exist, and after
		// another second all ten do.
		Do("click MainMenu NextLevelPage", "wait 0.35");
		int built = Obj("levelParent").transform.childCount;
		Assert.InRange(built, 1, 9);
		Do("wait 1");
		Transform parent = Obj("levelParent").transform;
		Assert.Equal(10, parent.childCount);
		var labels = Enumerable.Range(0, 10).Select(i => parent.GetChild(i).GetComponent<MenuLevelItem>().levelNumber).ToList();
		// The second page numbers its items 11 to 20, from (-380, 80) to (380, -160).
		Assert.Equal(Enumerable.Range(11, 10).Select(n => n.ToString()), labels.Select(l => l.text));
		Assert.Equal(new Vector3(-380, 80, 0), parent.GetChild(0).localPosition);
		Assert.Equal(new Vector3(380, -160, 0), parent.GetChild(9).localPosition);
		Assert.Equal(Vector3.one, parent.GetChild(0).localScale);
		Assert.Equal(0.8f, labels[0].alpha, 3);
		// Three more pages reach 31; one back returns to 21.
		Do("click MainMenu NextLevelPage", "click MainMenu NextLevelPage", "click MainMenu NextLevelPage", "wait 1.2");
		Assert.Equal("31", Obj("levelParent").transform.GetChild(0).GetComponent<MenuLevelItem>().levelNumber.text);
		Do("click MainMenu PreviousLevelPage", "wait 1.2");
		Assert.Equal("21", Obj("levelParent").transform.GetChild(0).GetComponent<MenuLevelItem>().levelNumber.text);
	}

	[Fact]
	public void M6_RateUsPaysOnlyTheFirstTime() {
		Start("menu", "XP 5");
		// The first rating pays 1000 coins (5 to 1005) and hides the coin badge; a second click
		// pays nothing.
		Do("click MainMenu rateus");
		Assert.Contains("Application.OpenURL: market://details", Log);
		Assert.Equal(1005, Pref("XP"));
		Assert.Equal("1005", Get<UILabel>("coinGlobalLabel").text);
		Assert.False(Active("rateusCoin"));
		Do("click MainMenu rateus");
		Assert.Equal(1005, Pref("XP"));
	}

	[Fact]
	public void M7_MoreGamesAndFacebookOpenTheirPages() {
		Start("menu");
		Do("click MainMenu more", "click MainMenu clickFacebook");
		Assert.Contains("Application.OpenURL: market://search", Log);
		Assert.Contains("Application.OpenURL: https://www.facebook.com/", Log);
	}

	[Fact]
	public void M8_SettingsAreStoredAndShownAgainAsStored() {
		Start("menu");
		Do("wait 0.1", "click MainMenu settingClick", "wait 0.1");
		Assert.True(Active("settingPanel"));
		// Turns music, sound and tilt off and moves the controls to the right side; closing stores
		// all four values.
		Do("click settingPanel Click_CloseMusic", "click settingPanel Click_CloseSound", "click settingPanel Click_Gyro",
			"click settingPanel Click_LeftControl", "click MainMenu closeSetting");
		Assert.False(Active("settingPanel"));
		Assert.False(Get<AudioSource>("MainMenu").isPlaying);
		Assert.Equal(new[] { 0, 0, 0, 1 }, new[] { Pref("MUSIC"), Pref("SOUND"), Pref("CONTROL"), Pref("L_R") });
		// Scenes.Start reloads the menu without clearing stored values, so the panel must show the
		// stored choices again.
		Scenes.Start("menu");
		Do("wait 0.1", "click MainMenu settingClick", "wait 0.1");
		Assert.Equal(1, Pref("L_R"));
		Assert.True(Active("rightControl") && !Active("leftControl"));
		Assert.True(Active("musicClose") && Active("soundClose") && Active("controlSteering"));
		Do("click settingPanel Click_OpenMusic");
		Assert.True(Get<AudioSource>("MainMenu").isPlaying);
	}

	[Fact]
	public void M9_LeaderboardAndAchievementsAskForSignInFirst() {
		Start("menu");
		// The first click only signs in; the leaderboard opens on the next click.
		Do("click MainMenu best");
		Assert.Contains("PlayGames: signed in", Log);
		Assert.DoesNotContain("leaderboard shown", Log);
		Do("click MainMenu best", "click MainMenu showAchievements");
		Assert.Contains("PlayGames: leaderboard shown", Log);
		Assert.Contains("PlayGames: achievements shown", Log);
	}

	[Fact]
	public void M10_TheStoreListsProductsAndAnUnpaidPurchaseIsLoggedAsFailed() {
		Start("menu", "XP 10");
		Do("wait 0.1", "click MainMenu openStore");
		Assert.True(Active("storePanel/body/items"));
		Assert.False(Active("loader") || Active("errorMessage"));
		Assert.Equal("1000", Get<UILabel>("item0/buyLabel").text);
		Assert.Equal("$0.99", Get<UILabel>("item0/priceLabel").text);
		Assert.Equal("20000", Get<UILabel>("item3/buyLabel").text);
		// Without payment, the purchase remembers its 3000 coins as pending but logs a failure and
		// leaves the coins at 10.
		Do("click item1");
		Assert.Equal(3000, Pref("ACTIVEPURC"));
		Assert.Contains("purchaseFailedEvent: unpaid: coins02", Log);
		Assert.Equal(10, Pref("XP"));
		Do("click storePanel ClickClose");
		Assert.False(Active("storePanel/body"));
	}

	[Fact]
	public void M10_APaidPurchaseAddsItsCoinsAndAStoreFailureShowsTheError() {
		Start("menu", "XP 10");
		// With payment on, the third product adds 7500 coins (10 to 7510) and is consumed.
		GoogleIAB.paid = true;
		Do("wait 0.1", "click MainMenu openStore", "click item2");
		Assert.Equal(7510, Pref("XP"));
		Assert.Equal("7510", Get<UILabel>("coinGlobalLabel").text);
		Assert.Contains("GoogleIAB: consumed coins03", Log);
		Assert.False(Active("storePanel/body"));

		Start("menu");
		// With no products, the store shows the error message instead of the list.
		GoogleIAB.products = null;
		Do("wait 0.1", "click MainMenu openStore");
		Assert.True(Active("errorMessage"));
		Assert.False(Active("loader"));
	}

	/// <summary>
	/// Starts the stub server on the given port and tries to connect up to 50 times, 100 ms apart,
	/// so the server has about five seconds to listen; it returns either way.
	/// </summary>
	static Process Server(int port) {
		var server = Process.Start("python3", "../../../../stubs/settings-server.py " + port);
		for (int i = 0; i < 50; i++) {
			try { new TcpClient("127.0.0.1", port).Dispose(); break; }
			catch (SocketException) { Thread.Sleep(100); }
		}
		return server;
	}

	/// <summary>
	/// Binding to port 0 lets the system pick a free port, which is released before being returned.
	/// </summary>
	static int FreePort() {
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	static void WaitFor(string text) {
		// Waits at most 30 steps of 0.1 s, stopping early when the text is logged or the update
		// has stored its timestamp, whichever comes first.
		for (int i = 0; i < 30 && !Log.Contains(text) && !PlayerPrefs.values.ContainsKey("lastSettingsUpdate"); i++) Do("wait 0.1");
	}

	[Fact]
	public void M11_AdSettingsAreDownloadedFromTheSettingsServerAndStored() {
		int port = FreePort();
		using (Process server = Server(port)) {
			// The game's download goes through this proxy to the stub server; finally restores the
			// closed port even if the start throws.
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
			try {
				Start("menu", "admobPubId stored");
				WaitFor("WebSettingsWWWError");
			}
			finally {
				HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
				server.Kill();
			}
		}
		// The stub's values replace the stored "stored" id.
		Assert.Equal("pub-settings-server", PlayerPrefs.GetString("admobPubId"));
		Assert.Equal("chartboost", WebSettings.interstitialPrimary);
		Assert.Equal(4, Pref("mpBigScreen"));
		// Every stored value but one comes from the download, thirteen in all.
		Assert.Equal(13, PlayerPrefs.values.Count - 1);
		Assert.True(Pref("lastSettingsUpdate") > 0);
		GameObject first = Obj("WebSettings");
		// After a round trip through a run and back, the settings object is still the first one,
		// and the only one.
		Do("click MainMenu PlayClick", "click MainMenu carselect01", "wait 0.1", "click LoopManager goMailMenu", "wait 0.1");
		Assert.Single(Host.Objects(), o => o.name == "WebSettings");
		Assert.Same(first, Obj("WebSettings"));
	}

	/// <summary>Answers every request with the given text, once.</summary>
	static void Answer(string body, int port) {
		// Serves one request only: the continuation writes the body, closes the response and stops
		// the listener.
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		listener.GetContextAsync().ContinueWith(t => {
			byte[] b = Encoding.UTF8.GetBytes(body);
			t.Result.Response.OutputStream.Write(b, 0, b.Length);
			t.Result.Response.Close();
			listener.Stop();
		});
	}

	[Fact]
	public void M11_AFailedOrIncompleteAnswerIsLoggedKeepsTheStoredValuesAndEndsTheUpdate() {
		// With no server reachable, the update logs its error, keeps the stored 7 and stores no
		// timestamp.
		Start("menu", "spAdmob 7");
		Do("wait 0.05");
		WaitFor("WebSettingsWWWError");
		Assert.Contains("WebSettingsWWWError", Log);
		Assert.Equal(7, WebSettings.spAdmob);
		Assert.False(PlayerPrefs.values.ContainsKey("lastSettingsUpdate"));

		int port = FreePort();
		// The answer holds only two of the expected keys, which the update treats as a failure.
		Answer("{\"admobPubId\": \"new\", \"admobInterAd\": \"new\"}", port);
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		try {
			Start("menu", "admobBannerAd stored");
			Do("wait 0.05");
			WaitFor("WebSettingsWWWError");
		}
		finally {
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
		}
		Assert.Contains("WebSettingsWWWError", Log);
		Assert.Equal("stored", WebSettings.admobBannerAd);
		Assert.False(PlayerPrefs.values.ContainsKey("lastSettingsUpdate"));
		// The private updating flag is cleared after a failure, so a later start can try again.
		Assert.False((bool)typeof(WebSettings).GetField("_isUpdating", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null));
	}

	[Fact]
	public void M12_TheOnOffButtonShowsTogglesAndStoresItsKey() {
		Start("menu");
		Do("wait 0.05");
		// With no stored value the button shows on; a click shows off and stores 1, which survives
		// a reload.
		Assert.True(Active("onoffbutton/on") && !Active("onoffbutton/off"));
		Do("click onoffbutton");
		Assert.True(Active("onoffbutton/off") && !Active("onoffbutton/on"));
		Assert.Equal(1, Pref("ONOFF"));
		Scenes.Start("menu");
		Do("wait 0.05");
		Assert.True(Active("onoffbutton/off"));
		Do("click onoffbutton");
		Assert.Equal(0, Pref("ONOFF"));
	}

	[Fact]
	public void M13_TheViewportCameraFollowsItsCorners() {
		Start("menu");
		Do("wait 0.05");
		Camera cam = Get<Camera>("UIViewport");
		// The viewport rect is worked out from its corner objects in the 1280 by 720 screen:
		// starting at (320, 120), 640 by 480.
		Assert.True(new Rect(320 / 1280f, 120 / 720f, 640 / 1280f, 480 / 720f) == cam.rect);
		Assert.Equal(480 / 720f, cam.orthographicSize, 4);
		// Moving the bottom-right corner changes the orthographic size from 480/720 to 600/720
		// within 0.05 s.
		Obj("bottomRight").transform.position = new Vector3(1280, 0, 0);
		Do("wait 0.05");
		Assert.Equal(600 / 720f, cam.orthographicSize, 4);
	}
}
