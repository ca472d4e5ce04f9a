// Stands in for the engine's Time, Application, Input and Debug: fixed-step clock, levels, keys held by the host, log to the host's sink.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return EngineHost.Step * timeScale; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - EngineHost.levelTime; } }
	}

	public static class Application
	{
		public static int loadedLevel { get { return EngineHost.level; } }
		public static string loadedLevelName { get { return EngineHost.SceneName(EngineHost.level); } }
		public static void LoadLevel(int index) { EngineHost.pendingLevel = index; }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		public static void Quit() { EngineHost.QuitRequested = true; Debug.Log("Application.Quit"); }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Russian; } }
		public static string persistentDataPath { get { return System.IO.Directory.CreateDirectory(EngineHost.SaveDir).FullName; } }
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return EngineHost.held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return EngineHost.down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return EngineHost.up.Contains(key); }
		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static Vector3 acceleration { get { return Vector3.zero; } }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.LogSink?.Invoke(message?.ToString() ?? "Null"); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
