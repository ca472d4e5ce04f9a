/*
 * One row of the car balance table: base and maximum speed, brake and steer, the crash counts of
 * each damage band, the money price (thousands) and the gold price (gold x1000).
 */
using System;
using UnityEngine;

[Serializable]
public class BalanceCarsData
{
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

    [SerializeField] private int basespeed;

    [ExposeProperty]
    public int Basespeed
    {
        get
        {
            return basespeed;
        }
        set
        {
            basespeed = value;
        }
    }

    [SerializeField] private int basebrake;

    [ExposeProperty]
    public int Basebrake
    {
        get
        {
            return basebrake;
        }
        set
        {
            basebrake = value;
        }
    }

    [SerializeField] private int basesteer;

    [ExposeProperty]
    public int Basesteer
    {
        get
        {
            return basesteer;
        }
        set
        {
            basesteer = value;
        }
    }

    [SerializeField] private int maxspeed;

    [ExposeProperty]
    public int Maxspeed
    {
        get
        {
            return maxspeed;
        }
        set
        {
            maxspeed = value;
        }
    }

    [SerializeField] private int maxbrake;

    [ExposeProperty]
    public int Maxbrake
    {
        get
        {
            return maxbrake;
        }
        set
        {
            maxbrake = value;
        }
    }

    [SerializeField] private int maxsteer;

    [ExposeProperty]
    public int Maxsteer
    {
        get
        {
            return maxsteer;
        }
        set
        {
            maxsteer = value;
        }
    }

    [SerializeField] private int crashlow10;

    [ExposeProperty]
    public int Crashlow10
    {
        get
        {
            return crashlow10;
        }
        set
        {
            crashlow10 = value;
        }
    }

    [SerializeField] private int crashmedium15_25;

    [ExposeProperty]
    public int Crashmedium15_25
    {
        get
        {
            return crashmedium15_25;
        }
        set
        {
            crashmedium15_25 = value;
        }
    }

    [SerializeField] private int crashhard25_50;

    [ExposeProperty]
    public int Crashhard25_50
    {
        get
        {
            return crashhard25_50;
        }
        set
        {
            crashhard25_50 = value;
        }
    }

    [SerializeField] private int crashtotal_75;

    [ExposeProperty]
    public int Crashtotal_75
    {
        get
        {
            return crashtotal_75;
        }
        set
        {
            crashtotal_75 = value;
        }
    }

    [SerializeField] private float pricemoney;

    [ExposeProperty]
    public float Pricemoney
    {
        get
        {
            return pricemoney;
        }
        set
        {
            pricemoney = value;
        }
    }

    [SerializeField] private int pricegold;

    [ExposeProperty]
    public int Pricegold
    {
        get
        {
            return pricegold;
        }
        set
        {
            pricegold = value;
        }
    }
}
