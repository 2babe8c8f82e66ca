// Stand-in for the anti-cheat package (CodeStage.AntiCheat.ObscuredTypes): plain values with the package's conversions, and ObscuredPrefs through PlayerPrefs under the same keys (no encryption).
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt
	{
		readonly int value;

		ObscuredInt(int value) { this.value = value; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.value; }
		public static ObscuredInt operator ++(ObscuredInt i) { return new ObscuredInt(i.value + 1); }

		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredFloat
	{
		readonly float value;

		ObscuredFloat(float value) { this.value = value; }

		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat value) { return value.value; }

		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredBool
	{
		readonly bool value;

		ObscuredBool(bool value) { this.value = value; }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.value; }
	}

	/// <summary>
	/// This stub's ObscuredString is empty and has no conversions to or from string, unlike the
	/// package's ObscuredString, which converts implicitly both ways.
	/// </summary>
	[Serializable]
	public sealed class ObscuredString
	{
	}

	public static class ObscuredPrefs
	{
		public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
		public static float GetFloat(string key) { return PlayerPrefs.GetFloat(key); }
		public static string GetString(string key) { return PlayerPrefs.GetString(key); }
		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
		public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
	}
}
