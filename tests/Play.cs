using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example as a user would, commands in and screen out; screens[0] is the launch screen,
/// screens[i] the one printed after command i.
/// </summary>
static class Play
{
	public static string NewPrefs()
	{
		return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	}

	public static string[] Run(string prefs, params string[] commands)
	{
		var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		start.ArgumentList.Add("exec");
		start.ArgumentList.Add(typeof(Program).Assembly.Location);
		start.ArgumentList.Add(prefs);
		using (Process process = Process.Start(start))
		{
			process.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return Regex.Split(output, "^> .*\n", RegexOptions.Multiline);
		}
	}

	/// <summary>x, y, z, speed, throttle and fuel from the plane's line.</summary>
	public static float[] Plane(string screen)
	{
		Match m = Regex.Match(screen, @"position \((\S+), (\S+), (\S+)\) speed (\S+) throttle (\S+) fuel (\S+)");
		Assert.True(m.Success, screen);
		return Enumerable.Range(1, 6).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
	}

	public static string Pref(string prefs, string key)
	{
		string line = File.ReadAllLines(prefs).FirstOrDefault(l => l.StartsWith(key + "\t"));
		return line == null ? null : line.Substring(key.Length + 1);
	}

	public static readonly string[] winMission1 = { "tap Car 0", "tap Button - Level 01", "wait 30" };
	public static readonly string[] landMission2 = { "wait 16", "touch 1 300 0", "wait 14", "lift 1" };
}

/// <summary>
/// One game scene in this process, loaded through the splash as the example does; its objects are
/// kept across loads so that a test scene may be loaded beside it.
/// </summary>
public class InProcessGame
{
	public GameManager gm;
	public GUIController gui;

	public InProcessGame()
	{
		GameScene.RegisterScenes();
		Application.LoadLevel(0);
		Frames(0.1f);
		foreach (string root in new[] { "Main Camera", "VehicleManager", "TouchSteering", "Parking", "Shop", "Ads", "Menu Model" })
		{
			UnityEngine.Object.DontDestroyOnLoad(GameObject.Find(root));
		}
		gm = GameManager.instance;
		gui = GUIController.instance;
	}

	public static void Frames(float seconds)
	{
		for (float t = 0f; t < seconds; t += 0.02f)
		{
			Host.Frame(0.02f);
		}
	}

	/// <summary>Back in the ride menu with normal mode, car 0 and nothing pressed.</summary>
	public void Menu()
	{
		gui.LoadMainMenu();
		gm.selectedMode = GameManager.GameModes.normal;
		gm.selectedCar = 0;
		Input.LiftTouch(1);
		Input.LiftTouch(2);
		Frames(0.1f);
	}

	public PlaneControl StartMission(int level)
	{
		gm.currentLevel = level;
		gm.StartGame();
		Frames(0.1f);
		return (PlaneControl)VehicleManager.instance.currentVehicle;
	}

	public static void Press(string name)
	{
		GameObject button = GameObject.Find(name);
		button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Frames(0.04f);
	}
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<InProcessGame>
{
}
