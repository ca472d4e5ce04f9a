using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Norrinia.Middleware;
using Norrinia.Loader;
using Norrinia.Documents;
using Norrinia;

using ST = StoryTaskTypeE;
using DT = DayTaskTypeE;
using CodeStage.AntiCheat.ObscuredTypes;
using KGFUtils.Connection;
using System;

public class GameController : MonoBehaviour
{
    public DataController Data;
    public CarDatabase CarsDB;
    public GirlsDatabase GirlsDB;
    public StoryDatabase StoryDB;
	public RaceDatabase RacesDB;
    public LoadCarsMMController CarsLoader;
    public UIController UIControl;
	public RT_UIController NewUIControl;
    public UIEventConroller EventControl;
    public MechanicsController MechanicsControl;
	public RT_MusicController MusicControl;
    public ExternalController ExControl;

	private System.Action RewardHandler;

    //Extra

    public int CurrentUserLevel = 0;
    private int _count_offer = 0;

    void Start()
    {
        bool reset_screen_res = false;
        if(!ExternalController.Instance.Initialized)
        {
            ExControl.Init();
            reset_screen_res = true;
        }

		ScreenResController.Init();
        
        BalanceDB.Init();

        Data.Init(this);
        MechanicsControl = new MechanicsController(Data.GetMechanicsData());

        CarsDB.Init(Data.BuyedCars);
        GirlsDB.Init();
        StoryDB.Init();


        TimersController.Instance.CheckRealtime();

        SettingsController.Init(Data.Settings);

        Localiz.Init(this);


        if(!StoryTaskController.Initialized)
        {
            StoryTaskController.Instance.Initialize(Data.StoryTasks);
        }

        if (!DayTasksController.Initialized)
        {
            DayTasksController.Instance.Initialize(Data.DayTasks, Data.DayTaskRegenerateTimer);
        }

		RT_MusicController.Instance.Init();
		GarageSoundController.Instance.Init();

        StartCoroutine(DelaySmth(delegate 
        {
            MusicControl.SetForcedVolumeQuickly(Data.Settings.MusicVolume);
        }, 0.05f));

        CarsLoader.Init(this);
        EventControl.Init(this);

		RacesDB.Init(this);

        RT_OffersController.Instance.Init(this);
        ShopInfo.Init(Data.Shop);

        CalculateAndUpdateUserInfo();


        Debug.Log("pre test");

        string _src_car = (!string.IsNullOrEmpty(Data.CurrentCar)) ? Data.CurrentCar : "Kopeyka";

        CarsLoader.LoadCar(_src_car);


        NewUIControl.Init(this);
        UIControl.Init(this);

        if(!reset_screen_res)
        {
            ScreenResController.Reset();
        }

        BeforeRaceInfo _brd = MiddleSceneData.BeforeRaceData;
        AfterRaceInfo _ard = MiddleSceneData.AfterRaceData;

        if (_ard != null)
        {
            if(!TutorC.IsActive() && !Data.Shop.StarterPackWasOffered)
            {
                Data.Shop.StarterPackWasOffered = true;
                RT_OffersController.Instance.ActivateUniqueOffer(UniqueOfferType.StarterPack);
            }

            if(!TutorC.IsActive())
            {
                Data.RacesCount++;
                CheckBonusWindows(true);
            }
            
            if(_ard.PlayerBuyedGoldInRace > 0)
            {
                ChangeGold(_ard.PlayerBuyedGoldInRace);
                Data.Shop.PlayerHasBoughtSmth = true;
            }

            switch (_brd.BalanceData.Type)
            {
                case RaceType.Boss:

                    if (_ard.BossHasBeenBeated)
                    {
                        Data.GlobalRacePosition = Data.GlobalRacePosition - 10;
                        int _loc_sell = -1;

                        if (Data.GlobalRacePosition >= 900)
                        {
                            AnalyticsController.Instance.SendEvent("PS_NewGlobalRacePos_" + Data.GlobalRacePosition, true);
                        }

                        switch (Data.GlobalRacePosition)
                        {
                            case 900:
                                RT_OffersController.Instance.ActivateUniqueOffer(UniqueOfferType.AfterFirst100Overtakes);
                                break;

                            case 800:
                                _loc_sell = 1;
                                break;

                            case 600:
                                _loc_sell = 2;
                                break;

                            case 400:
                                _loc_sell = 3;
                                break;

                            case 200:
                                _loc_sell = 4;
                                break;
                        }

                        if(_loc_sell != -1)
                        {
                            UniqueOfferType _offer = (UniqueOfferType)(2 + (_loc_sell - 1));

                            if (Data.ForcedOpenedLocations.Count - 1 < _loc_sell || Data.ForcedOpenedLocations[_loc_sell] == 0)
                            {
                                ELocation _elocation = (ELocation)_loc_sell;
                                string _text = string.Format(Localiz.Native("Поздравляем! Ты разблокировал локацию \"{0}\" в режиме гонки на деньги!"), Localiz.Structs["Locations"][_loc_sell]);

                                NewUIControl.OpenNotificationWindow(_text, delegate
                                {
                                    RT_OffersController.Instance.ActivateUniqueOffer(_offer);
                                });
                            }
                            else
                            {
                                RT_OffersController.Instance.ActivateUniqueOffer(_offer);
                            }
                        }

                        Data.AdAndPushData.TryCurrentBossBeatCount = 0;
                    }
                    else
                    {
                        Data.AdAndPushData.TryCurrentBossBeatCount += 1 + _brd.ReloadedCount;
                    }

                    Debug.Log("---TryCurrentBossBeat" + Data.AdAndPushData.TryCurrentBossBeatCount);
                    
                    break;
                case RaceType.Grind:
                    if(_ard.ScoreCount != 0 && Data.GrindRaceRecord < _ard.ScoreCount)
                    {
                        Data.GrindRaceRecord = (ObscuredFloat)_ard.ScoreCount;
                    }

                    Debug.Log("_brd.AdditionalCrashCounter " + _brd.AdditionalCrashCounter);

                    if(!TutorC.IsActive())
                    {
                        CarsLoader.SetAdditionalCrashCounter(_brd.CarDBInfo.Name, _brd.AdditionalCrashCounter);
                    }
                    break;
            }

            Debug.Log("_ard.GoldReward " + _ard.GoldReward);
            Debug.Log("_ard.MoneyReward " + _ard.MoneyReward);

            ChangeGold(_ard.GoldReward);
            ChangeGold(-_ard.GoldCosts);
            ChangeMoney(_ard.MoneyReward);

            if(_ard.CrashCount > 0)
            {
                Debug.Log("_ard.Crash " + _ard.CrashCount);
                CarsLoader.AddCrashCountToCurrentCar(_ard.CrashCount);
            }

            CheckTutorial();
            
            MiddleSceneData.AfterRaceData = null;
            MiddleSceneData.BeforeRaceData = null;

            SaveData();
            NewUIControl.OpenScreen(EUIScreen.Garage);
        }
        else
        {
			if (_brd != null)
			{
            	if (_brd.BalanceData.Type == RaceType.Boss)
            	{
					Data.AdAndPushData.TryCurrentBossBeatCount += 1 + _brd.ReloadedCount;
            	}
                Debug.Log("---TryCurrentBossBeat" + Data.AdAndPushData.TryCurrentBossBeatCount);
            }

            long _dt_to_change_position = Data.AdAndPushData.ForcedChangePositionDT_Ticks;
            if (_dt_to_change_position != 0)
            {
                if(_dt_to_change_position < DateTime.Now.Ticks && Data.GlobalRacePosition < 1000)
                {
                    Data.GlobalRacePosition = Data.GlobalRacePosition + 10;
                    string _text = string.Format(Localiz.Native("Привет! Тебя так долго не было! За это время {0} обогнал тебя! Возвращайся в игру регулярно, чтобы не допустить такого в дальнейшем!"), Localiz.GetBossName((int)Data.GlobalRacePosition - 10));
                    NewUIControl.OpenNotificationWindow(_text);
                    Data.AdAndPushData.ForcedChangePositionDT_Ticks = 0;
                    SaveData();
                }
            }

            NewUIControl.OpenScreen(EUIScreen.MainMenu);
            CheckTutorial();
        }
        
        NotificationsController.Instance.Init();

        StartCoroutine(DelaySmth(delegate
        {
            NotificationsController.Instance.UpdateAllNotifications();
        }, 5));

        if(!Data.StartWindowClosed) Data.StartWindowClosed = true;
    }

