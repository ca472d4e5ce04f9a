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

	// A screen of the new UI: a component on the RT_UIController object whose content sits under its own closed root, with as many captions as its row of LTableStructs holds.
	static Obj Screen<T>(Obj ui, EUIScreen id, EUIScreen parent, int captions, Action<T> set = null, params Obj[] content) where T : RT_UIBaseScreen
	{
		string root = typeof(T).Name;
		ui.Children.Add(new Obj(root, content).Off());
		return ui.With<T>(s =>
		{
			s.ScreenID = id; s.ParentScreen = parent; s.RootGO = SceneBuilder.Go("RT_UIController/" + root);
			s.LabelsForLocalize = new UnityEngine.UI.Text[captions];
			set?.Invoke(s);
		});
	}

	// A window's own labels: Text children that it holds, so they close with it.
	static Obj Labelled(string window, params string[] labels)
	{
		return new Obj(window, labels.Select(n => new Obj(n).With<UnityEngine.UI.Text>()).ToArray()).Off();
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
			"MoneyGoldWindowGO", "UniqueOfferNotificationGO", "LoadingInternetWindowGO", "BigNeedInternetWindowGO", "IsntEnoughWindowTF", "VKWindowGO", "TaskWindowGO", "ChooseMechanicWindow")
			.Append(Labelled("RateWindowGO", "RateWindowTitle", "RateWindowText", "RateWindowCloseButtonText")).ToArray())
			.With<RT_UIController>(c =>
			{
				Func<string, UnityEngine.UI.Text> rate = n => SceneBuilder.Get<UnityEngine.UI.Text>("RT_UIController/RateWindowGO/" + n);
				c.RateWindowTitle = rate("RateWindowTitle");
				c.RateWindowText = rate("RateWindowText");
				c.RateWindowCloseButtonText = rate("RateWindowCloseButtonText");
			}).With<RT_CameraController>().With<TopPanelMechanicUI>(m => m.MechanicsPlates = new UnityEngine.RectTransform[3])
			.With<ChooseMechanicWindowUI>(m => m.WindowGO = SceneBuilder.Go("RT_UIController/ChooseMechanicWindow")).With<DayTasksUIController>()
			.With<StoryTaskUIController>(c => c.StoryTaskListTF = SceneBuilder.Go("RT_UIController/GarageScreen/StoryTaskListTF").transform);
		Screen<MainMenuScreen>(ui, EUIScreen.MainMenu, EUIScreen.None, 5);
		Screen<ChooseRaceTypeScreen>(ui, EUIScreen.ChooseRaceType, EUIScreen.MainMenu, 4);
		Screen<StoryRaceScreen>(ui, EUIScreen.StoryRace, EUIScreen.ChooseRaceType, 11);
		Screen<MoneyRaceScreen>(ui, EUIScreen.MoneyRace, EUIScreen.ChooseRaceType, 0, s => s.TracksPlates = new UnityEngine.Transform[5]);
		// The upgrade and repair labels sit on buttons, which the screen hides by the label's parent or by their repair block; the repair blocks and
		// the state label sit in the repair block, the body-kit labels and arrows in theirs, both hidden for a car not owned.
		Func<string, UnityEngine.UI.Text> label = b => SceneBuilder.Get<UnityEngine.UI.Text>("RT_UIController/GarageScreen/" + b);
		Func<string, Obj> button = b => new Obj(b, new Obj("Text").With<UnityEngine.UI.Text>());
		Screen<GarageScreen>(ui, EUIScreen.Garage, EUIScreen.MainMenu, 11, s =>
		{
			s.ChangeCarArrows = new UnityEngine.GameObject[2];
			s.ChangeBodykitArrows = new[] { SceneBuilder.Go("RT_UIController/GarageScreen/ChangeBodykitBlockGO/ChangeBodykitArrows_0"), SceneBuilder.Go("RT_UIController/GarageScreen/ChangeBodykitBlockGO/ChangeBodykitArrows_1") };
			s.ParametersValues = new UnityEngine.UI.Text[3]; s.NegativeEffectsLabels = new UnityEngine.UI.Text[3];
			s.UpgradeButtonLabels = new[] { label("UpgradeButton0/Text"), label("UpgradeButton1/Text"), label("UpgradeButton2/Text") };
			s.RepairBlockGO = SceneBuilder.Go("RT_UIController/GarageScreen/RepairBlockGO");
			s.RepairNotInWorkBlockGO = SceneBuilder.Go("RT_UIController/GarageScreen/RepairBlockGO/RepairNotInWorkBlockGO");
			s.RepairInWorkBlockGO = SceneBuilder.Go("RT_UIController/GarageScreen/RepairBlockGO/RepairInWorkBlockGO");
			s.RepairButtonLabel = label("RepairBlockGO/RepairNotInWorkBlockGO/RepairButton/Text");
			s.SkipRepairButtonLabel = label("RepairBlockGO/RepairInWorkBlockGO/SkipButton/Text");
			s.ReduceRepairTimeButtonLabel = label("RepairBlockGO/RepairInWorkBlockGO/ReduceButton/Text");
			s.StatePercentLabel = label("RepairBlockGO/StatePercentLabel");
			s.CurrentBodyKitLabel = label("ChangeBodykitBlockGO/CurrentBodyKitLabel");
			s.BuyBodykitButtonLabel = label("ChangeBodykitBlockGO/BuyBodykitButtonLabel");
		}, button("UpgradeButton0"), button("UpgradeButton1"), button("UpgradeButton2"),
			new Obj("RepairBlockGO", new Obj("RepairNotInWorkBlockGO", button("RepairButton")), new Obj("RepairInWorkBlockGO", button("SkipButton"), button("ReduceButton")),
				new Obj("StatePercentLabel").With<UnityEngine.UI.Text>()),
			new Obj("ChangeBodykitBlockGO", new Obj("CurrentBodyKitLabel").With<UnityEngine.UI.Text>(), new Obj("BuyBodykitButtonLabel").With<UnityEngine.UI.Text>(),
				new Obj("ChangeBodykitArrows_0"), new Obj("ChangeBodykitArrows_1")),
			new Obj("StoryTaskListTF"));
		Screen<ShopMenuScreen>(ui, EUIScreen.Shop, EUIScreen.MainMenu, 8);
		Screen<ShopSectionScreen>(ui, EUIScreen.ShopSection, EUIScreen.Shop, 0, s => s.PlatesRoots = new UnityEngine.RectTransform[6], new Obj("PlatesRoots_0", new Obj("Plate")));
		// The graphics and control buttons are marked by the second of the button sprites; the sliders and toggles call the screen's handlers when changed.
		Screen<SettingsScreen>(ui, EUIScreen.Settings, EUIScreen.MainMenu, 12, s =>
		{
			s.ControlModeSprites = new UnityEngine.Sprite[3];
			s.ButtonStatesSprites = new UnityEngine.Sprite[2];
			s.GraphicsButtons = new UnityEngine.UI.Image[3];
			s.ControlButtons = new UnityEngine.UI.Image[3];
			Func<string, string> at = n => "RT_UIController/SettingsScreen/" + n;
			SceneBuilder.Get<UnityEngine.UI.Slider>(at("SoundSlider")).onValueChanged.AddListener(v => s.ChangeSoundVolumeHandler());
			SceneBuilder.Get<UnityEngine.UI.Slider>(at("MusicSlider")).onValueChanged.AddListener(v => s.ChangeMusicVolumeHandler());
			SceneBuilder.Get<UnityEngine.UI.Toggle>(at("MotionBlurToogle")).onValueChanged.AddListener(v => s.ChangeMBToogleHandler());
			SceneBuilder.Get<UnityEngine.UI.Toggle>(at("RealtimeReflectionToogle")).onValueChanged.AddListener(v => s.ChangeRRToogleHandler());
		}, new Obj("SoundSlider").With<UnityEngine.UI.Slider>(), new Obj("MusicSlider").With<UnityEngine.UI.Slider>(),
			new Obj("MotionBlurToogle").With<UnityEngine.UI.Toggle>(), new Obj("RealtimeReflectionToogle").With<UnityEngine.UI.Toggle>());
		Screen<VisTunScreen>(ui, EUIScreen.VisualTuning, EUIScreen.Garage, 8);
		Screen<EnterVisTunScreen>(ui, EUIScreen.EnterVisTunScreen, EUIScreen.Garage, 7);
		return new[]
		{
			new Obj("ExternalController").With<ExternalController>().With<AdController>().With<Purchaser>(),
			new Obj("TimersController").With<TimersController>().With<CodeStage.AntiCheat.Detectors.TimeCheatingDetector>(),
			new Obj("GameController", Closed("UniqueOfferWindowGO")).With<GameController>(c => c.CurrentUserLevel = 2).With<DataController>().With<CarDatabase>().With<GirlsDatabase>()
				.With<StoryDatabase>().With<RaceDatabase>().With<LoadCarsMMController>().With<UIEventConroller>()
				.With<RT_OffersController>().With<NotificationsController>(),
			new Obj("Sound").With<RT_MusicController>().With<GarageSoundController>(s => s.UpdradeClips = new UnityEngine.AudioClip[3]),
			ui,
			new Obj("UIController", Closed("VKWindowGO", "RateWindowGO", "ConfirmationWindow", "BigNeedInternetWindowGO", "PP_WindowGO")
				.Append(Labelled("SmallLoadingWindow", "SLW_Text")).Append(Labelled("FullLoadingWindow", "FLW_Text")).Append(Labelled("InformationWindow", "IW_ContinueLabel")).Concat(Enumerable.Range(0, 6).Select(i => new Obj("GirlsSprites_" + i, new Obj("LockedPanel"))))
				.Append(new Obj("PriceHolder", new Obj("Price").With<UnityEngine.UI.Text>())).ToArray())
				.With<UIController>(c => c.Price = SceneBuilder.Get<UnityEngine.UI.Text>("UIController/PriceHolder/Price"))
				.With<UISystemLabels>(c =>
				{
					c.SLW_Text = SceneBuilder.Get<UnityEngine.UI.Text>("UIController/SmallLoadingWindow/SLW_Text");
					c.FLW_Text = SceneBuilder.Get<UnityEngine.UI.Text>("UIController/FullLoadingWindow/FLW_Text");
					c.IW_ContinueLabel = SceneBuilder.Get<UnityEngine.UI.Text>("UIController/InformationWindow/IW_ContinueLabel");
				}).With<UIUpgradePanelController>().With<UIPaintPanelController>()
				.With<UIGirlsPanelController>(c => c.GirlsSprites = new UnityEngine.UI.Image[6]),
			Tutorial("TOutlineStartRace", "TOutlineGrindRace", "TOutlineRepair", "TOutlineSkipRepair", "TOutlineUpgrade", "TOutlineChooseMoney",
				"TOutlineChooseStoryTask", "TOutlineAcceptStoryTask"),
			new Obj("Main Camera").With<UnityEngine.Camera>().With<OrbitalMouseCamera>(),
			new Obj("ShadowProjector").With<UnityEngine.Projector>(),
		}.Concat(new[] { "VTC_SS_1", "VTC_SS_2", "VTC_SS_3", "VTC_D_1", "VTC_D_2", "VTC_SP_1", "VTC_SP_2" }.Select(n => new Obj(n))).ToArray();
	}
}
