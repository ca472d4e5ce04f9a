// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat): obscured values kept plainly, obscured prefs in a file of their own, and a time-cheating detector whose online time is this machine's clock.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		int value;
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt { value = v }; }
		public static implicit operator int(ObscuredInt o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	public struct ObscuredFloat
	{
		float value;
		public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat { value = v }; }
		public static implicit operator float(ObscuredFloat o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	public static class ObscuredPrefs
	{
		static PrefsFile F { get { return PrefsFile.Get("obscuredprefs.json"); } }
		public static int GetInt(string key, int defaultValue) { return F.GetInt(key, defaultValue); }
		public static void SetInt(string key, int value) { F.SetInt(key, value); }
		public static string GetString(string key, string defaultValue) { return F.GetString(key, defaultValue); }
		public static void SetString(string key, string value) { F.SetString(key, value); }
	}
}

namespace CodeStage.AntiCheat.Detectors
{
	public class TimeCheatingDetector : MonoBehaviour
	{
		public void SetOnlyNTPRequestsMode() { }

		// Answers at once with the UTC clock as milliseconds since 1900-01-01, as an NTP server would; no network.
		public void GetOnlineTimeAsync(string server, Action<double> callback)
		{
			callback(Math.Floor((DateTime.UtcNow - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds));
		}
	}
}
