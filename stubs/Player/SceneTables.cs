// The scene and prefab tables: per scene index its named objects and scripts, per Resources path a prefab; only inspector values the code reads and never sets.
using System;
using System.Collections.Generic;
using System.Linq;

public static partial class SceneTables
{
	public static readonly string[] Names = new[] { "garage", "loading" }.Concat(Enum.GetNames(typeof(ELocation)).Select(n => n.ToLower())).ToArray();

	public static Obj[] Scene(int index)
	{
		switch (index)
		{
			case 0: return Garage();
			case 1: return new[] { new Obj("LoadingScene").With<LoadingSceneController>() };
			default: return RaceScene();
		}
	}

	public static readonly Dictionary<string, Func<Obj>> Prefabs = WithCars(RacePrefabs());

	// A player car (URPlayerCars/<name>, one for each car of the balance table): the parts the code finds by name without a null check;
	// the loading screen's camera with the child the code takes by index.
	static Dictionary<string, Func<Obj>> WithCars(Dictionary<string, Func<Obj>> prefabs)
	{
		foreach (BalanceCarsData c in ((BalanceCars)UnityEngine.Resources.Load("Balance/BalanceCars", typeof(BalanceCars))).dataArray)
		{
			string name = c.Name;
			prefabs["URPlayerCars/" + name] = () => new Obj(name,
				new Obj("Body", new Obj("kit_standart", new Obj("rear_lights")), new Obj("kit01", new Obj("kit01_body")), new Obj("driver"), new Obj("exhausts"), new Obj("spoiler_position")),
				new Obj("wheels_kit_standart", new[] { "FL", "FR", "RL", "RR" }.Select(w => new Obj("wheel" + w, new Obj("Tire" + w))).ToArray()),
				new Obj("NeonParent", new Obj("neon_plane_front"), new Obj("neon_plane_left"), new Obj("neon_plane_right"), new Obj("neon_plane_rear")),
				new Obj("Collider", new Obj("Trigger").With<UnityEngine.MeshCollider>().With(Size(1.8f, 1.4f, 4.2f))));
		}
		prefabs["LoadingScreenCamera"] = () => new Obj("LoadingScreenCamera", new Obj("Waiting"));
		return prefabs;
	}

	// A screen of the new UI: a component on the RT_UIController object whose content sits under its own closed root.
	static Obj Screen<T>(Obj ui, EUIScreen id, EUIScreen parent, Action<T> set = null, params Obj[] content) where T : RT_UIBaseScreen
	{
		string root = typeof(T).Name;
		ui.Children.Add(new Obj(root, content).Off());
		return ui.With<T>(s => { s.ScreenID = id; s.ParentScreen = parent; s.RootGO = SceneBuilder.Go("RT_UIController/" + root); set?.Invoke(s); });
	}

	// Windows that the code opens and closes; they start closed.
	static Obj[] Closed(params string[] names) { return names.Select(n => new Obj(n).Off()).ToArray(); }

	// The tutorial's panels and its outlines (TOutlineObject, found by name by TutorUIC.ShowOutline); all start hidden.
	static Obj Tutorial(params string[] outlines)
	{
		return new Obj("Tutorial", Closed("SimplePanelGO", "BigPanelGO").Concat(outlines.Select(n => new Obj(n).With<TOutlineObject>().Off())).ToArray())
			.With<TutorUIC>(t => t.OutlinesGOs = outlines.Select(n => t.transform.Find(n).GetComponent<TOutlineObject>()).ToArray());
	}

