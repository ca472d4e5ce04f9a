/*
 * Marks race data as the Boss type and carries the rival list, race ID and attempt count, all set
 * once by the constructor.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossRaceBalanceData : RaceBalanceData
{
    public List<BossInfo> BossList;
    public int RaceID;
    public int TryCount;

    public BossRaceBalanceData(List<BossInfo> _bosses, int _race_id, int _try_count)
    {
        Type = RaceType.Boss;
        BossList = _bosses;
        RaceID = _race_id;
        TryCount = _try_count;
    }
}
