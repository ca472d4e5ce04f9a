/*
 * Unity asset holding the LBossNames table as an array of LBossNamesData rows.
 */
using System;
using UnityEngine;

[Serializable]
public class LBossNames : ScriptableObject
{
    public LBossNamesData[] dataArray;

    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new LBossNamesData[0];
        }
    }
}
