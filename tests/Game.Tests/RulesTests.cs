// The rules the jobs rest on: balance formulas, timers, story and day tasks, offers, money formatting, save and load.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

public class RulesTests
{
	static CarDBInfo Car(GamePlayer p, string name) { return p.Find<CarDatabase>().CarsData.Find(c => c.Name == name); }

	static void Focus(GamePlayer p) // the engine's message when the app comes back: the server time must be fetched again
	{
		typeof(TimersController).GetMethod("OnApplicationFocus", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p.Find<TimersController>(), new object[] { true });
	}
	[Fact]
	public void BalanceFormulasAndFormatting()
	{
		GamePlayer p = Play.Veteran(out _);
		Assert.Equal(new[] { 0f, 0.001f, 0.002f }, new[] { 0f, 600f, 601f }.Select(BalanceDB.ConvertTimeToGold));
		Assert.Equal(0.007f, BalanceDB.ConvertMoneyToGold(1f));
		Assert.Equal(45f, BalanceDB.ConvertGoldToMoney(0.3f), 4);
		Assert.Equal(2f, BalanceDB.ConvertScoreToMoney(10000), 4);
		int[] places = { 10, 801, 800, 601, 600, 401, 400, 201, 200, 0 };
		Assert.Equal(new[] { 1000f, 1.5f, 2.5f, 2.5f, 3f, 3f, 4.25f, 4.25f, 5.5f, 5.5f }, places.Select(BalanceDB.GetBossBeatMoneyReward));
		Assert.Equal(new[] { 4, 0, 1, 1, 2, 2, 3, 3, 4, 4 }, places.Select(BalanceDB.GetLastLocationByUserPlace));
		Assert.Equal(new[] { 1f, 1.5f, 2f, 2.5f, 3f }, Enumerable.Range(0, 5).Select(l => BalanceDB.GetLocationMultiplier((ELocation)l)));
		Assert.Equal(new[] { 0.001f, 0f, 0.087f }, new[] { BalanceDB.CalculatePriceForVisualTuning(1f, VisTunSectionE.Paint),
			BalanceDB.CalculatePriceForVisualTuning(100f, VisTunSectionE.BodyKits, 0), BalanceDB.CalculatePriceForVisualTuning(100f, VisTunSectionE.Disks, 3) });

		string r = " " + Localiz.Dict["MoneySign"], g = " " + Localiz.Dict["GoldSign"];
		Assert.Equal(new[] { "150K", "40K", "12.5K", "1 250", "5", "0", "30 000" }.Select(s => s + r),
			new[] { Localiz.Money(150.4f), Localiz.Money(40f), Localiz.Money(12.5f), Localiz.Money(1.25f), Localiz.Money(0.005f), Localiz.Money(0f), Localiz.Money(30f, true) });
		Assert.Equal(new[] { "15K", "10.5K", "1 250", "210", "0" }.Select(s => s + g),
			new[] { Localiz.Gold(15f), Localiz.Gold(10.5f), Localiz.Gold(1.25f), Localiz.Gold(0.21f), Localiz.Gold(0f) });
		Assert.Equal(new[] { "02:05", "60:00", "01:02:05" }, new[] { Localiz.Time(125.4f), Localiz.Time(3600), Localiz.Time(3725) });

		CarDBInfo kop = Car(p, "Kopeyka");
		// Kopeyka: base 110/40/40, max 155/100/100, crashes 2/4/7/10; speed steps 3 up to 200, 2 up to 275, then 1
		Assert.Equal(new[] { 119f, 60f, 50f }, BalanceDB.CalculateCarParametersWithouNA(new[] { 3, 2, 1 }, kop));
		Assert.Equal(new[] { 155f, 100f, 100f }, BalanceDB.CalculateCarParametersWithouNA(new[] { 20, 9, 9 }, kop));
		Assert.Equal(277f, BalanceDB.CalculateCarParametersWithouNA(new[] { 14, 0, 0 }, Car(p, "Volatile"))[0]);
		Assert.Equal(new[] { true, false, true }, BalanceDB.IsItPossibleToUpgradeCar(new[] { 14, 6, 5 }, kop));
		Assert.False(BalanceDB.IsItPossibleToUpgradeCar(new[] { 15, 0, 0 }, kop)[0]);

		// a car priced in gold only: 7500 thousandths is 1125 in money; the speed price follows the speed band
		Assert.Equal(new[] { 4.45 + 0.15 * 30, 0.25 * 1125, 0.16 * 1125 }, BalanceDB.CalculatePricesForUpgrade(new[] { 0, 12, 3 }, Car(p, "Supreme")).Select(x => Math.Round(x, 3)));
		Assert.Equal(new[] { 10 + 0.2 * 4, 1.4 }, new[] { Car(p, "Raptor"), kop }.Select(c => Math.Round(BalanceDB.CalculatePricesForUpgrade(new int[3], c)[0], 3)));

		// health to crashes (0.075 each): 0.8 -> 2.67 (low), 0.5 -> 6.67 (medium), 0.45 -> 7.33 (hard), 0.25 -> 10 (total)
		Assert.Equal(new[] { DamageTypeE.None, DamageTypeE.Low, DamageTypeE.Medium, DamageTypeE.Hard, DamageTypeE.Total, DamageTypeE.Total },
			new[] { 1f, 0.8f, 0.5f, 0.45f, 0.25f, 0f }.Select(h => BalanceDB.CalculateDamagesType(kop, h)));
		Assert.Equal(110f * 0.85f, BalanceDB.CalculateCarParametersWithNA(new int[3], kop, 0.8f)[0], 3);
		Assert.Equal(40f * (1f - (0.25f + 0.25f * 2.6667f / 3f)), BalanceDB.CalculateCarParametersWithNA(new int[3], kop, 0.5f)[1], 2);
		Assert.Equal(110f * 0.25f + 0.1f * 10f + 0.1f * 10f, BalanceDB.CalculateCarScore(new int[3], kop, 0.25f), 3);
		// repair minutes from the nearest repair row (speed 100: 5/15/30/60; Sentinel at 160 takes the row at 200: 10/30)
		Assert.Equal(new[] { 1, 5 + 10 * 0.6667 / 2, 15 + 15 * 2.6667 / 3, 30 + 30 * 0.3333 / 3, 60, 60 }.Select(x => Math.Round(x, 2)),
			new[] { 1f, 0.8f, 0.5f, 0.45f, 0.25f, 0f }.Select(h => Math.Round(BalanceDB.CalculateRepairTime(new int[3], kop, h), 2)));
		Assert.Equal(10f + 20f * (0.2f / (0.75f / 11f) - 2f) / 2f, BalanceDB.CalculateRepairTime(new int[3], Car(p, "Sentinel"), 0.8f), 2);

		// rivals: place 100 has speed 300 and distance 750, dense = (300 + 20) * 1.2; place 0 reads place 10; unknown places give zeros
		Assert.Equal(new[] { 384, 300, 750 }, BalanceDB.CalculateRivalInformation(100));
		Assert.Equal(new[] { 410, 322, 795 }, BalanceDB.CalculateRivalInformation(0));
		Assert.Equal(new int[3], BalanceDB.CalculateRivalInformation(5));
		// grind race rows at 100, 200, 350: blended by the speed's share between them, ends clamped
		GrindRaceDistancesData gr = BalanceDB.CalculateGrinRaceInformation(130);
		Assert.Equal(new[] { 130, 3600, 690, 91, 4, 6, 9 }, new[] { gr.Speed, gr.Distance, gr.Maxtasklength, gr.Avgspeedtask, gr.Maxcheckpointscount, gr.Minovertakescount, gr.Maxovertakescount });
		Assert.Equal(new[] { 3000, 5000, 6500, 8000 }, new[] { 50, 200, 275, 400 }.Select(s => BalanceDB.CalculateGrinRaceInformation(s).Distance));
	}

