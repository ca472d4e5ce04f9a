/*
 * Holds one serializable row of enemy balance with place, speed and distance, each kept in a
 * private serialized field that Unity saves and exposed through a plain get and set property.
 */
using System;
using UnityEngine;

[Serializable]
public class BalanceEnemiesData
{
    [SerializeField] private string place;

    [ExposeProperty]
    public string Place
    {
        get
        {
            return place;
        }
        set
        {
            place = value;
        }
    }

    /// <summary>
    /// Kept as a string, so a reader must parse it before doing any arithmetic.
    /// </summary>
    [SerializeField] private string speed;

    [ExposeProperty]
    public string Speed
    {
        get
        {
            return speed;
        }
        set
        {
            speed = value;
        }
    }

    [SerializeField] private string distance;

    [ExposeProperty]
    public string Distance
    {
        get
        {
            return distance;
        }
        set
        {
            distance = value;
        }
    }
}
