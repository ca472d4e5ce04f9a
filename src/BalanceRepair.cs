/*
 * Unity asset holding the BalanceRepair table as an array of BalanceRepairData rows, with the sheet and worksheet
 * names stored with it.
 */
using System;
using UnityEngine;

[Serializable]
public class BalanceRepair : ScriptableObject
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

    public BalanceRepairData[] dataArray;

    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new BalanceRepairData[0];
        }
    }
}
