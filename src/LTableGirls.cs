/*
 * Unity asset holding the LTableGirls table as an array of LTableGirlsData rows, with the sheet and worksheet
 * names stored with it.
 */
using System;
using UnityEngine;

[Serializable]
public class LTableGirls : ScriptableObject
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

    public LTableGirlsData[] dataArray;

    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new LTableGirlsData[0];
        }
    }
}