    public void CheckBonusWindows(bool _race_has_ended)
    {
        if (_race_has_ended)
        {
            OfferAndShopLoadData _data = Data.Shop;
            bool _is_race_rate_win_open = false;
            if (!_data.PlayerHasRatedGame)
            {
                _data.RacesToRateWindow--;
                Debug.Log("_data.RacesToRateWindow " + _data.RacesToRateWindow);
                if (_data.RacesToRateWindow <= 0)
                {
                    _is_race_rate_win_open = true;
                    NewUIControl.OpenRateWindow();

                    _data.RacesToRateWindow = DataController.RACES_TO_RATE_WINDOW_SKIP;
                }
            }

            if (!_data.PlayerHasJoinedVK)
            {
                _data.RacesToVKWindow--;
                Debug.Log("_data.RacesToVKWindow " + _data.RacesToVKWindow);
                if (_data.RacesToVKWindow <= 0 && !_is_race_rate_win_open)
                {
                    NewUIControl.OpenVKWindow();
                    _data.RacesToVKWindow = DataController.RACES_TO_VK_WINDOW_SKIP;
                }
            }

            Data.Shop = _data;
        }
    }

    public void RateWindowHandler(bool _success)
    {
        if (_success)
        {
            Data.Shop.PlayerHasRatedGame = true;
        }

        SaveData();
    }

