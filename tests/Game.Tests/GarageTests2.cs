// Garage jobs 7-13: unique offers, settings, tasks, reward ad, locations, rate and VK windows, girls.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests2
{
	// As a finished boss race leaves the garage: its data in MiddleSceneData, then the garage loads.
	static void AfterBossRace(GamePlayer p, bool beaten)
	{
		MiddleSceneData.BeforeRaceData = new BeforeRaceInfo { BalanceData = new RaceBalanceData { Type = RaceType.Boss } };
		MiddleSceneData.AfterRaceData = new AfterRaceInfo { BossHasBeenBeated = beaten };
		Application.LoadLevel(0);
		p.Frames(2);
	}

	[Fact]
	public void UniqueOfferAfterRaceCountsDownExpiresAndBuysUnpaid()
	{
		GamePlayer p = Play.Veteran(out string folder, d => d.GlobalRacePosition = 910);
		AfterBossRace(p, true);
		DataController d = p.Find<DataController>();
		Assert.True(d.Shop.StarterPackWasOffered);
		Assert.Equal(900, (int)d.GlobalRacePosition);
		Assert.Equal((int)UniqueOfferType.AfterFirst100Overtakes, d.Shop.CurrentUniqueOfferID);
		string timer = Play.Shown(p, "/OfferTimer");
		Assert.StartsWith("Осталось", timer);
		p.Frames(31);
		Assert.NotEqual(timer, Play.Shown(p, "/OfferTimer"));

		p.Call("RT_OffersController.AcceptUniqueOfferWindow");
		Assert.Equal(Localiz.Dict["PurchaseFailDescription"], Play.Shown(p, "InformationWindowGO/Window/Text"));
		Assert.Equal(0f, (float)d.CurrentGold);
		Assert.False(d.Shop.UniqueOffersHistory[1]);
		Play.NoErrors(p);

		d.Shop.CurrentUniquerOfferDate -= BalanceDB.GetOfferDurationInSeconds();
		p = Play.Restart(p, folder);
		Assert.Equal(-1, p.Find<DataController>().Shop.CurrentUniqueOfferID);
		Assert.False(p.Find<RT_OffersController>().isOfferAvailable());
		Play.NoErrors(p);
	}

	// A boss beaten at place 800 opens the second location: its notice first, the offer once the notice is closed.
	[Fact]
	public void LocationOfferFollowsTheUnlockNotice()
	{
		GamePlayer p = Play.Veteran(out _, d => { d.GlobalRacePosition = 810; d.Shop.StarterPackWasOffered = true; });
		AfterBossRace(p, true);
		DataController d = p.Find<DataController>();
		Assert.Contains(Localiz.Structs["Locations"][1], Play.Shown(p, "NotificationWindowGO/Window/Text"));
		Assert.Equal(-1, d.Shop.CurrentUniqueOfferID);
		p.Call("RT_UIController.CloseNotificationWindow");
		Assert.Equal((int)UniqueOfferType.SecondLocationIsAvailable, d.Shop.CurrentUniqueOfferID);
		Play.NoErrors(p);
	}

	[Fact]
	public void SettingsChangeAndSave()
	{
		GamePlayer p = Play.Veteran(out string folder);
		p.Call("MainMenuScreen.OpenSettingsHandler");
		SettingsScreen s = p.Find<SettingsScreen>();
		p.Call("SettingsScreen.ChangeGraphicsLevel", "2");
		p.Call("SettingsScreen.ChangeControlMode", "1");
		Assert.Equal(new[] { "ButtonStatesSprites_0", "ButtonStatesSprites_0", "ButtonStatesSprites_1" }, s.GraphicsButtons.Select(b => b.sprite.name));
		Assert.Equal(new[] { "ButtonStatesSprites_0", "ButtonStatesSprites_1", "ButtonStatesSprites_0" }, s.ControlButtons.Select(b => b.sprite.name));
		foreach (string[] set in new[] { new[] { "SoundSlider", "0.25" }, new[] { "MusicSlider", "0.5" }, new[] { "MotionBlurToogle", "true" }, new[] { "RealtimeReflectionToogle", "true" } })
			p.Set("RT_UIController/SettingsScreen/" + set[0], set[1]);
		p.Call("RT_UIController.ReturnBackButtonHandler");
		Play.NoErrors(p);
		p.Stop();

		p = Play.Again(folder);
		SettingsData st = SettingsController.Data;
		Assert.Equal(GraphicsLevelE.High, st.GraphicsLevel);
		Assert.Equal(ControlModeE.Analog, st.ControlMode);
		Assert.Equal(0.25f, st.SoundVolume);
		Assert.Equal(0.5f, st.MusicVolume);
		Assert.True(st.MBState && st.RRState);
	}

	[Fact]
	public void StoryAndDayTasksListCompletePayAndRegenerate()
	{
		GamePlayer p = Play.Veteran(out string folder, d =>
		{
			d.CurrentMoney = 100;
			d.DayTasks[0] = new DayTaskData { Type = DayTaskTypeE.RepairCar, NecessaryValue = 1, RewardValue = 5 };
		});
		DataController d = p.Find<DataController>();
		p.Call("MainMenuScreen.OpenGarageHandler");
		Assert.Equal(3, p.Texts().Count(t => t.Contains("StoryTaskListTF/Task") && t.Contains("/Reward: ")));
		p.Call("GarageScreen.UpgradeHandler", "1");
		p.Call("RT_UIController.MoneyGoldWindowPublicHandler", "0");
		Assert.Equal("ЗАБЕРИ НАГРАДУ!", Play.Shown(p, "StoryTaskListTF/Task1/Reward"));
		float money = d.CurrentMoney;
		p.Call("StoryTaskUIController.OpenTaskWindowHandler", "1");
		p.Call("StoryTaskUIController.TakeRewardHandler");
		Assert.Equal(money + 2f, (float)d.CurrentMoney, 3);
		Assert.NotEqual(StoryTaskTypeE.TuneAnyCarBraking, StoryTaskController.Instance.GetActiveTasks()[1].Type);

		p.Call("LoadCarsMMController.FinishCarRepair", d.CurrentCar);
		Assert.True(d.DayTasks[0].Completed);
		Assert.Equal(0.005f, (float)d.CurrentGold, 4);
		Assert.StartsWith("НАГРАДА", Play.Shown(p, "Task0/TopText"));
		p.Call("DayTasksUIController.CloseHandler");
		Assert.Null(Play.Shown(p, "Task0/TopText"));
		Play.NoErrors(p);

		d.DayTaskRegenerateTimer = 1;
		p = Play.Restart(p, folder);
		p.Call("DayTasksUIController.Open");
		d = p.Find<DataController>();
		Assert.DoesNotContain(d.DayTasks, t => t.Completed);
		Assert.True(d.DayTaskRegenerateTimer > DateTime.UtcNow.Ticks);
		Play.NoErrors(p);
	}

	[Fact]
	public void RewardAdGivesGoldThreeTimesADayThenMoney()
	{
		GamePlayer p = Play.Veteran(out _);
		DataController d = p.Find<DataController>();
		float gold = d.CurrentGold, money = d.CurrentMoney;
		p.Call("MainMenuScreen.OpenGarageHandler");
		for (int i = 0; i < 4; i++)
		{
			p.Call("GarageScreen.GetRewardAdHandler");
			p.Frames(2);
		}
		Assert.Equal(gold + 0.003f, (float)d.CurrentGold, 5);
		Assert.Equal(money + 0.3f, (float)d.CurrentMoney, 5);
		Assert.StartsWith("Награда", Play.Shown(p, "InformationWindowGO/Window/Text"));
		Play.NoErrors(p);
	}

	[Fact]
	public void BuyMoneyRaceLocationForGold()
	{
		GamePlayer p = Play.Veteran(out _, d => d.CurrentGold = 1);
		DataController d = p.Find<DataController>();
		p.Call("RT_UIController.OpenScreen", "MoneyRace");
		Assert.NotNull(Play.Shown(p, "TracksPlates_1/Cost"));
		p.Call("MoneyRaceScreen.StartRaceHandler", "1");
		Assert.NotNull(Play.Shown(p, "ConfirmationWindowGO/Window/Text"));
		p.Call("UIEventConroller.YesButtonHandler");
		Assert.Equal(1, d.ForcedOpenedLocations[1]);
		Assert.Equal(0.8f, (float)d.CurrentGold, 4);
		Assert.Null(Play.Shown(p, "TracksPlates_1/Cost"));
		Assert.False(p.Go("RT_UIController/MoneyRaceScreen/TracksPlates_1/LockIcon").activeSelf);
		Play.NoErrors(p);
	}

	[Fact]
	public void RateThenVKWindowAfterRacesAndJoiningPaysOnce()
	{
		GamePlayer p = Play.Veteran(out _, d => { d.Shop.RacesToRateWindow = 1; d.Shop.RacesToVKWindow = 2; });
		AfterBossRace(p, false);
		DataController d = p.Find<DataController>();
		Assert.True(p.Go("RT_UIController/RateWindowGO").activeSelf);
		Assert.False(p.Go("RT_UIController/VKWindowGO").activeSelf);
		p.Call("RT_UIController.RateHandler", "3");
		Assert.True(d.Shop.PlayerHasRatedGame);

		AfterBossRace(p, false);
		d = p.Find<DataController>();
		Assert.True(p.Go("RT_UIController/VKWindowGO").activeSelf);
		float gold = d.CurrentGold;
		p.Call("RT_UIController.RedirectVKWindow");
		p.Call("RT_UIController.RedirectVKWindow");
		Assert.Equal(gold + BalanceDB.GetRewardForVKJoining(), (float)d.CurrentGold, 4);
		Assert.True(d.Shop.PlayerHasJoinedVK);
		Play.NoErrors(p);
	}

	[Fact]
	public void GirlsPanelChooseGirlBonusSaved()
	{
		GamePlayer p = Play.Veteran(out string folder);
		GameController gc = p.Find<GameController>();
		p.Call("UIEventConroller.OpenGirlsPanelHandler");
		p.Call("UIGirlsPanelController.SelectGirl", "2");
		p.Call("UIGirlsPanelController.SelectGirl", "0");
		Assert.Equal("КСЮХА", Play.Shown(p, "/NameLabel"));
		p.Call("UIGirlsPanelController.AcceptCurrentGirlHandler");
		Assert.Equal(GirlBonusType.PrizeCostPercent, gc.GetCurrentGirlBonus());
		Assert.Equal(0.1f, gc.GetCurrentGirlBonusValue(), 4);
		Play.NoErrors(p);
		p = Play.Restart(p, folder);
		Assert.Equal(2, p.Find<DataController>().CurrentGirlID);
	}
}
