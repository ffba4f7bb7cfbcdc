// Replacement for PlayerPrefsX: booleans and arrays kept through PlayerPrefs, an array as one
// comma-separated string.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool GetBool(string key, bool defaultValue = false)
	{
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) == 1 : defaultValue;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static bool[] GetBoolArray(string key, bool defaultValue, int size)
	{
		return GetArray(key, defaultValue, size, s => s == "1");
	}

	public static int[] GetIntArray(string key, int defaultValue, int size)
	{
		return GetArray(key, defaultValue, size, s => int.Parse(s, CultureInfo.InvariantCulture));
	}

	public static float[] GetFloatArray(string key, float defaultValue, int size)
	{
		return GetArray(key, defaultValue, size, s => float.Parse(s, CultureInfo.InvariantCulture));
	}

	public static void SetBoolArray(string key, bool[] values)
	{
		PlayerPrefs.SetString(key, string.Join(",", values.Select(v => v ? "1" : "0")));
	}

	public static void SetIntArray(string key, int[] values)
	{
		PlayerPrefs.SetString(key, string.Join(",", values.Select(v => v.ToString(CultureInfo.InvariantCulture))));
	}

	public static void SetFloatArray(string key, float[] values)
	{
		PlayerPrefs.SetString(key, string.Join(",", values.Select(v => v.ToString("R", CultureInfo.InvariantCulture))));
	}

	/// <summary>The stored array, or size copies of defaultValue when none is stored.</summary>
	static T[] GetArray<T>(string key, T defaultValue, int size, Func<string, T> parse)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return Enumerable.Repeat(defaultValue, size).ToArray();
		}
		string stored = PlayerPrefs.GetString(key);
		return stored.Length == 0 ? new T[0] : stored.Split(',').Select(parse).ToArray();
	}
}
