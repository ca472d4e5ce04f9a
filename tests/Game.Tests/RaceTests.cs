using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class RaceTests
{
	readonly ITestOutputHelper o;
	public RaceTests(ITestOutputHelper o) { this.o = o; }

	// From the main menu of a veteran profile to a boss race or a money race at a location, as the race buttons start them.
	static GamePlayer Race(bool boss, Action<DataController> profile = null, int location = 0)
	{
		GamePlayer p = Play.Veteran(out string folder, profile);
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
		p.Frames(3);
		return p;
	}

	static int StepStory(GamePlayer p)
	{
		int n = 0;
		for (; p.Go("StoryPattern").activeSelf && n < 20; n++) p.Call("UIStoryContinueButtonWrapper.Click");
		return n;
	}

	// The player's driving: full throttle, steering into a lane free of traffic and rivals ahead.
	static int lane = 2;
	static void Drive(GamePlayer p, int frames, Func<bool> until = null)
	{
		p.Hold("W");
		for (int i = 0; i < frames && (until == null || !until()); i++)
		{
			CarController car = p.Find<RT_RaceController>().CarC;
			Vector3 c = car.CarTF.position;
			var obstacles = p.FindAll<Collider>().Where(k => k.gameObject.activeInHierarchy && (k.gameObject.tag == "TrafficTrigger" || k.gameObject.tag == "Opponent"))
				.Select(k => k.transform.position).Where(v => v.z - c.z > -7f && v.z - c.z < 35f).ToList();
			Func<int, bool> free = l => !obstacles.Any(v => Math.Abs(v.x - RoadController.RoadLineXs[l]) < 1.5f);
			if (!free(lane)) lane = Enumerable.Range(0, 4).Where(free).OrderBy(l => Math.Abs(l - lane)).DefaultIfEmpty(lane).First();
			float d = RoadController.RoadLineXs[lane] - c.x;
			if (d > 0.3f) { p.Release("A"); p.Hold("D"); } else if (d < -0.3f) { p.Release("D"); p.Hold("A"); } else { p.Release("A"); p.Release("D"); }
			p.Frames(1);
		}
		p.Release("A"); p.Release("D");
	}

	[Fact]
	public void Scratch()
	{
		GamePlayer p = Race(true);
		o.WriteLine("story " + StepStory(p));
		for (int i = 0; i < 10; i++) { Drive(p, 500, () => Time.timeScale == 0f); var rc = p.Find<RT_RaceController>(); o.WriteLine(i + " z=" + rc.CarC.GetZPos() + " v=" + rc.CarC.GetCurrentSpeedKMH() + " ts=" + Time.timeScale + " " + string.Join(" | ", p.Texts().Where(t => t.Contains("Rank") || t.Contains("CRW") || t.Contains("Continue")))); if (Time.timeScale == 0f) break; }
		File.WriteAllText("/tmp/scratch/log.txt", p.TakeLog() + "\n----\n" + string.Join("\n", p.Texts()) + "\n" + UnityEngine.Application.loadedLevelName);
	}
}
