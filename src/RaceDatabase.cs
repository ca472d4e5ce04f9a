/*
 * Prepares and launches a race; Init must run first to supply the GameController and its car
 * loader. LoadRace refuses to start while the current car is in repair. Otherwise it builds
 * balance data: for a boss race, ten rivals whose cars come from a slice of the car list chosen by
 * the player's global position; for a grind race, distances taken from the current car's speed. It
 * then saves and packs car and player state into a BeforeRaceInfo in MiddleSceneData. Finally it
 * hides the garage banner and loads scene 1, recording the target race scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityQuickSheet;

/// <summary>
/// Snapshot of car and player state taken just before a race, filled in by LoadRace.
/// </summary>
public class BeforeRaceInfo
{
    public bool X3BonusActive;
    public bool RaceIsReloaded;
    public int ReloadedCount;
    public float PlayerGold;
    public float CarLength;
    public CarDBInfo CarDBInfo;
    public CarVisTunData VisTunData;
    public string PromoCarName;
    public CarVisTunData PromoCarVTD;
    public float CarHealth;
    public float DamageByOneCrash;
    public int[] UpgradesLevel;
    public float[] CurrentParams;
    public float GrindRaceRecord;
    public float AdditionalCrashCounter;
    public RaceBalanceData BalanceData;
}

/// <summary>
/// Race result record; LoadRace resets MiddleSceneData.AfterRaceData to null before each race.
/// </summary>
public class AfterRaceInfo
{
    public float GoldCosts;
    public bool Crash;
    public bool BossHasBeenBeated;
    public int CrashCount;
    public int LastRaceCrashCount;
    public float MoneyReward;
    public float GoldReward;
    public float PlayerBuyedGoldInRace;
    public int ScoreCount;
}

public class RaceDatabase : MonoBehaviour 
{
    private GameController GameControl;
    private LoadCarsMMController CarsLoader;

    public void Init(GameController _game_c)
    {
        GameControl = _game_c;
        CarsLoader = GameControl.CarsLoader;
    }

    public void LoadRace(RaceType _type, int _location = -1)
    {
        // Returns before any save or scene change, so a car in repair leaves all state untouched.
        if (CarsLoader.GetCurrentCarRepairingState())
        {
            GameControl.NewUIControl.OpenInformationWindow(Localiz.Native("Текущий автомобиль в ремонте! Дождитесь его окончания или выберите другое авто."), true);
            return;
        }

        RaceBalanceData _balance_data = null;
        if (_type == RaceType.Boss)
        {
            const int _ENEMIES_COUNT = 10;

            int _current_place = (int)GameControl.Data.GlobalRacePosition;
            var _enemies = new List<BossInfo>();

            if (!TutorC.IsActive())
            {
                AnalyticsController.Instance.SendEvent("PS_FirstBossRace", true);
            }

            // Elements 1 and 2 of this result become every rival's Speed and Distance, so all ten
            // rivals share them.
            int[] _player_info = BalanceDB.CalculateRivalInformation(_current_place);
            int[] _last_player_info = BalanceDB.CalculateRivalInformation(_current_place - _ENEMIES_COUNT);

            List<CarDBInfo> _available_cars = new List<CarDBInfo>();
            var _cars_count = GameControl.CarsDB.CarsData.Count;
            // A smaller place number moves the slice later in the car list. With 40 cars and place
            // 250: _ap = 0.75, average index = 30, start = max(0, min(26, 32)) = 26, end = max(10,
            // min(34, 40)) = 34, so cars 26..33 are the candidates.
            float _ap = 1f - ((float)_current_place / 1000f);
            var _average_index = Mathf.CeilToInt(_cars_count * _ap);
            var _start_index = Mathf.Max(0, Mathf.Min(_average_index - 4, _cars_count - 8));
            var _end_index = Mathf.Max(_ENEMIES_COUNT, Mathf.Min(_average_index + 4, _cars_count));
            Debug.Log("_start_index " + _start_index);
            Debug.Log("_end_index " + _end_index);

            for (int i = _start_index; i < _end_index; i++)
            {
                _available_cars.Add(GameControl.CarsDB.CarsData[i]);
            }

            List<CarDBInfo> _selected_cars_list = new List<CarDBInfo>();
            // Picks up to five cars with distinct names by redrawing until an unused name comes
            // up; this relies on the candidates holding at least that many distinct names.
            for (int i = 0; i < Mathf.Min(5, _available_cars.Count); i++)
            {
                CarDBInfo _db_info = null;
                do
                {
                    _db_info = _available_cars[Random.RandomRange(0, _available_cars.Count)];
                } while (_selected_cars_list.FindIndex(_b => _b.Name == _db_info.Name) != -1);
                _selected_cars_list.Add(_db_info);
            }

            for (int i = 0; i < _ENEMIES_COUNT; i++)
            {
                var _boss_data = new BossInfo();
                // The tenth rival is the boss, named for the place ten ahead; the others get enemy
                // names for places 1..9 ahead.
                if (i == _ENEMIES_COUNT - 1)
                {
                    _boss_data.Name = Localiz.GetBossName(_current_place - _ENEMIES_COUNT);
                }
                else
                {
                    _boss_data.Name = Localiz.GetEnemyName(_current_place - (i + 1));
                }

                _boss_data.Speed = _player_info[1];
                _boss_data.Distance = _player_info[2];

                CarDBInfo _db_info = null;
                // Redraws up to 500 times to avoid the previous rival's car and, when five cars
                // were selected, any car already used twice, so each car appears at most twice.
                // For the tenth rival _enemies.Count is 9, so the loop condition is false and the
                // first draw is kept.
                int _tries_left = 500;
                bool _car_used_twice; 
                bool _prev_car_the_same;
                do
                {
                    _db_info = _selected_cars_list[Random.RandomRange(0, _selected_cars_list.Count)];
                    _car_used_twice = _enemies.FindAll(_b => _b.CarData.Name == _db_info.Name).Count > 1 && !(_selected_cars_list.Count < 5);
                    _prev_car_the_same = _enemies.Count > 0 && _enemies[_enemies.Count - 1].CarData.Name == _db_info.Name;
                    _tries_left--;
                    if (_tries_left < 0)
                    {
                        Debug.LogError("too big iterations count");
                        break;
                    }
                    if (!_car_used_twice && !_prev_car_the_same)
                    {
                        break;
                    }
                } while (_enemies.Count < _ENEMIES_COUNT - 1);
                Debug.Log("boss " + i + " car = " + _db_info.Name);
                _boss_data.CarData = _db_info;
                _boss_data.VisTunData = CarsLoader.GetEmptyVisTunData();

                _enemies.Add(_boss_data);
            }

            _balance_data = new BossRaceBalanceData(_enemies, _current_place, GameControl.Data.AdAndPushData.TryCurrentBossBeatCount); // balance info
        }
        else
        {
            // During the grind-race tutorial stage the car is switched before its parameters are
            // read below, so the distances come from that car.
            if (TutorC.IsATStage(TStageE.LearningInGrindRace))
            {
                CarsLoader.SwitchCar("Sentinel");
            }

            if (!TutorC.IsActive())
            {
                AnalyticsController.Instance.SendEvent("PS_FirstGrindRace", true);
            }

            // Element 0 of the current car's parameters is rounded to an int and passed as the
            // speed for the distance lookup.
            float _speed = GameControl.CarsLoader.GetCurrentCarParameters()[0];
            GrindRaceDistancesData _data = BalanceDB.CalculateGrinRaceInformation(Mathf.RoundToInt(_speed));
            _balance_data = new GrindRaceBalanceData(_data);
        }
        
        if (!TutorC.IsActive())
        {
            GameControl.Data.NullTimeSinceLastRace(CarsLoader.GetCurrentCarDBInfo().Name);
        }

        GameControl.SaveData();

        var _bri = new BeforeRaceInfo();
        _bri.CarDBInfo = CarsLoader.GetCurrentCarDBInfo();
        _bri.VisTunData = CarsLoader.GetVisTunData();
        _bri.CarLength = CarsLoader.GetVisTunControl().Length;
        _bri.GrindRaceRecord = (float)GameControl.Data.GrindRaceRecord;
        _bri.UpgradesLevel = CarsLoader.GetCurrentCarUpgradeLevels();
        _bri.CarHealth = CarsLoader.GetCurrentCarHealthState();
        _bri.DamageByOneCrash = CarsLoader.CalculateDamageByOneCrash();
        _bri.AdditionalCrashCounter = CarsLoader.GetCurrentCarAddCrashCounter();
        Debug.Log("_data.AdditionalCrashCounter = " + _bri.AdditionalCrashCounter);
        _bri.PlayerGold = (float)GameControl.Data.CurrentGold;
        _bri.CurrentParams = CarsLoader.GetCurrentCarParameters();
        _bri.BalanceData = _balance_data;

        // The x3 bonus is consumed: it is copied into this race's data and cleared, so it applies
        // to one race only.
        if (MiddleSceneData.X3BonusActive)
        {
            _bri.X3BonusActive = true;
            MiddleSceneData.X3BonusActive = false;
        }

        MiddleSceneData.BeforeRaceData = _bri;
        MiddleSceneData.AfterRaceData = null;
        ExternalController.Instance.AdControl.VisibleGarageBanner(false);

        // -1 means automatic: grind races use location 0, boss races the location BalanceDB
        // returns for the player's global position.
        if (_location == -1)
        {
            if (_type == RaceType.Grind)
            {
                _location = 0;
            }
            else
            {
                _location = BalanceDB.GetLastLocationByUserPlace((int)GameControl.Data.GlobalRacePosition);
            }
        }

        // NextScene records 2 plus the location (location 3 gives scene 5) while scene 1 is loaded
        // now.
        MiddleSceneData.NextScene = 2 + _location;
        HelpUI.ShowLoadingScreen();
        Application.LoadLevel(1);
    }
}
