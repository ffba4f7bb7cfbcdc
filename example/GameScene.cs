/*
 * Builds both scenes in code. Scene 0 holds only the splash. Scene 1 holds the game manager with
 * one child per mission, three plane prefabs, the camera, the singleton behaviours and the whole
 * menu tree. Build fills the static gm before it calls BuildInterface, which fills gui; method
 * groups such as gui.Retry bind to the gui instance when they are passed, so gui must be set
 * before any Button call. Every menu panel goes through Panel, which hides it, records it in
 * panels and returns its Content child. Small factories each attach one component and are chained
 * to make widgets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes, built in code as Unity would load them: scene 0 is the splash, scene 1 the game.
/// Which GUIController method each button calls is the scene's data, kept here.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Panels made by Panel, in creation order; Program.PrintScreen walks this list and prints the
	/// active ones. It is static, so it outlives a scene, and Build clears it first.
	/// </summary>
	public static readonly List<GameObject> panels = new List<GameObject>();
	/// <summary>
	/// Assigned in BuildInterface; the car button lambdas read it only when pressed.
	/// </summary>
	static GUIController gui;
	/// <summary>
	/// Assigned in Build before the levels and interface are made; BuildInterface reads gm.levels,
	/// and the car buttons write gm.selectedCar through it.
	/// </summary>
	static GameManager gm;

	/// <summary>
	/// Must run before any level is loaded, as Program.Main does before Application.LoadLevel(0).
	/// </summary>
	public static void RegisterScenes()
	{
		Host.RegisterScene(0, BuildSplash);
		Host.RegisterScene(1, Build);
	}

	static void BuildSplash()
	{
		// A null parent puts the splash at the scene root; its LoadingScreen gets the GUITexture
		// on the same object.
		var splash = Make("Splash", null, Vector3.zero);
		splash.AddComponent<LoadingScreen>().splash = splash.AddComponent<GUITexture>();
	}

	static void Build()
	{
		// Clearing first means a new build of scene 1 lists only its own panels, not those of an
		// earlier build.
		panels.Clear();
		var manager = Make("GameManager", null, Vector3.zero);
		gm = manager.AddComponent<GameManager>();
		manager.AddComponent<MaxRangeBlocker>().maxRange = 1000f;
		gm.musicSound = new AudioClip { name = "Music" };
		gm.winSound = new AudioClip { name = "Win" };
		gm.levelsContainer = Make("Levels", manager.transform, Vector3.zero).transform;
		// One target time per mission; Timer.score indexes this array by currentLevel to award
		// stars.
		gm.targetTimes = new float[gm.levels];
		// Level i is built under Levels and its returned target time is stored at the same index
		// i.
		for (int i = 0; i < gm.levels; i++)
		{
			gm.targetTimes[i] = BuildLevel(i, gm.levelsContainer);
		}

		// The start position only lasts until VehicleManager.StartGame calls ResetCameraPosition,
		// which puts the camera behind the plane.
		var camera = Make("Main Camera", null, new Vector3(0f, 60f, -20f)).AddComponent<CamSmoothFollow>();
		var vehicles = Make("VehicleManager", null, Vector3.zero).AddComponent<VehicleManager>();
		vehicles.vehicleType = VehicleManager.VehicleTypes.planes;
		vehicles.playerCamera = camera;
		// The index is the car number: car 0 tops out at throttle 30, car 1 at 36 and car 2 at 42.
		// StartGame instantiates vehicles[selectedCar], so the length must cover the three car
		// buttons.
		vehicles.vehicles = new[] { Plane(0, 30f), Plane(1, 36f), Plane(2, 42f) };
		Make("TouchSteering", null, Vector3.zero).AddComponent<TouchSteering>();
		Make("Parking", null, Vector3.zero).AddComponent<ParkingArea>();
		Make("Shop", null, Vector3.zero).AddComponent<ShopController>();
		Make("Ads", null, Vector3.zero).AddComponent<AdsManager>();
		Make("Menu Model", null, Vector3.zero).AddComponent<RotateBoatsMenu>();
		// Comes last because it reads gm.levels to make one button per mission.
		BuildInterface();
	}

	/// <summary>Odd missions end through a gate in the air, even ones by landing and stopping in the area.</summary>
	static float BuildLevel(int i, Transform container)
	{
		// Even indexes are gate missions; i = 0 is Level 01, so gates fall on odd mission numbers.
		bool gate = i % 2 == 0;
		// One more checkpoint every four missions: i = 0 to 3 give 2 checkpoints, i = 4 to 7 give
		// 3.
		int count = 2 + i / 4;
		float altitude = gate ? 60f : 30f;
		var level = Make("Level " + (i + 1).ToString("00"), container, Vector3.zero);
		var setup = level.AddComponent<PlaneLevelSetup>();
		setup.planeStarThrotle = 24f;
		// Fuel drops by 2 s per mission: Level 01 gets 60 and Level 06 (i = 5) gets 50.
		// VehicleManager copies it into the plane at round start.
		setup.fuelTime = 60f - i * 2f;
		setup.parkingAreaType = gate ? ParkingArea.ParkingAreaTypes.passThrough : ParkingArea.ParkingAreaTypes.collider;
		// VehicleManager.StartGame looks this child up by the exact name SpawnPoint.
		Make("SpawnPoint", level.transform, new Vector3(0f, altitude, 0f));
		var checkpoints = Make("Checkpoints", level.transform, Vector3.zero).transform;
		for (int c = 1; c <= count; c++)
		{
			// The first four missions keep their checkpoints on the centre line. Later ones
			// zigzag, with even c at x 40 and odd c at x -40, spaced 300 apart in z.
			float x = i < 4 ? 0f : (c % 2 == 0 ? 40f : -40f);
			var checkpoint = Box("Checkpoint " + c, checkpoints, new Vector3(x, altitude, 300f * c), new Vector3(60f, 60f, 10f), true);
			checkpoint.tag = TagManager.checkpoint;
			Make("Ring", checkpoint.transform, Vector3.zero);
		}
		// end is the z of the last checkpoint. Example i = 5: count is 3, end is 900 and there is
		// no gate. The landing box is centred at z 1250 and is 700 long, so it spans z 900 to
		// 1600, from the ground up to 30.
		float end = 300f * count;
		// A gate is an 80 by 80 trigger 300 past the last checkpoint, at flying height.
		var area = gate
			? Box("Parking Area", level.transform, new Vector3(0f, altitude, end + 300f), new Vector3(80f, 80f, 20f), true)
			: Box("Parking Area", level.transform, new Vector3(0f, 15f, end + 350f), new Vector3(200f, 30f, 700f), true);
		area.tag = TagManager.parkingArea;
		for (int car = 0; car < 3; car++)
		{
			Make("Ghost " + car, area.transform, Vector3.zero);
		}
		// A solid slab whose top is y 0, spanning x -2000 to 2000 and z -2000 to 4000.
		Box("Ground", level.transform, new Vector3(0f, -5f, 1000f), new Vector3(4000f, 10f, 6000f), false);
		// From Level 03 on, a solid pillar 100 high stands at x -150 on the obstacle layer.
		if (i >= 2)
		{
			Box("Obstacle", level.transform, new Vector3(-150f, 50f, 450f), new Vector3(40f, 100f, 40f), false).layer = TagManager.obstacleLayer;
		}
		// Allows 8 s per checkpoint, plus 10 s more for landing missions: i = 0 gives 20 + 16 =
		// 36, and i = 5 gives 30 + 24 = 54.
		return gate ? 20f + 8f * count : 30f + 8f * count;
	}

	/// <summary>
	/// Builds one plane prefab; car only sets its name, and maxThrotle sets its top throttle.
	/// </summary>
	static GameObject Plane(int car, float maxThrotle)
	{
		var go = Make("Plane " + car, null, Vector3.zero);
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>().size = new Vector3(8f, 2f, 8f);
		var plane = go.AddComponent<PlaneControl>();
		// The engine and crash sounds each get their own AudioSource on the same object.
		plane.engineSound = go.AddComponent<AudioSource>();
		plane.crashSound = go.AddComponent<AudioSource>();
		plane.maxThrotle = maxThrotle;
		// The propeller sits 4 ahead and the exhaust 4 behind, inside the 8-long collider.
		plane.propellers = new[] { Make("Propeller", go.transform, new Vector3(0f, 0f, 4f)).transform };
		plane.engineParticles = new[] { Make("Exhaust", go.transform, new Vector3(0f, 0f, -4f)).AddComponent<ParticleSystem>() };
		// The explosion and wreck are built as separate root objects and passed to
		// Host.MakePrefab; the plane keeps the results.
		var explosion = Make("Explosion", null, Vector3.zero);
		explosion.AddComponent<ParticleSystem>().duration = 1.5f;
		explosion.AddComponent<AudioSource>();
		plane.explosionPrefab = Host.MakePrefab(explosion);
		var wreck = Make("Wreck", null, Vector3.zero);
		wreck.AddComponent<Rigidbody>();
		wreck.AddComponent<BoxCollider>().size = new Vector3(6f, 1f, 6f);
		plane.destroyedPrefab = Host.MakePrefab(wreck);
		return Host.MakePrefab(go);
	}

	static void BuildInterface()
	{
		var root = Make("UI Root", null, Vector3.zero);
		gui = root.AddComponent<GUIController>();
		root.AddComponent<UIRoot>();
		gui.currentRewardType = GUIController.RewardType.PROTECTIONS;

		// Widgets go under the returned Content, while gui.panelChooseRide receives the panel
		// object itself through the out parameter.
		var ride = Panel(root, "Panel - Choose Ride", PanelAnimation.AnimationDirections.right, out gui.panelChooseRide);
		gui.carLock = new GameObject[3];
		for (int car = 0; car < 3; car++)
		{
			// A per-iteration copy: the lambda captures a variable, and capturing car would leave
			// every button seeing its final value 3.
			int i = car;
			var button = Button("Car " + i, ride, () =>
			{
				// A visible lock lies over the ride and catches the press: its video rewards car rewardValue.
				if (gui.carLock[i].activeSelf)
				{
					gui.rewardValue = i;
					gui.ShowVideoPanel(GUIController.RewardType.CAR1);
					return;
				}
				// An unlocked ride records the choice, which VehicleManager uses to index its
				// vehicles.
				gm.selectedCar = i;
				gui.EnterChooseMode();
			});
			// It is fine to assign this after the button exists, because the lambda reads
			// carLock[i] only when clicked.
			gui.carLock[i] = Sprite("Lock", button.transform);
		}
		Button("Button - Settings", ride, gui.EnterSettings);
		Button("Button - Shop", ride, gui.EnterShop);

		Panel(root, "Panel - Choose Mode", PanelAnimation.AnimationDirections.right, out gui.panelChooseMode);

		var levels = Panel(root, "Panel - Levels", PanelAnimation.AnimationDirections.left, out gui.panelLevels);
		// Grid is a plain container, so PrintElements prints each level button on its own line.
		gui.levelGrid = Make("Grid", levels, Vector3.zero).transform;
		for (int i = 1; i <= gm.levels; i++)
		{
			// Every level button calls the same SelectLevel; the buttons differ only by name, such
			// as Button - Level 07.
			var cell = Button("Button - Level " + i.ToString("00"), gui.levelGrid, gui.SelectLevel);
			Label("Label - number", cell.transform, i.ToString());
			var info = Make("Info", cell.transform, Vector3.zero).transform;
			Label("Label - score", info, "0");
			Sprite("Lock", info);
			var stars = Make("Stars", info, Vector3.zero).transform;
			for (int s = 1; s <= 3; s++)
			{
				// The stars start disabled, so they stay out of the printed screen until something
				// enables them.
				Sprite("Star " + s, stars).GetComponent<UISprite>().enabled = false;
			}
		}
		Button("Button - Back", levels, gui.BackFromLevels);

		var settings = Panel(root, "Panel - Settings", PanelAnimation.AnimationDirections.top, out gui.panelSettings);
		// The three steering modes form one group.
		var steering = new[] { SettingButton(settings, "Button - Wheel", SettingsButtons.SettingsButtonTypes.wheel), SettingButton(settings, "Button - Buttons", SettingsButtons.SettingsButtonTypes.buttons), SettingButton(settings, "Button - Tilt", SettingsButtons.SettingsButtonTypes.tilt) };
		foreach (SettingsButtons b in steering)
		{
			// Each steering button gets the check sprites of the other two; the wheel, for
			// example, gets those of buttons and tilt.
			b.twinButtonsSprites = Array.ConvertAll(Array.FindAll(steering, o => o != b), o => o.buttonSprite);
		}
		SettingButton(settings, "Button - Music", SettingsButtons.SettingsButtonTypes.music);
		SettingButton(settings, "Button - Effects", SettingsButtons.SettingsButtonTypes.sfx);
		// Handedness is a pair, so each side gets only the other side's check sprite.
		var right = SettingButton(settings, "Button - Right Handed", SettingsButtons.SettingsButtonTypes.rightHanded);
		var left = SettingButton(settings, "Button - Left Handed", SettingsButtons.SettingsButtonTypes.leftHanded);
		right.twinButtonsSprites = new[] { left.buttonSprite };
		left.twinButtonsSprites = new[] { right.buttonSprite };
		Button("Button - Sensitivity Up", settings, gui.SensitivityUp);
		Button("Button - Sensitivity Down", settings, gui.SensitivityDown);
		Button("Button - Back", settings, gui.LeaveSettings);

		var pause = Panel(root, "Panel - Pause", PanelAnimation.AnimationDirections.down, out gui.panelPause);
		Button("Button - Resume", pause, gui.Resume);
		Button("Button - Help", pause, gui.OpenHelp);
		Button("Button - Retry", pause, gui.Retry);
		Button("Button - Menu", pause, gui.LoadMainMenu);
		Button("Button - Shop", pause, gui.EnterShop);
		ShopButton(pause, "Button - 1 Remove Ads", PluginsConfiguration.ShopItems.removeAds);

		var summary = Panel(root, "Panel - Summary", PanelAnimation.AnimationDirections.top, out gui.panelSummary);
		// The summary labels start empty and are filled through gui.
		gui.summaryLevel = Label("Label - Mission", summary, "");
		gui.summaryScore = Label("Label - Score", summary, "");
		gui.summaryTime = Label("Label - Time", summary, "");
		gui.summaryBestTime = Label("Label - Best Time", summary, "");
		gui.summaryTargetTime = Label("Label - Target Time", summary, "");
		var summaryStars = Make("Stars", summary, Vector3.zero).transform;
		gui.summaryStars = new[] { Sprite("Star 1", summaryStars).GetComponent<UISprite>(), Sprite("Star 2", summaryStars).GetComponent<UISprite>(), Sprite("Star 3", summaryStars).GetComponent<UISprite>() };
		Button("Button - Next", summary, gui.NextLevel);
		Button("Button - Retry", summary, gui.Retry);
		Button("Button - Menu", summary, gui.LoadMainMenu);

		var failed = Panel(root, "Panel - Summary Failed", PanelAnimation.AnimationDirections.top, out gui.panelSummaryFailed);
		gui.summaryFailedLevel = Label("Label - Mission", failed, "");
		gui.summaryFailedBestTime = Label("Label - Best Time", failed, "");
		gui.summaryFailedTargetTime = Label("Label - Target Time", failed, "");
		Button("Button - Retry", failed, gui.Retry);
		Button("Button - Menu", failed, gui.LoadMainMenu);

		var game = Panel(root, "Panel - Game", PanelAnimation.AnimationDirections.top, out gui.panelGame);
		// The big level label sits one level deeper, under Banner.
		gui.bigLevel = Label("Label - Level", Make("Banner", game, Vector3.zero).transform, "");
		gui.smallLevel = Label("Label - Small Level", game, "");
		// Timer writes the mm:ss round time into this label.
		Label("Label - Time", game, "00:00").gameObject.AddComponent<Timer>();
		Button("Button - Pause", game, gui.Pause);
		// The turn buttons have no ButtonMessage, so a click calls nothing here. Their presses go
		// to TurnButtons, and the hold command keeps them pressed for a given time.
		Sprite("Button - Left", game).AddComponent<TurnButtons>().turnDirection = TurnButtons.TurnDirections.left;
		Sprite("Button - Right", game).AddComponent<TurnButtons>().turnDirection = TurnButtons.TurnDirections.right;
		gui.progressBar = Make("Progress Bar", game, Vector3.zero);
		gui.progressBarValue = Sprite("Fill", gui.progressBar.transform).GetComponent<UISprite>();
		gui.parkingSpeedLabel = Label("Label - Speed", gui.progressBar.transform, "");
		gui.parkingEngineWarning = Label("Label - Engine On", gui.progressBar.transform, "ENGINE ON");
		gui.parkingAcc = Label("Label - Accuracy", gui.progressBar.transform, "");

		var shop = Panel(root, "Panel - Shop", PanelAnimation.AnimationDirections.left, out gui.panelShop);
		ShopButton(shop, "Button - Invincible Mode", PluginsConfiguration.ShopItems.modeBaby);
		ShopButton(shop, "Button - Fun Mode", PluginsConfiguration.ShopItems.modeFun);
		ShopButton(shop, "Button - Kids Mode", PluginsConfiguration.ShopItems.modeKids);
		ShopButton(shop, "Button - All Modes", PluginsConfiguration.ShopItems.modeAll);
		ShopButton(shop, "Button - 1 Remove Ads", PluginsConfiguration.ShopItems.removeAds);
		ShopButton(shop, "Button - Unlock Levels", PluginsConfiguration.ShopItems.unlockLevel);
		ShopButton(shop, "Button - Unlock Cars", PluginsConfiguration.ShopItems.unlockCar);
		ShopButton(shop, "Button - Unlimited Protection", PluginsConfiguration.ShopItems.unlimitedProtection);
		Button("Button - Restore", shop, gui.RestorePruchases);
		Button("Button - Back", shop, gui.LeaveShop);

		// The label sits directly in that panel's Content, so its parent is where the Close button
		// goes.
		gui.levelsToUnlock = Label("Label - Level", Panel(root, "Panel - Unlock Level", PanelAnimation.AnimationDirections.top, out gui.panelUnlockLevel), "");
		Button("Button - Close", gui.levelsToUnlock.transform.parent, gui.CloseUnlockLevel);
		Button("Button - Close", Panel(root, "Panel - Ad Not Available", PanelAnimation.AnimationDirections.top, out gui.panelAdNotAvailable), gui.CloseVideoNotAvailable);
		Panel(root, "Panel - Continue", PanelAnimation.AnimationDirections.top, out gui.panelContinue);
		Button("Button - Close", Panel(root, "Panel - Buy Continue", PanelAnimation.AnimationDirections.top, out gui.panelBuyContinue), gui.CloseBuyProtections);
		gui.panelsHelp = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			var help = Panel(root, "Panel - Help " + (i + 1), PanelAnimation.AnimationDirections.right, out gui.panelsHelp[i]);
			// Page i shows the i-th of the three help texts.
			Label("Label - Help", help, new[] { "Fly through the checkpoints in order.", "Then fly through the gate, or land and stop in the area.", "Park before the fuel runs out." }[i]);
			Button("Button - Previous", help, gui.HelpPreviousPage);
			Button("Button - Next", help, gui.HelpNextPage);
			Button("Button - Close", help, gui.CloseHelp);
		}
		Button("Button - Close", Panel(root, "Panel - More Games", PanelAnimation.AnimationDirections.top, out gui.panelMoreGames), gui.CloseMoreGames);
		Panel(root, "Panel - First Steering", PanelAnimation.AnimationDirections.top, out gui.panelFirstSteering);
		Button("Button - Close", Panel(root, "Panel - Video Unlock Levels", PanelAnimation.AnimationDirections.top, out gui.panelVideoUnlockLevels), gui.CloseVideoPanels);
		Button("Button - Close", Panel(root, "Panel - Video Unlock Cars", PanelAnimation.AnimationDirections.top, out gui.panelVideoUnlockCars), gui.CloseVideoPanels);
		var protection = Panel(root, "Panel - Video Add Protection", PanelAnimation.AnimationDirections.top, out gui.panelVideoAddProtection);
		// Clock counts the protection offer down from its OnEnable.
		Label("Clock", protection, "").gameObject.AddComponent<Clock>();
		gui.protectionsFromGameModeLabel = Label("Label - Protections", protection, "");
		ShopButton(protection, "Button - Watch Video", PluginsConfiguration.ShopItems.protection);
		// Declining ends the round, as Clock also does when time runs out.
		Button("Button - No Thanks", protection, gui.GameOver);
		Panel(root, "Panel - Shop Paid", PanelAnimation.AnimationDirections.top, out gui.panelShopPaid);
		Panel(root, "Panel - Video Add Protection Paid", PanelAnimation.AnimationDirections.top, out gui.panelVideoAddProtectionPaid);
		gui.worldRanks = new UILabel[0];
	}

	/// <summary>
	/// Creates the panel hidden and registers it in panels. The Content child is looked up by that
	/// exact name in PrintScreen.
	/// </summary>
	static Transform Panel(GameObject root, string name, PanelAnimation.AnimationDirections direction, out GameObject panel)
	{
		panel = Make(name, root.transform, Vector3.zero);
		panel.AddComponent<PanelAnimation>().animationDirection = direction;
		panel.SetActive(false);
		panels.Add(panel);
		return Make("Content", panel.transform, Vector3.zero).transform;
	}

	/// <summary>
	/// The parent is set before localPosition, so the position is relative to the parent, or in
	/// world space when parent is null.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 position)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// Checkpoints, gates and parking areas pass true for triggers; ground and pillars are solid.
	/// </summary>
	static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger)
	{
		var go = Make(name, parent, position);
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	static GameObject Sprite(string name, Transform parent)
	{
		var go = Make(name, parent, Vector3.zero);
		go.AddComponent<UISprite>();
		return go;
	}

	static UILabel Label(string name, Transform parent, string text)
	{
		var label = Make(name, parent, Vector3.zero).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// A button is a sprite plus a ButtonMessage holding the action; Program.Press sends OnClick,
	/// which ButtonMessage forwards.
	/// </summary>
	static GameObject Button(string name, Transform parent, Action onClick)
	{
		var go = Sprite(name, parent);
		go.AddComponent<ButtonMessage>().onClick = onClick;
		return go;
	}

	/// <summary>
	/// Check is the sprite that twin buttons refer to. Twins start as an empty array, so buttons
	/// without partners never hold null.
	/// </summary>
	static SettingsButtons SettingButton(Transform parent, string name, SettingsButtons.SettingsButtonTypes type)
	{
		var go = Sprite(name, parent);
		var button = go.AddComponent<SettingsButtons>();
		button.button = type;
		button.buttonSprite = Sprite("Check", go.transform).GetComponent<UISprite>();
		button.twinButtonsSprites = new UISprite[0];
		return button;
	}

	/// <summary>
	/// Only the product tells the buttons apart.
	/// </summary>
	static void ShopButton(Transform parent, string name, PluginsConfiguration.ShopItems product)
	{
		Sprite(name, parent).AddComponent<ShopButtons>().product = product;
	}
}

/// <summary>
/// The scene's binding of a button to the method it calls when clicked.
/// </summary>
public class ButtonMessage : MonoBehaviour
{
	public Action onClick;

	/// <summary>
	/// Reached by SendMessage("OnClick"), which Program.Press sends on a tap.
	/// </summary>
	void OnClick()
	{
		onClick();
	}
}