	[Fact]
	public void TimersCountFromTheServerTimeAndRepairWaitsWhileItIsUnknownOrWrong()
	{
		GamePlayer p = Play.Veteran(out _, d => { d.CurrentGold = 1f; d.BuyedCars[0].HealthState = 0.8f; d.DayTasks.ForEach(t => t.Completed = true); });
		TimersController tc = TimersController.Instance;
		long f = tc.GetFinalTime(100);
		Assert.Equal(new[] { 100, 0, -2 }, new[] { f, f - 200 * TimeSpan.TicksPerSecond, f + 1001 * TimeSpan.TicksPerDay }.Select(tc.GetDiffInSeconds));
		Focus(p);
		Assert.Equal(-1L, tc.GetFinalTime(5));
		Assert.InRange(tc.GetDiffInSeconds(f), 98, 100);

		DataController d = p.Find<DataController>();
		p.Call("MainMenuScreen.OpenGarageHandler");
		p.Call("GarageScreen.RepairHandler");
		MechanicInfo m = MechanicsController.Instance.GetMechanicsData()[0];
		Assert.Equal(MechanicState.InWork, m.State);
		Focus(p);
		p.Call("GarageScreen.SkipRepairHandler");
		Assert.Equal("Отсутствует соединение с сервером времени. Проверьте интернет-соединение.", Play.Shown(p, "RT_UIController/InformationWindowGO/Window/Text"));
		m.FinishRepairTime = DateTime.UtcNow.AddDays(2000).Ticks;
		p.Call("GarageScreen.SkipRepairHandler");
		Assert.StartsWith("Производится коррекция времени", Play.Shown(p, "RT_UIController/InformationWindowGO/Window/Text"));
		p.Frames(100);
		Assert.True(m.State == MechanicState.InWork && d.CurrentGold == 1f);
		// a repair whose time has passed ends after one recheck of the time
		m.FinishRepairTime = DateTime.UtcNow.Ticks - TimeSpan.TicksPerSecond;
		p.Frames(40);
		Assert.Equal(MechanicState.InWork, m.State);
		p.Frames(40);
		Assert.True(m.State == MechanicState.Free && d.BuyedCars[0].HealthState == 1f);
		Play.NoErrors(p);
	}

