/*
 * Unity asset holding the LTableGirls table as an array of LTableGirlsData rows.
 */
using System;
using UnityEngine;

[Serializable]
public class LTableGirls : ScriptableObject
{
    public LTableGirlsData[] dataArray;

    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new LTableGirlsData[0];
        }
    }
}
