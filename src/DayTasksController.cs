/*
 * The TASKS_COUNT day tasks and the time (UTC ticks) of their renewal. In the garage, once the time
 * has come, the completed tasks give way to new ones of types the kept ones lack, and a new day starts;
 * the list and the time are written back into the profile, and the registered window refilled.
 */
using UnityEngine;
using System.Collections.Generic;

public class DayTasksController
{
    public static readonly DayTasksController Instance = new DayTasksController();
    public static bool Initialized;

    const int TASKS_COUNT = 3;
    const int TASK_REWARD = 5;
    const int REGENERATE_TIME = 86400;

    List<DayTaskData> Tasks;
    long RegenerateTimer;
    DayTasksUIController UIControl;

    public void Initialize(List<DayTaskData> _tasks, long _regenerate_timer)
    {
        Tasks = _tasks;
        RegenerateTimer = _regenerate_timer;
        Initialized = true;

        if (Tasks.Count < TASKS_COUNT)
            Regenerate();
    }

    public List<DayTaskData> GetActiveDayTasks()
    {
        if (GetSimpleTimer() == 0)
            Regenerate();

        return Tasks;
    }

    //seconds left until the renewal (-1 or -2 while the time is unknown)
    public int GetSimpleTimer()
    {
        return TimersController.Instance.GetDiffInSeconds(RegenerateTimer);
    }

    public void RegisterUIController(DayTasksUIController _ui)
    {
        UIControl = _ui;
    }

    void Regenerate()
    {
        GameController _gc = Object.FindObjectOfType<GameController>();
        if (_gc == null)
            return;

        long _timer = TimersController.Instance.GetFinalTime(REGENERATE_TIME);
        if (_timer != -1)
            RegenerateTimer = _timer;

        List<DayTaskTypeE> _types = new List<DayTaskTypeE>((DayTaskTypeE[])System.Enum.GetValues(typeof(DayTaskTypeE)));
        if (_gc.CarsDB.BuyedCars.Count == 0)
            _types.Remove(DayTaskTypeE.FinishXRacesByYCar);
        Tasks.ForEach((_t) => { if (!_t.Completed) _types.Remove(_t.Type); });

        for (int i = 0; i < TASKS_COUNT; i++)
        {
            if (i < Tasks.Count && !Tasks[i].Completed)
                continue;

            DayTaskTypeE _type = _types[Random.RandomRange(0, _types.Count)];
            _types.Remove(_type);

            DayTaskData _task = CreateTask(_type, _gc);
            if (i < Tasks.Count)
                Tasks[i] = _task;
            else
                Tasks.Add(_task);
        }

        _gc.Data.DayTasks = Tasks;
        _gc.Data.DayTaskRegenerateTimer = RegenerateTimer;

        if (UIControl != null)
            UIControl.FillTasks();
    }

    DayTaskData CreateTask(DayTaskTypeE _type, GameController _gc)
    {
        DayTaskData _task = new DayTaskData() { Type = _type, NecessaryValue = 1, RewardValue = TASK_REWARD };

        switch (_type)
        {
            case DayTaskTypeE.FinishXRaces:
                _task.NecessaryValue = Random.RandomRange(2, 6);
                break;
            case DayTaskTypeE.FinishXRacesByYCar:
                CarDBInfo _car = _gc.CarsDB.BuyedCars[Random.RandomRange(0, _gc.CarsDB.BuyedCars.Count)].DB_Info;
                _task.NecessaryCar = _car.Name;
                _task.NecessaryCarRusName = _car.RussianName;
                _task.NecessaryValue = Random.RandomRange(2, 4);
                break;
            case DayTaskTypeE.DoXRoadTasks:
                _task.RoadTaskType = (ERoadTaskType)Random.RandomRange(1, System.Enum.GetNames(typeof(ERoadTaskType)).Length);
                _task.NecessaryValue = Random.RandomRange(1, 4);
                break;
            case DayTaskTypeE.OvertakeXEnemies:
                _task.NecessaryValue = Random.RandomRange(10, 31);
                break;
            case DayTaskTypeE.BeatGrindRaceRecord:
                _task.GrindRaceRecord = _gc.Data.GrindRaceRecord;
                break;
        }

        return _task;
    }
}