	[Fact]
	public void PaidOffersCreditTheirBonusesAndAnOfferRunsOut()
	{
		GamePlayer p = Play.Veteran(out string folder, d => d.Shop.StarterPackWasOffered = true);
		DataController d = p.Find<DataController>();
		Assert.Equal(0.21f, BalanceDB.GetHireMechanicPrice());
		p.Call("RT_OffersController.ActivateUniqueOffer", "AfterFirst100Overtakes");
		Assert.Contains("GameController/UniqueOfferWindowGO/Top/OfferTimer: Осталось 03:00:00", p.Texts());
		UnityEngine.Purchasing.StandardPurchasingModule.TestPaid = true;
		p.Call("RT_OffersController.AcceptUniqueOfferWindow");
		Assert.Equal(new[] { 0.15f, 30f }, new[] { (float)d.CurrentGold, (float)d.CurrentMoney });
		Assert.True(d.Shop.UniqueOffersHistory[1] && d.Shop.PlayerHasBoughtSmth && ShopInfo.AdDisabled && d.Shop.CurrentUniqueOfferID == -1);
		Assert.False(p.Find<RT_OffersController>().isOfferAvailable());
		Assert.Equal(new[] { MechanicState.Free, MechanicState.Free, MechanicState.None }, MechanicsController.Instance.GetMechanicsData().Select(m => m.State));
		Assert.Equal(0.63f, BalanceDB.GetHireMechanicPrice());

		p.Call("RT_OffersController.ActivateUniqueOffer", "StarterPack");
		p.Call("RT_OffersController.AcceptUniqueOfferWindow");
		CarVisTunData car = d.BuyedCars.Find(c => c.Name == "Desyatka").VisTunData;
		Assert.Equal(new object[] { "Desyatka", 2, 7, 60f, true }, new object[] { d.CurrentCar, car.BodyKitID, car.WheelData.DiskID, (float)d.CurrentMoney, d.Shop.UniqueOffersHistory[0] });
		Play.NoErrors(p);

		// the offer date is kept in seconds as a float (64-second steps now): about four minutes are left on the restart
		p.Call("RT_OffersController.ActivateUniqueOffer", "SecondLocationIsAvailable");
		d.Shop.CurrentUniquerOfferDate -= 10560;
		p = Play.Restart(p, folder);
		d = p.Find<DataController>();
		Assert.True(p.Find<RT_OffersController>().isOfferAvailable());
		p.Frames(30 * 320);
		Assert.False(p.Find<RT_OffersController>().isOfferAvailable() || d.Shop.CurrentUniqueOfferID != -1);
		Play.NoErrors(p);
	}

