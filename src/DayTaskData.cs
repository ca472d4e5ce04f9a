/*
 * Serializable day task: its kind, progress toward NecessaryValue, reward (gold x1000) and the
 * road task type, car or grind record it refers to.
 */
using System;

[Serializable]
public class DayTaskData
{
    public DayTaskTypeE Type;
    public bool Completed;
    public bool CompletedDuringThisRace;
    public int CurrentValue, NecessaryValue;
    public int RewardValue;
    public ERoadTaskType RoadTaskType;
    public string NecessaryCar, NecessaryCarRusName;
    public float GrindRaceRecord;
}
