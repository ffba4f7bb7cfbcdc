// Stand-in for Unity's PlayerPrefs: kept in a file whose path the host sets, written at every Set;
// in memory while no path is set.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		public static string path
		{
			get { return file; }
			set
			{
				file = value;
				values.Clear();
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						int tab = line.IndexOf('\t');
						values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
			}
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		/// <summary>
		/// Text that is not an integer makes this throw, whereas Unity keeps each type apart and
		/// returns the default for a key not stored as an int.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0)
		{
			return HasKey(key) ? int.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return HasKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return HasKey(key) ? values[key] : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}

		static void Save()
		{
			if (file != null)
			{
				File.WriteAllLines(file, values.Select(v => v.Key + "\t" + v.Value));
			}
		}
	}
}
