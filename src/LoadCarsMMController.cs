using UnityEngine;
using System.Collections.Generic;

public class LoadCarsMMController : MonoBehaviour
{
    public Transform CarPosition;
    CarDatabase CarsDB;
    GameController GameControl;

    Object CurrentCar;
    List<string> CarsCollections;
    int CurrentCarIndex;
    Transform CurrentCarTF;
    InitializeVisualTuning VisTunComp;

    CarDBInfo CurrentCarDBData;
    CarGameInfo CurrentCarGameData;
    
    GarageScreen GarageUIControl;

    public void Init(GameController _game_c)
    {
        GameControl = _game_c;
        CarsDB = GameControl.CarsDB;
        CurrentCar = null;

        CarsCollections = CarsDB.GetCarsCollection();
    }

    public void LoadCar(string _name)
    {
        Debug.Log("LoadCar URPlayerCars/" + _name);
        CurrentCar = (GameObject)Instantiate(Resources.Load("URPlayerCars/" + _name, typeof(GameObject)));

        Transform TF = ((GameObject)CurrentCar).transform;
        CurrentCarIndex = CarsCollections.IndexOf(_name);
        TF.position = CarPosition.localPosition;
        TF.eulerAngles = CarPosition.eulerAngles;
		
		Transform lensLights = TF.Find("Body").Find("LensLights");
		GameObject[] LightsToDesactive = new GameObject[]{lensLights.Find("LeftRearLight").gameObject, lensLights.Find("RightRearLight").gameObject};

		for (int i = 0; i < LightsToDesactive.Length; i++)
		{
		    LightsToDesactive[i].SetActive(false);
		}

        FlareController CompFlareCntrl = TF.gameObject.AddComponent<FlareController>();

        CarDBInfo Current_CarDB = CarsDB.CarsData.Find((_c) => { return _c.Name == _name;});
        CarGameInfo Current_CarStats = CarsDB.BuyedCars.Find((_c) => { return _c.DB_Info.Name == _name; });

        CurrentCarTF = TF;

        Destroy(TF.Find("Collider").gameObject);

        CurrentCarDBData = Current_CarDB;
        CurrentCarGameData = Current_CarStats;

        VisTunComp = TF.gameObject.AddComponent<InitializeVisualTuning>();
        VisTunComp.Init(CurrentCarDBData.Name, false);
        CompFlareCntrl.MainInit();

        Debug.Log("BalanceDB.CalculateDamageByOneCrash " + BalanceDB.CalculateDamageByOneCrash(CurrentCarDBData));

        if (Current_CarStats != null)
        {
            GameControl.Data.CurrentCar = Current_CarDB.Name;
            GameControl.SaveData();
        }

        // загружаем сохраненные тюнинговые данные
        LoadSavedVisTunData();
    }

    public void LoadSavedVisTunData()
    {
        CarVisTunData VisTunData;
		
        if (HasCurrentCarBought())
		{
            VisTunData = GameControl.Data.BuyedCars
                .Find((_c) => { return _c.Name == CurrentCarDBData.Name; }).VisTunData;
        }
        else
        {
            VisTunData = GetEmptyVisTunData();
        }
		
        VisTunComp.InitializeVisTun(VisTunData);
		
		UpdateVisTunData(VisTunData.Copy(), VisTunSectionE.BodyKits);
    }

    public CarVisTunData GetEmptyVisTunData()
    {
        return new CarVisTunData(){
            BodyColor = VisTunComp.GetBodyColor(),
            BodyKitID = -1,
            NeonType = NeonTypeE.None,
            NeonColor = Color.red,
            SpoilerID = -1,
            SuspDistance = 0.5f,
            SuspLimits = CurrentCarDBData.SuspLimits,
            WheelData = CurrentCarDBData.WheelData
        };
    }

    public CarVisTunData GetVisTunData()
    {
        // спец случай для обучающей гонки
        if (TutorC.IsATStage(TStageE.LearningInGrindRace))
        {
            CarVisTunData result = GetEmptyVisTunData();
            result.BodyKitID = 1;
            return result;
        }

        return CurrentCarGameData.VisTunData;
    }