    public void VKWindowHandler(bool _success)
    {
        if (_success && !Data.Shop.PlayerHasJoinedVK)
        {
            Data.Shop.PlayerHasJoinedVK = true;
            float _grand_count = BalanceDB.GetRewardForVKJoining();
            ChangeGold(_grand_count);

            NewUIControl.OpenInformationWindow(
                string.Format(Localiz.Native("Отлично! Теперь ты часть нашего сообщества! Награда в {0} зачислена на счёт! Хорошей игры! ;)"), Localiz.Gold(_grand_count)), true);
        }

        SaveData();
    }

    public void CheckTutorial()
    {
        TutorialData _tut = Data.Tutorial;

        if (!_tut.TutorialHasBeenCompleted)
        {
            if (string.IsNullOrEmpty(Data.CurrentCar))
            {
                CarsLoader.BuyCar(true);
            }

            if (MiddleSceneData.AfterRaceData != null)
            {
                _tut.TutorialIsActive = true;
                _tut.CurrentTutorialStage = TutorC.GetCurrentStage();
                SaveData();
            }

            if (_tut.TutorialIsActive && _tut.CurrentTutorialStage != TStageE.LearningInStoryRace)
            {
                switch (_tut.CurrentTutorialStage)
                {
                    case TStageE.LearningInGarage1:
                        TutorC.InitializeScene();
                        CarsLoader.TutorDamageCar();
                        CarsLoader.SwitchCar(0, false);

                        NewUIControl.OpenScreen(EUIScreen.Garage);
                        TutorC.OpenStep(TStepE.S2_AboutUpgrade0);
                        NewUIControl.DayTaskUI.HideSideButton();
                        break;
                    case TStageE.LearningInGarage2:
                        ExControl.AdControl.Init();

                        TutorC.InitializeScene();
                        CarsLoader.TutorDamageCar();
                        CarsLoader.SwitchCar(0, false);
                        Data.CurrentMoney = CarsLoader.CalculatePricesForUpgrade()[0];

                        NewUIControl.OpenScreen(EUIScreen.Garage);
                        TutorC.OpenStep(TStepE.S4_AboutRepair0);
                        NewUIControl.DayTaskUI.HideSideButton();
                        break;
                    case TStageE.LearningInGrindRace:
                        TutorC.SetStage(TStageE.LearningInGrindRace);

                        RacesDB.LoadRace(RaceType.Grind);
                        break;
                }
            }
            else
            {
                _tut.CurrentTutorialStage = TStageE.LearningInStoryRace;
                _tut.TutorialIsActive = true;

				AnalyticsController.Instance.SendEvent("PS_FirstLaunch", true);

                TutorC.SetStage(TStageE.LearningInStoryRace);
				RacesDB.LoadRace(RaceType.Boss);
            }
        }
        else
        {
            ExControl.AdControl.Init();
        }

        ExControl.AdControl.InitAdMenuTimer();

        if(!ShopInfo.AdDisabled)
        {
            ExternalController.Instance.AdControl.VisibleGarageBanner(true);
        }
    }
   
    public void BuyVisTun(float _price)
    {
        if (CheckGold(_price))
        {
            if (StoryTaskController.Instance.IsActiveTaskWithTypeExists(ST.BuyVisuals))
            {
                List<StoryTaskData> _tasks = StoryTaskController.Instance.GetActiveTasks();
                for (int i = 0; i < _tasks.Count; i++)
                {
                    StoryTaskData _task = _tasks[i];
                    if (_task.Type == ST.BuyVisuals)
                    {
                        _task.Completed = true;
                    }
                }
            }

            ChangeGold(-_price);
            CarsLoader.SaveVisTunData();

            NewUIControl.OpenInformationWindow(Localiz.Native("Конфигурация успешно сохранена!"), true);
            NewUIControl.OpenScreen(EUIScreen.Garage);
        }
        else
        {
            NewUIControl.OpenIsntEnoughMoneyWindow();
        }
    }

