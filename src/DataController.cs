/*
 * The saved profile (money and gold in thousands, cars, race position, settings, shop, tutorial,
 * tasks, mechanics). Init reads profile.xml from Application.persistentDataPath or starts a new
 * profile; Save writes it back, the obscured values as plain numbers.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;

public class DataController : MonoBehaviour
{
    public const int RACES_TO_RATE_WINDOW_SKIP = 5;
    public const int RACES_TO_VK_WINDOW_SKIP = 8;

    public ObscuredFloat CurrentMoney, TotalMoney, CurrentGold;
    public ObscuredInt GlobalRacePosition;
    public ObscuredFloat GrindRaceRecord;
    public int RacesCount;
    public string CurrentCar;
    public List<CarLoadInfo> BuyedCars;
    public List<int> ForcedOpenedLocations;
    public int CurrentGirlID;
    public bool NewGirlAvailable, StartWindowClosed;
    public SettingsData Settings;
    public OfferAndShopLoadData Shop;
    public TutorialData Tutorial;
    public AdAndPushLoadData AdAndPushData;
    public List<StoryTaskData> StoryTasks;
    public List<DayTaskData> DayTasks;
    public long DayTaskRegenerateTimer;

    GameController GC;
    List<MechanicInfo> MechanicsData;

    // the task controllers outlive the scene and keep the lists they were first given
    static List<StoryTaskData> ControlledStoryTasks;
    static List<DayTaskData> ControlledDayTasks;

    [Serializable]
    public class Record
    {
        public float CurrentMoney, TotalMoney, CurrentGold, GrindRaceRecord;
        public int GlobalRacePosition, RacesCount, CurrentGirlID;
        public string CurrentCar;
        public List<CarLoadInfo> BuyedCars;
        public List<int> ForcedOpenedLocations;
        public bool NewGirlAvailable, StartWindowClosed;
        public SettingsData Settings;
        public OfferAndShopLoadData Shop;
        public TutorialData Tutorial;
        public AdAndPushLoadData AdAndPushData;
        public List<StoryTaskData> StoryTasks;
        public List<DayTaskData> DayTasks;
        public long DayTaskRegenerateTimer;
        public List<MechanicInfo> MechanicsData;
    }

    static string FilePath()
    {
        return Path.Combine(Application.persistentDataPath, "profile.xml");
    }

    public void Init(GameController _gc)
    {
        GC = _gc;
        Record _r;

        if (File.Exists(FilePath()))
        {
            using (FileStream _fs = File.OpenRead(FilePath()))
                _r = (Record)new DataContractSerializer(typeof(Record)).ReadObject(_fs);
        }
        else
        {
            _r = new Record()
            {
                GlobalRacePosition = 1000,
                BuyedCars = new List<CarLoadInfo>(),
                ForcedOpenedLocations = new List<int>(new int[5]),
                Settings = new SettingsData() { MusicVolume = 1f, SoundVolume = 1f },
                Shop = new OfferAndShopLoadData()
                {
                    CurrentUniqueOfferID = -1,
                    UniqueOffersHistory = new bool[Enum.GetValues(typeof(UniqueOfferType)).Length],
                    RacesToRateWindow = RACES_TO_RATE_WINDOW_SKIP,
                    RacesToVKWindow = RACES_TO_VK_WINDOW_SKIP
                },
                Tutorial = new TutorialData(),
                AdAndPushData = new AdAndPushLoadData(),
                StoryTasks = new List<StoryTaskData>(),
                DayTasks = new List<DayTaskData>()
            };
        }

        if (StoryTaskController.Initialized)
            _r.StoryTasks = ControlledStoryTasks;
        else
            ControlledStoryTasks = _r.StoryTasks;
        if (DayTasksController.Initialized)
            _r.DayTasks = ControlledDayTasks;
        else
            ControlledDayTasks = _r.DayTasks;

        CurrentMoney = _r.CurrentMoney;
        TotalMoney = _r.TotalMoney;
        CurrentGold = _r.CurrentGold;
        GlobalRacePosition = _r.GlobalRacePosition;
        GrindRaceRecord = _r.GrindRaceRecord;
        RacesCount = _r.RacesCount;
        CurrentCar = _r.CurrentCar;
        BuyedCars = _r.BuyedCars;
        ForcedOpenedLocations = _r.ForcedOpenedLocations;
        CurrentGirlID = _r.CurrentGirlID;
        NewGirlAvailable = _r.NewGirlAvailable;
        StartWindowClosed = _r.StartWindowClosed;
        Settings = _r.Settings;
        Shop = _r.Shop;
        Tutorial = _r.Tutorial;
        AdAndPushData = _r.AdAndPushData;
        StoryTasks = _r.StoryTasks;
        DayTasks = _r.DayTasks;
        DayTaskRegenerateTimer = _r.DayTaskRegenerateTimer;
        MechanicsData = _r.MechanicsData;
    }

    public void Save()
    {
        MechanicsData = GC.MechanicsControl.GetMechanicsData();

        Record _r = new Record()
        {
            CurrentMoney = CurrentMoney, TotalMoney = TotalMoney, CurrentGold = CurrentGold,
            GlobalRacePosition = GlobalRacePosition, GrindRaceRecord = GrindRaceRecord,
            RacesCount = RacesCount, CurrentCar = CurrentCar, BuyedCars = BuyedCars,
            ForcedOpenedLocations = ForcedOpenedLocations, CurrentGirlID = CurrentGirlID,
            NewGirlAvailable = NewGirlAvailable, StartWindowClosed = StartWindowClosed,
            Settings = Settings, Shop = Shop, Tutorial = Tutorial, AdAndPushData = AdAndPushData,
            StoryTasks = StoryTasks, DayTasks = DayTasks, DayTaskRegenerateTimer = DayTaskRegenerateTimer,
            MechanicsData = MechanicsData
        };

        using (FileStream _fs = File.Create(FilePath()))
            new DataContractSerializer(typeof(Record)).WriteObject(_fs, _r);
    }

    public List<MechanicInfo> GetMechanicsData()
    {
        return MechanicsData;
    }

    public void NullTimeSinceLastRace(string _car_name)
    {
        BuyedCars.Find((_c) => { return _c.Name == _car_name; }).TimeSinceLastRaceByThisCar = 0;
    }
}
