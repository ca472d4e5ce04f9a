using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GrindRaceTests
{
	// One frame of driving, a crash continued: to the given line, else into the next task's trigger, else along a line between two lanes that is clear.
	static float Drive(GamePlayer p, RT_RaceController rc, float line, float? to = null)
	{
		if (Time.timeScale == 0f)
			Play.ContinueAfterCrash(p);
		Vector3 c = rc.CarC.CarTF.position;
		Collider task = p.FindAll<Collider>().FirstOrDefault(k => k.gameObject.activeInHierarchy && k.gameObject.tag == "TaskTrigger" && k.transform.position.z - c.z < 60f);
		var near = p.FindAll<Collider>().Where(k => k.gameObject.activeInHierarchy && k.gameObject.tag == "TrafficTrigger")
			.Select(k => k.transform.position).Where(v => v.z - c.z > -6f && v.z - c.z < 40f).ToList();
		Func<float, bool> free = x => !near.Any(v => Math.Abs(v.x - x) < 1.85f), path = x => !near.Any(v => v.z - c.z < 12f && v.x > Math.Min(x, c.x) - 1.85f && v.x < Math.Max(x, c.x) + 1.85f);
		if (to.HasValue) line = to.Value;
		else if (task != null) line = task.transform.position.x;
		else if (!free(line)) line = new[] { 0f, -3.7f, 3.7f }.Where(x => free(x) && path(x)).OrderBy(x => Math.Abs(x - c.x)).DefaultIfEmpty(line).First();
		p.Release("A"); p.Release("D");
		if (c.x < line - 0.08f) p.Hold("D"); else if (c.x > line + 0.08f) p.Hold("A");
		p.Frames(1);
		return line;
	}

	[Fact]
	public void MoneyRaceTasksScoreAndPay()
	{
		GamePlayer p = Play.Veteran(out string folder, d => { d.ForcedOpenedLocations[2] = 1; d.CurrentGold = 1f; });
		float money = p.Find<DataController>().CurrentMoney;
		Play.Race(p, false, 2);
		Assert.Equal("suburb", Application.loadedLevelName);
		RT_RaceController rc = p.Find<RT_RaceController>();
		bool x3 = MiddleSceneData.BeforeRaceData.X3BonusActive;
		string ui = "RaceSceneBlock(Clone)/RaceUI/", done = ui + "EnterExitTaskWindow/Description: ЗАДАНИЕ ВЫПОЛНЕНО!";
		bool failed = false;
		float line = 0f;
		p.Hold("W");
		for (int i = 0; i < 4000 && !p.Texts().Contains(done); i++)
		{
			line = Drive(p, rc, line);
			failed |= p.Texts().Contains(ui + "EnterExitTaskWindow/Description: ЗАДАНИЕ ПРОВАЛЕНО!");
		}
		Assert.True(failed);
		Assert.Contains(p.Log, l => l.StartsWith("!!! AcceptTask TaskOnTheRoad:"));
		Assert.Contains(p.Texts(), t => t.EndsWith("MultiplierCalculation: (x1.19 + <color=#00ffc0>0.25</color>)"));
		p.Release("A"); p.Release("D");
		Play.DriveIntoCrash(p);
		if (p.Go(ui + "ContinueRaceWindowGO").activeSelf) p.Call("RT_RaceUIController.CRW_CancelOffer");
		p.Frames(200);
		AfterRaceInfo ard = MiddleSceneData.AfterRaceData;
		Assert.True(ard.ScoreCount > rc.CarC.GetZPos());
		float reward = BalanceDB.ConvertScoreToMoney(ard.ScoreCount) * BalanceDB.GetLocationMultiplier(ELocation.Suburb) * (x3 ? 3f : 1f);
		Assert.Equal(reward, ard.MoneyReward, 4);
		Assert.Contains(p.Texts(), t => t.Contains("Твоя награда:") && t.EndsWith("= " + Localiz.Money(reward, false)));
		p.Call("RT_RaceController.ExitToGarageHandler");
		p.Frames(4);
		Assert.Equal(0, Application.loadedLevel);
		DataController data = p.Find<DataController>();
		Assert.Equal(money + reward, (float)data.CurrentMoney, 4);
		Assert.Equal(ard.ScoreCount, (float)data.GrindRaceRecord);
	}

	[Fact]
	public void KeepingToTheCentralLanesHoldsUntilTheCarLeavesThem()
	{
		GamePlayer p = Play.Race(Play.Veteran(out _, d => d.CurrentGold = 5f), false);
		RT_RaceController rc = p.Find<RT_RaceController>();
		string ui = "RaceSceneBlock(Clone)/RaceUI/", failed = ui + "EnterExitTaskWindow/Description: ЗАДАНИЕ ПРОВАЛЕНО!";
		int accepted = -1, i = 0;
		float line = 0f;
		bool timed = false;
		p.Hold("W");
		// A timed task is braked through until it runs out; once the central lanes are the task: in lane 1 for five seconds, then out to lane 3.
		for (; i < 4000 && !(accepted >= 0 && p.Texts().Contains(failed)); i++)
		{
			if (!timed && p.Texts().Contains(ui + "EnterExitTaskWindow/Title: на время")) { timed = true; p.Release("W"); p.Hold("S"); }
			if (timed && p.Texts().Contains(failed)) { p.Release("S"); p.Hold("W"); }
			if (accepted < 0 && p.Texts().Contains(ui + "EnterExitTaskWindow/Title: по центру")) accepted = i;
			line = Drive(p, rc, line, accepted < 0 ? (float?)null : RoadController.RoadLineXs[i < accepted + 150 ? 1 : 3]);
			Assert.False(accepted >= 0 && i < accepted + 150 && p.Texts().Contains(failed));
		}
		Assert.True(timed);
		Assert.InRange(i - accepted, 150, 300);
		Play.NoErrors(p);
		Assert.InRange(rc.CarC.CarTF.position.x, 2.7f, 6f);
	}
}
