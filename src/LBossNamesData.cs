/*
 * Pairs a text ID with a boss name in one serializable row; unlike the enemy-name rows, the ID
 * here is a string rather than an integer.
 */
using System;
using UnityEngine;

[Serializable]
public class LBossNamesData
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

    [SerializeField] private string name;

    [ExposeProperty]
    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }
}
