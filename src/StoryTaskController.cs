/*
 * The story tasks that the characters give. The saved list is built once from the LStoryTasks
 * table (reward written "Money:3" or "Gold:0.01"); the first ACTIVE_COUNT tasks whose reward has
 * not been taken are active. Callers complete tasks in place; TakeReward pays a completed one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using ST = StoryTaskTypeE;

public class StoryTaskController
{
    public static readonly StoryTaskController Instance = new StoryTaskController();
    public static bool Initialized;

    const int ACTIVE_COUNT = 3;
    static readonly List<ST> RaceTypes = new List<ST>() { ST.OvertakeBoss, ST.ReachPosition, ST.ReachPoints, ST.ReachSpeed, ST.DoCloseCalls };

    List<StoryTaskData> Tasks;

    public void Initialize(List<StoryTaskData> _tasks)
    {
        Tasks = _tasks;

        if (Tasks.Count == 0)
        {
            foreach (LStoryTasksData _row in Localiz.GetStoryTasksList())
            {
                string[] _reward = _row.Reward.Split(':');
                Tasks.Add(new StoryTaskData()
                {
                    ID = _row.ID,
                    BeforeText = _row.Textbefore,
                    AfterText = _row.Textafter,
                    TaskValue = _row.Taskvalue,
                    Type = (ST)Enum.Parse(typeof(ST), _row.Type),
                    Employer = (StoryTaskEmployerE)Enum.Parse(typeof(StoryTaskEmployerE), _row.Employer),
                    RewardType = (StoryTaskRewardTypeE)Enum.Parse(typeof(StoryTaskRewardTypeE), _reward[0]),
                    RewardValue = float.Parse(_reward[1], CultureInfo.InvariantCulture)
                });
            }
        }

        Initialized = true;
    }

    public List<StoryTaskData> GetActiveTasks()
    {
        List<StoryTaskData> _left = Tasks.FindAll((_t) => { return !_t.PlayerHasTakenReward; });
        return _left.GetRange(0, Math.Min(ACTIVE_COUNT, _left.Count));
    }

    public bool IsActiveTaskWithTypeExists(ST _type)
    {
        return GetActiveTasks().Exists((_t) => { return _t.Type == _type; });
    }

    public bool IsAnyActiveRaceTasksExists()
    {
        return GetActiveTasks().Exists((_t) => { return !_t.Completed && RaceTypes.Contains(_t.Type); });
    }

    public void TakeReward(StoryTaskData _task, GameController _gc)
    {
        _task.PlayerHasTakenReward = true;

        if (_task.RewardType == StoryTaskRewardTypeE.Gold)
            _gc.ChangeGold(_task.RewardValue);
        else
            _gc.ChangeMoney(_task.RewardValue);

        _gc.SaveData();
    }
}
