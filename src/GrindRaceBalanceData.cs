/*
 * Marks race data as the Grind type and carries its distances data.
 */
using UnityEngine;

public class GrindRaceBalanceData : RaceBalanceData 
{
    public GrindRaceDistancesData Data;

    public GrindRaceBalanceData(GrindRaceDistancesData _data)
    {
        Type = RaceType.Grind;
        Data = _data;
    }
}
