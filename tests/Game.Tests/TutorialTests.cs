// The tutorial from a first start to its end, as the player goes through it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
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

	// Plays (story dialogs clicked through) until the tutorial is saved as completed; each tutorial panel
	// is read (step, its table text, the outlines lit, the scene) and answered by its continue button or the action it asks for.
	static List<string> PlayTutorial(GamePlayer p)
	{
		var seen = new List<string>();
		for (int f = 0; f < 100000 && p.Find<DataController>()?.Tutorial.TutorialHasBeenCompleted != true; f += 10)
		{
			p.Frames(10);
			StoryDatabase story = p.Find<StoryDatabase>();
			if (story != null && story.isNextStepAvailable()) { p.Call("StoryDatabase.NextStep"); continue; }
			TutorUIC ui = p.Find<TutorUIC>();
			bool big = ui.BigPanelGO.activeSelf;
			if (!big && !ui.SimplePanelGO.activeSelf) continue;
			TStepE step = TutorC.GetCurrentStep();
			LTableTutorialData row = Localiz.GetTutorialStepInfo(step);
			Assert.Contains(p.Texts(), t => t.EndsWith((big ? "BigPanelGO" : "SimplePanelGO") + "/BackLine/Text: " + row.Text));
			seen.Add(string.Join(" ", new[] { step.ToString() }.Concat(ui.OutlinesGOs.Where(o => o.gameObject.activeSelf).Select(o => o.name)).Append(Application.loadedLevelName)));
			if (row.Withcontinuebutton == 1)
				p.Click((Application.loadedLevel == 0 ? "" : "RaceSceneBlock(Clone)/") + (big ? "Tutorial/BigPanelGO/BackLine" : "Tutorial/SimplePanelGO/ContinueButton"));
			else
				p.Call(Actions[step][0], Actions[step].Skip(1).ToArray());
		}
		return seen;
	}

	[Fact]
	public void FirstStartPlaysTheTutorialToItsEndThenTheMainMenuOpens()
	{
		GamePlayer p = Play.Fresh(out string folder);
		List<string> seen = PlayTutorial(p);
		Assert.Equal(new[]
		{
			"S1_ControlStep0 beach", "S1_ControlStep1 beach", "S1_ControlStep2 TOutlineTryLeft TOutlineTryRight beach", "S1_ControlStep3 TOutlineTryBrake beach",
			"S1_AfterFirstOvertake beach", "S1_NitroStep0 beach", "S1_NitroStep1 TOutlineTryNitro1 TOutlineTryNitro2 beach", "S1_Success beach",
			"S2_AboutUpgrade0 garage", "S2_AboutUpgrade1 TOutlineStartRace garage", "S2_ChooseGrindRace TOutlineGrindRace garage",
			"S3_Introduce0 beach", "S3_Introduce1 beach", "S3_Introduce2 beach", "S3_Introduce3 beach", "S3_AfterFirstTask beach", "S3_Success beach",
			"S4_AboutRepair0 garage", "S4_ClickRepairButton TOutlineRepair garage", "S4_ClickSkipButton TOutlineSkipRepair garage",
			"S4_ClickUpgradeMaxSpeed TOutlineUpgrade garage", "S4_ChooseCurrency TOutlineChooseMoney garage", "S4_OpenStoryTasks TOutlineChooseStoryTask garage",
			"S4_AboutStoryTasks TOutlineAcceptStoryTask garage", "S4_AfterStoryTasks garage", "S4_Success garage",
		}, seen.Where(s => !s.StartsWith("S1_Crash") && !s.StartsWith("S3_CrashDuringFirstTask")).Distinct());
		// The player crashes into traffic in the story race: the crash step shows there.
		Assert.Contains("S1_Crash beach", seen);
		DataController d = p.Find<DataController>();
		Assert.Equal(1, d.BuyedCars.Find(c => c.Name == d.CurrentCar).UpgradesLevels[0]);
		p.Stop();

		p = Play.Again(folder);
		p.Frames(30);
		Assert.Equal(0, Application.loadedLevel);
		Assert.False(TutorC.IsActive());
		Assert.True(p.Find<MainMenuScreen>().RootGO.activeSelf);
		Assert.False(p.Find<TutorUIC>().BigPanelGO.activeSelf || p.Find<TutorUIC>().SimplePanelGO.activeSelf);
	}
}
