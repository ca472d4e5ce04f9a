/*
 * Unity asset holding a table of ID and text rows plus the sheet and worksheet names stored with
 * it, laid out like the dictionary table but with its own row type.
 */
using System;
using UnityEngine;

[Serializable]
public class LTableStructs : ScriptableObject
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

    public LTableStructsData[] dataArray;

    /// <summary>
    /// Replaces a null array with an empty one when the asset is enabled, so code reading dataArray
    /// can loop without a null check; an existing array, even an empty one, is kept.
    /// </summary>
    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new LTableStructsData[0];
        }
    }
}

[Serializable]
public class LTableStructsData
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