	[Fact]
	public void StoryTasksSlideOnAsRewardsAreTakenAndPayInTheirCurrency()
	{
		GamePlayer p = Play.Veteran(out string folder, d => d.CurrentGold = 0f);
		DataController d = p.Find<DataController>();
		StoryTaskController st = StoryTaskController.Instance;
		Assert.Equal(Localiz.GetStoryTasksList().Count(), d.StoryTasks.Count);
		Assert.Equal(new[] { 1, 2, 3 }, st.GetActiveTasks().Select(t => t.ID));
		Assert.Equal(new[] { 3f, 2f, 0.01f }, st.GetActiveTasks().Select(t => t.RewardValue));
		Assert.True(st.IsAnyActiveRaceTasksExists());
		st.GetActiveTasks()[0].Completed = st.GetActiveTasks()[2].Completed = true;
		Assert.True(!st.IsAnyActiveRaceTasksExists() && st.IsActiveTaskWithTypeExists(StoryTaskTypeE.OvertakeBoss));

		p.Call("MainMenuScreen.OpenGarageHandler");
		p.Call("StoryTaskUIController.OpenTaskWindowHandler", "2");
		p.Call("StoryTaskUIController.TakeRewardHandler");
		Assert.Equal(new[] { 0.01f, 0f }, new[] { (float)d.CurrentGold, (float)d.CurrentMoney });
		Assert.Equal(new[] { 1, 2, 4 }, st.GetActiveTasks().Select(t => t.ID));
		Assert.True(st.IsAnyActiveRaceTasksExists() && !st.IsActiveTaskWithTypeExists(StoryTaskTypeE.OvertakeBoss));
		Play.NoErrors(p);

		p = Play.Restart(p, folder);
		st = StoryTaskController.Instance;
		Assert.Equal(Localiz.GetStoryTasksList().Count(), p.Find<DataController>().StoryTasks.Count);
		Assert.Equal(new[] { 1, 2, 4 }, st.GetActiveTasks().Select(t => t.ID));
		Assert.True(st.GetActiveTasks()[0].Completed);
	}

	[Fact]
	public void DayTasksFillUpWithTypesTheKeptOnesLack()
	{
		DayTaskTypeE[] kept = null;
		GamePlayer p = Play.Veteran(out _, d => { d.DayTasks.RemoveAt(2); kept = d.DayTasks.Select(t => t.Type).ToArray(); });
		DataController d = p.Find<DataController>();
		Assert.Equal(kept, d.DayTasks.Take(2).Select(t => t.Type));
		Assert.DoesNotContain(d.DayTasks[2].Type, kept);
		Assert.False(d.DayTasks[2].Completed);
		Assert.InRange(new DateTime(d.DayTaskRegenerateTimer) - DateTime.UtcNow, TimeSpan.FromSeconds(86390), TimeSpan.FromSeconds(86410));
		Play.NoErrors(p);
	}

	[Fact]
	public void EveryPartOfTheProfileComesBackAfterARestart()
	{
		GamePlayer p = Play.Veteran(out string folder, d =>
		{
			d.CurrentMoney = 12.25f; d.TotalMoney = 40.5f; d.CurrentGold = 1.5f; d.GlobalRacePosition = 777; d.GrindRaceRecord = 12345f;
			d.RacesCount = 7; d.CurrentGirlID = 2; d.NewGirlAvailable = true; d.ForcedOpenedLocations[3] = 1;
			d.BuyedCars[0].HealthState = 0.5f; d.BuyedCars[0].UpgradesLevels = new[] { 3, 2, 1, 0, 0, 0 }; d.BuyedCars[0].AdditionalCrashCounter = 1200f;
			d.BuyedCars[0].VisTunData.BodyColor = UnityEngine.Color.red; d.BuyedCars[0].VisTunData.NeonType = NeonTypeE.Simple;
			d.Settings.GraphicsLevel = GraphicsLevelE.High; d.Settings.SoundVolume = 0.3f;
			d.Shop.RacesToRateWindow = 2; d.Shop.PlayerHasJoinedVK = true; d.Shop.UniqueOffersHistory[4] = true;
			d.AdAndPushData.GetReward_DayCount = 2; d.AdAndPushData.X3BonusTimeEnd = 123.5; d.AdAndPushData.TryCurrentBossBeatCount = 3;
			d.Tutorial.CurrentTutorialStage = TStageE.LearningInGarage2;
		});
		DataController d = p.Find<DataController>();
		p.Call("MainMenuScreen.OpenGarageHandler");
		MechanicsController.Instance.HireMechanicByUniqueOffer();
		p.Call("GarageScreen.RepairHandler");
		p.Call("RT_OffersController.ActivateUniqueOffer", "ThirdLocationIsAvailable");
		StoryTaskController.Instance.GetActiveTasks()[1].Completed = true;
		StoryTaskController.Instance.TakeReward(StoryTaskController.Instance.GetActiveTasks()[1], p.Find<GameController>());
		StoryTaskController.Instance.GetActiveTasks()[0].Completed = true;
		d.DayTasks[0].CurrentValue = 1;
		Play.NoErrors(p);
		string file = Path.Combine(folder, "profile.xml");
		d.Save();
		// the health of the car in repair moves on with the time: it is compared apart
		Func<string> read = () => System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(file), "HealthState>[^<]*<", "");
		string saved = read();

