/*
 * Plays the endless driving scene through the Play helpers and checks what the player would see.
 * Each test starts the scene with stored values, sends text commands such as wait, click, press,
 * swipe, tilt and hit, then reads scene objects, stored values and the captured log. The static
 * properties look the loop manager, its car and the crash bar up again on every access. Roll swaps
 * each piece's private random source for a fixed Dice, so item placement repeats from run to run.
 * Field and SetField reach private members by name, so renaming them in the game breaks these
 * tests.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests {
	/// <summary>
	/// Looked up on each access rather than cached, because a restart builds a new manager (G11),
	/// and a cached one would point at the old scene.
	/// </summary>
	static endlessManager Manager { get { return Get<endlessManager>("LoopManager"); } }
	/// <summary>
	/// Goes through activeCar, which stays null while the tutorial is shown, so this throws until a
	/// run has started.
	/// </summary>
	static car Car { get { return Manager.activeCar.GetComponent<car>(); } }
	/// <summary>
	/// Runs from 0 to 1: one plain obstacle hit takes 0.1 off (1 to 0.9 in G7), a repair puts it
	/// back to 1, and 0 ends the run.
	/// </summary>
	static float CrashBar { get { return Get<UISprite>("crashProgress").fillAmount; } }

	/// <summary>
	/// The caller's values are applied first and "TUTORIAL 1" last, so every run skips the tutorial
	/// pages and creates the car straight away.
	/// </summary>
	static void StartRun(params string[] prefs) {
		Start("endlessV2", prefs.Concat(new[] { "TUTORIAL 1" }).ToArray());
	}

	/// <summary>
	/// Picks the first piece already snapped onto the road; First throws if no piece is valid, so
	/// call it only after the run has started.
	/// </summary>
	static string UsedPiece() {
		return Manager.parts.First(p => p.GetComponent<loopPartV2>().valid).name;
	}

	/// <summary>
	/// Unity names the copy with a "(Clone)" suffix, which the Obj lookups in the tests rely on.
	/// </summary>
	static void Place(GameObject prefab) {
		Object.Instantiate(prefab);
	}

	/// <summary>Fixes the pieces' dice: 50 places an item on every level, 0 none.</summary>
	class Dice : System.Random {
		readonly int value;
		public Dice(int value) { this.value = value; }
		/// <summary>
		/// Ignores minValue and clamps to the top of the range: Dice(50) gives 2 for Next(0, 3) and
		/// 50 for Next(0, 100), and Dice(0) gives 0 for any range. Only this overload is fixed; the
		/// other Random methods still draw at random.
		/// </summary>
		public override int Next(int minValue, int maxValue) { return System.Math.Min(value, maxValue - 1); }
	}

	/// <summary>
	/// Must run after Start and before the first command, because the pieces' scripts only start on
	/// that command and would otherwise place items with their own dice.
	/// </summary>
	static void Roll(int value) {
		foreach (GameObject p in Manager.parts) SetField(p.GetComponent<loopPartV2>(), "rnd", new Dice(value));
	}

	[Fact]
	public void G1_TheTutorialHintsTheStoredControlsWalksFivePagesAndThenStartsARun() {
		// With no stored values, the hints show the left pedal and the tilt picture.
		Start("endlessV2");
		Do("wait 0.1");
		Assert.True(Active("leftD") && Active("gyroLeft") && !Active("leftDr") && !Active("rightD"));
		// Start clears the stored values again, so the tutorial shows here even though the first
		// start already ran.
		Start("endlessV2", "CONTROL 0", "L_R 1");
		Do("wait 0.1");
		Assert.True(Active("tutorial") && Active("step01"));
		Assert.True(Active("rightD") && Active("rightDr") && !Active("leftD") && !Active("gyroRight"));
		Assert.Null(Manager.activeCar);
		// The pause click does not turn a page: three nexts from step01 land on step04.
		Do("click LoopManager pauseClick", "click tutorial next", "click tutorial next", "click tutorial next");
		Assert.True(Active("step04") && !Active("step03") && Active("nextButton"));
		Do("click tutorial next");
		// The fifth page swaps next for end, and only that last click stores the tutorial as done.
		Assert.True(Active("step05") && !Active("nextButton") && Active("endButton"));
		Assert.Equal(0, Pref("TUTORIAL"));
		Do("click tutorial next", "wait 0.1");
		Assert.Equal(1, Pref("TUTORIAL"));
		Assert.Null(Obj("tutorial"));
		Assert.NotNull(Manager.activeCar);
	}

	[Fact]
	public void G2_ARunSnapsPiecesOntoTheStartCreatesTheStoredCarAndCountsDown() {
		StartRun("car 2");
		// Set before the first wait; one second's tick gives 64, shown as "01:04" with the bar at
		// 64/65.
		Manager.startTimeSn = 65;
		Do("wait 1.5");
		Assert.Equal("car2(Clone)", Manager.activeCar.name);
		Assert.Equal(new Vector3(0, 1, 0), Manager.activeCar.transform.position);
		Assert.Same(Car.camTarget.transform, Get<camFollow>("camerafl").target);
		Assert.Equal("01:04", Get<UILabel>("timeLabel").text);
		Assert.Equal(64 / 65f, Get<UISprite>("timeProgress").fillAmount, 3);
		Assert.True(Get<AudioSource>("gamePlaySource").isPlaying);
		// Each point of the start piece meets its partner at the same position, facing the
		// opposite way, so the pieces join end to end.
		foreach (partPoint p in Manager.activeObj.GetComponent<loopPartV2>().pointList) {
			Assert.True(p.status && p.atachPoint.status);
			Assert.Equal(p.point.transform.position, p.atachPoint.point.transform.position);
			Assert.Equal(-p.point.transform.forward, p.atachPoint.point.transform.forward);
		}
		Assert.Equal(2, Manager.parts.Count(p => p.GetComponent<loopPartV2>().valid));
	}

	[Fact]
	public void G3_GearDDrivesForwardBrakeStopsAndRDrivesBackwards() {
		StartRun();
		// Swiping the gear by -60 selects D (gearStatus false); +60 selects R.
		Do("wait 0.1", "swipe vites -60");
		direksiyon_v1 controls = Get<direksiyon_v1>("direksiyon_v1");
		Assert.False(controls.gearStatus);
		Assert.Equal("vites_d", Get<UISprite>("vitesSprite").spriteName);
		Do("press gaz", "wait 1");
		Assert.Equal("gaz_norm", Get<UISprite>("gazSprite").spriteName);
		Assert.True(Manager.activeCar.transform.position.z > 2);
		// Braking drops the wheel rpm to 0, so the reverse distance below is measured from a
		// standstill.
		Do("release", "press fren", "wait 0.5", "release");
		Assert.Equal(0f, Car.wOn_sol.rpm);
		float z = Manager.activeCar.transform.position.z;
		Do("swipe vites 60");
		Assert.True(controls.gearStatus);
		Assert.Equal("vites_r", Get<UISprite>("vitesSprite").spriteName);
		Do("press gaz", "wait 1", "release");
		Assert.True(Manager.activeCar.transform.position.z < z - 2);
	}

	[Fact]
	public void G3_TiltSteersPedalsFollowTheStoredSideAndFastTurnsLeaveSkidTrails() {
		StartRun("L_R 1");
		// A 0.5 tilt reads as a 15 degree steer on the left front wheel, and 2.6 s of gas is
		// enough for the speed and skid checks.
		Do("wait 0.1", "swipe vites -60", "tilt 0.5", "press gaz", "wait 2.6");
		Assert.Equal(15f, Car.wOn_sol.steerAngle, 3);
		Assert.True(Car.GetSpeedCar() > 50);
		Assert.NotNull(Obj("breakiz(Clone)"));
		Assert.True(Car.GetComponent<AudioSource>().isPlaying);
		// The pedal's x is compared with 640, the middle of the 1280-wide screen Play.Start sets;
		// the wheel test below expects the other side.
		Assert.True(Obj("gazSprite").transform.position.x - 10000 < 640);
		Assert.False(Active("direksiyonTexture"));
	}

	[Fact]
	public void G3_TheWheelSteersAndSpringsBackAndSpeedStaysUnderTheLimit() {
		StartRun("CONTROL 0");
		Do("wait 0.1");
		Assert.True(Active("direksiyonTexture"));
		Assert.True(Obj("gazSprite").transform.position.x - 10000 > 640);
		// The wheel turns while dragged and springs back to 0 within 0.3 s of release.
		Do("drag direksiyon 100 0");
		Assert.True(Car.wOn_sol.steerAngle > 5);
		Do("wait 0.3");
		Assert.Equal(0f, Car.wOn_sol.steerAngle);
		// The range 5 to 12 leaves room around the limit of 10 for speed read mid-frame.
		Car.speedLimit = 10;
		Do("swipe vites -60", "press gaz", "wait 1.5");
		Assert.InRange(Car.GetSpeedCar(), 5, 12);
	}

	[Fact]
	public void G4_DistanceCountsEachSecondAndTheRoadLevelRisesWithIt() {
		StartRun();
		Do("wait 0.1", "swipe vites -60", "press gaz", "wait 2.1");
		Assert.NotEqual("00.00", Get<UILabel>("kmLabel").text);
		// kmTotal is written directly to reach level thresholds without driving; the manager picks
		// the level up on its next second's tick.
		SetField(Manager, "kmTotal", 0.6f);
		Do("release", "wait 1.5");
		Assert.Equal(1, Field(Manager, "activeLevel"));
		SetField(Manager, "kmTotal", 2.1f);
		// The level-4 piece only appears once the car enters a road piece.
		Do("wait 1.5", "hit " + UsedPiece() + "/roadCollider");
		Assert.Equal(4, Field(Manager, "activeLevel"));
		Assert.NotNull(Obj("level4(Clone)"));
	}

	[Fact]
	public void G5_EnteringAPieceFillsItsFreePointsAndPiecesLeftFarBehindAreCleared() {
		StartRun();
		// After the start, two pieces are valid; entering one fills its free points, making three,
		// and places a finish line.
		Do("wait 1.1");
		GameObject piece = Obj(UsedPiece());
		Assert.Null(Obj("finish(Clone)"));
		Do("hit " + piece.name + "/roadCollider");
		Assert.Equal(3, Manager.parts.Count(p => p.GetComponent<loopPartV2>().valid));
		Assert.NotNull(Obj("finish(Clone)"));
		Do("leave " + piece.name + "/roadCollider", "leave startPart");
		// Moving the car 500 along z and waiting over ten seconds leaves the piece far behind, so
		// it is sunk to y -500, marked invalid and the start piece removed.
		Manager.activeCar.transform.position = new Vector3(0, 1, 500);
		Do("wait 10.2");
		Assert.Equal(-500f, piece.transform.position.y);
		Assert.False(piece.GetComponent<loopPartV2>().valid);
		Assert.Null(Obj("startPiece"));
	}

	[Fact]
	public void G5_LevelPiecesHoldItemsExceptInStoryMode() {
		// Mode 0 places pickups on pieces under Roll(50); mode 1 places none even with the same
		// dice.
		foreach (int mode in new[] { 0, 1 }) {
			StartRun("GameMode " + mode);
			Roll(50);
			Do("wait 0.1");
			Assert.Equal(mode == 0, Host.Objects().Any(o => o.name == "repairItem(Clone)" || o.name == "timeItem(Clone)"));
		}
	}

	[Fact]
	public void G6_PickupsRepairAddTimeAndFinishLinesPayBonusCoins() {
		StartRun();
		loopPartV2 part = Manager.parts[0].GetComponent<loopPartV2>();
		// A hit first lowers the crash bar, so the repair pickup has something to restore.
		Do("wait 0.1", "hit area");
		Place(part.itemRepair);
		Place(part.itemTime);
		Place(Manager.finish[0]);
		// Pieces may have placed repair items of their own, so the count before the hit is taken
		// to check that exactly one disappears.
		int items = Host.Objects().Count(o => o.name == "repairItem(Clone)");
		Do("hit repairItem");
		Assert.Equal(1f, CrashBar, 3);
		Assert.Equal("repairBonus", Get<AudioSource>("playSource").clip.name);
		Assert.Equal(items - 1, Host.Objects().Count(o => o.name == "repairItem(Clone)"));
		Place(part.itemRepair);
		// A repair on a full bar leaves it at 1.
		Do("hit repairItem");
		Assert.Equal(1f, CrashBar);
		int time = Manager.startTimeSn;
		Do("hit timeItem");
		// The 9 to 10 range leaves room for one countdown second passing between the read and the
		// hit.
		Assert.InRange(Manager.startTimeSn - time, 9, 10);
		Assert.True(Active("timeAnmObj"));
		Assert.Equal("+10", Get<UILabel>("timeAnmObj").text);
		time = Manager.startTimeSn;
		Do("hit finish");
		Assert.InRange(Manager.startTimeSn - time, 9, 10);
		Assert.Equal("timeBonus", Get<AudioSource>("playSource").clip.name);
		// After a second the finish copy is gone and the "+10" animation hidden.
		Do("wait 1.1");
		Assert.Null(Obj("finish(Clone)"));
		Assert.False(Active("timeAnmObj"));
		Do("click LoopManager pauseClick");
		Assert.Equal("33", Get<UILabel>("lbcoins").text);
	}

	[Fact]
	public void G7_ObstaclesWearTheCrashBarDownAndAtZeroTheRunEnds() {
		StartRun("XP 5");
		// Roll(0) keeps items off the pieces, so only the placed repair item can raise the bar.
		Roll(0);
		Do("wait 0.1");
		GameObject box = Obj("engel02").transform.GetChild(0).gameObject;
		// A plastic obstacle loosens its box (mass 0.1) and untags its parent, so the same
		// obstacle is not counted twice.
		Do("hit engel02");
		Assert.Equal(0.9f, CrashBar, 3);
		Assert.Equal("plastic", Get<AudioSource>("playSource").clip.name);
		Assert.Equal(0.1f, box.GetComponent<Rigidbody>().mass);
		Assert.Equal("Untagged", box.transform.parent.gameObject.tag);
		Do("hit engel03");
		Assert.Equal(0.8f, CrashBar, 3);
		Assert.Equal("crash", Get<AudioSource>("playSource").clip.name);
		Place(Manager.parts[0].GetComponent<loopPartV2>().itemRepair);
		Do("hit repairItem");
		// Hits until the crash panel opens, with 15 as the bound so a bar that never empties fails
		// the asserts instead of looping.
		for (int i = 0; i < 15 && !Active("crashPanel"); i++) Do("hit area");
		Assert.True(Active("crash") && !Active("timeOut"));
		Assert.Equal(0f, CrashBar);
		Assert.Equal("0 Km", Get<UILabel>("lbdistance").text);
		Assert.Equal(25, Pref("XP"));
		Assert.Contains("PlayGames: score 0 submitted", Log);
		// The ad is held back until a second after the run ends.
		Assert.DoesNotContain("interstitial shown", Log);
		Do("wait 1.1");
		Assert.Contains("AdMob: interstitial shown", Log);
	}

	[Fact]
	public void G8_UnderTenSecondsTheTimeBlinksAndAtZeroTheRunEnds() {
		StartRun("XP 3");
		// At 11, one tick brings the timer to 10, which starts the looping blink and looping
		// warning sound.
		Manager.startTimeSn = 11;
		Do("wait 1.5");
		Assert.True(Manager.timeAnm1.enabled && Manager.timeAnm2.enabled);
		Assert.Equal(UITweener.Style.Loop, Manager.timeAnm1.style);
		Assert.True(Manager.timeSound.isPlaying && Manager.timeSound.loop);
		// From 1, the timer reaches zero within 2.5 s, which opens the time-out panel, not the
		// crash one, and stops the warning sound.
		Manager.startTimeSn = 1;
		Do("wait 2.5");
		Assert.True(Active("crashPanel") && Active("timeOut") && !Active("crash"));
		Assert.Contains("On Game Over", Log);
		Assert.Contains("PlayGames: score 0 submitted", Log);
		// A timed-out run with no distance leaves the coins at 3.
		Assert.Equal(3, Pref("XP"));
		Assert.False(Manager.timeSound.isPlaying);
	}

	[Fact]
	public void G9_PauseStopsTheCarAndTimerAndContinueResumesBoth() {
		StartRun();
		Do("wait 0.1", "click LoopManager pauseClick");
		Assert.True(Active("crashPanel") && Active("pauseIco") && Active("labels"));
		Assert.Equal("00:00", Get<UILabel>("lbtime").text);
		int time = Manager.startTimeSn;
		// While paused, the timer stays put and the wheels hold a 90 brake torque; continue
		// releases both.
		Do("wait 1.2");
		Assert.Equal(time, Manager.startTimeSn);
		Assert.Equal(90f, Car.wOn_sol.brakeTorque);
		Do("click LoopManager continueClick", "wait 1.5");
		Assert.True(Manager.startTimeSn < time);
		Assert.False(Active("pauseIco"));
		Assert.Equal(0f, Car.wOn_sol.brakeTorque);
	}

	[Fact]
	public void G10_RepairCostsTenCoinsOrOpensTheStore() {
		StartRun("XP 50", "TOTALKM 10.5");
		Do("wait 0.1", "swipe vites -60", "press gaz", "wait 1.5", "release");
		// Crashing first gives the repair button something to do.
		Do("hit area", "click LoopManager repairClick");
		Assert.True(Active("rapairPopup/body"));
		Assert.Equal("50", Get<UILabel>("myCoin").text);
		// A repair takes 10 of the 50 coins, refills the bar and resets the timer to 30, with 29
		// allowed for a tick.
		Do("click rapairPopup ClickYes");
		Assert.Equal(40, Pref("XP"));
		Assert.InRange(Manager.startTimeSn, 29, 30);
		Assert.Equal(1f, CrashBar);
		Assert.False(Active("rapairPopup/body"));
		Do("wait 1.5");
		// The km driven before the continue counts once in the total.
		Assert.Equal(10.5f + (float)Field(Manager, "kmTotal"), PlayerPrefs.GetFloat("TOTALKM"), 3);
		// With 9 coins, below the cost of 10, yes opens the store and leaves the coins untouched.
		PlayerPrefs.SetInt("XP", 9);
		Do("click LoopManager repairClick", "click rapairPopup ClickYes");
		Assert.Equal(9, Pref("XP"));
		Assert.True(Active("buyPopup/body"));
		Do("click LoopManager repairClick", "click rapairPopup ClickNo");
		Assert.False(Active("rapairPopup/body"));
	}

	[Fact]
	public void G11_RestartLoadsANewRunAndMainMenuTheMenu() {
		StartRun();
		Do("wait 0.1");
		endlessManager first = Manager;
		Do("click LoopManager resetEndless", "wait 0.1");
		// Restart builds a new manager instance, and a new car with it.
		Assert.NotSame(first, Manager);
		Assert.NotNull(Manager.activeCar);
		Do("click LoopManager goMailMenu");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.NotNull(Obj("MainMenu"));
	}

	[Fact]
	public void G12_CameraPresetsCycleAreStoredAndTheCameraFollowsTheCar() {
		StartRun("CAM 2");
		Do("wait 0.1");
		camFollow cam = Get<camFollow>("camerafl");
		// Preset 2 is height 1.5 and distance 4; a click stores 3 (height 3, distance 6), and
		// another click wraps to 1.
		Assert.Equal(new[] { 1.5f, 4f }, new[] { cam.height, cam.distance });
		Do("click camSelect");
		Assert.Equal(3, Pref("CAM"));
		Assert.Equal(new[] { 3f, 6f }, new[] { cam.height, cam.distance });
		Do("click camSelect", "swipe vites -60", "press gaz", "wait 0.5");
		Assert.Equal(1, Pref("CAM"));
		Transform target = Car.camTarget.transform;
		Assert.True(target.position.z > 0.3f);
		// The camera sits 6 up and 10 behind the target; looking down at it gives atan(6/10) =
		// 30.96 degrees of pitch.
		Assert.Equal(target.position + new Vector3(0, 6, -10), cam.transform.position);
		Assert.Equal(30.96f, cam.transform.rotation.eulerAngles.x, 1);
	}

	[Fact]
	public void G13_EffectsNeedSoundAndMusicNeedsMusic() {
		// With both switched off, no source plays, and the effects source is never given a clip.
		StartRun("SOUND 0", "MUSIC 0");
		Do("wait 0.1", "hit area");
		Assert.False(Get<AudioSource>("gamePlaySource").isPlaying);
		Assert.False(Get<AudioSource>("playSource").isPlaying);
		Assert.Null(Get<AudioSource>("playSource").clip);
		Assert.False(Car.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void G14_KmAndItemsUnlockAchievementsWhenSignedInAndAddToTheTotals() {
		StartRun("ITEMS 98", "TOTALKM 99.5");
		Do("wait 0.1");
		Place(Manager.parts[0].GetComponent<loopPartV2>().itemRepair);
		// The item count rises without sign-in but unlocks nothing; after authenticate, reaching
		// 100 unlocks the achievement.
		Do("hit repairItem");
		Assert.Equal(99, Pref("ITEMS"));
		PlayGameServices.authenticate();
		Place(Manager.parts[0].GetComponent<loopPartV2>().itemRepair);
		Do("hit repairItem");
		Assert.Equal(100, Pref("ITEMS"));
		Assert.Contains("achievement unlocked ACHIEVEMENT_ID_GENEROUS", Log);
		// With 99.5 stored and 1 km driven, the stored total passes 100 within the next ticks.
		SetField(Manager, "kmTotal", 1f);
		Do("wait 2.5");
		// Each second's km total adds only what was driven since the last one.
		Assert.Equal(99.5f + (float)Field(Manager, "kmTotal"), PlayerPrefs.GetFloat("TOTALKM"), 3);
		Assert.Contains("achievement unlocked ACHIEVEMENT_ID_THANKS", Log);
		Assert.Contains("achievement unlocked ACHIEVEMENT_ID_IN_A_ROW", Log);
		Assert.DoesNotContain("ACHIEVEMENT_ID_WITH_NO_FEAR", Log);
		// Thirteen more pickups: the achievement must stay locked before each one and unlock only
		// after the last.
		for (int i = 3; i <= 15; i++) {
			Assert.DoesNotContain("ACHIEVEMENT_ID_PARTY", Log);
			Place(Manager.parts[0].GetComponent<loopPartV2>().itemRepair);
			Do("hit repairItem");
		}
		Assert.Contains("achievement unlocked ACHIEVEMENT_ID_PARTY", Log);
	}

	[Fact]
	public async Task L1_EachAddedPieceStartsWhereTheLastOneEnds() {
		Start("loop");
		// Only the last piece can follow: it must still be picked, and the game must not freeze.
		foreach (int i in new[] { 0, 1 }) Get<loopScene>("loopScene").parts[i].GetComponent<loopPart>().inputType = 2;
		// Runs on a task with a 5 s limit, so a game that freezes while picking a piece fails the
		// test instead of blocking it.
		Task added = Task.Run(() => Do("wait 0.05", "click loopScene extAddPart", "click loopScene extAddPart"));
		Assert.Same(added, await Task.WhenAny(added, Task.Delay(5000)));
		Transform scene = Obj("loopScene").transform;
		Assert.Equal(3, scene.childCount);
		// Pieces are 20 apart along z: 0, 20 and 40.
		for (int i = 0; i < 3; i++) Assert.Equal(new Vector3(0, 0, 20 * i), scene.GetChild(i).position);
		for (int i = 1; i < 3; i++)
			Assert.Equal(scene.GetChild(i - 1).GetComponent<loopPart>().outputType, scene.GetChild(i).GetComponent<loopPart>().inputType);
	}
}
