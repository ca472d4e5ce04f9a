using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	// From the main menu of a veteran profile to a boss race or a money race on the beach.
	static GamePlayer Race(bool boss, Action<DataController> profile = null) { return Play.Race(Play.Veteran(out _, profile), boss); }

	static int StepStory(GamePlayer p)
	{
		int n = 0;
		for (; p.Go("StoryPattern").activeSelf && n < 20; n++) p.Call("UIStoryContinueButtonWrapper.Click");
		return n;
	}

	// The player's driving: full throttle on a line between two lanes, passing their traffic close, moving to another such line when a car ahead comes onto it.
	static void Drive(GamePlayer p, int frames, Func<bool> until = null)
	{
		float line = 0f;
		p.Hold("W");
		for (int i = 0; i < frames && Time.timeScale > 0f && (until == null || !until()); i++)
		{
			Vector3 c = p.Find<RT_RaceController>().CarC.CarTF.position;
			if (i % 3 == 0)
			{
				var ahead = p.FindAll<Collider>().Where(k => k.gameObject.activeInHierarchy && (k.gameObject.tag == "TrafficTrigger" || k.gameObject.tag == "Opponent"))
					.Select(k => k.transform.position).Where(v => v.z - c.z > -6f && v.z - c.z < 40f).ToList();
				Func<float, bool> free = x => !ahead.Any(v => Math.Abs(v.x - x) < 1.8f);
				if (!free(line)) line = new[] { 0f, -3.7f, 3.7f }.Where(free).OrderBy(x => Math.Abs(x - c.x)).DefaultIfEmpty(line).First();
			}
			p.Release("A"); p.Release("D");
			if (c.x < line - 0.3f) p.Hold("D"); else if (c.x > line + 0.3f) p.Hold("A");
			p.Frames(1);
		}
		p.Release("A"); p.Release("D");
	}

	[Fact]
	public void GarageToRaceBuildsTheLocationAndRuns()
	{
		GamePlayer p = Race(true);
		Assert.Equal("beach", Application.loadedLevelName);
		RT_RaceController rc = p.Find<RT_RaceController>();
		Assert.Equal(RaceType.Boss, rc.Mode);
		StepStory(p);
		p.Hold("W");
		p.Frames(60);
		Assert.True(p.FindAll<Collider>().Count(k => k.gameObject.tag == "TrafficTrigger") >= 15);
		Assert.True(rc.CarC.GetZPos() > 40f);
		Assert.Contains(p.Texts(), t => t.Contains("Rank: Место: <b>1000</b>"));
	}

	[Fact]
	public void StoryDialogBeforeTheBossRaceStepsToItsEnd()
	{
		GamePlayer p = Race(true);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("StoryPattern/BackLine/Phrase: Братан, Лию похитили!", p.Texts());
		p.Call("UIStoryContinueButtonWrapper.Click");
		Assert.Contains("StoryPattern/BackLine/Phrase: Похитители ездят в Гонке Мира.", p.Texts());
		Assert.Equal(3, StepStory(p));
		Assert.False(p.Go("StoryPattern").activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void CrashOpensTheContinueWindowAndEndsTheRaceOnCancel()
	{
		GamePlayer p = Race(false, d => d.CurrentGold = 0.012f);
		float health = MiddleSceneData.BeforeRaceData.CarHealth;
		Play.DriveIntoCrash(p);
		Assert.Contains("RaceSceneBlock(Clone)/RaceUI/ContinueRaceWindowGO/CrashTitle: АВАРИЯ!", p.Texts());
		Assert.Contains("RaceSceneBlock(Clone)/RaceUI/ContinueRaceWindowGO/ContinueRaceWindowTimer: 9", p.Texts());
		p.Frames(31);
		Assert.Contains("RaceSceneBlock(Clone)/RaceUI/ContinueRaceWindowGO/ContinueRaceWindowTimer: 8", p.Texts());
		p.Call("RT_RaceUIController.CRW_ChoseAdVideoVariant");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(p.Go("RaceSceneBlock(Clone)/RaceUI/ContinueRaceWindowGO").activeSelf);

		Play.DriveIntoCrash(p);
		Assert.False(p.Go("RaceSceneBlock(Clone)/RaceUI/ContinueRaceWindowGO/Buttons/VideoAdButton").activeSelf);
		p.Call("RT_RaceUIController.CRW_ChoseGoldVariant");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.01f, MiddleSceneData.AfterRaceData.GoldCosts, 4);

		Play.DriveIntoCrash(p);
		p.Call("RT_RaceUIController.CRW_ChoseGoldVariant");
		Assert.True(p.Go("RaceSceneBlock(Clone)/RaceUI/IsntEnoughWindowTF").activeSelf);
		p.Call("RT_RaceUIController.IsntEnoughMoneyWindowHandler", "0");
		p.Frames(1);
		Assert.Contains(p.Texts(), t => t.Contains("Произошла ошибка! Попробуйте ещё раз."));
		Assert.True(p.Go("RaceSceneBlock(Clone)/RaceUI/ContinueRaceWindowGO").activeSelf);
		Assert.Equal(0f, Time.timeScale);

		p.Frames(300);
		Assert.True(p.Go("RaceSceneBlock(Clone)/RaceUI/FinalWindow").activeSelf);
		Assert.DoesNotContain(p.Texts(), t => t.Contains("ContinueRaceWindow"));
		Assert.True(p.Find<RT_RaceController>().Crashed);
		float reward = MiddleSceneData.AfterRaceData.GoldReward;
		p.Call("RT_RaceController.ExitToGarageHandler");
		p.Frames(4);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(0.002f + reward, (float)p.Find<DataController>().CurrentGold, 4);
		Assert.InRange(p.Find<CarDatabase>().BuyedCars[0].HealthState, health - 0.08f, health - 0.07f);
	}

	[Fact]
	public void PauseContinueRestartAndLeave()
	{
		GamePlayer p = Race(false);
		Assert.True(p.Go("StoryPattern").activeSelf);
		Assert.DoesNotContain(new[] { "Phone", "Real", "BackLine" }, n => p.Go("StoryPattern/" + n).activeSelf);
		p.Hold("W");
		p.Frames(30);
		p.Key("Escape");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(p.Go("RaceSceneBlock(Clone)/RaceUI/PauseMenu").activeSelf);
		float z = p.Find<RT_RaceController>().CarC.GetZPos();
		p.Frames(10);
		Assert.Equal(z, p.Find<RT_RaceController>().CarC.GetZPos());
		p.Key("Escape");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(p.Go("RaceSceneBlock(Clone)/RaceUI/PauseMenu").activeSelf);

		p.Call("RT_RaceController.PauseHandler");
		p.Call("RT_RaceController.RestartHandler");
		p.Frames(5);
		Assert.Equal("beach", Application.loadedLevelName);
		Assert.True(MiddleSceneData.BeforeRaceData.RaceIsReloaded);
		Assert.Equal(1, MiddleSceneData.BeforeRaceData.ReloadedCount);
		Assert.True(p.Find<RT_RaceController>().CarC.GetZPos() < z);

		p.Call("RT_RaceController.PauseHandler");
		p.Call("RT_RaceController.ExitToGarageHandler");
		p.Frames(4);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void NitroFillsOnOvertakesAndBoosts()
	{
		GamePlayer p = Race(true);
		StepStory(p);
		RT_RaceController rc = p.Find<RT_RaceController>();
		UnityEngine.UI.Image line = rc.RC.UIC.NitroFillLine;
		Drive(p, 3000, () => line.fillAmount > 0.2f);
		Assert.True(line.fillAmount >= 0.25f);
		float v = rc.CarC.GetCurrentSpeedKMHWithNitroBoost();
		p.Call("RT_RaceController.EnableNitroHandler");
		Drive(p, 10);
		Assert.True(rc.CarC.GetCurrentSpeedKMHWithNitroBoost() > v + 10f);
		Assert.True(line.fillAmount < 0.25f);
		Drive(p, 300, () => line.fillAmount <= 0f);
		Drive(p, 10);
		Assert.True(rc.CarC.GetCurrentSpeedKMHWithNitroBoost() <= rc.CarC.GetMaxSpeedKMH());
	}

	// Full throttle in the lane whose nearest car ahead is farthest off, changing only across lanes clear nearby; steering on the position 4 frames on.
	static void DriveLanes(GamePlayer p, int frames, Func<bool> until)
	{
		float line = RoadController.RoadLineXs[2], last = line;
		p.Hold("W");
		for (int i = 0; i < frames && Time.timeScale > 0f && !until(); i++)
		{
			Vector3 c = p.Find<RT_RaceController>().CarC.CarTF.position;
			var ahead = p.FindAll<Collider>().Where(k => k.gameObject.activeInHierarchy && (k.gameObject.tag == "TrafficTrigger" || k.gameObject.tag == "Opponent"))
				.Select(k => k.transform.position).Where(v => v.z - c.z > -8f).ToList();
			Func<float, float, float, float> gap = (a, b, d) => ahead.Where(v => v.x > Math.Min(a, b) - 2.6f && v.x < Math.Max(a, b) + 2.6f && v.z - c.z < d).Select(v => v.z - c.z).DefaultIfEmpty(160f).Min();
			line = RoadController.RoadLineXs.OrderByDescending(x => x == line ? gap(x, x, 160f) + 5f : gap(x, c.x, 25f) < 25f ? -99f : gap(x, x, 160f) - Math.Abs(x - c.x)).First();
			float px = c.x + (c.x - last) * 4f;
			last = c.x;
			p.Release("A"); p.Release("D");
			if (px < line - 0.3f) p.Hold("D"); else if (px > line + 0.3f) p.Hold("A");
			p.Frames(1);
		}
		p.Release("A"); p.Release("D");
	}

	[Fact]
	public void BossRaceRivalsOneAtATimeToTheBossThenPaidInTheGarage()
	{
		GamePlayer p = Race(true, d => { d.CurrentCar = d.BuyedCars[0].Name = "Ironclaw"; d.BuyedCars[0].UpgradesLevels = new[] { 9, 9, 9, 0, 0, 0 }; d.CurrentGold = 1f; d.CurrentMoney = 0f; });
		StepStory(p);
		int most = 0;
		var ranks = new System.Collections.Generic.HashSet<string>();
		Func<bool> until = () =>
		{
			most = Math.Max(most, p.FindAll<Collider>().Count(k => k.gameObject.tag == "Opponent"));
			ranks.Add(p.Go("RaceSceneBlock(Clone)/RaceUI/BossRaceInformationPanel/Rank").GetComponent<UnityEngine.UI.Text>().text);
			return p.Go("StoryPattern").activeSelf;
		};
		// Driven in lanes, a crash continued, until the race is won.
		void Win(Func<bool> won)
		{
			for (int i = 0; i < 4 && !won(); i++)
			{
				DriveLanes(p, 3000, won);
				if (p.Go("RaceSceneBlock(Clone)/RaceUI/ContinueRaceWindowGO").activeSelf)
					Play.ContinueAfterCrash(p);
			}
		}
		Win(until);
		Assert.Equal(1, most);
		Assert.Equal(Enumerable.Range(991, 10).Reverse().Select(n => "Место: <b>" + n + "</b>"), ranks);
		Assert.Contains(p.Log, l => l.StartsWith("IncreaseDensityDiffLevel 6 "));
		Assert.Contains("StoryPattern/BackLine/Phrase: Неплохо для начала!", p.Texts());
		Assert.Equal(2, StepStory(p));
		p.Frames(240);
		Assert.Contains("RaceSceneBlock(Clone)/RaceUI/FinalWindow/Objects/Result: ПОЗДРАВЛЯЕМ!", p.Texts());
		Assert.Contains("RaceSceneBlock(Clone)/RaceUI/FinalWindow/Objects/Advice: Твоя награда: 10 G и 1 500 ₽", p.Texts());
		Assert.True(p.Go("RaceSceneBlock(Clone)/RaceUI/FinalWindow/Objects/GarageButton").activeSelf);
		// The race restarted and the boss beaten again pays once.
		p.Call("RT_RaceController.RestartHandler");
		p.Frames(5);
		Win(() => p.Go("StoryPattern/BackLine").activeSelf || p.Go("RaceSceneBlock(Clone)/RaceUI/FinalWindow").activeSelf);
		if (p.Go("StoryPattern/BackLine").activeSelf) StepStory(p);
		p.Frames(240);
		Assert.Contains("RaceSceneBlock(Clone)/RaceUI/FinalWindow/Objects/Result: ПОЗДРАВЛЯЕМ!", p.Texts());
		p.Call("RT_RaceController.ExitToGarageHandler");
		p.Frames(4);
		DataController data = p.Find<DataController>();
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(990, (int)data.GlobalRacePosition);
		Assert.Equal(BalanceDB.GetBossBeatMoneyReward(1000), (float)data.CurrentMoney, 4);
		Assert.Equal(1f + BalanceDB.GetBossBeatGoldReward(), (float)data.CurrentGold, 4);
	}
}
