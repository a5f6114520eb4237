// Stand-in for the anti-cheat plug-in's ObscuredPrefs and ObscuredInt (no obfuscation): one value
// per key, with its type, kept in a file under Application.persistentDataPath that Save writes and
// the first use reads. A Set of any type replaces the key's value; a Get of another type than the
// one stored gives the default.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		const string FileName = "prefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				string path = Path.Combine(Application.persistentDataPath, FileName);
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] parts = line.Split('\t');
						values[Uri.UnescapeDataString(parts[0])] = Uri.UnescapeDataString(parts[1]);
					}
				return values;
			}
		}

		static string Get(string type, string key)
		{
			return Values.TryGetValue(key, out string v) && v.StartsWith(type + ":") ? v.Substring(type.Length + 1) : null;
		}
		static void Set(string type, string key, string value) { Values[key] = type + ":" + value; }

		public static int GetInt(string key) { string v = Get("int", key); return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetInt(string key, int value) { Set("int", key, value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key) { string v = Get("float", key); return v == null ? 0f : float.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Set("float", key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static bool GetBool(string key) { return Get("bool", key) == "1"; }
		public static void SetBool(string key, bool value) { Set("bool", key, value ? "1" : "0"); }
		public static string GetString(string key) { return Get("string", key) ?? string.Empty; }
		public static void SetString(string key, string value) { Set("string", key, value); }

		public static void Save()
		{
			var lines = new List<string>();
			foreach (KeyValuePair<string, string> p in Values)
				lines.Add(Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value));
			File.WriteAllLines(Path.Combine(Application.persistentDataPath, FileName), lines);
		}

		/// <summary>Forgets what is in memory; the next use reads the file again.</summary>
		internal static void Unload() { values = null; }
	}

	/// <summary>An int kept as it is.</summary>
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		readonly int value;
		ObscuredInt(int value) { this.value = value; }
		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.value; }
		public static ObscuredInt operator ++(ObscuredInt input) { return new ObscuredInt(input.value + 1); }
		public static ObscuredInt operator --(ObscuredInt input) { return new ObscuredInt(input.value - 1); }
		public bool Equals(ObscuredInt other) { return value == other.value; }
		public override bool Equals(object obj) { return obj is ObscuredInt o && Equals(o); }
		public override int GetHashCode() { return value; }
		public override string ToString() { return value.ToString(); }
	}
}
