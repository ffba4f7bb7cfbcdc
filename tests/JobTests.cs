/*
 * Tests that drive the example as a separate process through Play.Run and match its printed
 * screens by command index, with s[0] the launch screen. GameRuleTests instead calls into one game
 * scene kept in this process, shared through the "game" collection fixture.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the game, each run through the example as a user would.
/// </summary>
public class JobTests
{
	[Fact]
	public void LaunchShowsTheRideMenuWithLockedCarsMarked()
	{
		string[] s = Play.Run(Play.NewPrefs());
		Assert.Contains("[Panel - Choose Ride]\n  Car 0\n  Car 1, Lock\n  Car 2, Lock\n", s[0]);
	}

	[Fact]
	public void MenusOpenAndLeave()
	{
		// Each Back (s[2], s[4], s[6]) must land on the ride menu again.
		string[] s = Play.Run(Play.NewPrefs(), "tap Car 0", "tap Button - Back", "tap Button - Settings", "tap Button - Back", "tap Button - Shop", "tap Button - Back");
		Assert.Contains("[Panel - Levels]", s[1]);
		Assert.Contains("Button - Level 02, Label - number \"2\", Label - score \"0\", Lock\n", s[1]);
		Assert.StartsWith("[Panel - Choose Ride]", s[2]);
		Assert.Contains("[Panel - Settings]\n  Button - Wheel, Check\n  Button - Buttons\n  Button - Tilt\n", s[3]);
		Assert.StartsWith("[Panel - Choose Ride]", s[4]);
		Assert.Contains("  Button - Unlimited Protection\n", s[5]);
		Assert.StartsWith("[Panel - Choose Ride]", s[6]);
	}

	[Fact]
	public void SettingsExcludeEachOtherToggleAndAreKeptAtTheNextLaunch()
	{
		string prefs = Play.NewPrefs();
		string[] ups = Enumerable.Repeat("tap Button - Sensitivity Up", 7).ToArray();
		string[] s = Play.Run(prefs, new[] { "tap Button - Settings", "tap Button - Tilt", "tap Button - Music", "tap Button - Left Handed" }.Concat(ups).ToArray());
		// The steering choices exclude each other, so tapping Tilt clears Wheel.
		Assert.Contains("  Button - Wheel\n  Button - Buttons\n  Button - Tilt, Check\n", s[2]);
		Assert.Contains("  Button - Music\n  Button - Effects, Check\n  Button - Right Handed\n  Button - Left Handed, Check\n", s[4]);
		// Pref reads the file after the process has quit, so the value must have reached disk.
		Assert.Equal("10", Play.Pref(prefs, "Sensitivity"));

		// The same file is used again, so s[1], the settings screen after relaunch, must show
		// every choice kept.
		s = Play.Run(prefs, new[] { "tap Button - Settings" }.Concat(Enumerable.Repeat("tap Button - Sensitivity Down", 12)).ToArray());
		Assert.Contains("  Button - Wheel\n  Button - Buttons\n  Button - Tilt, Check\n  Button - Music\n  Button - Effects, Check\n  Button - Right Handed\n  Button - Left Handed, Check\n", s[1]);
		Assert.Equal("0", Play.Pref(prefs, "Sensitivity"));
	}

	[Fact]
	public void UnlockedMissionStartsARound()
	{
		string[] s = Play.Run(Play.NewPrefs(), "tap Car 0", "tap Button - Level 03", "tap Button - Level 01");
		// Level 03 is locked on new prefs, so its tap goes to the store, which answers unpaid and
		// leaves the level grid shown.
		Assert.StartsWith("Store: levels_free not paid\n[Panel - Levels]", s[2]);
		Assert.Contains("[Panel - Game]\n  Label - Level \"LEVEL 01\"\n", s[3]);
		Assert.Contains("Plane flying: position (0.0, 60.0, 0.0) speed 0.0 throttle 24.0 fuel 1.00 next Checkpoint 1", s[3]);
	}

	[Fact]
	public void PlaneFliesByTouchTiltAndTurnButtonsAndBurnsFuel()
	{
		string[] s = Play.Run(Play.NewPrefs(), "tap Car 0", "tap Button - Level 01", "touch 1 300 720", "touch 2 1280 360", "wait 2",
			"lift 1", "lift 2", "tap Button - Pause", "tap Button - Menu", "tap Button - Settings", "tap Button - Tilt", "tap Button - Back", "tap Car 0", "tap Button - Level 01", "tilt -1 0", "wait 2",
			"tilt 0 0", "tap Button - Pause", "tap Button - Menu", "tap Button - Settings", "tap Button - Buttons", "tap Button - Back", "tap Car 0", "tap Button - Level 01", "hold Button - Right 2");
		// Plane gives x, y, z, speed, throttle and fuel, so after two seconds of both touches the
		// throttle must pass its starting 24 and x must pass 1.
		float[] touch = Play.Plane(s[5]);
		Assert.True(touch[4] > 24.5f && touch[0] > 1f, s[5]);
		// s[16] is two seconds of tilt -1, which must take x below -1; s[25] is two seconds on
		// Right, which must take x past 1 and burn fuel.
		Assert.True(Play.Plane(s[16])[0] < -1f, s[16]);
		float[] buttons = Play.Plane(s[25]);
		Assert.True(buttons[0] > 1f && buttons[5] < 1f, s[25]);
	}

	[Fact]
	public void CheckpointsOpenTheParkingAreaAfterTheLast()
	{
		// With no input, the first checkpoint falls between 6 and 12 seconds and the second
		// between 12 and 22.
		string[] s = Play.Run(Play.NewPrefs(), "tap Car 0", "tap Button - Level 01", "wait 6", "wait 6", "wait 10");
		Assert.Contains("next Checkpoint 1", s[3]);
		Assert.Contains("next Checkpoint 2", s[4]);
		Assert.Contains("next Parking Area", s[5]);
	}

	[Fact]
	public void WinsThroughTheGateAndByLandingSaveProgressAndShowTheSummary()
	{
		string prefs = Play.NewPrefs();
		// The run wins mission 1 (s[3]), goes Next into level 02 (s[4]), lands it (s[7]), retries
		// (s[9]), then pauses and goes to the menu (s[11]).
		string[] s = Play.Run(prefs, Play.winMission1.Concat(new[] { "tap Button - Next" }).Concat(Play.landMission2)
			.Concat(new[] { "tap Button - Retry", "tap Button - Pause", "tap Button - Menu" }).ToArray());
		Assert.Contains("[Panel - Summary]\n  Label - Mission \"MISSION 1\"\n", s[3]);
		Assert.Contains("Label - Target Time \"00:36\"\n  Star 1\n  Star 2\n  Star 3\n", s[3]);
		Assert.Contains("Label - Level \"LEVEL 02\"", s[4]);
		Assert.Contains("[Panel - Summary]\n  Label - Mission \"MISSION 2\"\n", s[7]);
		Assert.Contains("Label - Level \"LEVEL 02\"", s[9]);
		Assert.StartsWith("[Panel - Choose Ride]", s[11]);
		// These are per-level lists: three stars on levels 1 and 2, levels 1 to 3 open, and no
		// zero time among the first entries.
		Assert.StartsWith("3,3,0,", Play.Pref(prefs, "LevelStarsCar0"));
		Assert.StartsWith("1,1,1,0,", Play.Pref(prefs, "LevelsUnlockedCar0"));
		Assert.DoesNotContain(",0,", Play.Pref(prefs, "LevelTimesCar0").Substring(0, 6));
	}

	[Fact]
	public void CrashesAndAnEmptyTankOfferTheContinueUntilTheClockLapses()
	{
		// The plane crashes within six seconds (s[4]) and the video respawns it (s[6]); a second
		// crash left unanswered for 11 seconds outlasts the 10 second clock (s[10]).
		string[] s = Play.Run(Play.NewPrefs(), "tap Car 0", "tap Button - Level 01", "touch 2 960 0", "wait 6",
			"touch 2 1280 360", "tap Button - Watch Video", "wait 61", "touch 2 960 0", "wait 12", "wait 11");
		Assert.Contains("Plane down", s[4]);
		Assert.Contains("[Panel - Video Add Protection]\n  Clock \"10\"\n  Label - Protections \"0\"\n", s[4]);
		float[] respawn = Play.Plane(s[6]);
		// The plane respawns near z 250 with a full tank, [5] being fuel.
		Assert.True(respawn[2] > 249f && respawn[2] < 252f && respawn[5] == 1f, s[6]);
		Assert.True(Play.Plane(s[7])[5] > 0.9f, s[7]);
		Assert.Contains("[Panel - Video Add Protection]", s[9]);
		Assert.Contains("[Panel - Summary Failed]\n  Label - Mission \"MISSION 1\"\n", s[10]);
	}

	[Fact]
	public void PauseStopsTheRoundAndShowsTheHelpPages()
	{
		string[] s = Play.Run(Play.NewPrefs(), "tap Car 0", "tap Button - Level 01", "wait 1", "tap Button - Pause", "wait 2", "tap Button - Help",
			"tap Button - Next", "tap Button - Next", "tap Button - Next", "tap Button - Previous", "tap Button - Close", "tap Button - Resume", "wait 1");
		Assert.StartsWith("[Panel - Pause]", s[4]);
		// Two seconds of pause leave every plane value unchanged.
		Assert.Equal(Play.Plane(s[4]), Play.Plane(s[5]));
		Assert.StartsWith("[Panel - Help 1]", s[6]);
		Assert.StartsWith("[Panel - Help 2]", s[7]);
		Assert.StartsWith("[Panel - Help 3]", s[8]);
		// The help pages wrap both ways between page 1 and page 3.
		Assert.StartsWith("[Panel - Help 1]", s[9]);
		Assert.StartsWith("[Panel - Help 3]", s[10]);
		Assert.StartsWith("[Panel - Pause]", s[11]);
		Assert.StartsWith("[Panel - Game]", s[12]);
		// One second after Resume, the plane has gained more than 20 on z.
		Assert.True(Play.Plane(s[13])[2] > Play.Plane(s[5])[2] + 20f);
	}

	[Fact]
	public void ProgressIsKeptBetweenLaunches()
	{
		string prefs = Play.NewPrefs();
		// The first run writes progress to the file, and the second reads it at launch.
		Play.Run(prefs, Play.winMission1);
		string[] s = Play.Run(prefs, "tap Car 0");
		Assert.Contains("  Button - Level 02, Label - number \"2\", Label - score \"0\"\n", s[1]);
	}
}

/// <summary>
/// Jobs whose rules are reached through the game scene in this process.
/// </summary>
[Collection("game")]
public class GameRuleTests
{
	readonly InProcessGame game;

	/// <summary>
	/// xUnit builds this class anew for each test, so each test starts at the ride menu of the
	/// shared scene.
	/// </summary>
	public GameRuleTests(InProcessGame game)
	{
		this.game = game;
		game.Menu();
	}

	[Fact]
	public void CheckpointsCountOnlyInOrder()
	{
		game.StartMission(0);
		ParkingArea parking = ParkingArea.instance;
		Transform first = parking.checkpoints[0], second = parking.checkpoints[1];
		// Checkpoints count only in list order, and parking opens once both are taken.
		Assert.False(parking.TryToCheckPoint(second));
		Assert.True(parking.TryToCheckPoint(first));
		Assert.False(parking.canPark);
		Assert.True(parking.TryToCheckPoint(second));
		Assert.True(parking.canPark);
		Assert.True(GameObject.FindGameObjectWithTag(TagManager.parkingArea) != null);
	}

	[Fact]
	public void ContinueSpendsTheModesProtectionsOrNoneInInvincibleMode()
	{
		game.gm.selectedMode = GameManager.GameModes.fun;
		game.StartMission(0);
		// Fun mode spends from its stored protections, leaving 14, and resumes at full speed on
		// the game panel.
		game.gm.ShowContinue(true);
		InProcessGame.Frames(0.1f);
		Assert.Equal(14, PlayerPrefs.GetInt("ProtectionFromModefun"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(game.gui.panelGame.activeSelf);
		Assert.False(game.gui.panelVideoAddProtection.activeSelf);

		game.gm.selectedMode = GameManager.GameModes.baby;
		PlaneControl plane = game.StartMission(0);
		// The continue switches the plane back on, and in baby mode the count stays at -1.
		plane.gameObject.SetActive(false);
		game.gm.ShowContinue(true);
		InProcessGame.Frames(0.1f);
		Assert.True(plane.gameObject.activeSelf);
		Assert.Equal(-1, game.gm.crashProtectionsFromMode);
	}

	[Fact]
	public void WithNoVideoClosingTheBuyContinueShowsTheContinuePanel()
	{
		game.StartMission(0);
		game.gm.ShowContinue(true);
		InProcessGame.Frames(0.1f);
		game.gui.VideoNotAvailable(true);
		InProcessGame.Press("Button - Close");
		// Two Close presses are needed to end on the continue panel with the buy panel gone.
		InProcessGame.Press("Button - Close");
		Assert.False(game.gui.panelBuyContinue.activeSelf);
		Assert.True(game.gui.panelContinue.activeSelf);
	}

	[Fact]
	public void LoaderLoadsItsLevelAfterTwoSecondsAndTheMenuModelSpinsWhileTimeIsStopped()
	{
		// Scenes 7 and 8 exist only for this test, and the fixture's DontDestroyOnLoad keeps Menu
		// Model through the loads.
		Host.RegisterScene(7, () => new GameObject("Loader").AddComponent<Loader>());
		Host.RegisterScene(8, () => new GameObject("Loaded"));
		Loader.levelToLoad = 8;
		Application.LoadLevel(7);
		InProcessGame.Frames(1.9f);
		Assert.Null(GameObject.Find("Loaded"));
		InProcessGame.Frames(0.2f);
		Assert.NotNull(GameObject.Find("Loaded"));
		Assert.Null(GameObject.Find("Loader"));

		Transform model = GameObject.Find("Menu Model").transform;
		Quaternion before = model.localRotation;
		// With time stopped the model still turns; 40 to 50 degrees in half a second means 80 to
		// 100 degrees a second.
		Time.timeScale = 0f;
		InProcessGame.Frames(0.5f);
		Time.timeScale = 1f;
		Assert.InRange(Quaternion.Angle(before, model.localRotation), 40f, 50f);
	}
}
