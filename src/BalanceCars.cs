/*
 * Unity asset holding the BalanceCars table as an array of BalanceCarsData rows, with the sheet and worksheet
 * names stored with it.
 */
using System;
using UnityEngine;

[Serializable]
public class BalanceCars : ScriptableObject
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

    public BalanceCarsData[] dataArray;

    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new BalanceCarsData[0];
        }
    }
}
