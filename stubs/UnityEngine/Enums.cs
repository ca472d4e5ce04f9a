// Stand-in for the Unity engine's enums (keys, platforms, languages, physics, audio and text settings).
using System;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Escape, Space, Return, Backspace, Tab, LeftShift, RightShift, LeftControl, RightControl,
		UpArrow, DownArrow, LeftArrow, RightArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

	public enum SystemLanguage { English, Russian, Unknown }

	[Flags] public enum HideFlags { None = 0, DontSave = 52, HideAndDontSave = 61 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum TextAlignment { Left, Center, Right }
}

namespace UnityEngine.Rendering
{
	public enum LightProbeUsage { Off, BlendProbes }
}
