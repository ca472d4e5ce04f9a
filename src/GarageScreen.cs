/*
 * Runs the garage screen. Open reads the current car's data from UIC.CC and fills the labels,
 * price text, repair and upgrade blocks and arrows, with a different layout for owned and unowned
 * cars. It then registers the screen with UIC.CC. UpdateRepairAffectedParameters and
 * UpdateDamageState are shared by Open and by UpdateRepairTimer. Most button handlers first check
 * TutorC: only the expected tutorial step may pass, and it advances the tutorial. The handlers
 * then pass the work to UIC.CC, EventControl or MechanicsController. The two rewarded-ad handlers
 * keep per-day counters in GC.Data.AdAndPushData, and each counter runs over a window set with
 * GetFinalTime(86400).
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageScreen : RT_UIBaseScreen
{	
	//------- fields ------
	public Text CarNameLabel;
	public Text SellButtonLabel;
	public Text StatePercentLabel;
	public Image StateLineImage;
	/// <summary>
	/// Shown while a repair runs. RepairNotInWorkBlockGO is its counterpart, and Open deactivates
	/// whichever of the two does not apply.
	/// </summary>
	public GameObject RepairInWorkBlockGO;
	public GameObject RepairNotInWorkBlockGO;
	public Text SkipRepairButtonLabel;
	public Text ReduceRepairTimeButtonLabel;
	public Text RepairButtonLabel;
	/// <summary>
	/// Filled by index from the car parameter array, so that array needs at least as many entries
	/// as this one.
	/// </summary>
	public Text[] ParametersValues;
	public Text[] NegativeEffectsLabels;
	public Text[] UpgradeButtonLabels;
	public GameObject CarScoreBlock;
	public Text CurrentBodyKitLabel;
	public Text BuyBodykitButtonLabel;
	/// <summary>
	/// Index 0 steps toward lower car indices and is hidden at the first car. Index 1 is hidden at
	/// the last car.
	/// </summary>
	public GameObject[] ChangeCarArrows;
	public GameObject[] ChangeBodykitArrows;
	
	//_3rd
	public GameObject RepairBlockGO;
	public GameObject UpgradeAndAffectsLabel;
	public GameObject StartRaceButtonGO;
	public GameObject TradeInButtonGO;
	public GameObject VisTunButtonsParentGO;
	public GameObject ChangeBodykitBlockGO;
	
	//----------------------------------
	//            METHODS
	//----------------------------------
	
	protected override void Build()
	{		
		// Set before base.Build runs, so the base class sees which localization array to use.
		ArrayNameInLocaliz = "GarageScreen";
		base.Build();
	}
	
	public override void Open ()
	{		
		base.Open();
		
		// Element 0 is the current car's position and element 1 is the number of cars. Both drive
		// the arrow visibility below.
		int[] indexInformation = UIC.CC.GetCurrentCarIndexInformation();
		int index = indexInformation[0];
		int count = indexInformation[1];
		string name = UIC.CC.GetCurrentCarName();
		bool hasBought = UIC.CC.HasCurrentCarBought();
		
		float[] _params = UIC.CC.GetCurrentCarParameters();		
		// An unbought car passes null, which makes UpdateRepairAffectedParameters leave the
		// negative-effect labels untouched.
		float[] _negative_affects = hasBought ? UIC.CC.GetCurrentCarNegativeAffects() : null;
		
		int _car_score = Mathf.RoundToInt(UIC.CC.GetCurrentCarScore());
		
		
		UpdateRepairAffectedParameters(_params, _negative_affects, _car_score);
		
		float _car_money_price = UIC.CC.GetCurrentCarMoneyPrice();
		float _car_gold_price = UIC.CC.GetCurrentCarGoldPrice() / 1000f;
		
		//_3rd
		ChangeCarArrows[0].SetActive(index != 0);
		// Example: with count 3 and index 2, arrow 0 shows and arrow 1 hides. With count 1, both
		// arrows hide.
		ChangeCarArrows[1].SetActive(index < count - 1);
		CarNameLabel.text = name.ToUpper();
		
		if(hasBought)
		{
			// An owned car shows its sell price, computed from its DB entry, instead of the buy
			// price read above.
			_car_money_price = UIC.CC.GetCarSellPrice(UIC.CC.GetCurrentCarDBInfo());
			SellButtonLabel.text = string.Format(Localiz.Dict["CarSellLabel"], Localiz.Money(_car_money_price));
		}
		else
		{
			string _label_line = string.Empty;
			// A money price of zero means the car costs only gold, so the label shows just the
			// gold price. Otherwise both prices are joined through the native-text template.
			if(_car_money_price == 0)
			{
				_label_line = string.Format(Localiz.Dict["CarBuyLabel"], Localiz.Gold(_car_gold_price));
			}
			else
			{
				_label_line = string.Format(Localiz.Native("{0} ИЛИ {1}"), Localiz.Money(_car_money_price), Localiz.Gold(_car_gold_price));
			}
			SellButtonLabel.text = _label_line;			
		}
		
		// An unowned car gets a reduced view with no repair, effects, upgrade, race start, visual
		// tuning or bodykit blocks. Only the trade-in button may show, depending on
		// IsTradeInPossible.
		if(!hasBought)
		{
			RepairBlockGO.SetActive(false);
			for(int j = 0; j < NegativeEffectsLabels.Length; j++) NegativeEffectsLabels[j].gameObject.SetActive(false);
			for(int j = 0; j < UpgradeButtonLabels.Length; j++) UpgradeButtonLabels[j].transform.parent.gameObject.SetActive(false);
			UpgradeAndAffectsLabel.SetActive(false);
			StartRaceButtonGO.SetActive(false);
			VisTunButtonsParentGO.SetActive(false);
			
			TradeInButtonGO.SetActive(UIC.CC.IsTradeInPossible());
			
			ChangeBodykitBlockGO.SetActive(false);
		}
		else
		{					
			bool _is_repairing = UIC.CC.GetCurrentCarRepairingState();
			
			int _bodykit_index = 1;
			int _bodykits_count = 3;
			float _kit_price = 0.24f;
			
			float _health_state = UIC.CC.GetCurrentCarHealthState();
			float _repair_price = UIC.CC.GetCurrentCarRepairPrice();
			bool[] _upgrade_states = UIC.CC.IsUpgradePossible();
			float[] _upgrade_prices = UIC.CC.CalculatePricesForUpgrade();
			
			TradeInButtonGO.SetActive(false);

			DamageTypeE _damage_type = UIC.CC.GetCurrentCarDamagesTypes();
			
			// Passing false for _repair writes only the health percentage and the bar. The repair
			// button texts are left as they are here.
			UpdateDamageState(_health_state, false, 0f, _damage_type);
			
			if(!_is_repairing)
			{									
				// An undamaged car loses the whole repair button (the label's parent), not just
				// its text.
				if(_damage_type == DamageTypeE.None)
				{
					RepairButtonLabel.transform.parent.gameObject.SetActive(false);
				}
				else
				{
					RepairButtonLabel.text = Localiz.Dict["RepairButtonLabel"].ToUpper();
				}
				RepairInWorkBlockGO.SetActiveRecursively(false);
			}
			else
			{
				RepairNotInWorkBlockGO.SetActiveRecursively(false);
				
				// Cleared here. UpdateRepairTimer refills both labels by calling UpdateDamageState
				// with _repair set to true.
				ReduceRepairTimeButtonLabel.text = string.Empty;
				SkipRepairButtonLabel.text = string.Empty;
			}	
		
			// Assumes _upgrade_states and _upgrade_prices have at least as many entries as
			// UpgradeButtonLabels.
			for(int j = 0; j < UpgradeButtonLabels.Length; j++)
			{		
				if(_upgrade_states[j])
				{
					// The gold figure is the money price converted by
					// BalanceDB.ConvertMoneyToGold, so both currencies show the same cost.
					UpgradeButtonLabels[j].text = string.Format(Localiz.Dict["UpgradeButtonLabel"], Localiz.Money(_upgrade_prices[j]), Localiz.Gold(BalanceDB.ConvertMoneyToGold(_upgrade_prices[j]))).ToUpper();
				}
				else
				{
					// An unavailable upgrade hides its whole button (the label's parent), not just
					// the text.
					UpgradeButtonLabels[j].transform.parent.gameObject.SetActiveRecursively(false);
				}
			}
			
			if(_bodykits_count == 0)
			{
				ChangeBodykitBlockGO.SetActive(false);
			}
			else
			{
				ChangeBodykitArrows[0].SetActive(_bodykit_index != 0);
				ChangeBodykitArrows[1].SetActive(_bodykit_index < _bodykits_count - 1);
				
				CurrentBodyKitLabel.text = string.Format(Localiz.Dict["BodyKitLabel"], _bodykit_index).ToUpper();
				BuyBodykitButtonLabel.text = string.Format(Localiz.Dict["CarBuyLabel"], Localiz.Gold(_kit_price));
			}
		}
		
		UIC.CameraControl.ChangeCamera(ECameraType.GarageCamera);
		// Registering gives UIC.CC a reference to this screen. Close undoes this with
		// UnregisterGarageUI.
		UIC.CC.RegisterGarageUI(this);		
		
		// The offer notification and the day-task side button are hidden while the garage is open.
		// Close shows them again.
		UIC.HideUOfferNotification();
		UIC.DayTaskUI.HideSideButton();
		UIC.StoryTaskUI.FillStoryTaskList();
		// During the LearningInGarage1 tutorial stage, the story task list is still filled but
		// then hidden.
		if (TutorC.IsATStage(TStageE.LearningInGarage1))
		{
			UIC.StoryTaskUI.HideStoryTaskList();
		}
	}
	
	//--------------------------------------------------------	
	public void UpdateRepairAffectedParameters(float[] _params, float[] _negative_affects, int _car_score)
	{
		for(int j = 0; j < ParametersValues.Length; j++) 
		{
			// Each value is rounded to a whole number, so 87.6 shows as 88.
			ParametersValues[j].text = Mathf.RoundToInt(_params[j]).ToString();			
		}
		HelpUI.FillScoreBlock(_car_score, CarScoreBlock);
		
		// A nonzero penalty shows as "(-n)": 4.4 gives "(-4)". A zero penalty empties its label.
		// The loop runs over the upgrade-button count, so NegativeEffectsLabels and
		// _negative_affects must be at least that long.
		if(_negative_affects != null)
		{
			for(int j = 0; j < UpgradeButtonLabels.Length; j++) 
			{
				NegativeEffectsLabels[j].text = _negative_affects[j] == 0f ? string.Empty : string.Format("(-{0})", Mathf.RoundToInt(_negative_affects[j]));
			}
		}
	}	
	//--------------------------------------------------------
	public void UpdateDamageState(float _health, bool _repair, float _time, DamageTypeE _damage_type)
	{
		// Health is also used directly as the bar's fillAmount. A health of 0.756 becomes
		// Mathf.Round(75.6) = 76, giving "76%".
		string _line = Mathf.Round(_health * 100).ToString() + '%';
		
		if(_repair)
		{		
			// Times of -1 and -2 are special values, each with its own fixed text on the status
			// line and on both buttons. Any other value is treated as the real remaining time.
			if(_time != -1f && _time != -2f)
			{			
				_line = Localiz.Native("ИДЁТ РЕМОНТ: ") + Localiz.Time(_time) + " - " + _line;				
				// The skip price is the remaining time converted to gold by BalanceDB. During the
				// LearningInGarage2 stage it shows the free-of-charge text instead.
				SkipRepairButtonLabel.text = Localiz.Native("ПРОПУСТИТЬ") + "\n" + (TutorC.IsATStage(TStageE.LearningInGarage2) ? Localiz.Native("БЕСПЛАТНО") : Localiz.Gold(BalanceDB.ConvertTimeToGold(_time)));
			
				// The ad button's first word depends on the remaining time: below 240 it uses the
				// same word as the skip button, and from 240 up it uses a different one.
				ReduceRepairTimeButtonLabel.text = (_time<240f?Localiz.Native("ПРОПУСТИТЬ"):Localiz.Native("УСКОРИТЬ")) + Localiz.Native("\nЗА РЕКЛАМУ");
			}
			else if(_time==-1)
			{
				_line = Localiz.Native("ВКЛ. ИНТЕРНЕТ ДЛЯ СИНХР...");
				SkipRepairButtonLabel.text = Localiz.Native("ВКЛ. ИНТЕРНЕТ\nДЛЯ СИНХР...");
				ReduceRepairTimeButtonLabel.text = Localiz.Native("ВКЛ. ИНТЕРНЕТ\nДЛЯ СИНХР...");
			}
			else
			{
				_line = Localiz.Native("КОРРЕКЦИЯ ВРЕМЕНИ...");
				SkipRepairButtonLabel.text = Localiz.Native("КОРРЕКЦИЯ\nВРЕМЕНИ...");
				ReduceRepairTimeButtonLabel.text = Localiz.Native("КОРРЕКЦИЯ\nВРЕМЕНИ...");
			}
		}
		
		StatePercentLabel.text = _line;
		
		// The bar's length follows health, but its colour comes from the damage type.
		StateLineImage.fillAmount = _health;
		StateLineImage.color = HelpUI.GetCarHealthColor(_damage_type);
	}
	//--------------------------------------------------------
	public override void Close ()
	{	
		// ChangeCarHandler switches the displayed car while browsing. This switches back to the
		// car stored in GC.Data.CurrentCar, and is skipped when that name is null or empty.
		UIC.CameraControl.ChangeCamera(ECameraType.MainMenuCamera);
		
		if(!string.IsNullOrEmpty(GC.Data.CurrentCar))	UIC.CC.SwitchCar(GC.Data.CurrentCar);
		
		base.Close();		
		UIC.CC.UnregisterGarageUI();
		
		UIC.ShowUOfferNotification();
		UIC.DayTaskUI.ShowSideButton();
	}
	//--------------------------------------------------------
	public void UpdateRepairTimer(float _time, float _car_health)
	{
		// Re-reads parameters, penalties and score from UIC.CC on each call. It then redraws the
		// status with _repair set to true so the timer and button texts are written.
		UpdateRepairAffectedParameters(UIC.CC.GetCurrentCarParameters(), UIC.CC.GetCurrentCarNegativeAffects(), Mathf.RoundToInt(UIC.CC.GetCurrentCarScore()));
		UpdateDamageState(_car_health, true, _time, UIC.CC.GetCurrentCarDamagesTypes());
	}
	
	//-------------------------------------------------
	//               Handler's Zone
	//-------------------------------------------------
	
	public void ChangeCarHandler(int _dir)
	{
		// Blocked for the whole tutorial. The direction is negated before SwitchCar, so a _dir of
		// 1 passes -1.
		if (TutorC.IsActive()) return;
		UIC.CC.SwitchCar(-_dir);
	}
	
	public void ChangBodyKitHandler(int _dir)
	{
		Debug.Log("ChangBodyKitHandler " + _dir);
		UIC.OpenInformationWindow(Localiz.Native("Тюнинг будет доступен чуть позже"), true);
	}
	
	//--------------------------------------------------------
	public void BuySellCarHandler()
	{
		if (TutorC.IsActive()) return;
		// Ownership chooses between buying and selling, matching the label that Open wrote.
		if(!UIC.CC.HasCurrentCarBought())	EventC.BuyButtonHandler();
		else								EventC.SellButtonHandler();
	}

	public void BuySellBodyKitHandler()
	{
		Debug.Log("BuySellBodyKitHandler");
		UIC.OpenInformationWindow(Localiz.Native("Тюнинг будет доступен чуть позже"), true);
	}
	//--------------------------------------------------------
	public void StartRaceHandler()
	{
		// During the tutorial, only the S2_AboutUpgrade1 step may pass, and it advances the
		// tutorial to S2_ChooseGrindRace. Any other step blocks the press. The skip, repair and
		// upgrade handlers follow the same pattern.
		if (TutorC.IsActive())
		{
			if (TutorC.IsATStep(TStepE.S2_AboutUpgrade1))
				TutorC.OpenStep(TStepE.S2_ChooseGrindRace);
			else return;
		}
		Debug.Log("StartRaceHandler");
		UIC.GC.EventControl.CheckInternetWrapper(string.Empty, delegate
		{
			UIC.OpenScreen(EUIScreen.ChooseRaceType);
		});
	}
	//--------------------------------------------------------
	public void SkipRepairHandler()
	{
		if (TutorC.IsActive())
		{
			if (TutorC.IsATStep(TStepE.S4_ClickSkipButton))
				TutorC.OpenStep(TStepE.S4_ClickUpgradeMaxSpeed);
			else return;
		}
		// The car is identified by its DB name, not its display name.
		MechanicsController.Instance.SkipRepair(UIC.CC.GetCurrentCarDBName());
	}
	//--------------------------------------------------------
	public void ReduceRepairTimeHandler()
	{
		if (TutorC.IsActive()) return;
		
		// The first delegate runs when the light internet check passes, and the second when it
		// fails.
		GC.EventControl.LightCheckInternetWrapper(delegate
		{						
			// Without a synced UTC time the daily window cannot be evaluated, so the handler stops
			// here.
			if (TimersController.Instance.IsUTCTimeSet() == false)
			{
				UIC.OpenInformationWindow(Localiz.Native("Отсутствует соединение с сервером времени. Проверьте интернет-соединение."), true);
				return;
			}
			else
			{
				AdAndPushLoadData _data = GC.Data.AdAndPushData;
				
				// If no end time is stored (0), or the stored end has passed, the counter resets
				// to 0 and a new end is set with GetFinalTime(86400). A difference of -2 means
				// time is being corrected, so the handler aborts.
				bool _reset_day = true;
				double _day_end = _data.ReduceRT_DayEnd;
				if(_day_end > 0d)
				{
					int _day_t = TimersController.Instance.GetDiffInSeconds((long)_day_end);
					
					if (_day_t == -2)
					{
						UIC.OpenInformationWindow(Localiz.Native("Производится коррекция времени... Попробуйте повторить действие позднее."), true);
						return;
					}
					
					if(_day_t > 0) _reset_day = false;
				}
				
				int _day_count = _data.ReduceRT_DayCount;
				if(_reset_day)
				{
					_day_count = 0;
					GC.Data.AdAndPushData.ReduceRT_DayCount = 0;
					GC.Data.AdAndPushData.ReduceRT_DayEnd = TimersController.Instance.GetFinalTime(86400);
				}
				
				// Once seven or more counted views fall in the current window, the request is
				// refused and the hours left are shown, rounded up.
				if(_day_count >= 7)
				{
					int _hours_left = Mathf.CeilToInt((float)(new System.DateTime((long)_day_end) - System.DateTime.Now).TotalHours);
					UIC.OpenInformationWindow(string.Format(Localiz.Native("Превышен суточный лимит ускорения ремонта (6 раз). Попробуйте через {0}ч."), _hours_left), true);
					return;
				}
				
				if(GC.ExControl.AdControl.CheckRewardedVideo())
				{
					GC.ExControl.AdControl.ShowRewardedVideo( delegate(bool _success)
					{
						if(_success)
						{	
							// ReduceRepairCarTime returning true selects the repair-finished
							// message. False selects the other message.
							bool _ready = MechanicsController.Instance.ReduceRepairCarTime(UIC.CC.GetCurrentCarDBName());
							if(_ready) 	 UIC.OpenInformationWindow(Localiz.Native("Ремонт авто завершён!"), true);
							else 		 UIC.OpenInformationWindow(Localiz.Native("Оставшееся время ремонта сокращено в 2 раза!"), true);
							
							// Counted and saved only after a successful view, so failed videos do
							// not use up the daily allowance.
							GC.Data.AdAndPushData.ReduceRT_DayCount++;
							GC.SaveData();
						}
						else
						{
							UIC.OpenInformationWindow(Localiz.Native("Произошла ошибка! Может быть ты не досмотрел ролик?"), true);
						}
					});
				}
				else
				{
					UIC.OpenInformationWindow(Localiz.Native("Нет доступных видео для показа. Попробуйте позже."), true);
				} 
			}
		}, delegate
		{
			UIC.OpenInformationWindow(Localiz.Native("Для подгрузки рекламы требуется интернет-соединение. Если оно активно - пожалуйста, подождите немного или перезапустите игру."), true);
		});
	}
	//--------------------------------------------------------
	public void GetRewardAdHandler()
	{	
		if (TutorC.IsActive()) return;
		
		GC.EventControl.LightCheckInternetWrapper(delegate
		{				
					
			if (TimersController.Instance.IsUTCTimeSet() == false)
			{
				UIC.OpenInformationWindow(Localiz.Native("Отсутствует соединение с сервером времени. Проверьте интернет-соединение."), true);
				return;
			}
			else
			{
				AdAndPushLoadData _data = GC.Data.AdAndPushData;
				
				bool _reset_day = true;
				// Same window logic as in ReduceRepairTimeHandler, applied to the GetReward_
				// fields.
				double _day_end = _data.GetReward_DayEnd;
				if(_day_end > 0d)
				{
					int _day_t = TimersController.Instance.GetDiffInSeconds((long)_day_end);
					
					if (_day_t == -2)
					{
						UIC.OpenInformationWindow(Localiz.Native("Производится коррекция времени... Попробуйте повторить действие позднее."), true);
						return;
					}
					
					if(_day_t > 0) _reset_day = false;
				}
				
				int _day_count = _data.GetReward_DayCount;
				if(_reset_day)
				{
					_day_count = 0;
					GC.Data.AdAndPushData.GetReward_DayCount = 0;
					GC.Data.AdAndPushData.GetReward_DayEnd = TimersController.Instance.GetFinalTime(86400);
				}
				
				// Counts 0, 1 and 2 in a window pay 0.001 gold. From count 3 on, gold becomes 0
				// and the reward is 0.3 money times the multiplier of the location that BalanceDB
				// derives from GlobalRacePosition. With a multiplier of 2, that gives 0.6.
				float _gold_reward = 0.001f;
				float _money_reward = 0.0f;
				
				if(_day_count >= 3)
				{
					_gold_reward = 0f;
					
					ELocation _last_location = (ELocation)BalanceDB.GetLastLocationByUserPlace((int) GC.Data.GlobalRacePosition);
					_money_reward = 0.3f * BalanceDB.GetLocationMultiplier(_last_location);
				}
				
				if(GC.ExControl.AdControl.CheckRewardedVideo())
				{
					GC.ExControl.AdControl.ShowRewardedVideo( delegate(bool _success)
					{
						if(_success)
						{							
							string _response = string.Empty;
							// A nonzero gold reward is paid as gold; otherwise the money reward is
							// paid.
							if(_gold_reward != 0f)
							{
								_response = Localiz.Gold(_gold_reward);
								GC.ChangeGold(_gold_reward);
							}
							else
							{
								_response = Localiz.Money(_money_reward);
								GC.ChangeMoney(_money_reward);
							}
							string _line = string.Format(Localiz.Native("Награда {0} получена!"), _response);
							
							// At count 2 this view is the last one paying gold, so an extra
							// native-text note is appended to the message.
							if(_day_count==2)
								_line += Localiz.Native(" Суточный лимит золота за награду исчерпан, дальше будут деньги.");
							
							UIC.OpenInformationWindow(_line, true);
							
							GC.Data.AdAndPushData.GetReward_DayCount++;
							GC.SaveData();
						}
						else
						{
							UIC.OpenInformationWindow(Localiz.Native("Произошла ошибка! Может быть ты не досмотрел ролик?"), true);
						}
					});
				}
				else
				{
					UIC.OpenInformationWindow(Localiz.Native("Нет доступных видео для показа. Попробуйте позже."), true);
				} 
			}
		}, delegate
		{
			UIC.OpenInformationWindow(Localiz.Native("Для подгрузки рекламы требуется интернет-соединение. Если оно активно - пожалуйста, подождите немного или перезапустите игру."), true);
		});
	}
			
	//--------------------------------------------------------
	public void OpenVisTunPanelHandler()
	{
		if (TutorC.IsActive()) return;
		UIC.OpenScreen(EUIScreen.EnterVisTunScreen);
	}
	
	public void TradeInHandler()
	{
		UIC.GC.EventControl.TradeInButtonHandler();
	}
	
	public void UpdatePanel()
	{
		// Redraws the whole screen by running Open again.
		Open();
	}
	
	public void RepairHandler()
    {   
		if (TutorC.IsActive())
		{
			if (TutorC.IsATStep(TStepE.S4_ClickRepairButton))
				TutorC.OpenStep(TStepE.S4_ClickSkipButton);
			else return;
		}
		
		UIC.CC.RepairCarHandler();
		
		// Open runs again so the screen shows the car's state after RepairCarHandler.
		Open();
    }
	
	//--------------------------------------------------------
	
	public void UpgradeHandler(int _id)
	{	
		if (TutorC.IsActive())
		{
			if (TutorC.IsATStep(TStepE.S4_ClickUpgradeMaxSpeed))
				TutorC.OpenStep(TStepE.S4_ChooseCurrency);
			else return;
		}
		
		// The upgrade only runs through the internet check wrapper.
		UIC.GC.EventControl.CheckInternetWrapper(string.Empty, delegate
		{
			UIC.CC.UpgradeCarHandler(_id);
		});
	}
	
	//-----------------------------------
	
	protected override void Localize ()
    {        
        base.Localize();
    }        
}