	static Obj[] Garage()
	{
		var ui = new Obj("RT_UIController", Closed("FullLoadingWindow", "InformationWindowGO", "NotificationWindowGO", "ConfirmationWindowGO",
			"MoneyGoldWindowGO", "UniqueOfferNotificationGO", "LoadingInternetWindowGO", "BigNeedInternetWindowGO", "IsntEnoughWindowTF", "VKWindowGO", "RateWindowGO", "TaskWindowGO", "ChooseMechanicWindow"))
			.With<RT_UIController>().With<RT_CameraController>().With<TopPanelMechanicUI>(m => m.MechanicsPlates = new UnityEngine.RectTransform[3])
			.With<ChooseMechanicWindowUI>(m => m.WindowGO = SceneBuilder.Go("RT_UIController/ChooseMechanicWindow")).With<DayTasksUIController>().With<StoryTaskUIController>();
		Screen<MainMenuScreen>(ui, EUIScreen.MainMenu, EUIScreen.None);
		Screen<ChooseRaceTypeScreen>(ui, EUIScreen.ChooseRaceType, EUIScreen.MainMenu);
		Screen<StoryRaceScreen>(ui, EUIScreen.StoryRace, EUIScreen.ChooseRaceType);
		Screen<MoneyRaceScreen>(ui, EUIScreen.MoneyRace, EUIScreen.ChooseRaceType, s => s.TracksPlates = new UnityEngine.Transform[5]);
		// The upgrade and repair labels sit on buttons, which the screen hides by the label's parent or by their repair block.
		Func<string, UnityEngine.UI.Text> label = b => SceneBuilder.Get<UnityEngine.UI.Text>("RT_UIController/GarageScreen/" + b + "/Text");
		Func<string, Obj> button = b => new Obj(b, new Obj("Text").With<UnityEngine.UI.Text>());
		Screen<GarageScreen>(ui, EUIScreen.Garage, EUIScreen.MainMenu, s =>
		{
			s.ChangeCarArrows = new UnityEngine.GameObject[2]; s.ChangeBodykitArrows = new UnityEngine.GameObject[2];
			s.ParametersValues = new UnityEngine.UI.Text[3]; s.NegativeEffectsLabels = new UnityEngine.UI.Text[3];
			s.UpgradeButtonLabels = new[] { label("UpgradeButton0"), label("UpgradeButton1"), label("UpgradeButton2") };
			s.RepairButtonLabel = label("RepairNotInWorkBlockGO/RepairButton");
			s.SkipRepairButtonLabel = label("RepairInWorkBlockGO/SkipButton");
			s.ReduceRepairTimeButtonLabel = label("RepairInWorkBlockGO/ReduceButton");
		}, button("UpgradeButton0"), button("UpgradeButton1"), button("UpgradeButton2"), new Obj("RepairNotInWorkBlockGO", button("RepairButton")),
			new Obj("RepairInWorkBlockGO", button("SkipButton"), button("ReduceButton")));
		Screen<ShopMenuScreen>(ui, EUIScreen.Shop, EUIScreen.MainMenu);
		Screen<ShopSectionScreen>(ui, EUIScreen.ShopSection, EUIScreen.Shop, s => s.PlatesRoots = new UnityEngine.RectTransform[6], new Obj("PlatesRoots_0", new Obj("Plate")));
		Screen<SettingsScreen>(ui, EUIScreen.Settings, EUIScreen.MainMenu, s => s.ControlModeSprites = new UnityEngine.Sprite[3]);
		Screen<VisTunScreen>(ui, EUIScreen.VisualTuning, EUIScreen.Garage);
		Screen<EnterVisTunScreen>(ui, EUIScreen.EnterVisTunScreen, EUIScreen.Garage);
		return new[]
		{
			new Obj("ExternalController").With<ExternalController>().With<AdController>().With<Purchaser>(),
			new Obj("TimersController").With<TimersController>().With<CodeStage.AntiCheat.Detectors.TimeCheatingDetector>(),
			new Obj("GameController", Closed("UniqueOfferWindowGO")).With<GameController>().With<DataController>().With<CarDatabase>().With<GirlsDatabase>()
				.With<StoryDatabase>().With<RaceDatabase>().With<LoadCarsMMController>().With<UIEventConroller>()
				.With<RT_OffersController>().With<NotificationsController>(),
			new Obj("Sound").With<RT_MusicController>().With<GarageSoundController>(s => s.UpdradeClips = new UnityEngine.AudioClip[3]),
			ui,
			new Obj("UIController", Closed("VKWindowGO", "RateWindowGO", "SmallLoadingWindow", "FullLoadingWindow", "InformationWindow",
				"ConfirmationWindow", "BigNeedInternetWindowGO", "PP_WindowGO").Concat(Enumerable.Range(0, 6).Select(i => new Obj("GirlsSprites_" + i, new Obj("LockedPanel"))))
				.Append(new Obj("PriceHolder", new Obj("Price").With<UnityEngine.UI.Text>())).ToArray())
				.With<UIController>(c => c.Price = SceneBuilder.Get<UnityEngine.UI.Text>("UIController/PriceHolder/Price")).With<UISystemLabels>().With<UIUpgradePanelController>().With<UIPaintPanelController>()
				.With<UIGirlsPanelController>(c => c.GirlsSprites = new UnityEngine.UI.Image[6]),
			Tutorial("TOutlineStartRace", "TOutlineGrindRace", "TOutlineRepair", "TOutlineSkipRepair", "TOutlineUpgrade", "TOutlineChooseMoney",
				"TOutlineChooseStoryTask", "TOutlineAcceptStoryTask"),
			new Obj("Main Camera").With<UnityEngine.Camera>(),
			new Obj("ShadowProjector").With<UnityEngine.Projector>(),
		}.Concat(new[] { "VTC_SS_1", "VTC_SS_2", "VTC_SS_3", "VTC_D_1", "VTC_D_2", "VTC_SP_1", "VTC_SP_2" }.Select(n => new Obj(n))).ToArray();
	}
}
