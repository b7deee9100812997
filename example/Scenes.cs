// The scenes, built in code as the Unity editor's scene files would hold them: the objects and
// components the scripts reference, with the inspector values the code implies. There is no art:
// pictures and sounds are blank placeholders.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// Layer of the driving controls and the UI camera. The UI camera's mask 1 &lt;&lt; 5 = 32
	/// holds only this layer, so NGUITools.FindCameraForLayer(5) returns that camera for anything
	/// on it.
	/// </summary>
	const int UILayer = 5;
	/// <summary>
	/// Product ids shared by the product list set in Start and by each store the Store builder
	/// makes. A store gets one buyItem per entry, so four here, with item i standing for skus[i].
	/// </summary>
	static readonly string[] skus = { "coins01", "coins02", "coins03", "coins04" };
	/// <summary>
	/// Root of the templates for the scene being built. Each builder makes a new one, inactive, so
	/// everything under it is inactive in hierarchy, and Program.Find prefers an active match over
	/// it.
	/// </summary>
	static GameObject prefabs;

	/// <summary>
	/// The static constructor runs before the first line of Start, so the three builders are
	/// registered under their level names before Host.Start looks one up. "menu" is the level Main
	/// passes by default.
	/// </summary>
	static Scenes() {
		Host.scenes["menu"] = Menu;
		Host.scenes["endlessV2"] = Game;
		Host.scenes["loop"] = Loop;
	}

	/// <summary>A new start of the program: the plugins as on a new device, then the scene.</summary>
	public static void Start(string level) {
		// Clears what an earlier run left behind: held fingers, a quit request that would end
		// Main's loop, the Play Games sign-in and the paid flag.
		Input.touches.Clear();
		Application.quit = false;
		PlayGameServices.signOut();
		GoogleIAB.paid = false;
		// Prices are in millionths of a dollar. Sku turns 990000 into "$0.99" and 7990000 into
		// "$7.99".
		GoogleIAB.products = new List<GoogleSkuInfo> {
			Sku(skus[0], "1.000 Coins", 990000), Sku(skus[1], "3.000 Coins", 1990000),
			Sku(skus[2], "7.500 Coins", 3990000), Sku(skus[3], "20.000 Coins", 7990000) };
		Host.Start(level);
	}

	static GoogleSkuInfo Sku(string id, string description, long micros) {
		// Title and description both get the given text. The price string is micros / 1e6 with two
		// decimals, in the invariant culture so the separator is always a point.
		return new GoogleSkuInfo { productId = id, title = description, description = description, type = "inapp",
			priceAmountMicros = micros, priceCurrencyCode = "USD", price = "$" + (micros / 1e6).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) };
	}

	/// <summary>
	/// With a parent, local position and rotation are reset so the child starts at the parent's
	/// origin. The child also copies the parent's layer as it is now, so a parent's layer must be
	/// set before its children are made. active false makes the object itself inactive. true still
	/// leaves it inactive in hierarchy under an inactive parent.
	/// </summary>
	static GameObject O(string name, GameObject parent = null, bool active = true) {
		var go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.layer = parent.layer;
		}
		go.SetActive(active);
		return go;
	}

	static GameObject At(GameObject go, float x, float y, float z) {
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static UILabel Label(string name, GameObject parent) { return O(name, parent).AddComponent<UILabel>(); }

	static void Box(GameObject go, float x, float y, float z, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
	}

	/// <summary>Creates an object for each named GameObject field of the script and puts it there.</summary>
	static void Fill(object script, GameObject parent, bool active, params string[] fields) {
		// Each object is named after its field, so Program.Find reaches it by that name. GetField
		// finds public fields only: a misspelt or non-public name gives null, and SetValue then
		// throws a NullReferenceException.
		foreach (string f in fields) script.GetType().GetField(f).SetValue(script, O(f, parent, active));
	}

	static void Menu() {
		prefabs = O("prefabs", null, false);
		GameObject cam = O("MainCamera");
		// The tag makes this the camera Camera.main returns. Program.Screen falls back to it when
		// no active camera draws an object's layer.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		GameObject menu = O("MainMenu");
		menu.AddComponent<AudioSource>().clip = new AudioClip("menuMusic");
		MainMenu m = menu.AddComponent<MainMenu>();
		Fill(m, null, true, "selectionSelect", "levelSelect", "loginButton", "rateusCoin", "settingPanel");
		// These three start hidden. The car-select children made next are active themselves, but
		// they stay inactive in hierarchy until carSelect is activated.
		Fill(m, null, false, "loadingPanel", "confirmPopup", "carSelect");
		Fill(m, m.carSelect, true, "car02_select", "car03_select", "car02_buy", "car03_buy");
		m.loginButton.AddComponent<UISprite>();
		m.startPanel = At(O("startPanel"), 0, -320, 0);
		m.startPanelTween = m.startPanel.AddComponent<TweenPosition>();
		// A disabled tween does nothing until Play or Begin enables it. The start panel waits at y
		// -320.
		m.startPanelTween.enabled = false;
		// Alpha 0 matters because TweenAlpha.Begin takes the widget's current alpha as its start,
		// so a fade-in runs from 0.
		m.carSelect.AddComponent<UISprite>().alpha = 0;
		m.carSelectTween = m.carSelect.AddComponent<TweenAlpha>();
		m.carSelectTween.enabled = false;
		m.coinGlobalLabel = Label("coinGlobalLabel", null);
		m.levelParent = O("levelParent", m.levelSelect).transform;
		m.levelPrefab = O("levelPrefab", prefabs);
		MenuLevelItem item = m.levelPrefab.AddComponent<MenuLevelItem>();
		Fill(item, m.levelPrefab, true, "openedBG", "lockedBG");
		item.openedBG.AddComponent<UISprite>().alpha = 0;
		item.levelNumber = Label("levelNumber", m.levelPrefab);
		item.levelNumber.alpha = 0;
		setting s = m.settingPanel.AddComponent<setting>();
		Fill(s, m.settingPanel, true, "soundOpen", "soundClose", "musicOpen", "musicClose", "controlGyro", "controlSteering", "leftControl", "rightControl");
		s.main = menu;
		// The menu's store gets no coin label; the game scene's store gets the repair popup's.
		m.storePanel = Store("storePanel", menu, null);
		O("WebSettings").AddComponent<WebSettings>();
		onoffbutton onoff = O("onoffbutton").AddComponent<onoffbutton>();
		Fill(onoff, onoff.gameObject, true, "on", "off");
		onoff.PlayerPrefs_Key = "ONOFF";
		GameObject view = O("UIViewport");
		// A mask of 0 draws no layer, so FindCameraForLayer never returns this camera.
		view.AddComponent<Camera>().cullingMask = 0;
		UIViewport viewport = view.AddComponent<UIViewport>();
		// The corners span 640 by 480: x from 320 to 960, y from 600 down to 120.
		viewport.topLeft = At(O("topLeft"), 320, 600, 0).transform;
		viewport.bottomRight = At(O("bottomRight"), 960, 120, 0).transform;
	}

	/// <summary>The coin store: buyCoin shows its body, IABtool fills one buyItem per product.</summary>
	static GameObject Store(string name, GameObject main, UILabel coinLabel) {
		GameObject store = O(name);
		buyCoin b = store.AddComponent<buyCoin>();
		b.main = main;
		// The body starts inactive. The loader, the error message and the items built under it
		// stay hidden until it is shown.
		b.body = O("body", store, false);
		IABtool iab = store.AddComponent<IABtool>();
		iab.skus = skus;
		iab.AppKey = "YOUR_BILLING_PUBLIC_KEY";
		iab.buyPanel = b.body;
		iab.coinLabel = coinLabel;
		iab.main = main;
		Fill(iab, b.body, false, "loader");
		Fill(iab, b.body, true, "errorMessage");
		iab.itemsParent = O("items", b.body, false).transform;
		iab.items = new buyItem[skus.Length];
		for (int i = 0; i < skus.Length; i++) {
			// Objects are named item0 to item3, each with its own buy and price labels.
			iab.items[i] = O("item" + i, iab.itemsParent.gameObject).AddComponent<buyItem>();
			iab.items[i].buyLabel = Label("buyLabel", iab.items[i].gameObject);
			iab.items[i].priceLabel = Label("priceLabel", iab.items[i].gameObject);
		}
		return store;
	}

	static void Game() {
		prefabs = O("prefabs", null, false);
		// The UI camera sits at x 10000, away from the road at the origin. The follow camera's
		// mask 1 draws only layer 0, the layer new objects get unless made under the controls.
		GameObject uiCam = At(O("UICamera"), 10000, 0, -10);
		uiCam.AddComponent<Camera>().cullingMask = 1 << UILayer;
		GameObject follow = O("camerafl");
		follow.tag = "MainCamera";
		follow.AddComponent<Camera>().cullingMask = 1;
		follow.AddComponent<camFollow>();
		camSelect cams = O("camSelect").AddComponent<camSelect>();
		cams.cams = follow;
		// The first preset matches camFollow's own defaults, height 3 and distance 6.
		cams.camSettings = new List<camSelect.camSetting> {
			new camSelect.camSetting { height = 3, distance = 6 }, new camSelect.camSetting { height = 6, distance = 10 },
			new camSelect.camSetting { height = 1.5f, distance = 4 } };

		GameObject manager = O("LoopManager");
		endlessManager em = manager.AddComponent<endlessManager>();
		em._Ach = manager.AddComponent<Achievements>();
		em.camerafl = follow;
		sounds snd = O("sounds").AddComponent<sounds>();
		// Each named field of sounds gets a clip carrying the field's name.
		foreach (string clip in new[] { "timeBonus", "repairBonus", "crash", "gameover", "gameplay", "finishTimePuls", "plastic" })
			snd.GetType().GetField(clip).SetValue(snd, new AudioClip(clip));
		snd.playSource = O("playSource", snd.gameObject).AddComponent<AudioSource>();
		snd.gamePlaySource = O("gamePlaySource", snd.gameObject).AddComponent<AudioSource>();
		em.sound = snd;
		em.timeSound = O("timeSound").AddComponent<AudioSource>();
		em.timeSound.clip = new AudioClip("timeWarning");
		Fill(em, null, true, "timeLabel", "timeProgress", "crashProgress", "kmLabel");
		Fill(em, null, false, "timeAnmObj", "loadingPanel");
		em.timeLabel.AddComponent<UILabel>();
		// When enabled, the time label grows to 1.3 times its size and turns red over 0.5 s.
		// TweenColor looks up the label's UIWidget at each sample. TweenScale starts from its
		// default of one.
		em.timeAnm1 = em.timeLabel.AddComponent<TweenScale>();
		em.timeAnm1.to = new Vector3(1.3f, 1.3f, 1.3f);
		em.timeAnm2 = em.timeLabel.AddComponent<TweenColor>();
		em.timeAnm2.to = new Color(1, 0, 0, 1);
		em.timeAnm1.duration = em.timeAnm2.duration = 0.5f;
		em.timeAnm1.enabled = em.timeAnm2.enabled = false;
		em.timeProgress.AddComponent<UISprite>();
		em.crashProgress.AddComponent<UISprite>();
		em.kmLabel.AddComponent<UILabel>();
		em.timeAnmObj.AddComponent<UILabel>();
		// from and to both stay at one until TweenScale.Begin sets them.
		em.timeAnmObj.AddComponent<TweenScale>().enabled = false;

		playPanel panel = O("playPanel").AddComponent<playPanel>();
		Fill(panel, panel.gameObject, false, "crashPanel", "backTexture");
		Fill(panel, panel.crashPanel, false, "timeOut", "crash", "pauseIco", "lines", "texts", "labels");
		// The labels are made under labels, so they show only once crashPanel and labels are both
		// active.
		foreach (string f in new[] { "lbtime", "lbtimeBonus", "lbrepairItem", "lbdistance", "lbcoins" })
			panel.GetType().GetField(f).SetValue(panel, Label(f, panel.labels));
		em.PlayPanel = panel.gameObject;
		rapairPopup popup = O("rapairPopup").AddComponent<rapairPopup>();
		popup.body = O("body", popup.gameObject, false);
		popup.main = manager;
		popup.myCoin = Label("myCoin", popup.body);
		em.repairpopup = popup.gameObject;
		em.buyPopup = Store("buyPopup", null, popup.myCoin);

		// tutorial is inactive itself. nextButton is active but hidden along with it.
		tutorial tut = O("tutorial", null, false).AddComponent<tutorial>();
		Fill(tut, tut.gameObject, false, "step01", "step02", "step03", "step04", "step05", "endButton",
			"leftD", "rightD", "leftDr", "rightDr", "gyroLeft", "gyroRight");
		Fill(tut, tut.gameObject, true, "nextButton");
		em.tutorial = tut.gameObject;
		em.direksiyon = Controls(uiCam.GetComponent<Camera>());

		// One trail template, shared by all three cars.
		GameObject breakiz = O("breakiz", prefabs);
		breakiz.AddComponent<TrailRenderer>();
		em.cars = new[] { Car(0, breakiz), Car(1, breakiz), Car(2, breakiz) };
		Road(em);
	}

	/// <summary>Steering wheel, pedals and gear lever: UI sprites anchored by direksiyon_v1, drawn
	/// and touched through the UI camera.</summary>
	static GameObject Controls(Camera uiCam) {
		GameObject controls = O("direksiyon_v1");
		// The layer is set before the children are made, so O copies layer 5 to each of them.
		// Program.Screen then maps their positions through the UI camera.
		controls.layer = UILayer;
		direksiyon_v1 d = controls.AddComponent<direksiyon_v1>();
		controls.AddComponent<vites>().kamera = uiCam;
		d.gazNorm = "gaz_norm";
		d.gazClick = "gaz_click";
		d.frenNorm = "fren_norm";
		d.frenClick = "fren_click";
		d.vites_r = "vites_r";
		d.vites_d = "vites_d";
		foreach (string f in new[] { "direksiyon", "direksiyonTexture", "gazSprite", "frenSprite", "vitesSprite" }) {
			GameObject c = O(f, controls);
			c.AddComponent<UISprite>().spriteName = f;
			c.AddComponent<UIAnchor>();
			// The wheel gets a 300 by 300 box and the pedals and gear lever 120 by 120. The
			// texture gets no box. None of these boxes are triggers.
			if (f != "direksiyonTexture") Box(c, f == "direksiyon" ? 300 : 120, f == "direksiyon" ? 300 : 120, 1, false);
			d.GetType().GetField(f).SetValue(d, c);
		}
		// The tags are set after the loop because the fields are null before it.
		d.direksiyon.tag = "direksiyon";
		d.gazSprite.tag = "gaz";
		d.frenSprite.tag = "fren";
		d.vitesSprite.tag = "vites";
		return controls;
	}

	static GameObject Car(int index, GameObject breakiz) {
		GameObject body = O("car" + index, prefabs);
		// Program.Meet finds the car by this tag.
		body.tag = "car";
		body.AddComponent<Rigidbody>().mass = 1000;
		body.AddComponent<AudioSource>().clip = new AudioClip("engine");
		body.AddComponent<Renderer>().material = new Material("carPaint" + index);
		Box(body, 2, 1.5f, 4, false);
		car c = body.AddComponent<car>();
		// Speed limits are 80, 100 and 120 for indexes 0, 1 and 2.
		c.speedLimit = 80 + 20 * index;
		c.centerOfMass = new Vector3(0, -0.5f, 0);
		c.blinkMaterial = new Material("blink");
		c.breakiz = breakiz;
		foreach (string w in new[] { "arka_sag", "arka_sol", "on_sag", "on_sol" }) {
			// A name ending in "sag" gives x 1, else -1. A name starting with "on" gives z 1.5,
			// else -1.5. So on_sol sits at (-1, 0, 1.5).
			GameObject wheel = At(O(w, body), w.EndsWith("sag") ? 1 : -1, 0, w.StartsWith("on") ? 1.5f : -1.5f);
			WheelCollider wc = wheel.AddComponent<WheelCollider>();
			wc.radius = 0.4f;
			c.GetType().GetField(w).SetValue(c, wheel);
			// The collider field is "w" plus the wheel name with its first letter capitalised:
			// arka_sag goes to wArka_sag.
			c.GetType().GetField("w" + char.ToUpper(w[0]) + w.Substring(1)).SetValue(c, wc);
		}
		c.camTarget = At(O("camTarget", body), 0, 1, 0);
		GameObject trigger = O("carTrigger", body);
		trigger.AddComponent<carTrigger>();
		// The trigger is 3 by 2 by 5, larger than the body's 2 by 1.5 by 4 box.
		Box(trigger, 3, 2, 5, true);
		return body;
	}

	/// <summary>The start piece and a pool of pieces 20 long: six straight (partType 1) and two
	/// corners, each with a trigger for the car, five levels of obstacles, items and a finish line.</summary>
	static void Road(endlessManager em) {
		var levels = new List<GameObject>();
		for (int l = 0; l < 5; l++) levels.Add(Level(l));
		GameObject repair = O("repairItem", prefabs), time = O("timeItem", prefabs), finish = O("finish", prefabs);
		repair.tag = "repairItem";
		time.tag = "timeItem";
		finish.tag = "finish";
		finish.AddComponent<finishObj>();
		Box(repair, 1, 1, 1, true);
		Box(time, 1, 1, 1, true);
		Box(finish, 10, 2, 1, true);
		em.finish = new List<GameObject> { finish };
		em.parts = new List<GameObject>();
		for (int i = 0; i < 8; i++) {
			// The pieces wait at y -500 under the manager, below the start piece at the origin.
			// All of them share the same five levels and two item templates.
			GameObject piece = At(O("part" + i, em.gameObject), 0, -500, 0);
			loopPartV2 part = piece.AddComponent<loopPartV2>();
			// Pieces 0 to 5 get type 1, with points on opposite edges. Pieces 6 and 7 get type 2,
			// with points at yaw 180 and 90.
			part.partType = i < 6 ? 1 : 2;
			part.pointList = i < 6 ? Points(piece, 0, 180) : Points(piece, 180, 90);
			part.levels = levels;
			part.itemRepair = repair;
			part.itemTime = time;
			GameObject trigger = O("roadCollider", piece);
			trigger.AddComponent<roadCollider>();
			// The trigger is 20 by 20, like the piece, whose points sit 10 from its centre.
			Box(trigger, 20, 2, 20, true);
			em.parts.Add(piece);
		}
		em.activeObj = O("startPiece");
		// The start piece gets only its points; partType, levels and items stay unset.
		em.activeObj.AddComponent<loopPartV2>().pointList = Points(em.activeObj, 0, 180);
		GameObject start = O("startPart", em.activeObj);
		start.AddComponent<startPart>();
		Box(start, 20, 2, 20, true);
	}

	/// <summary>A point at the piece's edge for each direction, facing out.</summary>
	static List<partPoint> Points(GameObject piece, params float[] yaws) {
		var points = new List<partPoint>();
		foreach (float yaw in yaws) {
			GameObject p = O("point" + points.Count, piece);
			p.transform.localRotation = Quaternion.Euler(0, yaw, 0);
			// The yaw rotates (0, 0, 10): yaw 0 gives (0, 0, 10), 180 gives (0, 0, -10), 90 gives
			// (10, 0, 0).
			p.transform.localPosition = p.transform.localRotation * new Vector3(0, 0, 10);
			points.Add(new partPoint { point = p, pointType = 1 });
		}
		return points;
	}

	/// <summary>Spawn points first, then the obstacles: parents tagged engel02 and engel03 with a
	/// collider child, and an area.</summary>
	static GameObject Level(int index) {
		GameObject level = O("level" + index, prefabs);
		At(O("spawn0", level), -2, 0, -5);
		At(O("spawn1", level), 2, 0, 5);
		foreach (string tag in new[] { "engel02", "engel03" }) {
			// Both obstacles are named "obstacle", so only their tags tell them apart: engel02 at
			// x -3, engel03 at x 3. The collider sits on a child, which Program.Meet falls back to
			// when the target has none.
			GameObject obstacle = At(O("obstacle", level), tag == "engel02" ? -3 : 3, 0, 2);
			obstacle.tag = tag;
			Box(O("box", obstacle), 1, 1, 1, false);
		}
		GameObject area = At(O("area", level), 0, 0, -8);
		area.tag = "area";
		Box(area, 20, 1, 1, false);
		return level;
	}

	static void Loop() {
		prefabs = O("prefabs", null, false);
		loopScene scene = O("loopScene").AddComponent<loopScene>();
		scene.parts = new List<GameObject>();
		for (int i = 0; i < 3; i++) {
			loopPart part = O("part" + i, prefabs).AddComponent<loopPart>();
			part.plane = O("plane", part.gameObject);
			part.plane.AddComponent<Renderer>();
			part.plane.transform.localScale = new Vector3(10, 1, 20);
			// The in and out points lie 20 apart along z, at -10 and 10.
			part.pointsIn = At(O("pointsIn", part.gameObject), 0, 0, -10);
			part.pointsOut = At(O("pointsOut", part.gameObject), 0, 0, 10);
			part.inputType = part.outputType = 1;
			scene.parts.Add(part.gameObject);
		}
	}
}
