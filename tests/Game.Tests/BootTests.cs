// Issue 3: the garage scene starts — first start, a veteran's main menu, exit, the overtaken reminder.
using System;
using System.IO;
using Xunit;

public class BootTests
{
	[Fact]
	public void FirstStartCreatesProfileAndRequestsTutorialBossRace()
	{
		GamePlayer p = Play.Fresh(out string folder);
		Play.NoErrors(p);
		Assert.True(File.Exists(Path.Combine(folder, "profile.xml")));
		Assert.Equal(1, UnityEngine.Application.loadedLevel);
		Assert.Equal(RaceType.Boss, MiddleSceneData.BeforeRaceData.BalanceData.Type);
		Assert.Equal("Kopeyka", MiddleSceneData.BeforeRaceData.CarDBInfo.Name);
		Assert.True(ExternalController.Instance.Initialized && StoryTaskController.Initialized && DayTasksController.Initialized);
		Assert.True(TutorC.IsATStage(TStageE.LearningInStoryRace));
	}

	[Fact]
	public void VeteranSeesMoneyAndGoldAndSavedChangesComeBack()
	{
		GamePlayer p = Play.Veteran(out string folder, d => { d.CurrentMoney = 12.5f; d.CurrentGold = 3; });
		p.Frames(160);
		Play.NoErrors(p);
		Assert.True(AdController.Initalized && TimersController.Instance.IsUTCTimeSet());
		Assert.Contains(p.Log, l => l.StartsWith("Notification Notification48Hours"));
		Assert.Equal("12.5K ₽", Play.Shown(p, "RT_UIController/UserMoneyValueLabel"));
		Assert.Equal("3 000 G", Play.Shown(p, "RT_UIController/UserGoldValueLabel"));
		p.Call("UIEventConroller.StartRaceHandler");
		Assert.NotNull(p.Go("UIController/FullLoadingWindow/Background").GetComponent<UnityEngine.UI.Image>().sprite);
		p.Call("GameController.ChangeMoney", "7.5");
		p.Key("S");
		p.Stop();
		p = Play.Again(folder);
		Assert.Equal("20K ₽", Play.Shown(p, "RT_UIController/UserMoneyValueLabel"));
		Assert.Equal("3 000 G", Play.Shown(p, "RT_UIController/UserGoldValueLabel"));
	}

	[Fact]
	public void EscapeOnMainMenuAsksToExitAndYesSavesAndQuits()
	{
		GamePlayer p = Play.Veteran(out string folder);
		p.Call("GameController.ChangeGold", "2");
		p.Key("Escape");
		Assert.Equal("Выйти из игры?", Play.Shown(p, "RT_UIController/ConfirmationWindowGO/Window/Text"));
		Assert.False(p.Quit);
		p.Call("UIEventConroller.YesButtonHandler");
		Assert.True(p.Quit);
		p = Play.Again(folder);
		Assert.Equal("2 000 G", Play.Shown(p, "RT_UIController/UserGoldValueLabel"));
	}

	[Fact]
	public void LongAbsenceMovesPositionBackByTenOnce()
	{
		GamePlayer p = Play.Veteran(out string folder, d => { d.GlobalRacePosition = 900; d.AdAndPushData.ForcedChangePositionDT_Ticks = DateTime.Now.Ticks - 1; });
		Assert.Equal(910, (int)p.Find<DataController>().GlobalRacePosition);
		Assert.Contains(Localiz.GetBossName(900), Play.Shown(p, "RT_UIController/NotificationWindowGO/Window/Text"));
		p.Stop();
		p = Play.Again(folder);
		Assert.Equal(910, (int)p.Find<DataController>().GlobalRacePosition);
		Assert.Null(Play.Shown(p, "RT_UIController/NotificationWindowGO/Window/Text"));
	}
}
