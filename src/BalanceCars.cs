/*
 * Unity asset holding the BalanceCars table as an array of BalanceCarsData rows.
 */
using System;
using UnityEngine;

[Serializable]
public class BalanceCars : ScriptableObject
{
    public BalanceCarsData[] dataArray;

    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new BalanceCarsData[0];
        }
    }
}