		p = Play.Restart(p, folder);
		d = p.Find<DataController>();
		d.Save();
		Assert.Equal(saved, read());
		Assert.InRange(d.BuyedCars[0].HealthState, 0.499f, 0.51f);
		Assert.Equal(new[] { 1, 3, 4 }, StoryTaskController.Instance.GetActiveTasks().Select(t => t.ID));
		Assert.True(StoryTaskController.Instance.GetActiveTasks()[0].Completed && DayTasksController.Instance.GetActiveDayTasks()[0].CurrentValue == 1);
		Assert.Equal(new[] { MechanicState.InWork, MechanicState.Free, MechanicState.None }, MechanicsController.Instance.GetMechanicsData().Select(m => m.State));
		Assert.Equal(d.BuyedCars[0].Name, MechanicsController.Instance.GetMechanicsData()[0].RepairingCar);
		Assert.True(d.Shop.CurrentUniqueOfferID == (int)UniqueOfferType.ThirdLocationIsAvailable && p.Find<RT_OffersController>().isOfferAvailable());
		Play.NoErrors(p);
	}

	[Fact]
	public void AnInterruptedTutorialResumesAtItsSavedStage()
	{
		Play.Fresh(out string folder).Stop();
		string file = Path.Combine(folder, "profile.xml");
		var xs = new System.Runtime.Serialization.DataContractSerializer(typeof(DataController.Record));
		Func<TStageE, GamePlayer> resume = stage =>
		{
			DataController.Record r;
			using (FileStream f = File.OpenRead(file)) r = (DataController.Record)xs.ReadObject(f);
			Assert.True(r.Tutorial.TutorialIsActive);
			r.Tutorial.CurrentTutorialStage = stage;
			using (FileStream f = File.Create(file)) xs.WriteObject(f, r);
			return Play.Again(folder);
		};
		GamePlayer p = resume(TStageE.LearningInGarage1);
		Assert.True(UnityEngine.Application.loadedLevel == 0 && TutorC.IsATStep(TStepE.S2_AboutUpgrade0) && TutorC.IsATStage(TStageE.LearningInGarage1));
		Assert.Equal(EUIScreen.Garage, p.Find<RT_UIController>().GetCurrentScreenType());
		p = resume(TStageE.LearningInGarage2);
		Assert.True(TutorC.IsATStep(TStepE.S4_AboutRepair0));
		Assert.Equal(p.Find<LoadCarsMMController>().CalculatePricesForUpgrade()[0], (float)p.Find<DataController>().CurrentMoney);
		p = resume(TStageE.LearningInGrindRace);
		Assert.Equal(new object[] { 1, RaceType.Grind, "Sentinel" }, new object[] { UnityEngine.Application.loadedLevel, MiddleSceneData.BeforeRaceData.BalanceData.Type, MiddleSceneData.BeforeRaceData.CarDBInfo.Name });
		Play.NoErrors(p);
	}

	[Fact]
	public void ADayTaskDoneInARacePaysBackInTheGarageAndStaysDone()
	{
		GamePlayer p = Play.Veteran(out _, d =>
		{
			d.CurrentGold = 0f;
			d.DayTasks.ForEach(t => t.Completed = true);
			d.DayTasks[0] = new DayTaskData { Type = DayTaskTypeE.FinishXRaces, NecessaryValue = 1, RewardValue = 5 };
		});
		Play.Race(p, false);
		Play.DriveIntoCrash(p);
		p.Call("RT_RaceUIController.CRW_CancelOffer");
		p.Frames(60);
		Assert.Equal(0.005f, MiddleSceneData.AfterRaceData.GoldReward, 5);
		Assert.True(DayTasksController.Instance.GetActiveDayTasks()[0].Completed);
		p.Call("RT_RaceController.ExitToGarageHandler");
		p.Frames(4);
		DataController d = p.Find<DataController>();
		Assert.Equal(0.005f, (float)d.CurrentGold, 5);
		Assert.True(d.DayTasks[0].Completed && !d.DayTasks[0].CompletedDuringThisRace && d.DayTasks[0].CurrentValue == 1);
		Play.NoErrors(p);
	}
}
