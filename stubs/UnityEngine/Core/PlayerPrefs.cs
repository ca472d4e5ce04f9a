// Stands in for UnityEngine.PlayerPrefs: typed keys kept in a JSON file under Application.persistentDataPath (PrefsFile, shared with ObscuredPrefs).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static PrefsFile F { get { return PrefsFile.Get("playerprefs.json"); } }
		public static int GetInt(string key, int defaultValue = 0) { return F.GetInt(key, defaultValue); }
		public static void SetInt(string key, int value) { F.SetInt(key, value); }
		public static float GetFloat(string key, float defaultValue = 0f) { return F.GetFloat(key, defaultValue); }
		public static void SetFloat(string key, float value) { F.SetFloat(key, value); }
		public static void Save() { F.Save(); }
	}

	// One prefs file, read when first asked for and written by Save (and by EngineHost.Shutdown, as the engine does on quit).
	public sealed class PrefsFile
	{
		internal static Dictionary<string, PrefsFile> open = new Dictionary<string, PrefsFile>();
		string file;
		public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
		public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
		public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();

		public static PrefsFile Get(string fileName)
		{
			if (open.TryGetValue(fileName, out PrefsFile p)) return p;
			string file = Path.Combine(Application.persistentDataPath, fileName);
			p = File.Exists(file) ? JsonSerializer.Deserialize<PrefsFile>(File.ReadAllText(file)) : new PrefsFile();
			p.file = file;
			return open[fileName] = p;
		}

		public static void SaveAll() { foreach (PrefsFile p in open.Values) p.Save(); }

		public int GetInt(string key, int defaultValue = 0) { return Ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public float GetFloat(string key, float defaultValue = 0f) { return Floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public string GetString(string key, string defaultValue = "") { return Strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public void SetInt(string key, int value) { DeleteKey(key); Ints[key] = value; }
		public void SetFloat(string key, float value) { DeleteKey(key); Floats[key] = value; }
		public void SetString(string key, string value) { DeleteKey(key); Strings[key] = value; }
		public void DeleteKey(string key) { Ints.Remove(key); Floats.Remove(key); Strings.Remove(key); }

		public void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllText(file, JsonSerializer.Serialize(this));
		}
	}
}
