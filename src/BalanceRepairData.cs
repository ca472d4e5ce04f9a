/*
 * Holds one serializable row of repair balance as whole numbers: a current speed and four crash
 * columns. Each value sits in a private serialized field so Unity stores it, and its
 * ExposeProperty accessor reads and writes it with no checks.
 */
using System;
using UnityEngine;

[Serializable]
public class BalanceRepairData
{
    [SerializeField] private int currentspeed;

    [ExposeProperty]
    public int Currentspeed
    {
        get
        {
            return currentspeed;
        }
        set
        {
            currentspeed = value;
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

    /// <summary>
    /// The digits in the name belong to the column label; the setter does not hold the value to
    /// that span or to any other.
    /// </summary>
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
}
