// Stand-in for Unity's Input: axes, keys, touches and acceleration are values that the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly List<Touch> touches = new List<Touch>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 acceleration;

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		/// <summary>The host presses a key for the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
		}

		public static int touchCount
		{
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		/// <summary>The host puts a finger down, or moves it.</summary>
		public static void SetTouch(int fingerId, float x, float y)
		{
			LiftTouch(fingerId);
			touches.Add(new Touch { fingerId = fingerId, position = new Vector2(x, y) });
		}

		public static void LiftTouch(int fingerId)
		{
			touches.RemoveAll(t => t.fingerId == fingerId);
		}
	}
}