    public void UpdateVisTunData(CarVisTunData _new_vtd, VisTunSectionE _section)
    {
        // сохранение данных
        if (CurrentCarGameData != null)
        {
            CurrentCarGameData.VisTunData = _new_vtd;
        }

        if (_section == VisTunSectionE.Paint)
        {
            VisTunComp.UpdateOnlyBodyColor(_new_vtd);
        }
        else if (_section == VisTunSectionE.Neon)
        {
            VisTunComp.UpdateOnlyNeon(_new_vtd);
        }
        else
        {
            VisTunComp.InitializeVisTun(_new_vtd);
        }
    }

    public void SaveVisTunData()
    {
        GameControl.Data.BuyedCars.Find((_c) => { return _c.Name == CurrentCarDBData.Name; }).VisTunData = CurrentCarGameData.VisTunData;
        GameControl.SaveData();
    }
    #region CAR UPGRADES
    public InitializeVisualTuning GetVisTunControl()
    {
        return VisTunComp;
    }

    public void RegisterGarageUI(GarageScreen _garage_ui)
    {
        GarageUIControl = _garage_ui;
    }

    public void UnregisterGarageUI()
    {
        GarageUIControl = null;
    }

    public void UpdateCarUI()
    {
        GameControl.UIControl.UpdateArrow((CurrentCarIndex != 0), (CurrentCarIndex != CarsCollections.Count - 1));
    }

    public int[] GetCurrentCarIndexInformation()
    {
        return new int[] { CurrentCarIndex, GameControl.CarsDB.CarsData.Count };
    }

    public void OpenPaintPanel()
    {
        GameControl.UIControl.OpenPaintPanel(CurrentCarDBData.BalanceData.Pricemoney * 0.03f);
    }

    public void OpenPaintConfirmationWindow()
    {
        float price = CurrentCarDBData.BalanceData.Pricemoney * 0.03f;

        if (GameControl.CheckMoney(price))
        {
            GameControl.NewUIControl.OpenConfirmationWindow("PaintConfirmationTitle", "PaintConfirmationText", price, false, true);
        }
        else
        {
            GameControl.NewUIControl.OpenIsntEnoughMoneyWindow();
        }
    }

    public bool HasCurrentCarBought()
    {
        return (CurrentCarGameData != null);
    }

    public CarGameInfo GetCurrentCarInfo()
    {
        return CurrentCarGameData;
    }

    public CarDBInfo GetCurrentCarDBInfo()
    {
        return CurrentCarDBData;
    }

    public float[] GetCurrentCarParameters()
    {
        int[] upg_array = new int[3];
        float hs = 1f;

        if (CurrentCarGameData != null)
        {
            upg_array = CurrentCarGameData.UpgradesLevels;
            hs = CurrentCarGameData.HealthState;
        }

        return BalanceDB.CalculateCarParametersWithNA(upg_array, CurrentCarDBData, hs);
    }

    public float[] CalculateUpgradesDiff()
    {
        return BalanceDB.CalculateUpgradesDiff(CurrentCarGameData.UpgradesLevels, CurrentCarGameData.DB_Info);
    }

    public bool[] IsUpgradePossible()
    {
        return BalanceDB.IsItPossibleToUpgradeCar(CurrentCarGameData.UpgradesLevels, CurrentCarGameData.DB_Info);
    }

    public float[] CalculatePricesForUpgrade()
    {
        return BalanceDB.CalculatePricesForUpgrade(CurrentCarGameData.UpgradesLevels, CurrentCarGameData.DB_Info);
    }

    public float[] GetCurrentCarNegativeAffects()
    {
        return BalanceDB.CalculateNegativeAffects(CurrentCarGameData.UpgradesLevels, CurrentCarDBData, CurrentCarGameData.HealthState);
    }

