/*
 * Unity asset holding the LEnemiesNames table as an array of LEnemiesNamesData rows.
 */
using System;
using UnityEngine;

[Serializable]
public class LEnemiesNames : ScriptableObject
{
    public LEnemiesNamesData[] dataArray;

    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new LEnemiesNamesData[0];
        }
    }
}
