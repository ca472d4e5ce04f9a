// Starts the game through the console player's own scene tables, each test in a save folder of its own.
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static string NewFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// A first start on an empty save folder.
	public static GamePlayer Fresh(out string folder)
	{
		folder = NewFolder();
		return Again(folder);
	}

	// The game started again on its save folder, as a new process.
	public static GamePlayer Again(string folder)
	{
		var p = new GamePlayer { Seed = 1 };
		p.Start(folder);
		return p;
	}

	// The profile saved, the game stopped and started again.
	public static GamePlayer Restart(GamePlayer p, string folder)
	{
		p.Find<DataController>().Save();
		p.Stop();
		return Again(folder);
	}

	// The text of the first active Text whose object path ends so, or null when none shows.
	public static string Shown(GamePlayer p, string pathEnd)
	{
		return p.Texts().Where(t => t.Split(": ")[0].EndsWith(pathEnd)).Select(t => t.Substring(t.IndexOf(": ") + 2)).FirstOrDefault();
	}

	// From the main menu to a boss race or a money race at a location, as the race buttons start them; returns once the player's car stands on the road.
	public static GamePlayer Race(GamePlayer p, bool boss, int location = 0)
	{
		p.Call("MainMenuScreen.OpenRaceChooseMenuHandler");
		if (boss)
		{
			p.Call("ChooseRaceTypeScreen.ChooseStoryRaceHandler");
			p.Call("StoryRaceScreen.StartStoryRaceHandler");
		}
		else
		{
			p.Call("ChooseRaceTypeScreen.ChooseMoneyRaceHandler");
			p.Call("MoneyRaceScreen.StartRaceHandler", location.ToString());
		}
		for (int i = 0; i < 10 && p.Find<RT_RaceController>()?.CarC == null; i++) p.Frames(1);
		return p;
	}

	// Holding W in one lane until the car runs into traffic.
	public static void DriveIntoCrash(GamePlayer p)
	{
		p.Hold("W");
		for (int i = 0; i < 3000 && UnityEngine.Time.timeScale > 0f; i++) p.Frames(1);
	}

	// The continue window after a crash answered by the ad where it is offered, else by gold.
	public static void ContinueAfterCrash(GamePlayer p)
	{
		p.Call(p.Go("RaceSceneBlock(Clone)/RaceUI/ContinueRaceWindowGO/Buttons/VideoAdButton").activeSelf ? "RT_RaceUIController.CRW_ChoseAdVideoVariant" : "RT_RaceUIController.CRW_ChoseGoldVariant");
	}

	public static void NoErrors(GamePlayer p) { Assert.DoesNotContain(p.Log, l => l.StartsWith("Exception")); }

	// A start with a saved profile whose tutorial is completed: the main menu opens. The first start goes on to the tutorial's race,
	// so its saved profile is marked through the tutorial in the file; the changes are made on the veteran's start and saved.
	public static GamePlayer Veteran(out string folder, Action<DataController> profile = null)
	{
		Fresh(out folder).Stop();
		string file = Path.Combine(folder, "profile.xml");
		var xs = new DataContractSerializer(typeof(DataController.Record));
		DataController.Record r;
		using (FileStream f = File.OpenRead(file)) r = (DataController.Record)xs.ReadObject(f);
		r.Tutorial.TutorialHasBeenCompleted = true;
		r.Tutorial.TutorialIsActive = false;
		using (FileStream f = File.Create(file)) xs.WriteObject(f, r);
		GamePlayer p = Again(folder);
		if (profile == null) return p;
		profile(p.Find<DataController>());
		return Restart(p, folder);
	}
}