    public DamageTypeE GetCurrentCarDamagesTypes()
    {
        return BalanceDB.CalculateDamagesType(CurrentCarDBData, CurrentCarGameData.HealthState);
    }

    public float GetCurrentCarRepairPrice()
    {
        return BalanceDB.CalculateRepairPrice(CurrentCarGameData.UpgradesLevels, CurrentCarDBData, CurrentCarGameData.HealthState);
    }

    public float GetCurrentCarHealthState()
    {
        if (CurrentCarGameData == null)
        {
            return 1f;
        }

        return CurrentCarGameData.HealthState;
    }

    public float GetCurrentCarAddCrashCounter()
    {
        if (CurrentCarGameData == null)
        {
            return 0;
        }

        return CurrentCarGameData.AdditionalCrashCounter;
    }

    public bool GetCurrentCarRepairingState()
    {
        return CurrentCarGameData.CarIsRepairingNow;
    }

    public float GetCurrentCarScore()
    {
        int[] upg_array = new int[3];
        float hs = 1f;

        if (CurrentCarGameData != null)
        {
            upg_array = CurrentCarGameData.UpgradesLevels;
            hs = CurrentCarGameData.HealthState;
        }

        return BalanceDB.CalculateCarScore(upg_array, CurrentCarDBData, hs);
    }

    public float CalculateDamageByOneCrash()
    {
        return BalanceDB.CalculateDamageByOneCrash(CurrentCarDBData) * 1.02f;
    }

    public void AddCrashCountToCurrentCar(int _count = 1)
    {
        float damage = CalculateDamageByOneCrash() * _count;

        float new_hs = CurrentCarGameData.HealthState - damage;
        if (new_hs <= 0.25f)
        {
            new_hs = 0.25f;
        }

        CurrentCarGameData.HealthState = new_hs;
        GameControl.CarsDB.BuyedCars.Find((_c) => { return _c.DB_Info.Name == CurrentCarDBData.Name; }).HealthState
            = new_hs;
        GameControl.Data.BuyedCars.Find((_c) => { return _c.Name == CurrentCarDBData.Name; }).HealthState
            = new_hs;
    }

    public void TutorDamageCar()
    {
        float make_broke = 0.436f;
        GameControl.CarsDB.BuyedCars.Find((_c) => { return _c.DB_Info.Name == CurrentCarDBData.Name; }).HealthState
            = make_broke;
        GameControl.Data.BuyedCars.Find((_c) => { return _c.Name == CurrentCarDBData.Name; }).HealthState
            = make_broke;
    }

    void RepairCarInstant()
    {
        float full_hs = 1;
        GameControl.CarsDB.BuyedCars.Find((_c) => { return _c.DB_Info.Name == CurrentCarDBData.Name; }).HealthState
            = full_hs;
        GameControl.Data.BuyedCars.Find((_c) => { return _c.Name == CurrentCarDBData.Name; }).HealthState
            = full_hs;
    }

    public float GetCurrentCarBasePrice()
    {
        float basePriceInMony = GetCurrentCarMoneyPrice();
        float basePriceInGold = GetCurrentCarGoldPrice()/1000f;

        if (basePriceInMony == 0)
        {
            basePriceInMony = BalanceDB.ConvertGoldToMoney(basePriceInGold);
        }
        return basePriceInMony;
    }
    public float GetCurrentCarMoneyPrice()
    {
        return CurrentCarDBData.BalanceData.Pricemoney;
    }

    public float GetCarSellPrice(CarDBInfo _db_info)
    {
        float basePrice = _db_info.BalanceData.Pricemoney;

        if (basePrice == 0)
        {
            float basePricegold = _db_info.BalanceData.Pricegold/1000f;
            basePrice = BalanceDB.ConvertGoldToMoney(basePricegold);
        }
        basePrice *= 0.3f;
        return basePrice;
    }

	public float GetCurrentCarGoldPrice()
	{
		return CurrentCarDBData.BalanceData.Pricegold;
	}

