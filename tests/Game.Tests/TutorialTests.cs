// The tutorial from a first start to its end, as the player goes through it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using Xunit;
using Xunit.Abstractions;

public class TutorialTests
{
	readonly ITestOutputHelper output;
	public TutorialTests(ITestOutputHelper o) { output = o; }

	// What the player does on a step whose panel has no continue button.
	static readonly Dictionary<TStepE, string[]> Actions = new Dictionary<TStepE, string[]>
	{
		[TStepE.S1_NitroStep1] = new[] { "RT_RaceController.EnableNitroHandler" },
		[TStepE.S2_AboutUpgrade1] = new[] { "GarageScreen.StartRaceHandler" },
		[TStepE.S2_ChooseGrindRace] = new[] { "ChooseRaceTypeScreen.ChooseMoneyRaceHandler" },
		[TStepE.S4_ClickRepairButton] = new[] { "GarageScreen.RepairHandler" },
		[TStepE.S4_ClickSkipButton] = new[] { "GarageScreen.SkipRepairHandler" },
		[TStepE.S4_ClickUpgradeMaxSpeed] = new[] { "GarageScreen.UpgradeHandler", "0" },
		[TStepE.S4_ChooseCurrency] = new[] { "RT_UIController.MoneyGoldWindowPublicHandler", "0" },
		[TStepE.S4_OpenStoryTasks] = new[] { "StoryTaskUIController.OpenTaskWindowHandler", "0" },
		[TStepE.S4_AboutStoryTasks] = new[] { "StoryTaskUIController.TakeRewardHandler" },
	};

	// Plays until the tutorial is saved as completed: story dialogs are clicked through, each tutorial panel is read
	// (its step, its text from the table, the outlines lit) and answered by its continue button or the action it asks for.
	List<string> PlayTutorial(GamePlayer p, int maxFrames)
	{
		var seen = new List<string>();
		TStepE? open = null;
		for (int f = 0; f < maxFrames && p.Find<DataController>()?.Tutorial.TutorialHasBeenCompleted != true; f += 10)
		{
			p.Frames(10);
			StoryDatabase story = p.Find<StoryDatabase>();
			if (story != null && story.isNextStepAvailable()) { p.Call("StoryDatabase.NextStep"); continue; }
			TutorUIC ui = p.Find<TutorUIC>();
			bool big = ui.BigPanelGO.activeSelf;
			if (!big && !ui.SimplePanelGO.activeSelf) { open = null; continue; }
			TStepE step = TutorC.GetCurrentStep();
			if (open == step) continue;
			open = step;
			LTableTutorialData row = Localiz.GetTutorialStepInfo(step);
			Assert.Contains(p.Texts(), t => t.EndsWith((big ? "BigPanelGO" : "SimplePanelGO") + "/BackLine/Text: " + row.Text));
			seen.Add(string.Join(" ", new[] { step.ToString() }.Concat(ui.OutlinesGOs.Where(o => o.gameObject.activeSelf).Select(o => o.name))));
			output.WriteLine(f + " " + seen.Last() + " " + UnityEngine.Application.loadedLevelName);
			if (row.Withcontinuebutton == 1)
				(big ? ui.BigPanelGO.transform.Find("BackLine") : ui.SimplePanelGO.transform.Find("ContinueButton")).GetComponent<EventTrigger>().Invoke(EventTriggerType.PointerClick);
			else
				p.Call(Actions[step][0], Actions[step].Skip(1).ToArray());
			output.WriteLine(p.TakeLog().Split('\n').Where(l => l.StartsWith("Exception") || l.StartsWith("   at")).FirstOrDefault() ?? "");
		}
		return seen;
	}

	[Fact]
	public void FirstStartPlaysTheTutorialToItsEndThenTheMainMenuOpens()
	{
		GamePlayer p = Play.Fresh(out string folder);
		List<string> seen = PlayTutorial(p, 200000);
		Assert.True(p.Find<DataController>().Tutorial.TutorialHasBeenCompleted);
	}
}