    public void BuyLocation(int _id, float _price)
    {
        if (CheckGold(_price))
        {
            Data.ForcedOpenedLocations[_id] = 1;
            NewUIControl.OpenInformationWindow(Localiz.Native("Поздравляем! Локация разблокирована!"), true);
            NewUIControl.UpdateCurrentScreen();
            ChangeGold(-_price);
        }
        else
        {
            NewUIControl.OpenIsntEnoughMoneyWindow();
        }
    }

    public IEnumerator DelaySmth(System.Action _act, float _time)
    {
        yield return new WaitForSeconds(_time);

        _act();

        yield return null;
    }

    public GirlBonusType GetCurrentGirlBonus()
    {
        if (Data.CurrentGirlID != -1) return GirlsDB.Girls[Data.CurrentGirlID].BonusType;

        return GirlBonusType.Beauty;
    }

    public float GetCurrentGirlBonusValue()
    {
        if (Data.CurrentGirlID != -1) return GirlsDB.Girls[Data.CurrentGirlID].BonusValue * 0.01f;

        return 0;
    }

    public void CalculateAndUpdateUserInfo()
    {
        ObscuredFloat _money = Data.CurrentMoney;
        string _money_h = Localiz.Money(_money);
        string _gold_h = Localiz.Gold(Data.CurrentGold);
        
        NewUIControl.UpdateMoneyAndGoldValues(_money_h, _gold_h);
    }
	

	public void SuccessRewardVideoHandler() 
    {
		if(RewardHandler != null) RewardHandler();
		RewardHandler = null; 
	}

    public bool CheckMoney(float _price)
    {
        float _money = Data.CurrentMoney;
        float _res = _money - _price;
        if (_res < 0 && _res > -0.001f) _res = 0;

        return _res >= 0;
    }

    public bool CheckGold(float _price)
    {
        float _gold = Data.CurrentGold;
        float _res = _gold - _price;
        if (_res < 0 && _res > -0.001f) _res = 0;

        return _res >= 0;
    }

    public void LoadRace()
    {
        MiddleSceneData.NextScene = 2;
        Application.LoadLevel(1);
    }

    public void ChangeMoney(float _price)
    {
        Data.CurrentMoney = (float)Data.CurrentMoney + _price;
        if (_price > 0)
        {
            Data.TotalMoney = (float)Data.TotalMoney + _price;
        }
        CalculateAndUpdateUserInfo();
    }

    public void ChangeGold(float _price)
    {
        Data.CurrentGold = (float)Data.CurrentGold + _price;

        CalculateAndUpdateUserInfo();
    }

    public void SaveData()
    {
        Data.Save();
        Debug.Log("Data saved");
    }

    void Update()
    {
        MechanicsControl.Update();
        

#if UNITY_EDITOR
        if (Input.GetKeyUp(KeyCode.J))
        {
            RT_OffersController.Instance.ActivateUniqueOffer((UniqueOfferType)(_count_offer++));
        }
#endif

        if (Input.GetKeyUp(KeyCode.S))
        {
            SaveData();
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (RT_OffersController.Instance.IsOfferWindowOpened())
            {
                RT_OffersController.Instance.CloseUniqueOfferWindow();
            }
            else if(NewUIControl.StoryTaskUI.IsTaskWindowOpened())
            {
                if(!TutorC.IsActive()) NewUIControl.StoryTaskUI.HideTaskWindow();
            }
            else if (!NewUIControl.isBonusWindowActive())
            {
                if(NewUIControl.IsAvailableToReturn())
                {
                    NewUIControl.ReturnBackButtonHandler();
                    return;
                }

                EventControl.RegisteredHandler = delegate
                {
                    Application.Quit();
                };

                if(NotificationsController.Instance!=null) NotificationsController.Instance.UpdateAllNotifications();
                SaveData();
                NewUIControl.OpenConfirmationWindow("GameExitTitle", "GameExitText", _buttons: "CW_WindowDefaultButtons");
            }
        }

#if UNITY_EDITOR
        if (Input.GetKeyUp(KeyCode.Keypad1))
        {
            StoryTaskController.Instance.GetActiveTasks()[0].Completed = true;
            NewUIControl.StoryTaskUI.FillStoryTaskList();
        }

        if (Input.GetKeyUp(KeyCode.Keypad2))
        {
            StoryTaskController.Instance.GetActiveTasks()[1].Completed = true;
            NewUIControl.StoryTaskUI.FillStoryTaskList();
        }

        if (Input.GetKeyUp(KeyCode.Keypad3))
        {
            StoryTaskController.Instance.GetActiveTasks()[2].Completed = true;
            NewUIControl.StoryTaskUI.FillStoryTaskList();
        }
#endif
    }
}