    public string GetCurrentCarDBName()
    {
        return CurrentCarDBData.Name;
    }

    public string GetCurrentCarName()
    {
        if (!string.IsNullOrEmpty(CurrentCarDBData.RussianName))
        {
            return CurrentCarDBData.RussianName;
        }

        return CurrentCarDBData.Name;
    }

    public int[] GetCurrentCarUpgradeLevels()
    {
        if (CurrentCarGameData == null)
        {
            return new int[3];
        }
        return CurrentCarGameData.UpgradesLevels;
    }

    public void VisibleShadowProjector(bool _vis)
    {
        GameObject GO = GameObject.Find("ShadowProjector");
        Projector GOProj = GO.GetComponent<Projector>();

        GOProj.enabled = _vis;
    }

    public void OpenSellCarWindow()
	{
		if (GameControl.Data.BuyedCars.Count > 1)
		{
            GameControl.NewUIControl.OpenConfirmationWindow("ConfirmationTitle", "SellCarWindowText", 
                GetCarSellPrice(CurrentCarDBData), false, true);
		}
		else
		{
            GameControl.NewUIControl.OpenInformationWindow(Localiz.Native("Вы не можете продать единственную машину в гараже!"), true);
		}
	}

	public void OpenTradeInWindow()
	{
		if (GetCurrentCarMoneyPrice() == 0)
		{
			return;
		}
        // условие - машина в БД штука только одна
		if (GameControl.Data.BuyedCars.Count == 1)
        {
            float charge = CalculateTradeInCharge();
            GameControl.NewUIControl.OpenConfirmationWindow("ConfirmationTitle", 
                charge > 0 ? "TradeInWindowTextWithCharge" : "TradeInWindowTextWithoutCharge", 
                Mathf.Abs(charge), false, true);
        }
	}

    public float CalculateTradeInCharge()
    {
        Debug.Log("CalculateTradeInCharge");
        float charge = CurrentCarDBData.BalanceData.Pricemoney;
        CarDBInfo usedCarBD = GameControl.CarsDB.BuyedCars[0].DB_Info;
        charge -= GetCarSellPrice(usedCarBD);
        return charge;
    }
	
	public void BuyCar()
	{
		BuyCar(false, true);
	}

    public int GetBodyKitsCount()
    {
        return VisTunComp.GetBodyKitsCount();
    }

    public void BuyCar(bool without_money, bool _gold = false, int _offer_purchase_kit_id = -1)
    {
        CarDBInfo DBData = CurrentCarDBData;

        AnalyticsController.Instance.SendEvent("success_buy_car_" + DBData.Name);

        CarGameInfo CGI = new CarGameInfo(DBData);
        CGI.HealthState = 1f; // стандартное значение 1
        CGI.UpgradesLevels = new int[6];

        CGI.VisTunData = GetEmptyVisTunData();

        if (_offer_purchase_kit_id != -1)
        {
            CGI.VisTunData.BodyKitID = _offer_purchase_kit_id;
        }

        CarsDB.BuyedCars.Add(CGI);
        
        GameControl.Data.BuyedCars.Add(new CarLoadInfo(DBData.Name, CGI.HealthState, 0, 0, CGI.UpgradesLevels, CGI.VisTunData));
        CurrentCarGameData = CarsDB.BuyedCars.Find((_c) => { return _c.DB_Info.Name == DBData.Name; });

        GameControl.Data.CurrentCar = DBData.Name;

        if (!without_money)
        {
            if (_gold)
            {
                GameControl.ChangeGold(-DBData.BalanceData.Pricegold/ 1000f);
            }
            else
            {
                GameControl.ChangeMoney(-DBData.BalanceData.Pricemoney);
            }

            GameControl.NewUIControl.OpenInformationWindow(Localiz.Native("Автомобиль успешно приобретён."), true);
        }

        if (without_money && DBData.Name == "Kopeyka")
        {
        }
        else if (StoryTaskController.Instance.IsActiveTaskWithTypeExists(StoryTaskTypeE.BuyCar))
        {
            List<StoryTaskData> CurTasks = StoryTaskController.Instance.GetActiveTasks();

            // проверка выполнения заданий
            for (int i = 0; i < CurTasks.Count; i++)
            {
                StoryTaskData CurTask = CurTasks[i];

                if (CurTask.Type == StoryTaskTypeE.BuyCar)
                    {
                        CurTask.Completed = true;
                    }
            }
        }

        GameControl.SaveData();
        GameControl.NewUIControl.UpdateCurrentScreen();
    }

