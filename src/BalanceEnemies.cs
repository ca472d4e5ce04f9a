/*
 * Unity asset holding the BalanceEnemies table as an array of BalanceEnemiesData rows, with the sheet and worksheet
 * names stored with it.
 */
using System;
using UnityEngine;

[Serializable]
public class BalanceEnemies : ScriptableObject
{
    [HideInInspector]
    [SerializeField]
    public string sheetName = string.Empty;

    [ExposeProperty]
    public string SheetName
    {
        get
        {
            return sheetName;
        }
        set
        {
            sheetName = value;
        }
    }

    [HideInInspector]
    [SerializeField]
    public string worksheetName = string.Empty;

    [ExposeProperty]
    public string WorksheetName
    {
        get
        {
            return worksheetName;
        }
        set
        {
            worksheetName = value;
        }
    }

    public BalanceEnemiesData[] dataArray;

    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new BalanceEnemiesData[0];
        }
    }
}
