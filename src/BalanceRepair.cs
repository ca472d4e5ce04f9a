/*
 * Unity asset holding the BalanceRepair table as an array of BalanceRepairData rows.
 */
using System;
using UnityEngine;

[Serializable]
public class BalanceRepair : ScriptableObject
{
    public BalanceRepairData[] dataArray;

    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new BalanceRepairData[0];
        }
    }
}