    public bool IsTradeInPossible()
    {
        return (CarsDB.BuyedCars.Count == 1 && GetCurrentCarMoneyPrice() != 0);
    }

    public void TradeInCar()
    {
        float tradeInCharge = CalculateTradeInCharge();
            
        if (tradeInCharge > 0 && GameControl.CheckMoney(tradeInCharge) || tradeInCharge <= 0)
        {
            string old_car = CarsDB.BuyedCars[0].DB_Info.Name;
            string new_car = GetCurrentCarDBName();

            SellCar(true);
            BuyCar(false, false);
            
            AnalyticsController.Instance.SendEvent("success_tradein_" + old_car + "_" + new_car);
        }
        else
        {            
            StartCoroutine(GameControl.DelaySmth(() =>
            {
                GameControl.NewUIControl.OpenIsntEnoughMoneyWindow();
            }, 0.1f));
        }
    }
    public void UpgradeCarHandler(int _upg_id)
    {
        // проверка на починку
        if (GetCurrentCarRepairingState())
        {
            GameControl.NewUIControl.OpenInformationWindow(Localiz.Native("Автомобиль нельзя апгрейдить во время ремонта - дождитесь окончания ремонта!"), true);
            return;
        }

        if (GetCurrentCarDamagesTypes() != DamageTypeE.None)
        {
            GameControl.NewUIControl.OpenInformationWindow(Localiz.Native("Апгрейдить подбитый автомобиль нет смысла - сначала отремонтируйте его!"), true);
            return;
        }

        float cash_price = CalculatePricesForUpgrade()[_upg_id];
        float gold_price = BalanceDB.ConvertMoneyToGold(cash_price);

        // открываем окно выбора валюты для установки апгрейда
        GameControl.NewUIControl.OpenMoneyGoldWindow(
            Localiz.Native("Выбери валюту для оплаты установки апгрейда"),
            cash_price, 
            gold_price, 
            new System.Action<int>((_var) => {
                System.Action __Upgrade = () =>
                {
                    GarageSoundController.Instance.PlayUpgradeSound(_upg_id);
                    
                    CarDBInfo DBData = CurrentCarDBData;
                    int UpgLevel = CurrentCarGameData.UpgradesLevels[_upg_id] + 1;

                    CarsDB.BuyedCars.Find((_c) => { return _c.DB_Info.Name == DBData.Name; }).UpgradesLevels[_upg_id] = UpgLevel;
                    GameControl.Data.BuyedCars.Find((_c) => { return _c.Name == DBData.Name; }).UpgradesLevels[_upg_id] = UpgLevel;

                    if (!TutorC.IsActive())
                    {
                        GameControl.NewUIControl.OpenInformationWindow(Localiz.Native("Апгрейд успешно установлен!"), true, () =>
                        {
                            ExternalController.Instance.AdControl.ShowMenuAd();
                        });

                        List<StoryTaskData> CurTasks = StoryTaskController.Instance.GetActiveTasks();

                        // проверка выполнения заданий
                        for (int i = 0; i < CurTasks.Count; i++)
                        {
                            StoryTaskData CurTask = CurTasks[i];

                            if (_upg_id == 0 && CurTask.Type == StoryTaskTypeE.TuneAnyCarSpeed ||
								_upg_id == 1 && CurTask.Type == StoryTaskTypeE.TuneAnyCarBraking ||
								_upg_id == 2 && CurTask.Type == StoryTaskTypeE.TuneAnyCarControl)
                            {
								CurTask.Completed = true;
                            }
                        }
                    }

                    GameControl.SaveData();
                    GameControl.NewUIControl.UpdateCurrentScreen();
                };

                if (_var == 0)
                {
                        if (GameControl.CheckMoney(cash_price))
                        {
                            GameControl.ChangeMoney(-cash_price);
                            __Upgrade();
                        }
                        else
                        {
                            GameControl.NewUIControl.OpenIsntEnoughMoneyWindow();
                        }
                    
                }
                else if (_var == 1)
                {
					if (GameControl.CheckGold(gold_price))
					{
						GameControl.ChangeGold(-gold_price);
						__Upgrade();
					}
					else
					{
						GameControl.NewUIControl.OpenIsntEnoughMoneyWindow();
					}
                }

                GameControl.NewUIControl.CloseMoneyGoldWindow();
            }));
    }
    #endregion
    #region REPAIR
    public void StartCarRepair(string _car)
    {
		NotificationsController.Instance.UpdateAllNotifications();
		
        CarsDB.BuyedCars.Find((_c) => {return (_c.DB_Info.Name == _car); }).CarIsRepairingNow = true;

        SetAdditionalCrashCounter(_car, 0);

        // обноволяем окно гаража если открыто
        if (GarageUIControl != null)
        {
            GarageUIControl.UpdatePanel();
        }
    }

