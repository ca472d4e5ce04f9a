/*
 * Serializable record of one story task: its texts, target value, type, employer, reward kind and
 * amount, place, and completion and reward-taken flags.
 */
using UnityEngine;

[System.Serializable]
public class StoryTaskData
{
    public int ID;
    public string BeforeText;
    public string AfterText;
    public int TaskValue;
    public StoryTaskTypeE Type;
    public StoryTaskEmployerE Employer;
    public StoryTaskRewardTypeE RewardType;
    public float RewardValue;
    public int StoryPlace;
    public bool Completed;
    public bool PlayerHasTakenReward;
}
