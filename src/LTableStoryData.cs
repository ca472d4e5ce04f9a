/*
 * Holds one serializable story row: a string ID and three phrases, each in a private serialized
 * field with a plain get and set accessor.
 */
using System;
using UnityEngine;

[Serializable]
public class LTableStoryData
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

    /// <summary>
    /// The phrases are separate columns rather than a list, so a row holds at most three, and a
    /// fourth would need a new field.
    /// </summary>
    [SerializeField] private string phrase1;

    [ExposeProperty]
    public string Phrase1
    {
        get
        {
            return phrase1;
        }
        set
        {
            phrase1 = value;
        }
    }

    [SerializeField] private string phrase2;

    [ExposeProperty]
    public string Phrase2
    {
        get
        {
            return phrase2;
        }
        set
        {
            phrase2 = value;
        }
    }

    [SerializeField] private string phrase3;

    [ExposeProperty]
    public string Phrase3
    {
        get
        {
            return phrase3;
        }
        set
        {
            phrase3 = value;
        }
    }
}
