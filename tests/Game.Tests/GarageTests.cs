// The garage scene's jobs as a player reaches them: screens, showroom, upgrades, repair, visual tuning and the shop.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests
{
	static GamePlayer Garage(Action<DataController> profile)
	{
		GamePlayer p = Play.Veteran(out _, profile);
		p.Call("MainMenuScreen.OpenGarageHandler");
		return p;
	}

	static void Semerka(DataController d, float money, float gold)
	{
		d.BuyedCars[0].Name = d.CurrentCar = "Semerka";
		d.CurrentMoney = money;
		d.CurrentGold = gold;
	}

	static CarLoadInfo Car(GamePlayer p, string name) { return p.Find<DataController>().BuyedCars.Find(c => c.Name == name); }

	[Fact]
	public void ScreensOpenFromTheirButtonsAndReturnToTheirParents()
	{
		GamePlayer p = Play.Veteran(out _);
		var ui = p.Find<RT_UIController>();
		Action<string, EUIScreen> go = (call, screen) =>
		{
			if (call == "Escape") p.Key(call); else p.Call(call);
			Assert.Equal(screen, ui.GetCurrentScreenType());
			string root = "RT_UIController/" + screen + (screen == EUIScreen.Shop ? "MenuScreen/" : "Screen/");
			Assert.Contains(p.Texts(), t => t.StartsWith(root + (screen == EUIScreen.MoneyRace ? "" : "LabelsForLocalize_0: ")));
			Assert.DoesNotContain(p.Texts(), t => t.Contains("Window"));
		};
		Assert.Equal(new[] { "ГОНКА", "ГАРАЖ", "МАГАЗИН", "НАСТРОЙКИ", "ЗАДАНИЯ" }, Enumerable.Range(0, 5).Select(i => Play.Shown(p, "MainMenuScreen/LabelsForLocalize_" + i)));
		go("MainMenuScreen.OpenRaceChooseMenuHandler", EUIScreen.ChooseRaceType);
		go("ChooseRaceTypeScreen.ChooseStoryRaceHandler", EUIScreen.StoryRace);
		go("RT_UIController.ReturnBackButtonHandler", EUIScreen.ChooseRaceType);
		Assert.DoesNotContain(p.Texts(), t => t.StartsWith("RT_UIController/StoryRaceScreen/"));
		go("ChooseRaceTypeScreen.ChooseMoneyRaceHandler", EUIScreen.MoneyRace);
		go("Escape", EUIScreen.ChooseRaceType);
		go("Escape", EUIScreen.MainMenu);
		go("MainMenuScreen.OpenGarageHandler", EUIScreen.Garage);
		go("RT_UIController.TopPanelRaceHandler", EUIScreen.ChooseRaceType);
		go("RT_UIController.TopPanelGarageHandler", EUIScreen.Garage);
		go("Escape", EUIScreen.MainMenu);
		go("MainMenuScreen.OpenShopHandler", EUIScreen.Shop);
		go("Escape", EUIScreen.MainMenu);
		go("MainMenuScreen.OpenSettingsHandler", EUIScreen.Settings);
		go("RT_UIController.ReturnBackButtonHandler", EUIScreen.MainMenu);
		p.Key("Escape");
		Assert.Equal("Выйти из игры?", Play.Shown(p, "ConfirmationWindowGO/Window/Text"));
		Play.NoErrors(p);
	}

	[Fact]
	public void ShowroomTradesInBuysForMoneyOrGoldAndSells()
	{
		GamePlayer p = Garage(d => { d.CurrentMoney = 60f; d.CurrentGold = 10f; });
		DataController d = p.Find<DataController>();
		p.Call("GarageScreen.ChangeCarHandler", "1");
		Assert.Equal("СЕМЁРКА", Play.Shown(p, "GarageScreen/CarNameLabel"));
		Assert.Equal("8 000 ₽ ИЛИ 55 G", Play.Shown(p, "GarageScreen/SellButtonLabel"));
		Assert.DoesNotContain(p.Texts(), t => t.Contains("RepairBlockGO") || t.Contains("ChangeBodykitBlockGO"));

		p.Call("GarageScreen.TradeInHandler");
		Assert.NotNull(Play.Shown(p, "ConfirmationWindowGO/Window/Text"));
		p.Call("UIEventConroller.YesButtonHandler");
		Assert.Equal(new[] { "Semerka" }, d.BuyedCars.Select(c => c.Name));
		Assert.Equal(52.9f, (float)d.CurrentMoney, 3);

		p.Call("GarageScreen.ChangeCarHandler", "1");
		p.Call("GarageScreen.BuySellCarHandler");
		Assert.Equal("20K ₽", Play.Shown(p, "MoneyGoldWindowGO/Window/MoneyButton/Text"));
		p.Call("RT_UIController.MoneyGoldWindowPublicHandler", "0");
		Assert.Equal(32.9f, (float)d.CurrentMoney, 3);
		Assert.StartsWith("ПРОДАТЬ", Play.Shown(p, "GarageScreen/SellButtonLabel"));

		p.Call("GarageScreen.ChangeCarHandler", "1");
		p.Call("GarageScreen.BuySellCarHandler");
		p.Call("RT_UIController.MoneyGoldWindowPublicHandler", "0");
		Assert.Equal("У тебя недостаточно средств для выполнения этого действия.", Play.Shown(p, "IsntEnoughWindowTF/Window/Text"));
		Assert.Equal(2, d.BuyedCars.Count);
		p.Call("RT_UIController.IsntEnoughMoneyWindowHandler", "1");
		p.Call("GarageScreen.BuySellCarHandler");
		p.Call("RT_UIController.MoneyGoldWindowPublicHandler", "1");
		Assert.Equal(9.73f, (float)d.CurrentGold, 3);

		for (int i = 0; i < 12; i++) p.Call("GarageScreen.ChangeCarHandler", "1");
		p.Call("GarageScreen.BuySellCarHandler");
		Assert.Contains("7 500 G", Play.Shown(p, "ConfirmationWindowGO/Window/Text"));
		p.Call("UIEventConroller.YesButtonHandler");
		Assert.Equal(2.23f, (float)d.CurrentGold, 3);
		Assert.Equal("Автомобиль успешно приобретён.", Play.Shown(p, "InformationWindowGO/Window/Text"));

		p.Call("GarageScreen.BuySellCarHandler");
		p.Call("UIEventConroller.YesButtonHandler");
		Assert.Equal(new[] { "Semerka", "Desyatka", "Vesta" }, d.BuyedCars.Select(c => c.Name));
		Assert.Equal(32.9f + 7.5f * 150f * 0.3f, (float)d.CurrentMoney, 2);
		Assert.Equal("Vesta", d.CurrentCar);
		Play.NoErrors(p);
	}

	[Fact]
	public void KopeykaHasPricesAndSellingTheCurrentCarKeepsAnOwnedOneAfterARestart()
	{
		GamePlayer p = Play.Veteran(out string folder, d => d.BuyedCars.Add(new CarLoadInfo("Semerka", 1f, 0, 0, new int[6], d.BuyedCars[0].VisTunData.Copy())));
		p.Call("MainMenuScreen.OpenGarageHandler");
		Assert.Equal("ПРОДАТЬ\\n900 ₽", Play.Shown(p, "GarageScreen/SellButtonLabel"));
		Assert.Equal("210 ₽\\n1 G", Play.Shown(p, "GarageScreen/UpgradeButton1/Text"));
		Assert.Equal("ОБВЕС 1", Play.Shown(p, "GarageScreen/ChangeBodykitBlockGO/CurrentBodyKitLabel"));
		p.Call("GarageScreen.BuySellCarHandler");
		Assert.Equal("Продать машину за 900 ₽?", Play.Shown(p, "ConfirmationWindowGO/Window/Text"));
		p.Call("UIEventConroller.YesButtonHandler");
		Assert.Equal("3 000 ₽ ИЛИ 20 G", Play.Shown(p, "GarageScreen/SellButtonLabel"));
		p.Stop();
		p = Play.Again(folder);
		Assert.Equal("СЕМЁРКА", Play.Shown(p, "MainMenuScreen/CarNameLabel"));
		Play.Race(p, true);
		Assert.Equal("beach", Application.loadedLevelName);
		Play.NoErrors(p);
	}

	[Fact]
	public void UpgradesChargeMoneyOrGoldStopAtTheLimitAndCompleteTheTask()
	{
		GamePlayer p = Garage(d =>
		{
			Semerka(d, 30f, 1f);
			d.BuyedCars[0].UpgradesLevels[1] = 5;
			d.BuyedCars.Insert(0, new CarLoadInfo("Kopeyka", 0.5f, 0, 0, new int[6], d.BuyedCars[0].VisTunData.Copy()));
		});
		DataController d = p.Find<DataController>();
		p.Call("GarageScreen.UpgradeHandler", "1");
		Assert.Equal("1 360 ₽", Play.Shown(p, "MoneyGoldWindowGO/Window/MoneyButton/Text"));
		p.Call("RT_UIController.MoneyGoldWindowPublicHandler", "0");
		Assert.Equal(28.64f, (float)d.CurrentMoney, 3);
		Assert.Equal(6, Car(p, "Semerka").UpgradesLevels[1]);
		Assert.Equal("105", Play.Shown(p, "GarageScreen/ParametersValues_1"));
		Assert.Null(Play.Shown(p, "GarageScreen/UpgradeButton1/Text"));
		Assert.Equal("Апгрейд успешно установлен!", Play.Shown(p, "InformationWindowGO/Window/Text"));
		Assert.True(StoryTaskController.Instance.GetActiveTasks().Single(t => t.Type == StoryTaskTypeE.TuneAnyCarBraking).Completed);

		p.Call("GarageScreen.UpgradeHandler", "0");
		p.Call("RT_UIController.MoneyGoldWindowPublicHandler", "1");
		Assert.Equal(1f - 0.011f, (float)d.CurrentGold, 3);
		Assert.Equal("123", Play.Shown(p, "GarageScreen/ParametersValues_0"));

		p.Call("GarageScreen.ChangeCarHandler", "-1");
		Assert.Equal("КОПЕЙКА", Play.Shown(p, "GarageScreen/CarNameLabel"));
		p.Call("GarageScreen.UpgradeHandler", "0");
		Assert.Equal("Апгрейдить подбитый автомобиль нет смысла - сначала отремонтируйте его!", Play.Shown(p, "InformationWindowGO/Window/Text"));
		Assert.Null(Play.Shown(p, "MoneyGoldWindowGO/Window/Text"));
		Assert.Equal(new[] { 0, 0, 0 }, Car(p, "Kopeyka").UpgradesLevels.Take(3));
		Play.NoErrors(p);
	}

	static int RepairSeconds(GamePlayer p)
	{
		string s = Play.Shown(p, "GarageScreen/RepairBlockGO/StatePercentLabel");
		Assert.StartsWith("ИДЁТ РЕМОНТ: ", s);
		TimeSpan t = TimeSpan.ParseExact(s.Substring(13, 5), @"mm\:ss", null);
		return (int)t.TotalSeconds;
	}

	[Fact]
	public void RepairRunsDownIsHalvedByAnAdSkippedForGoldAndHiresAMechanic()
	{
		GamePlayer p = Garage(d =>
		{
			d.CurrentGold = 3f;
			d.DayTasks.ForEach(t => t.Completed = true);
			d.BuyedCars[0].HealthState = 0.8f;
			d.BuyedCars.Add(new CarLoadInfo("Semerka", 0.8f, 0, 0, new int[6], d.BuyedCars[0].VisTunData.Copy()));
		});
		DataController d = p.Find<DataController>();
		Assert.Equal("Механик 2\nНЕ НАНЯТ", Play.Shown(p, "MechanicsPlates_1/Info").Replace("\\n", "\n"));
		Assert.Equal("РЕМОНТ", Play.Shown(p, "GarageScreen/RepairBlockGO/RepairNotInWorkBlockGO/RepairButton/Text"));
		p.Call("GarageScreen.RepairHandler");
		p.Frames(31);
		int start = RepairSeconds(p);
		Assert.InRange(start, 490, 500);
		Assert.StartsWith("Механик 1\\n<color=#EE8500FF>08:", Play.Shown(p, "MechanicsPlates_0/Info"));
		Assert.Null(Play.Shown(p, "GarageScreen/RepairBlockGO/RepairNotInWorkBlockGO/RepairButton/Text"));
		p.Call("GarageScreen.UpgradeHandler", "0");
		Assert.StartsWith("Автомобиль нельзя апгрейдить во время ремонта", Play.Shown(p, "InformationWindowGO/Window/Text"));

		p.Frames(300);
		int later = RepairSeconds(p);
		Assert.InRange(later, start - 11, start - 9);
		p.Call("GarageScreen.ReduceRepairTimeHandler");
		Assert.Equal("Оставшееся время ремонта сокращено в 2 раза!", Play.Shown(p, "InformationWindowGO/Window/Text"));
		p.Frames(31);
		Assert.InRange(RepairSeconds(p), later / 2 - 3, later / 2 + 1);

		p.Call("GarageScreen.ChangeCarHandler", "1");
		p.Call("GarageScreen.RepairHandler");
		Assert.Equal("ВЫБЕРИ МЕХАНИКА", Play.Shown(p, "ChooseMechanicWindow/Title"));
		Assert.StartsWith("Механик 1\\nКОПЕЙКА\\n", Play.Shown(p, "ChooseMechanicWindow/Mechanic0/Info"));
		Assert.Equal("НАНЯТЬ\\n210 G", Play.Shown(p, "ChooseMechanicWindow/Mechanic1/Button/Text"));
		p.Call("ChooseMechanicWindowUI.MechanicHandler", "1");
		Assert.Equal("Вы действительно хотите нанять механика за 210 G?", Play.Shown(p, "ConfirmationWindowGO/Window/Text"));
		p.Call("UIEventConroller.YesButtonHandler");
		Assert.Equal(3f - 0.21f, (float)d.CurrentGold, 3);
		p.Call("ChooseMechanicWindowUI.MechanicHandler", "1");
		Assert.Null(Play.Shown(p, "ChooseMechanicWindow/Title"));
		p.Frames(31);
		Assert.StartsWith("Механик 2\\n<color", Play.Shown(p, "MechanicsPlates_1/Info"));

		p.Call("GarageScreen.SkipRepairHandler");
		Assert.StartsWith("Вы действительно хотите пропустить ремонт машины за ", Play.Shown(p, "ConfirmationWindowGO/Window/Text"));
		p.Call("UIEventConroller.YesButtonHandler");
		Assert.Equal(1f, Car(p, "Semerka").HealthState);
		Assert.Equal(2.789f, (float)d.CurrentGold, 3);
		Assert.Equal("100%", Play.Shown(p, "GarageScreen/RepairBlockGO/StatePercentLabel"));

		p.Call("GarageScreen.ChangeCarHandler", "-1");
		for (int i = 0; i < 100 && Car(p, "Kopeyka").HealthState < 1f; i++) p.Frames(300);
		Assert.Equal(1f, Car(p, "Kopeyka").HealthState);
		Assert.Equal("100%", Play.Shown(p, "GarageScreen/RepairBlockGO/StatePercentLabel"));
		Assert.Equal("Механик 1\\nСВОБОДЕН", Play.Shown(p, "MechanicsPlates_0/Info"));
		Play.NoErrors(p);
	}

	static void Arrow(GamePlayer p, int element) { p.Click("RT_UIController/VisTunScreen/ContainerTF(Clone)/Switcher(Clone)/NextButton", element); }

	[Fact]
	public void VisualTuningPreviewsEachSectionBuysForGoldAndRestoresWhenLeft()
	{
		GamePlayer p = Garage(d => Semerka(d, 0f, 1f));
		DataController d = p.Find<DataController>();
		var cc = p.Find<LoadCarsMMController>();
		p.Call("GarageScreen.OpenVisTunPanelHandler");
		Assert.Equal(EUIScreen.EnterVisTunScreen, p.Find<RT_UIController>().GetCurrentScreenType());
		Assert.Equal("ТЮНИНГ", Play.Shown(p, "EnterVisTunScreen/LabelsForLocalize_0"));
		string buy = "VisTunScreen/ContainerTF(Clone)/BottomButtons/BuyButton/Text";
		Action<int, Action, Func<CarVisTunData, bool>, string> section = (type, change, changed, price) =>
		{
			p.Call("GarageScreen.OpenVisTunPanelHandler");
			p.Call("EnterVisTunScreen.ChooseVisTunTypeHandler", type.ToString());
			p.Frames(1);
			change();
			Assert.True(changed(cc.GetVisTunData()));
			Assert.Equal("ОПЛАТИТЬ\\n" + price, Play.Shown(p, buy));
			p.Call("RT_UIController.ReturnBackButtonHandler");
			Assert.False(changed(cc.GetVisTunData()));
		};
		section(0, () => Arrow(p, 0), v => v.BodyKitID == 0, "8 G");
		section(1, () => Arrow(p, 1), v => v.SpoilerID == 4, "5 G");
		section(2, () => Arrow(p, 0), v => v.NeonType == NeonTypeE.Simple, "5 G");
		section(3, () => Arrow(p, 0), v => v.WheelData.DiskID == 22, "5 G");
		section(4, () => Arrow(p, 0), v => v.SuspDistance > 0.55f, "3 G");
		section(5, () => p.Set("RT_UIController/VisTunScreen/ContainerTF(Clone)/ColorPicker(Clone)", "0,0,1"), v => v.BodyColor.Equals(Color.blue), "1 G");

		p.Call("EnterVisTunScreen.ChooseVisTunTypeHandler", "2");
		Arrow(p, 0);
		p.Call("VisTunScreen.BuyTunHandler");
		Assert.Equal("Вы действительно хотите приобрести эту конфигурацию за 5 G?", Play.Shown(p, "ConfirmationWindowGO/Window/Text"));
		p.Call("UIEventConroller.YesButtonHandler");
		Assert.Equal(0.995f, (float)d.CurrentGold, 3);
		Assert.Equal(NeonTypeE.Simple, Car(p, "Semerka").VisTunData.NeonType);
		Assert.Equal(EUIScreen.Garage, p.Find<RT_UIController>().GetCurrentScreenType());
		Assert.Equal("Конфигурация успешно сохранена!", Play.Shown(p, "InformationWindowGO/Window/Text"));
		p.Call("UIEventConroller.PaintButtonHandler");
		Assert.False(p.Find<OrbitalMouseCamera>().enabled);
		Play.NoErrors(p);
	}

	[Fact]
	public void ShopSectionsListTheirItemsAndAnUnpaidPurchaseCreditsNothing()
	{
		GamePlayer p = Play.Veteran(out _);
		DataController d = p.Find<DataController>();
		Func<string[]> names = () => p.Texts().Where(t => t.Contains("/Name: ")).Select(t => t.Substring(t.IndexOf("/Name: ") + 7)).ToArray();
		p.Call("MainMenuScreen.OpenShopHandler");
		p.Call("ShopMenuScreen.ChooseShopGoldHandler");
		Assert.Equal(new[] { "200 G", "600 G", "1 000 G", "2 000 G", "4 000 G", "10K G" }, names());
		p.Key("Escape");
		p.Call("ShopMenuScreen.ChooseShopMoneyHandler");
		Assert.Equal("<size=42>1 500 000 ₽</size>", names()[5]);
		p.Key("Escape");
		p.Call("ShopMenuScreen.ChooseShopSetsHandler");
		Assert.Equal("150 G +\\n<size=42>20 000 ₽</size>", names()[0]);
		Assert.Equal(6, names().Length);

		p.Click("RT_UIController/ShopSectionScreen/PlatesRoots_2/PatternPlate(Clone)");
		Assert.Equal("Покупка не удалась.", Play.Shown(p, "InformationWindowGO/Window/Text"));
		Assert.Equal(0f, (float)d.CurrentGold);
		Assert.Equal(0f, (float)d.CurrentMoney);
		Assert.False(d.Shop.PlayerHasBoughtSmth);
		Play.NoErrors(p);
	}
}
