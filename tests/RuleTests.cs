/*
 * Rule tests on the shared in-process scene, reaching the timer, steering, vehicle manager and
 * continue clock through their fields and static instances. Each test sets the settings and input
 * it needs, since the fixture keeps them from earlier tests, and puts back what would change later
 * ones, such as tilt input and handedness.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the timer, steering, vehicle manager and clock, in the game scene as the example builds it.
/// </summary>
[Collection("game")]
public class RuleTests
{
	readonly InProcessGame game;

	public RuleTests(InProcessGame game)
	{
		this.game = game;
		game.Menu();
	}

	[Fact]
	public void TimerRestartsEachRoundAndGivesStarsAgainstTheTargetTime()
	{
		game.StartMission(0);
		Timer timer = game.gui.timer;
		timer.guiTime = 100f;
		game.StartMission(0);
		// Restarting resets the clock, so after StartMission's 0.1 seconds of frames it reads near
		// 0.1 rather than 100.
		Assert.InRange(timer.guiTime, 0.05f, 0.2f);
		float target = game.gm.targetTimes[0];
		timer.guiTime = target;
		// Against target T, a time up to T gives 3 stars, up to 2T gives 2, and beyond gives 1, so
		// T + 0.1 and 2T both give 2.
		Assert.Equal(3, timer.score);
		timer.guiTime = target + 0.1f;
		Assert.Equal(2, timer.score);
		timer.guiTime = target * 2f;
		Assert.Equal(2, timer.score);
		timer.guiTime = target * 2f + 0.1f;
		Assert.Equal(1, timer.score);
	}

	[Fact]
	public void SteeringFollowsTheModeChosenInTheSettings()
	{
		GameSettings settings = game.gm.settings;
		settings.rightHanded = true;
		settings.sensitivity = 4;
		settings.wheelSteering = true;
		settings.buttonSteering = settings.tiltSteering = false;
		game.StartMission(0);
		TouchSteering steering = TouchSteering.instance;
		Input.acceleration = new Vector3(-0.5f, 0.25f, 0f);
		Input.SetTouch(2, 1120f, 540f);
		InProcessGame.Frames(0.04f);
		Assert.Equal(new Vector3(2f, 2f, 0f), steering.headingPointOffset);
		Assert.True(steering.steering);

		settings.wheelSteering = false;
		settings.tiltSteering = true;
		InProcessGame.Frames(0.04f);
		// Tilt (-0.5, 0.25) times sensitivity 4 gives (-2, 1, 0).
		Assert.Equal(new Vector3(-2f, 1f, 0f), steering.headingPointOffset);

		settings.tiltSteering = false;
		settings.buttonSteering = true;
		GameObject.Find("Button - Left").SendMessage("OnPress", true);
		InProcessGame.Frames(0.04f);
		// The Left button gives -1 times sensitivity 4 on x.
		Assert.Equal(new Vector3(-4f, 0f, 0f), steering.headingPointOffset);
		GameObject.Find("Button - Left").SendMessage("OnPress", false);
		InProcessGame.Frames(0.04f);
		Assert.False(steering.steering);
		Input.acceleration = Vector3.zero;
	}

	[Fact]
	public void HandednessSwapsSteeringAndThrottleHalvesAndTheLeverStaysWhenLifted()
	{
		GameSettings settings = game.gm.settings;
		settings.wheelSteering = true;
		settings.buttonSteering = settings.tiltSteering = false;
		settings.sensitivity = 4;
		settings.rightHanded = false;
		game.StartMission(0);
		TouchSteering steering = TouchSteering.instance;
		// When left-handed, touch 1 at x 480 steers and leaves the gas at 0.
		Input.SetTouch(1, 480f, 540f);
		InProcessGame.Frames(0.04f);
		Assert.Equal(new Vector3(2f, 2f, 0f), steering.headingPointOffset);
		Assert.Equal(0f, steering.gasValue);

		// Once right-handed, the same touch drives the lever instead: no steering, with motor and
		// gas at half.
		steering.ChangeToRightHanded();
		InProcessGame.Frames(0.04f);
		Assert.Equal(Vector3.zero, steering.headingPointOffset);
		Assert.Equal(0.5f, steering.motorValue);
		Assert.Equal(0.5f, steering.gasValue);
		Input.LiftTouch(1);
		InProcessGame.Frames(0.04f);
		// Lifting the touch drops the gas to 0, while the lever keeps its 0.5.
		Assert.Equal(0.5f, steering.motorValue);
		Assert.Equal(0f, steering.gasValue);
		settings.rightHanded = true;
	}

	[Fact]
	public void LeverIsSetWhereThePlaneKeepsItsThrottle()
	{
		PlaneControl plane = game.StartMission(0);
		Assert.Equal(0.6f, TouchSteering.instance.motorValue, 3);
		plane.throtle = plane.maxThrotle;
		TouchSteering.instance.SetMotorPositionToPlane();
		// After a second the throttle is still at its maximum, so the lever now holds that
		// throttle.
		InProcessGame.Frames(1f);
		Assert.Equal(plane.maxThrotle, plane.throtle, 3);
	}

	[Fact]
	public void RoundPutsTheSelectedCarsPlaneAtTheSpawnPointWithTheLevelsSetup()
	{
		PlaneControl old = game.StartMission(0);
		game.gm.selectedCar = 1;
		game.gm.currentLevel = 1;
		game.gm.StartGame();
		GameObject level = game.gm.gameLevels[1];
		PlaneLevelSetup setup = level.GetComponent<PlaneLevelSetup>();
		var plane = (PlaneControl)VehicleManager.instance.currentVehicle;
		Assert.Equal("Plane 1", plane.name);
		// The new plane takes the level's spawn point, and its fuel time and start throttle come
		// from the level's PlaneLevelSetup.
		Assert.Equal(level.transform.Find("SpawnPoint").position, plane.transform.position);
		Assert.Equal(setup.fuelTime, plane.fuelTime);
		Assert.Equal(setup.planeStarThrotle, plane.startThrotle);
		Assert.Equal(ParkingArea.ParkingAreaTypes.collider, ParkingArea.instance.parkingAreaType);
		InProcessGame.Frames(0.04f);
		// The old plane is checked only after two frames, by which time it has been destroyed.
		Assert.True(old == null);
	}

	[Fact]
	public void ClockLapseLosesTheRound()
	{
		game.StartMission(0);
		game.gm.ShowContinue(true);
		InProcessGame.Frames(9f);
		Assert.True(game.gui.panelVideoAddProtection.activeSelf);
		// The clock counts down once a second: after nine seconds it reads 1, and 1.2 seconds more
		// lets it lapse into the failed summary.
		Assert.Equal("1", GameObject.Find("Clock").GetComponent<UILabel>().text);
		InProcessGame.Frames(1.2f);
		Assert.False(game.gui.panelVideoAddProtection.activeSelf);
		Assert.True(game.gui.panelSummaryFailed.activeSelf);
	}
}
