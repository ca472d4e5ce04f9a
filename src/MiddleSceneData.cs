/*
 * Static fields shared process-wide; until assigned they hold false, zero or null.
 */
using UnityEngine;

public static class MiddleSceneData
{
	public static bool X3BonusActive;
	public static int NextScene;
	public static Sprite LoadBackground;
	public static string Advice;
	public static BeforeRaceInfo BeforeRaceData;
	public static AfterRaceInfo AfterRaceData;
}
