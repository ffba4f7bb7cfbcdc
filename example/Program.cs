/*
 * Drives the game from standard input. Each line is split into words and turned into input or a
 * press on a named object. Whole 0.02 s frames then run so the scene reacts before the screen is
 * printed. Command returns whether anything ran, and only then is the screen printed. PrintScreen
 * walks GameScene.panels and, during a round, adds a status line for the plane.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: registers the scenes, loads scene 0 and runs frames of 0.02 s while it reads commands
/// from standard input, printing the screen after each.
/// </summary>
public static class Program
{
	const float frame = 0.02f;

	public static void Main(string[] args)
	{
		PlayerPrefs.path = args.Length > 0 ? args[0] : "playerprefs.txt";
		GameScene.RegisterScenes();
		Application.LoadLevel(0);
		// 0.1 s is five frames, so the splash runs before the first print.
		Run(0.1f);
		PrintScreen();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (Command(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)))
			{
				PrintScreen();
			}
		}
	}

	static bool Command(string[] words)
	{
		if (words.Length == 0)
		{
			return false;
		}
		// The words are rejoined with single spaces because object names such as Button - Retry
		// contain spaces.
		string arguments = string.Join(" ", words.Skip(1));
		switch (words[0])
		{
		case "tap":
			return Press(arguments, 0f, true);
		case "hold":
			// The last word is the duration and everything before it is the name: "hold Button -
			// Left 2" presses Button - Left for 2 s.
			int cut = arguments.LastIndexOf(' ');
			return Press(arguments.Substring(0, Math.Max(cut, 0)), Number(arguments.Substring(cut + 1)), false);
		case "touch":
			Input.SetTouch(int.Parse(words[1]), Number(words[2]), Number(words[3]));
			break;
		case "lift":
			Input.LiftTouch(int.Parse(words[1]));
			break;
		case "tilt":
			Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), 0f);
			break;
		case "back":
			Input.PressKey(KeyCode.Escape);
			break;
		case "wait":
			Run(Number(words[1]));
			return true;
		case "quit":
			Host.quit = true;
			return false;
		default:
			Console.WriteLine("Commands: tap NAME, hold NAME SECONDS, touch FINGER X Y, lift FINGER, tilt X Y, back, wait SECONDS, quit");
			return false;
		}
		// Input commands get one frame so the scene sees them; wait and the presses run their own
		// frames.
		Run(frame);
		return true;
	}

	/// <summary>Presses and releases the active object of that name, then calls what it is bound to.</summary>
	static bool Press(string name, float seconds, bool click)
	{
		GameObject target = GameObject.Find(name);
		if (target == null)
		{
			Console.WriteLine("Nothing named " + name + " is on the screen.");
			return false;
		}
		UICamera.selectedObject = target;
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		// At least one frame passes between press and release, so a tap holds for 0.02 s.
		Run(Math.Max(seconds, frame));
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (click)
		{
			target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
		Run(frame);
		return true;
	}

	static void Run(float seconds)
	{
		// Half a frame of tolerance absorbs float rounding in the sum. Run(0.1) steps through t =
		// 0, 0.02, … 0.08, which is five frames, and Run(0.03) runs just one.
		for (float t = 0f; t < seconds - frame / 2f && !Host.quit; t += frame)
		{
			Host.Frame(frame);
		}
	}

	static float Number(string text)
	{
		// The invariant culture makes a decimal point parse the same on any locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>One line for each element with its visible widgets; a plain container lists its children.</summary>
	static void PrintElements(Transform container)
	{
		foreach (Transform element in container)
		{
			// A child with no Behaviour but with children counts as a plain container and is
			// opened, one line per child.
			if (element.GetComponent<Behaviour>() == null && element.childCount > 0)
			{
				PrintElements(element);
				continue;
			}
			// Only enabled labels and sprites in active objects count; labels show their text in
			// quotes.
			var shown = element.GetComponentsInChildren<Behaviour>()
				.Where(b => b.enabled && b.gameObject.activeInHierarchy && (b is UILabel || b is UISprite))
				.Select(b => b is UILabel ? b.name + " \"" + ((UILabel)b).text + "\"" : b.name)
				.ToArray();
			if (shown.Length > 0)
			{
				Console.WriteLine("  " + string.Join(", ", shown));
			}
		}
	}

	/// <summary>Each active panel with its visible labels and sprites, and the plane during a round.</summary>
	public static void PrintScreen()
	{
		foreach (GameObject panel in GameScene.panels)
		{
			// The first test also skips panels whose objects have been destroyed.
			if (!panel || !panel.activeInHierarchy)
			{
				continue;
			}
			Console.WriteLine("[" + panel.name + "]");
			PrintElements(panel.transform.Find("Content"));
		}
		// The result stays null when there is no VehicleManager, or when its vehicle is not a
		// plane.
		var plane = SingletonBehaviour<VehicleManager>.instance == null ? null : SingletonBehaviour<VehicleManager>.instance.currentVehicle as PlaneControl;
		if (plane != null && SingletonBehaviour<GameManager>.instance.inGame)
		{
			ParkingArea parking = SingletonBehaviour<ParkingArea>.instance;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Plane {0}: position {1} speed {2:0.0} throttle {3:0.0} fuel {4:0.00} next {5}",
				plane.gameObject.activeSelf ? "flying" : "down", plane.transform.position, plane.speed, plane.throtle, plane.fuel,
				parking.canPark ? "Parking Area" : parking.checkpoints[parking.checkpointIdx].name));
		}
	}
}
