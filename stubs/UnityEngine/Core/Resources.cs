// Stands in for UnityEngine.Resources and ScriptableObject: data assets read from Resources/<path>.json, prefab tables, blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class ScriptableObject : Object { }

	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			// Resource paths take forward slashes only; on a device a backslash path finds nothing.
			if (path.Contains('\\')) return null;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Type t = systemTypeInstance;
			if (t == typeof(Object))
				t = EngineHost.prefabs.ContainsKey(path) ? typeof(GameObject) : EngineHost.GameType(name, typeof(ScriptableObject)) ?? typeof(GameObject);
			string key = path + "|" + t.FullName;
			if (cache.TryGetValue(key, out Object o)) return o;
			o = Make(path, name, t);
			if ((object)o != null) cache[key] = o;
			return o;
		}

		static Object Make(string path, string name, Type t)
		{
			if (t == typeof(GameObject) && EngineHost.prefabs.TryGetValue(path, out Func<GameObject> build))
			{
				EngineHost.assetDepth++;
				try { return build(); }
				finally { EngineHost.assetDepth--; }
			}
			if (typeof(ScriptableObject).IsAssignableFrom(t))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
				if (!File.Exists(file)) { Debug.LogError("Resources.Load: no asset at " + path); return null; }
				var so = (ScriptableObject)EngineHost.New(t);
				so.name = name;
				using (JsonDocument d = JsonDocument.Parse(File.ReadAllText(file))) Read(d.RootElement, t, so);
				EngineHost.Send(so, "OnEnable");
				return so;
			}
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				GameObject g = EngineHost.NewPlaceholder(name, null, true);
				return t == typeof(GameObject) ? g : g.GetComponent(t);
			}
			var a = (Object)EngineHost.New(EngineHost.Concrete(t));
			a.name = name;
			return a;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (string k in cache.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).Select(kv => kv.Key).ToList()) cache.Remove(k);
		}

		// The asset's public and [SerializeField] fields by name; arrays, lists, [Serializable] classes, enums as names or numbers.
		static object Read(JsonElement e, Type t, object into = null)
		{
			if (e.ValueKind == JsonValueKind.Null || typeof(Object).IsAssignableFrom(t) && into == null) return null;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0;
			if (t.IsPrimitive || t == typeof(decimal))
				return Convert.ChangeType(e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), CultureInfo.InvariantCulture) : e.GetDouble(), t, CultureInfo.InvariantCulture);
			if (t.IsArray)
			{
				var a = Array.CreateInstance(t.GetElementType(), e.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in e.EnumerateArray()) a.SetValue(Read(x, t.GetElementType()), i++);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in e.EnumerateArray()) l.Add(Read(x, t.GetGenericArguments()[0]));
				return l;
			}
			object o = into ?? EngineHost.New(t);
			foreach (var f in EngineHost.SerializedFields(t))
				if (e.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(o, Read(v, f.FieldType));
			return o;
		}
	}
}
