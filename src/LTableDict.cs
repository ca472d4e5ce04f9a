/*
 * Unity asset that holds a localized dictionary table as an array of ID and text rows, along with
 * the sheet and worksheet names stored with it. OnEnable makes sure the array is not null once the
 * asset is enabled, so loops over it see an empty table instead of failing.
 */
using System;
using UnityEngine;

[Serializable]
public class LTableDict : ScriptableObject
{
    /// <summary>
    /// Public and serialized but hidden from the default inspector; code can set it either directly
    /// or through SheetName.
    /// </summary>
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

    public LTableDictData[] dataArray;

    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new LTableDictData[0];
        }
    }
}

[Serializable]
public class LTableDictData
{
    [SerializeField]
    private string id;
    [ExposeProperty]
    public string ID
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
        }
    }
    [SerializeField]
    private string text;
    [ExposeProperty]
    public string Text
    {
        get
        {
            return text;
        }
        set
        {
            text = value;
        }
    }
}
