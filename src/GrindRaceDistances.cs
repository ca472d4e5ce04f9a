/*
 * Unity asset holding the GrindRaceDistances table as an array of GrindRaceDistancesData rows.
 */
using System;
using UnityEngine;

[Serializable]
public class GrindRaceDistances : ScriptableObject
{
    public GrindRaceDistancesData[] dataArray;

    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new GrindRaceDistancesData[0];
        }
    }
}
