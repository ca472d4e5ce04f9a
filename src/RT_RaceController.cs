/*
 * Runs one race scene: Init reads the pre-race data, loads the car prefabs, builds the player car
 * and creates boss or score helpers by race mode; CustomUpdate and CustomLateUpdate then drive
 * traffic, scoring, nitro, boss progress and the HUD each frame. Crashes either open a paid or
 * ad-based continue window (ActivateCRW, ChooseCRWHandler) or end the race through
 * StartCrashEffect and ShowFinalWindow. FillAfterRaceInfoAndCheckDayTasks rebuilds
 * MiddleSceneData.AfterRaceData, which carries rewards and task progress to the next scene.
 * Pausing and resuming go through Time.timeScale plus the car's audio pause state, so every window
 * that halts the race sets both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using KGFUtils.Settings;

public class RT_RaceController : MonoBehaviour
{
	[HideInInspector]
	public StoryDatabase SD;
	[HideInInspector]
	public RoadController RC;
	[HideInInspector]
	public CarController CarC;
	/// <summary>
	/// Not set in Init's first branch; it is assigned from RC.UIC once RC.Init has run.
	/// </summary>
	private RT_RaceUIController UIC;
	private RT_RaceTaskController TC;
	private RTPerfomanceAnalyzer PerfomanceC;
	/// <summary>
	/// Only created in boss races; null in grind races, which is why several calls check it first.
	/// </summary>
	private BossGenerator BossControl;
	/// <summary>
	/// Only created in grind races, and in the non-normal scene path; null in boss races.
	/// </summary>
	private RT_RaceScoreController ScoreControl;
	/// <summary>
	/// Only created in boss races; grind races never add or spend nitro through it.
	/// </summary>
	private NitroController NitroControl;
	public RaceType Mode;
	public ELocation Location;
	public Vector3 ShadowOffset;
	public bool Crashed;
	/// <summary>
	/// Timer and Distance only advance while the car has not crashed, so they freeze at the moment
	/// of the crash.
	/// </summary>
	private float Timer;
	private float Distance;
	private bool FinalWindowHasBeenOpened;
	private bool PauseMenuActive;
	/// <summary>
	/// Keyed by car name; filled once by LoadCarPrefabs and read by LoadCar, so a name missing from
	/// it makes LoadCar throw.
	/// </summary>
	private Dictionary<string, GameObject> LoadedCarPrefabs;
	private GameObject RaceSceneCarBlockPatternGO;
	/// <summary>
	/// Seconds since the last traffic density increase in a grind race; reset to zero on each
	/// increase.
	/// </summary>
	private float GrindRaceIncreaseDensityTimer;
	/// <summary>
	/// Continue-window counters: CRW_CrashCount counts crashes this race and sets the gold price,
	/// and CRW_CurrentGoldCount holds the price last offered so the gold path can charge it.
	/// </summary>
	private int CRW_CrashCount;
	private float CRW_CurrentGoldCount;
	private bool CRW_FreezeStateActive;
	/// <summary>
	/// Set when the grind-race tutor stage starts with time frozen; other code reads it to hold
	/// back the first task.
	/// </summary>
	public bool DelayFirstTutorTask;
	/// <summary>
	/// Every spawned player-side car; CustomUpdate ticks each one, so cars outside this list get no
	/// CustomUpdate calls from here.
	/// </summary>
	private List<CarController> ActiveCarControllers;
	/// <summary>
	/// Counted by OvertakeHandler and checked against DoCloseCalls story tasks at race end.
	/// </summary>
	private int OvertakesInRaceCount;
	/// <summary>
	/// Peak rounded km/h seen by UpdateRaceInformation, checked against ReachSpeed story tasks.
	/// </summary>
	private int MaxSpeedInRace;
	/// <summary>
	/// Must run before the first CustomUpdate, because it creates the helpers and car list that the
	/// update loop uses.
	/// </summary>
	public void Init()
	{
		// Runs first because the sound controller below is initialised with the lower-case
		// location name.
		IdentifyLocation();
		RT_MusicController.Instance.Init();
		RT_MusicController.Instance.SetForcedVolumeQuickly(SettingsController.Data.MusicVolume);
		RT_RaceSoundController.Instance.Init(Location.ToString().ToLower(), MiddleSceneData.BeforeRaceData.BalanceData.Type);
		this.TC = UnityEngine.Object.FindObjectOfType<RT_RaceTaskController>();
		this.SD = UnityEngine.Object.FindObjectOfType<StoryDatabase>();
		this.SD.Init();
		this.PerfomanceC = base.gameObject.GetComponent<RTPerfomanceAnalyzer>();
		this.PerfomanceC.Init(this);
		UnityEngine.Object.FindObjectOfType<InputController>().Init(SettingsController.Data.ControlMode);
		// A normal scene has arrived from the menu with MiddleSceneData set; the else branch
		// builds a grind race around a car already in the scene named "TestCar".
		if (RT_LoadingRaceController.NormalScene)
		{
			BeforeRaceInfo brd = MiddleSceneData.BeforeRaceData;
			this.Mode = brd.BalanceData.Type;
			// The debug camera only supplies its background colour to the main camera and is then
			// switched off.
			GameObject.Find("Main Camera").GetComponent<Camera>().backgroundColor = GameObject.Find("DebugCamera").GetComponent<Camera>().backgroundColor;
			GameObject.Find("DebugCamera").SetActive(false);
			string promoCarName = brd.PromoCarName;
			// Collects each car to preload, with no duplicates, because LoadCarPrefabs adds to a
			// dictionary and a repeated key would throw.
			List<string> CarsNames = new List<string>();
			CarsNames.Add(brd.CarDBInfo.Name);
			if (!string.IsNullOrEmpty(promoCarName) && MakePromoMode.Active && !CarsNames.Contains(promoCarName))
			{
				CarsNames.Add(promoCarName);
			}
			if (brd.BalanceData.Type == RaceType.Boss)
			{
				BossRaceBalanceData bossRBD = (BossRaceBalanceData)brd.BalanceData;
				for (int i = 0; i < bossRBD.BossList.Count; i++)
				{
					string bossCarName = bossRBD.BossList[i].CarData.Name;
					if (!CarsNames.Contains(bossCarName))
					{
						CarsNames.Add(bossCarName);
					}
				}
			}
			this.LoadCarPrefabs(CarsNames.ToArray());
			// The promo car is spawned before the main car, so it sits first in
			// ActiveCarControllers.
			if (!string.IsNullOrEmpty(promoCarName) && MakePromoMode.Active)
			{
				var promoCarC = LoadCar(promoCarName);
				promoCarC.Init(0f, 1, brd.CarDBInfo, brd.PromoCarVTD, brd.CurrentParams[0], 50f, 50f, 50f, " ", null);
			}
			if (brd.BalanceData.Type == RaceType.Boss)
			{
				var bossRBD = (BossRaceBalanceData)brd.BalanceData;
				// Boss race IDs are offset by 10 from the story and boss IDs; for example RaceID
				// 15 gives story race 5.
				int storyRaceId = bossRBD.RaceID - 10;
				if (TutorC.IsActive() && TutorC.IsATStage(TStageE.LearningInStoryRace))
				{
					TutorC.InitializeScene();
				}
				// In this tutor race the game is paused; a first run plays the story scene and
				// then opens the first control step, while a reload skips the scene and opens the
				// step at once.
				if (storyRaceId == 990 && TutorC.IsActive())
				{
					InternalPause();
					if (!brd.RaceIsReloaded)
					{
						SD.MakeStoryScene(storyRaceId, true,
						() => {
							TutorC.OpenStep(TStepE.S1_ControlStep0, null);
						});
					}
					else
					{
						TutorC.OpenStep(TStepE.S1_ControlStep0, null);
					}
				}
				else if (!brd.RaceIsReloaded && SD.IsExistStorySceneForThisRace(storyRaceId, true))
				{
					InternalPause();
					SD.MakeStoryScene(storyRaceId, true,
					() => {
						InternalContinue();
					});
				}
			}
			else if (TutorC.IsActive() && TutorC.IsATStage(TStageE.LearningInGrindRace))
			{
				// Time is frozen for the grind-race tutorial; DelayFirstTutorTask lets the first
				// task wait until the tutorial releases time.
				Time.timeScale = 0f;
				this.DelayFirstTutorTask = true;
			}
			// The main car is loaded after any promo and boss cars; its root transform is what
			// RC.Init receives.
			CarController mainCarC = LoadCar(brd.CarDBInfo.Name);
			this.RC = UnityEngine.Object.FindObjectOfType<RoadController>();
			this.RC.Init(mainCarC.transform.root, this.TC);
			this.UIC = this.RC.UIC;
			if (brd.BalanceData.Type == RaceType.Boss)
			{
				BossRaceBalanceData bossRBD = (BossRaceBalanceData)brd.BalanceData;
				// Earlier failed tries plus in-scene restarts are summed and passed to the
				// generator as one count.
				this.BossControl = new BossGenerator(bossRBD.RaceID, bossRBD.BossList, bossRBD.TryCount + brd.ReloadedCount, this.RC);
				int bossId = bossRBD.RaceID - 10;
				this.UIC.InitializeNextBossInfo(HelpUI.GetBossPhoto(bossId), Localiz.GetBossName(bossId));
				// Places the rank display at the race ID's position with 9 positions left to the
				// boss.
				UpdateBossRankPosition(bossRBD.RaceID, 9);
				this.NitroControl = new NitroController(this);
			}
			else
			{
				this.ScoreControl = new RT_RaceScoreController();
				GrindRaceBalanceData grindRBD = (GrindRaceBalanceData)brd.BalanceData;
				this.TC.Init(this.RC, this, grindRBD);
			}
		}
		else
		{
			this.Mode = RaceType.Grind;
			this.ScoreControl = new RT_RaceScoreController();
			this.RC = UnityEngine.Object.FindObjectOfType<RoadController>();
			this.RC.Init(GameObject.Find("TestCar").transform, this.TC);
			// The test scene adds no cars through LoadCar, so the car list is built here from the
			// road controller's car.
			this.ActiveCarControllers = new List<CarController> { this.RC.CarC };
			this.TC.Init(this.RC, this, null);
		}
		// Taken from RC in both branches so the UI and car references are set no matter which
		// scene path ran.
		this.UIC = this.RC.UIC;
		this.CarC = this.RC.CarC;
	}
	/// <summary>
	/// Handles each crash: the first three offer a continue window, and later ones, or any crash in
	/// the tutorial, go straight to the crash scene.
	/// </summary>
	public void ActivateCRW()
	{
		this.CRW_CrashCount++;
		RT_RaceSoundController.Instance.PlayCrash();
		if (CRW_CrashCount > 3 || TutorC.IsActive())
		{
			TrafficController.Instance.ContinueCrashScene();
			return;
		}
		// The rewarded ad is offered only on the first crash and only if a video is ready.
		bool adPossible = ExternalController.Instance.AdControl.CheckRewardedVideo() && this.CRW_CrashCount == 1;
		// The gold price doubles with each crash: 0.005 on the first, 0.01 on the second, 0.02 on
		// the third.
		float tmpGoldCount = 0.005f;
		if (CRW_CrashCount == 2)
			tmpGoldCount = 0.01f;
		else if (CRW_CrashCount == 3)
			tmpGoldCount = 0.02f;
		this.CRW_CurrentGoldCount = tmpGoldCount;
		this.CarC.SoundControl.SetPauseStateToAllAudioSources(true, false);
		// The race and the car audio stay paused until a ChooseCRWHandler success or
		// CancelCRWHandler resumes them.
		Time.timeScale = 0f;
		this.UIC.OpenContinueRaceWindow(adPossible, tmpGoldCount);
	}
	/// <summary>
	/// Variant 1 pays with a rewarded ad, 2 pays with gold, and 3 starts a gold purchase; any other
	/// value does nothing.
	/// </summary>
	public void ChooseCRWHandler(int _variant)
	{
		// A temporary AfterRaceInfo with default fields stands in when none exists yet, so the
		// balance sum below can still read it.
		AfterRaceInfo _ard = MiddleSceneData.AfterRaceData;
		if (_ard == null)
		{
			_ard = new AfterRaceInfo();
		}
		// Shared resume path. Only a gold-paid boss continue gives 300 nitro and lowers traffic
		// density; an ad continue just resumes.
		Action<bool> _success = delegate(bool _gold)
		{
			this.UIC.CloseContinueRaceWindow();
			Time.timeScale = 1f;
			if (Mode == RaceType.Boss && _gold)
			{
				NitroControl.AddNitro(300f);
				TrafficController.Instance.DecreaseDensityDiffLevel();
			}
			TutorEnableRecoveringMode();
			CarC.SoundControl.SetPauseStateToAllAudioSources(false, false);
			// Audio is unpaused a second time after 1.5 seconds of game time, but only if the game
			// is still running and the car and its sound controller still exist.
			StartCoroutine(DelaySmth(delegate ()
			{
				if (Time.timeScale > 0f && CarC != null && CarC.SoundControl != null)
				{
					CarC.SoundControl.SetPauseStateToAllAudioSources(false, false);
				}
			}, 1.5f));
		};
		if (_variant == 1)
		{
			// Car audio is unpaused before the ad plays; a failed ad leaves the continue window
			// open and shows an error message.
			CarC.SoundControl.SetPauseStateToAllAudioSources(false, false);
			ExternalController.Instance.AdControl.ShowRewardedVideo((bool _result) => {
				if (_result)
				{
					_success(false);
					return;
				}
				else
				{
					UIC.OpenInformationWindow(Localiz.Native("Произошла ошибка! Может быть ты не досмотрел ролик?"), true);
				}
			});
			return;
		}
		if (_variant == 2)
		{

			// Gold available is pre-race gold plus gold earned minus gold already spent; for
			// example 0.5 + 0 - 0.005 = 0.495, enough for a second-crash price of 0.01.
			float _money_count = MiddleSceneData.BeforeRaceData.PlayerGold + _ard.GoldReward - _ard.GoldCosts;
			Debug.Log(_money_count + " - " + CRW_CurrentGoldCount);
			if (_money_count >= CRW_CurrentGoldCount)
			{
				if (MiddleSceneData.AfterRaceData == null)
				{
					MiddleSceneData.AfterRaceData = new AfterRaceInfo();
				}
				// The price is recorded as a cost in AfterRaceData rather than taken from
				// PlayerGold; the balance sum above subtracts it on the next check.
				MiddleSceneData.AfterRaceData.GoldCosts += CRW_CurrentGoldCount;
				_success(true);
			}
			else
			{
				// Not enough gold: the continue window is put in its paused state and the first
				// gold in-app offer is shown with its price.
				Purchaser _pur = ShopInfo.GetPurchaserComp();
				InAppData _iad = _pur.GetInAppData(EShopSection.Gold, 0);
				string _price = _pur.GetPriceByID(_iad.ID);
				this.UIC.SetContinueWindowPausetState(true);
				this.UIC.OpenIsntEnoughMoneyWindow(_iad.GoldCount, _price);
			}
			return;
		}
		if (_variant == 3)
		{
			// Only starts the purchase; the result comes back through BuyIAPGoldInRace.
			ShopInfo.ActivatePurchaseHandler(EShopSection.Gold, 0, true);
		}
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so the delay does not advance while Time.timeScale is 0.
	/// </summary>
	public IEnumerator DelaySmth(Action _act, float _time)
	{
		yield return new WaitForSeconds(_time);
		_act();
		yield return null;
	}

	/// <summary>
	/// On success the bought gold goes into PlayerGold and the gold variant is run again, so the
	/// continue is paid at once without the player choosing again.
	/// </summary>
	public void BuyIAPGoldInRace(bool _success)
	{
		if (_success)
		{
			if (MiddleSceneData.AfterRaceData == null)
			{
				MiddleSceneData.AfterRaceData = new AfterRaceInfo();
			}
			Purchaser _pur = ShopInfo.GetPurchaserComp();
			InAppData _iad = _pur.GetInAppData(EShopSection.Gold, 0);
			MiddleSceneData.AfterRaceData.PlayerBuyedGoldInRace = _iad.GoldCount;
			MiddleSceneData.BeforeRaceData.PlayerGold +=  _iad.GoldCount;
			this.ChooseCRWHandler(2);
		}
		else
		{
			this.UIC.OpenInformationWindow(Localiz.Native("Произошла ошибка! Попробуйте ещё раз."), true);
			// On failure the continue window leaves its paused state so the player can choose
			// another option.
			this.UIC.SetContinueWindowPausetState(false);
		}
	}

	/// <summary>
	/// Declining closes every window the continue flow may have opened, resumes time and lets the
	/// crash scene play out.
	/// </summary>
	public void CancelCRWHandler()
	{
		Time.timeScale = 1f;
		this.UIC.CloseContinueRaceWindow();
		this.UIC.CloseInformationWindowHandler();
		this.UIC.CloseIsntEnoughMoneyWindow();
		TrafficController.Instance.ContinueCrashScene();
	}
	private void LoadCarPrefabs(string[] _car_list)
	{
		this.LoadedCarPrefabs = new Dictionary<string, GameObject>();
		for (int i = 0; i < _car_list.Length; i++)
		{
			this.LoadedCarPrefabs.Add(_car_list[i], (GameObject)Resources.Load("URPlayerCars/" + _car_list[i], typeof(GameObject)));
			Debug.Log("success load " + _car_list[i]);
		}
		// The car block prefab is loaded once here and cloned for each car that LoadCar spawns.
		this.RaceSceneCarBlockPatternGO = (GameObject)Resources.Load("RaceSceneCarBlock", typeof(GameObject));
	}
	/// <summary>
	/// Picks the first ELocation, of values 0 to 4, whose lower-case name appears in the scene
	/// name; with no match, Location and ShadowOffset keep their previous values.
	/// </summary>
	private void IdentifyLocation()
	{
		string levelName = Application.loadedLevelName;
		for (int i = 0; i < 5; i++)
		{
			string locationName = ((ELocation)i).ToString().ToLower();
			if (levelName.Contains(locationName))
			{
				this.Location = (ELocation)i;
				break;
			}
		}
		switch (Location)
		{
			case ELocation.Beach:
				this.ShadowOffset = new Vector3(0.2f, 0f, 0.3f);
				break;
			case ELocation.City:
				this.ShadowOffset = new Vector3(-0.3f, 0f, 0f);
				break;
			case ELocation.Desert:
				this.ShadowOffset = new Vector3(-0.1f, 0f, 0.15f);
				break;
			case ELocation.Mountain:
				this.ShadowOffset = new Vector3(0.15f, 0f, -0.1f);
				break;
			case ELocation.Suburb:
				this.ShadowOffset = new Vector3(-0.3f, 0f, 0f);
				break;
		}
		Debug.Log("IdentifyLocation " + Location + " " + ShadowOffset);
	}
	public void TutorAfterFirstOvertake()
	{
		NitroControl.AddNitro(150f);
		TutorC.OpenStep(TStepE.S1_AfterFirstOvertake, null);
	}
	/// <summary>
	/// Tutor stages handle the crash themselves and return before any end-of-race effects;
	/// otherwise the car is stopped, the HUD and controls are hidden and Crashed is set.
	/// </summary>
	public void StartCrashEffect()
	{
		if (TutorC.IsActive())
		{
			if (TutorC.IsATStage(TStageE.LearningInStoryRace))
			{
				TutorC.OpenStep(TStepE.S1_Crash, delegate ()
				{
					TutorEnableRecoveringMode();
				});
				return;
			}
			if (TutorC.IsATStage(TStageE.LearningInGrindRace))
			{
				if (TutorC.IsGrindRaceFirstTaskCompleted)
				{
					// A crash after the grind tutorial's first task counts as success, so the race
					// data is filled before the success step.
					FillAfterRaceInfoAndCheckDayTasks();
					TutorC.OpenStep(TStepE.S3_Success, null);
				}
				else
				{
					TutorFailFirstTaskInGrindRace(true);
				}
				return;
			}
		}
		// Music is capped at 0.15 volume, or lower if the user setting is already lower.
		RT_MusicController.Instance.SetMusicVolume(UnityEngine.Mathf.Min(SettingsController.Data.MusicVolume, 0.15f), 0f);
		RT_RaceSoundController.Instance.PlayFinalWindowSound(E_FWSound.RaceEnd);
		CarC.SoundControl.SetPauseStateToAllAudioSources(true, false);
		UIC.HideCarBlock();
		// The camera effect takes the speed before StopAfterCrash runs, so it uses the crash speed
		// rather than zero.
		RC.StartCrashCameraEffect(CarC.GetCurrentSpeedMSWithNitroBoost());
		CarC.StopAfterCrash();
		UIC.HideInformationPanels();
		CarC.GetInputC().HideAllControlModes();
		Crashed = true;

	}
	/// <summary>
	/// Clears the crash state and, when the traffic controller finds a free lane at the car's Z
	/// position, moves the car sideways into it; -1 means no free lane and the car keeps its X.
	/// </summary>
	private void TutorEnableRecoveringMode()
	{
		CarC.EnableRecoveringAfterCrashMode();
		TrafficController.Instance.ClearWhileChrashingState();
		int freeLine = TrafficController.Instance.FindFreeLine(CarC.GetZPos(), false);
		if (freeLine > -1)
		{
			Vector3 position = CarC.CarTF.position;
			position.x = RoadController.RoadLineXs[freeLine];
			CarC.CarTF.position = position;
		}
	}
	/// <summary>
	/// A crash cancels the running task and later puts the car into recovery; a fail or skip keeps
	/// both as they are. In both cases a new task is placed at the car's position once the step
	/// closes.
	/// </summary>
	private void TutorFailFirstTaskInGrindRace(bool _crash)
	{
		if (_crash)
		{
			TC.CancelCurrentTask();
		}
		TutorC.OpenStep(TStepE.S3_CrashDuringFirstTask, delegate ()
		{
			if (_crash)
			{
				TutorEnableRecoveringMode();
			}
			TC.CreateTaskOnTheRoad(CarC.GetZPos());
			TutorC.OpenStep(TStepE.S3_Introduce2, null);
		});
	}
	public void SendBossBeatedResult()
	{
		int _race_id = Mathf.RoundToInt((float)((BossRaceBalanceData)MiddleSceneData.BeforeRaceData.BalanceData).RaceID);
		int _res = Mathf.RoundToInt(MiddleSceneData.BeforeRaceData.CurrentParams[0]);
	}
	/// <summary>
	/// Fills AfterRaceData first, so the reward delegates below read the updated rewards.
	/// </summary>
	public void ShowFinalWindow(bool _crash)
	{
		FillAfterRaceInfoAndCheckDayTasks();
		// The story tutorial returns before FinalWindowHasBeenOpened is set, so Escape can still
		// pause the game afterwards.
		if (TutorC.IsATStage(TStageE.LearningInStoryRace))
		{
			TutorC.OpenStep(TStepE.S1_Success, null);
			return;
		}
		FinalWindowHasBeenOpened = true;
		AfterRaceInfo _ard = MiddleSceneData.AfterRaceData;
		if (Mode == RaceType.Boss)
		{
			string[] labels;
			Func<float, string> _reward_func;
			if (_crash)
			{
				labels = new string[]
				{
					Localiz.Native("АВАРИЯ :("),
					Localiz.Native("Ты возвращаешься на позицию с которой начал гонку."),
					Localiz.Native("Попробуй ещё раз!")
				};
				_reward_func = null;
			}
			else
			{
				labels = new string[]
				{
					Localiz.Native("ПОЗДРАВЛЯЕМ!"),
					Localiz.Native("Теперь ты закрепился на новом месте в Гонке мира."),
					string.Empty
				};
				// Called with progress _p so the shown gold and money count up toward their full
				// values.
				_reward_func = delegate (float _p)
				{
					float tmpBossBeatGoldReward = BalanceDB.GetBossBeatGoldReward();
					float tmpBossBeatMoneyReward = _ard.MoneyReward;
					float p_m = Easings.CircularEaseOut(_p);
					float shownGold = tmpBossBeatGoldReward * p_m;
					float shownMoney = tmpBossBeatMoneyReward * p_m;
					return Localiz.Native("Твоя награда: " + Localiz.Gold(shownGold) + " и " + Localiz.Money(shownMoney, false));
				};
			}
			this.UIC.ShowFinalBossWindow(!_crash, labels, _reward_func, _crash);
		}
		else
		{
			int _score = ScoreControl.GetCurrentScore();
			// The X3 flag is read into a local before being cleared;
			// FillAfterRaceInfoAndCheckDayTasks has already applied it to the stored reward.
			bool _x3bonus = MiddleSceneData.BeforeRaceData.X3BonusActive;
			if (_x3bonus)
			{
				MiddleSceneData.BeforeRaceData.X3BonusActive = false;
			}
			UIC.ShowFinalBossWindow(true, new string[]{ Localiz.Native("АВАРИЯ :("), Localiz.Native("Гонка окончена."), string.Empty},
			(_p) => {
				float _money_reward = BalanceDB.ConvertScoreToMoney(_score);
				float shownMoney = _money_reward * Easings.CircularEaseOut(_p);
				int shownScore = Mathf.RoundToInt(_score * Easings.CircularEaseOut(_p));
				string rewardText = string.Format(Localiz.Native("Твоя награда: {0}очк. = {1}"), shownScore, Localiz.Money(shownMoney, false));
				// Beach gets no multiplier line in the shown text; other locations multiply the
				// shown money by their location multiplier, then X3 triples the result.
				if (Location != ELocation.Beach)
				{
					shownMoney *= BalanceDB.GetLocationMultiplier(Location);
					rewardText = string.Concat(new object[]
					{
						rewardText,
						" x ",
						BalanceDB.GetLocationMultiplier(Location),
						" = ",
						Localiz.Money(shownMoney, false)
					});
				}
				if (_x3bonus)
				{
					shownMoney *= 3f;
					rewardText = rewardText + Localiz.Native("\n x X3 бонус за первую гонку в день = ") + Localiz.Money(shownMoney, false);
				}
				return rewardText;
			}, true);
			int race_id_ = Mathf.RoundToInt(MiddleSceneData.BeforeRaceData.CurrentParams[0]);
		}
	}
	/// <summary>
	/// Copies carried-over totals from the previous AfterRaceData into a new record, adds this
	/// race's results, updates day and story tasks outside the tutorial, and stores the record as
	/// AfterRaceData.
	/// </summary>
	private void FillAfterRaceInfoAndCheckDayTasks()
	{
		float moneyReward = 0f;
		float goldReward = 0f;
		float goldCosts = 0f;
		float buyedGoldInRace = 0f;
		int crashCount = 0;
		bool bossHasBeenBeated = false;
		if (MiddleSceneData.AfterRaceData != null)
		{
			bossHasBeenBeated = MiddleSceneData.AfterRaceData.BossHasBeenBeated;
			moneyReward = MiddleSceneData.AfterRaceData.MoneyReward;
			goldReward = MiddleSceneData.AfterRaceData.GoldReward;
			crashCount = MiddleSceneData.AfterRaceData.CrashCount;
			goldCosts = MiddleSceneData.AfterRaceData.GoldCosts;
			buyedGoldInRace = MiddleSceneData.AfterRaceData.PlayerBuyedGoldInRace;
		}
		BeforeRaceInfo beforeRaceInfo = MiddleSceneData.BeforeRaceData;
		AfterRaceInfo ard = new AfterRaceInfo();
		ard.GoldCosts = goldCosts;
		ard.MoneyReward = moneyReward;
		ard.GoldReward = goldReward;
		ard.CrashCount = crashCount;
		ard.PlayerBuyedGoldInRace = buyedGoldInRace;
		ard.BossHasBeenBeated = bossHasBeenBeated;
		if (this.Mode == RaceType.Boss)
		{
			ard.Crash = this.Crashed;
			// The new record is fresh, so LastRaceCrashCount is the default plus one increment per
			// race, and a grind race can add one more below.
			ard.LastRaceCrashCount++;
			// Boss rewards are added only on the first win; BossHasBeenBeated carries over so
			// later finishes pay nothing more.
			if (!ard.BossHasBeenBeated && this.BossControl.BossHasBeenBeated)
			{
				int raceId = ((BossRaceBalanceData)beforeRaceInfo.BalanceData).RaceID;
				ard.MoneyReward += BalanceDB.GetBossBeatMoneyReward(raceId);
				ard.GoldReward += BalanceDB.GetBossBeatGoldReward();
			}
			ard.BossHasBeenBeated = ard.BossHasBeenBeated || this.BossControl.BossHasBeenBeated;
		}
		else
		{
			int currentScore = this.ScoreControl.GetCurrentScore();
			ard.Crash = this.Crashed;
			ard.LastRaceCrashCount++;
			ard.ScoreCount = currentScore;
			// Money earned is the score's money value times 3 when the first-race bonus is on,
			// times the location multiplier.
			float scoreMoneyReward = BalanceDB.ConvertScoreToMoney(currentScore) * (MiddleSceneData.BeforeRaceData.X3BonusActive ? 3f : 1f) * BalanceDB.GetLocationMultiplier(Location);
			ard.MoneyReward += scoreMoneyReward;
			// Score accumulates across races; for example 9000 stored plus 7000 now gives 16000,
			// more than 15000, so one extra crash is counted and the store resets to 0.
			float additionalCrashCounter = beforeRaceInfo.AdditionalCrashCounter + (float)currentScore;
			if (additionalCrashCounter > 15000f)
			{
				ard.LastRaceCrashCount++;
				additionalCrashCounter = 0f;
			}
			beforeRaceInfo.AdditionalCrashCounter = additionalCrashCounter;
		}
		// CrashCount is a running total carried between races.
		ard.CrashCount += ard.LastRaceCrashCount;
		if (!TutorC.IsActive())
		{
			int totalTasksReward = 0;
			List<DayTaskData> activeDayTasks = DayTasksController.Instance.GetActiveDayTasks();
			for (int i = 0; i < activeDayTasks.Count; i++)
			{
				DayTaskData dayTaskData = activeDayTasks[i];
				// Tasks already completed are skipped; each remaining task is advanced at most by
				// this race's results and then checked against its target.
				if (!dayTaskData.Completed)
				{
					switch (dayTaskData.Type)
					{
						case DayTaskTypeE.BeatGrindRaceRecord:
							if (Mode == RaceType.Grind)
							{
								int currentScore = ScoreControl.GetCurrentScore();
								if (currentScore > beforeRaceInfo.GrindRaceRecord)
								{
									dayTaskData.CurrentValue++;
								}
							}
							break;
						case DayTaskTypeE.DoXRoadTasks:
							if (Mode == RaceType.Grind)
							{
								List<ERoadTaskType> completedTasksList = TC.GetCompletedTasksList();
								UnityEngine.Debug.Log("_completed_tasks " + KGFUtility.JoinToString<ERoadTaskType>(completedTasksList, ","));
								for (int j = 0; j < completedTasksList.Count; j++)
								{
									Debug.Log(dayTaskData.RoadTaskType);
									if (completedTasksList[j] == dayTaskData.RoadTaskType)
									{
										dayTaskData.CurrentValue++;
									}
								}
							}
							break;
						case DayTaskTypeE.FinishXRaces:
							dayTaskData.CurrentValue++;
							break;
						case DayTaskTypeE.FinishXRacesByYCar:
							if (dayTaskData.NecessaryCar == beforeRaceInfo.CarDBInfo.Name)
							{
								dayTaskData.CurrentValue++;
							}
							break;
						case DayTaskTypeE.OvertakeXEnemies:
							if (Mode == RaceType.Boss)
							{
								dayTaskData.CurrentValue += BossControl.GetOvertakedEnemiesCount();
							}
							break;
					}
					// Crossing the target marks the task as completed during this race and adds
					// its reward; Completed itself is not set here.
					if (dayTaskData.CurrentValue >= dayTaskData.NecessaryValue)
					{
						dayTaskData.CompletedDuringThisRace = true;
						totalTasksReward += dayTaskData.RewardValue;
					}
				}
			}
			Debug.Log("_total_tasks_reward " + totalTasksReward);
			Debug.Log("_total_tasks_reward " + (float)totalTasksReward / 1000f);
			// Day-task rewards are summed as integers and paid as gold divided by 1000; for
			// example 500 becomes 0.5 gold.
			ard.GoldReward += (float)totalTasksReward / 1000f;
			if (StoryTaskController.Instance.IsAnyActiveRaceTasksExists())
			{
				List<StoryTaskData> activeTasks = StoryTaskController.Instance.GetActiveTasks();
				for (int k = 0; k < activeTasks.Count; k++)
				{
					StoryTaskData storyTaskData = activeTasks[k];
					if (!storyTaskData.Completed)
					{
						switch (storyTaskData.Type)
						{
							case StoryTaskTypeE.DoCloseCalls:
								if (storyTaskData.TaskValue <= this.OvertakesInRaceCount)
								{
									storyTaskData.Completed = true;
								}
								break;
							case StoryTaskTypeE.OvertakeBoss:
								if (this.Mode == RaceType.Boss && this.BossControl.BossHasBeenBeated)
								{
									// Boss and position tasks finish when the beaten boss's ID,
									// RaceID minus 10, is no greater than the task value.
									int bossId = ((BossRaceBalanceData)beforeRaceInfo.BalanceData).RaceID - 10;
									if (storyTaskData.TaskValue >= bossId)
									{
										storyTaskData.Completed = true;
									}
								}
								break;
							case StoryTaskTypeE.ReachPosition:
								if (this.Mode == RaceType.Boss && this.BossControl.BossHasBeenBeated)
								{
									int position = ((BossRaceBalanceData)beforeRaceInfo.BalanceData).RaceID - 10;
									if (storyTaskData.TaskValue >= position)
									{
										storyTaskData.Completed = true;
									}
								}
								break;
							case StoryTaskTypeE.ReachSpeed:
								if (storyTaskData.TaskValue <= this.MaxSpeedInRace)
								{
									storyTaskData.Completed = true;
								}
								break;
							case StoryTaskTypeE.ReachPoints:
								if (this.Mode == RaceType.Grind && this.ScoreControl != null)
								{
									int currentScore = this.ScoreControl.GetCurrentScore();
									if (storyTaskData.TaskValue <= currentScore)
									{
										storyTaskData.Completed = true;
									}
								}
								break;
						}
					}
				}
			}
		}
		MiddleSceneData.AfterRaceData = ard;
	}
	/// <summary>
	/// Shows the current place and the positions remaining to the boss; Init passes the race ID and
	/// 9.
	/// </summary>
	public void UpdateBossRankPosition(int _place, int _remain_to_nb)
	{
		UIC.UpdateRankPosition(Localiz.Native("Место: <b>" + _place + "</b>"), Localiz.Native("До босса осталось " + _remain_to_nb + " поз."));
	}
	/// <summary>
	/// Called every frame from CustomLateUpdate; records peak speed, then updates the grind score
	/// panel or the boss place and nitro bar.
	/// </summary>
	public void UpdateRaceInformation()
	{
		int speedKMH = Mathf.RoundToInt(CarC.GetCurrentSpeedKMHWithNitroBoost());
		if (speedKMH > MaxSpeedInRace)
		{
			MaxSpeedInRace = speedKMH;
		}
		if (Mode == RaceType.Grind)
		{
			// The score controller's array gives score at index 0, total multiplier at 1, and the
			// two multiplier parts at 2 and 3.
			string[] scoreAndMultipliersInfo = ScoreControl.GetScoreAndMultipliersInfo();
			List<string> scoreLabels = new List<string>(2);
			List<string> multiLabels = new List<string>(2);
			scoreLabels.Add(Localiz.Native("Счёт:"));
			scoreLabels.Add(string.Format(scoreAndMultipliersInfo[0], Localiz.Native("{0:### ###} очк.")));
			multiLabels.Add(Localiz.Native("Множитель:"));
			multiLabels.Add("x" + scoreAndMultipliersInfo[1]);
			multiLabels.Add("(x" + scoreAndMultipliersInfo[2] + " + <color=#00ffc0>" + scoreAndMultipliersInfo[3] + "</color>)");
			List<string>[] taskInformation = this.TC.GetTaskInformation();
			this.UIC.UpdateMoneyRaceInformation(taskInformation[0].ToArray(), taskInformation[1].ToArray(), scoreLabels.ToArray(), multiLabels.ToArray());
			this.UIC.UpdateCarBlockInfo(true, CarC.GetUIPivotPosition(), "x" + scoreAndMultipliersInfo[1], speedKMH);
		}
		else
		{
			this.UIC.UpdateCarBlockInfo(false, CarC.GetUIPivotPosition(), this.BossControl.GetCurrentPlace().ToString(), speedKMH);
			if (this.NitroControl != null)
			{
				this.UIC.UpdateNitroFillLineState(this.NitroControl.GetCurrentPercentValue());
			}
		}
	}
	/// <summary>
	/// Returns null in grind races, which have no boss generator.
	/// </summary>
	public List<CarController> GetBossesAsObstacles()
	{
		if (BossControl != null)
		{
			return BossControl.GetActiveBossObstacles();
		}
		return null;
	}


	public void EnableNitroHandler()
	{
		// Pressing nitro during this tutor step also closes the step.
		if (TutorC.IsATStep(TStepE.S1_NitroStep1))
		{
			TutorC.CloseStep();
		}
		NitroControl.EnableNitro();
		this.CarC.EnableNitro();
		Debug.Log("EnableNitro");
	}
	public void DisableNitroHandler()
	{

		this.NitroControl.DisableNitro();
		this.CarC.DisableNitro();
	}


	/// <summary>
	/// Overtakes count only after no crash, at 100 km/h or more and outside recovery; each one adds
	/// score in grind races and 75 nitro in boss races.
	/// </summary>
	public void OvertakeHandler(bool _left)
	{
		if (Crashed || RC.CarC.GetCurrentSpeedKMHWithNitroBoost() < 100f)
		{
			return;
		}
		if (CarC.GetRecoveringAfterCrashState())
		{
			return;
		}
		OvertakesInRaceCount++;
		float reward = 0f;
		RT_RaceSoundController.Instance.PlayWind();
		if (ScoreControl != null)
		{
			reward = ScoreControl.OvertakeHandler();
		}
		if (NitroControl != null)
		{
			NitroControl.AddNitro(75f);
		}
		RC.CarC.ShowOvertakeMarker(_left, reward);
	}
	public void CompleteTaskHandler()
	{
		// The first completed task in the grind tutorial opens the next tutor step once, guarded
		// by IsGrindRaceFirstTaskCompleted.
		if (TutorC.IsATStage(TStageE.LearningInGrindRace) && !TutorC.IsGrindRaceFirstTaskCompleted)
		{
			TutorC.IsGrindRaceFirstTaskCompleted = true;
			TutorC.OpenStep(TStepE.S3_AfterFirstTask, null);
		}
		ScoreControl.IncreaseTaskMultiplier();
	}
	public void FailOrSkipTaskHandler()
	{
		if (TutorC.IsATStage(TStageE.LearningInGrindRace) && !TutorC.IsGrindRaceFirstTaskCompleted)
		{
			TutorFailFirstTaskInGrindRace(false);
		}
		// A failed or skipped task resets the task part of the score multiplier to its start
		// value.
		ScoreControl.ClearTaskMultiplier();
	}

	public void CustomLateUpdate()
	{
		UpdateRaceInformation();
	}

	public void CustomUpdate()
	{
		// Boss and grind logic run by which helper Init created, not by checking Mode.
		if (BossControl != null)
		{
			RC.UIC.UpdateBossInfo(BossControl.GetNextBossDistance());
			BossControl.Update();
		}
		if (ScoreControl != null && !Crashed)
		{
			ScoreControl.Update(RC.CarTF.position.z);
			// Density rises every 20 seconds, or every 15 once the score passes 10000; for example
			// at a score of 12000 it steps up at 15, 30 and 45 seconds.
			GrindRaceIncreaseDensityTimer += Time.deltaTime;
			int currentScore = ScoreControl.GetCurrentScore();
			float increaseDensityPeriod = 20f;
			if (currentScore > 10000)
			{
				increaseDensityPeriod = 15f;
			}
			if (GrindRaceIncreaseDensityTimer >= increaseDensityPeriod)
			{
				TrafficController.Instance.IncreaseDensityDiffLevel();
				GrindRaceIncreaseDensityTimer = 0f;
			}
		}
		if (NitroControl != null)
		{
			NitroControl.Update();
		}
		// In promo mode, holding Left Shift drives nitro visuals and the car's nitro directly,
		// without the nitro controller.
		if (MakePromoMode.Active)
		{
			if (Input.GetKeyDown(KeyCode.LeftShift))
			{
				CarC.VisTunControl.SwitchNitroParticles(true);
				CarC.EnableNitro();
			}
			if (Input.GetKeyUp(KeyCode.LeftShift))
			{
				CarC.VisTunControl.SwitchNitroParticles(false);
				CarC.DisableNitro();
			}
		}
		if (!Crashed)
		{
			Timer += Time.deltaTime;
			Distance = CarC.GetZPos();
		}
		// Escape toggles pause until the final window has opened.
		if (Input.GetKeyUp(KeyCode.Escape) && !FinalWindowHasBeenOpened)
		{
			if (!PauseMenuActive)
			{
				PauseHandler();
			}
			else
			{
				ContinueGameHandler();
			}
		}
		TrafficController.Instance.CustomUpdate();

		// автомобили игрока
		int deleteCarControllerIndex = -1;
		// Destroyed cars show up as null entries; if several are null, only the highest index is
		// removed this frame and the rest on later frames.
		for (int i = 0; i < ActiveCarControllers.Count; i++)
		{
			CarController cc = ActiveCarControllers[i];
			if (cc != null)
				cc.CustomUpdate();
			else
				deleteCarControllerIndex = i;
		}

		if (deleteCarControllerIndex != -1)
			ActiveCarControllers.RemoveAt(deleteCarControllerIndex);
	}

	public void PauseHandler()
	{
		// Does nothing if time is already frozen, so the pause menu cannot open over the continue
		// window or a story scene.
		if (Time.timeScale == 0f)
		{
			return;
		}
		InternalPause();
		UIC.VisiblePausePanel(true);
		PauseMenuActive = true;
		if (TutorC.IsActive())
		{
			// Tutor steps before S2_ChooseGrindRace return before the story-race check, so the
			// exit button is only disabled from that step on.
			if (TutorC.GetCurrentStep() < TStepE.S2_ChooseGrindRace)
			{
				return;
			}
			if (TutorC.IsATStage(TStageE.LearningInStoryRace))
			{
				UIC.DisableExitButtonInPauseMenu();
			}
		}
	}

	public void InternalPause()
	{
		Time.timeScale = 0f;
		if (CarC != null)
		{
			CarC.SoundControl.SetPauseStateToAllAudioSources(true, false);
		}
	}
	public void InternalContinue()
	{
		Time.timeScale = 1f;
		if (CarC != null)
		{
			CarC.SoundControl.SetPauseStateToAllAudioSources(false, false);
		}
	}

	public void ContinueGameHandler()
	{
		InternalContinue();
		UIC.VisiblePausePanel(false);
		PauseMenuActive = false;
	}
	/// <summary>
	/// Marks the race as reloaded and adds one to the restart count, which skips the story scene on
	/// the next load and raises the boss try count.
	/// </summary>
	public void RestartHandler()
	{
		Time.timeScale = 1f;
		MiddleSceneData.BeforeRaceData.RaceIsReloaded = true;
		MiddleSceneData.BeforeRaceData.ReloadedCount++;
		HelpUI.ShowLoadingScreen();
		ExternalController.Instance.AdControl.ShowRaceAd();
		// Both restart and exit load scene index 1; for exit, MiddleSceneData.NextScene sets the
		// garage as the target.
		Application.LoadLevel(1);
	}
	public void ExitToGarageHandler()
	{
		Time.timeScale = 1f;
		MiddleSceneData.NextScene = (int)ShopSectionsController.InMenuButtons.Garage;
		HelpUI.ShowLoadingScreen();
		ExternalController.Instance.AdControl.ShowRaceAd();
		Application.LoadLevel(1);
	}
	public void TutorTakeNitro()
	{
		this.NitroControl.EnableNitro();
	}
	/// <summary>
	/// Clones the named prefab, attaches a new car block as a child at its local origin, and
	/// returns the CarController found under the block's child named "CarController" after adding
	/// it to the car list.
	/// </summary>
	public CarController LoadCar(string _name)
	{
		if (ActiveCarControllers == null)
			ActiveCarControllers = new List<CarController>();

		Transform carTF = ((GameObject)UnityEngine.Object.Instantiate(this.LoadedCarPrefabs[_name])).transform;
		Transform carBlockTF = ((GameObject)UnityEngine.Object.Instantiate(this.RaceSceneCarBlockPatternGO)).transform;
		carBlockTF.gameObject.name = "RaceSceneCarBlock";
		carBlockTF.parent = carTF;
		carBlockTF.localPosition = Vector3.zero;
		var carControler = carBlockTF.Find("CarController").gameObject.GetComponent<CarController>();

		ActiveCarControllers.Add(carControler);
		return carControler;

	}
}
