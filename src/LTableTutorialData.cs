/*
 * Holds one serializable tutorial row: a string ID, the message text, a type string, and two
 * integer flags for the continue button and for exiting after continue.
 */
using System;
using UnityEngine;

[Serializable]
public class LTableTutorialData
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

    [SerializeField] private string type;

    [ExposeProperty]
    public string Type
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
        }
    }

    /// <summary>
    /// Both flags are plain integers; nothing here limits them to zero and one, so any other value
    /// is stored unchanged.
    /// </summary>
    [SerializeField] private int withcontinuebutton;

    [ExposeProperty]
    public int Withcontinuebutton
    {
        get
        {
            return withcontinuebutton;
        }
        set
        {
            withcontinuebutton = value;
        }
    }

    [SerializeField] private int exitaftercontinue;

    [ExposeProperty]
    public int Exitaftercontinue
    {
        get
        {
            return exitaftercontinue;
        }
        set
        {
            exitaftercontinue = value;
        }
    }
}
