/*
 * Serializable record of ad and push bookkeeping: day-end times, daily counts, a bonus end time, a
 * flag and stored ticks.
 */
using System;

[Serializable]
public class AdAndPushLoadData
{
    public double ReduceRT_DayEnd, GetReward_DayEnd;
    public int ReduceRT_DayCount, GetReward_DayCount;
    public double X3BonusTimeEnd;
    public bool NewUOPushHasntCreated;
    public long ForcedChangePositionDT_Ticks;

    public int TryCurrentBossBeatCount;
}
