// The scene and prefab tables: per scene index its named objects and scripts, per Resources path a prefab; only inspector values the code reads and never sets.
using System;
using System.Collections.Generic;
using System.Linq;

public static class SceneTables
{
	public static readonly string[] Names = new[] { "garage", "loading" }.Concat(Enum.GetNames(typeof(ELocation)).Select(n => n.ToLower())).ToArray();

	public static Obj[] Scene(int index)
	{
		switch (index)
		{
			case 0: return new[] { new Obj("GameController").With<GameController>() };
			case 1: return new Obj[0];
			default: return new[] { new Obj("RaceLoader").With<RT_LoadingRaceController>() };
		}
	}

	public static readonly Dictionary<string, Func<Obj>> Prefabs = new Dictionary<string, Func<Obj>>();
}