    public void SetAdditionalCrashCounter(string _car, float _counter)
    {
        CarsDB.BuyedCars.Find((_c) => {return (_c.DB_Info.Name == _car); }).AdditionalCrashCounter = _counter;
        GameControl.Data.BuyedCars.Find((_car_info) => {return (_car_info.Name == _car); }).AdditionalCrashCounter = _counter;
    }

    public void FinishCarRepair(string _car)
    {
        StartCoroutine( GameControl.DelaySmth(() => {
			if (NotificationsController.Instance != null)
			{
				NotificationsController.Instance.UpdateAllNotifications();
			}
        }, 4));
        
		NotificationsController.Instance.UpdateAllNotifications();
        // Успешное завершениеп ремонта - даем игроку голды
        if (!TutorC.IsActive())
        {
            int day_task_id = -1;

            List<DayTaskData> DayTasks = DayTasksController.Instance.GetActiveDayTasks();
            for (int i = 0; i < DayTasks.Count; i++)
            {
                if (DayTasks[i].Type == DayTaskTypeE.RepairCar && !DayTasks[i].Completed)
                {
                    day_task_id = i;
                    break;
                }
            }

            if (day_task_id != -1)
            {
                DayTasks[day_task_id].Completed = true;
                GameControl.ChangeGold(DayTasks[day_task_id].RewardValue / 1000f);
                GameControl.NewUIControl.DayTaskUI.Open();
            }
		}

		CarsDB.BuyedCars.Find((_c) => {return (_c.DB_Info.Name == _car); }).HealthState = 1f;
		GameControl.Data.BuyedCars.Find((_car_info) => {return (_car_info.Name == _car); }).HealthState = 1f;
        CarsDB.BuyedCars.Find((_c) => {return (_c.DB_Info.Name == _car); }).CarIsRepairingNow = false;

        if (GarageUIControl != null)
        {
            GarageUIControl.UpdatePanel();
        }
    }

    public void UpdateRepairProgress(string _car, float _remain_time, float _health)
    {
        CarsDB.BuyedCars.Find((_c) => {return (_c.DB_Info.Name == _car); }).HealthState = _health;
        GameControl.Data.BuyedCars.Find((_car_info) => { return (_car_info.Name == _car); }).HealthState = _health;

        if (GarageUIControl != null)
        {
            if (CurrentCarDBData.Name == _car)
            {
                GarageUIControl.UpdateRepairTimer(_remain_time, _health);
            }
        }
    }

