// Stand-in for the Unity engine's screen, immediate-mode GUI, gizmos, text assets and JsonUtility.
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static float dpi { get { return 96f; } }
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public class GUIStyle { }

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class TextAsset : Object { public string text = ""; }

	public static class JsonUtility
	{
		// Like the engine: the fields it serializes.
		public static string ToJson(object obj)
		{
			List<string> parts = new List<string>();
			foreach (FieldInfo f in EngineHost.SerializedFields(obj.GetType()))
				parts.Add("\"" + f.Name + "\":" + JsonSerializer.Serialize(f.GetValue(obj)));
			return "{" + string.Join(",", parts) + "}";
		}
	}
}
