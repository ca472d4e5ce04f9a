/*
 * Unity asset holding the BalanceEnemies table as an array of BalanceEnemiesData rows.
 */
using System;
using UnityEngine;

[Serializable]
public class BalanceEnemies : ScriptableObject
{
    public BalanceEnemiesData[] dataArray;

    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new BalanceEnemiesData[0];
        }
    }
}
