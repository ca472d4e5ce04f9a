/*
 * Pairs an integer ID with an enemy name in one serializable row, each stored in a private
 * serialized field behind a plain get and set accessor.
 */
using System;
using UnityEngine;

[Serializable]
public class LEnemiesNamesData
{
    [SerializeField] private int id;

    [ExposeProperty]
    public int ID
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
