/*
 * Pairs a string ID with a text entry in one serializable row, using the same ID and text shape as
 * the dictionary and structs tables.
 */
using System;
using UnityEngine;

[Serializable]
public class LTableGirlsData
{
    [SerializeField] private string id;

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

    [SerializeField] private string text;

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