    public float GetTimeForRepairCurrentCar()
    {
        return BalanceDB.CalculateRepairTime(CurrentCarGameData.UpgradesLevels, CurrentCarDBData, CurrentCarGameData.HealthState) * 60;
    }

    public void RepairCarHandler()
    {
        float price = GetCurrentCarRepairPrice();

        GameControl.NewUIControl.MechWindowUI.SetThisCarToRepairOrOpenWindow();
    }
    #endregion
    #region SELL/TRADEIN
    public void SellCar()
    {
        SellCar(false);
    }

    public void SellCar(bool _tradein)
    {        
        CarGameInfo _car_info = _tradein ? CarsDB.BuyedCars[0] : CurrentCarGameData;
        string old_car = _car_info.DB_Info.Name;
        

        GameControl.ChangeMoney(GetCarSellPrice(_car_info.DB_Info));
        CarsDB.BuyedCars.Remove(_car_info);
        int car_index = GameControl.Data.BuyedCars.FindIndex((_car) => { return _car.Name == _car_info.DB_Info.Name; });
        GameControl.Data.BuyedCars.RemoveAt(car_index);

        // если это не обмен машин
        if (!_tradein)
        {
            SwitchCar(0, false);
            
            // ставим на место проданной машины последнюю купленную
            int last_buyed_car_index = GameControl.Data.BuyedCars.Count - 1;
            GameControl.Data.CurrentCar = GameControl.Data.BuyedCars[last_buyed_car_index].Name;
            GameControl.SaveData();
            
            AnalyticsController.Instance.SendEvent("success_sell_" + old_car);
        }
        GameControl.NewUIControl.UpdateCurrentScreen();
    }

	public void HideCurrentCar()
	{
		((GameObject)CurrentCar).SetActiveRecursively(false);
	}

    public void SwitchCar(string _car_name)
    {
        int ccIndex = CarsCollections.IndexOf(_car_name);
        SwitchCar(ccIndex, true);
    }

    public void SwitchCar(int _dir, bool _ready_index = false)
    {
        if (VisTunComp != null)
        {
            VisTunComp.DestroyLinkedObjs();
        }
        Destroy(CurrentCar);

        if (_ready_index)
        {
            CurrentCarIndex = _dir;
        }
        else
        {
            CurrentCarIndex -= _dir;
            CurrentCarIndex = Mathf.Max(Mathf.Min(CurrentCarIndex, CarsCollections.Count - 1), 0);
        }

        GameControl.NewUIControl.CloseWindows();
        LoadCar(CarsCollections[CurrentCarIndex]);

        // call for auto update GarageScreen
        if (GarageUIControl != null)
        {
            GarageUIControl.Open();
        }
    }
    #endregion
    #region Update

    int _internalBodyKitID;
    public void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyUp(KeyCode.C))
        {
			AddCrashCountToCurrentCar();
            SwitchCar(0, false);
        }
        if (Input.GetKeyUp(KeyCode.X))
        {
            SwitchCar(-1, false);
            GameControl.NewUIControl.UpdateCurrentScreen();
            _internalBodyKitID = -1;
        }
        if (Input.GetKeyUp(KeyCode.Q) || Input.GetKeyUp(KeyCode.E))
        {
            if (Input.GetKeyUp(KeyCode.E))
            {
                _internalBodyKitID++;
            }
            else
            {
                _internalBodyKitID--;
            }
            if (_internalBodyKitID < -1)
            {
                _internalBodyKitID = -1;
            }
			
			CarVisTunData _VTD = GetEmptyVisTunData();
            _VTD.BodyKitID = _internalBodyKitID;
            UpdateVisTunData(_VTD, VisTunSectionE.BodyKits);
        }
        if (Input.GetKeyUp(KeyCode.Z))
        {
            _internalBodyKitID = -1;
            SwitchCar(1, false);
            GameControl.NewUIControl.UpdateCurrentScreen();
        }
        if (Input.GetKeyUp(KeyCode.H))
        {
            RepairCarInstant();
            SwitchCar(0, false);
        }
#endif
    }
    #endregion
}
