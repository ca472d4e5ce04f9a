/*
 * Holds one serializable row of grind-race balance: a speed, distance and time, then bounds for
 * tasks within a race, an average task speed and ranges for checkpoint and overtake counts. Every
 * column is a private serialized field behind an ExposeProperty accessor that copies values in and
 * out without validation. Time is the only float, the debug column is text, and the rest are
 * integers.
 */
using System;
using UnityEngine;

[Serializable]
public class GrindRaceDistancesData
{
    [SerializeField] private int speed;

    [ExposeProperty]
    public int Speed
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

    [SerializeField] private int distance;

    [ExposeProperty]
    public int Distance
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

    /// <summary>
    /// The only fractional column, so time is kept as a float while speed and distance stay whole
    /// numbers.
    /// </summary>
    [SerializeField] private float time;

    [ExposeProperty]
    public float Time
    {
        get
        {
            return time;
        }
        set
        {
            time = value;
        }
    }

    /// <summary>
    /// A text column carried alongside the numbers; nothing in this row reads it.
    /// </summary>
    [SerializeField] private string _debuginfo;

    [ExposeProperty]
    public string _Debuginfo
    {
        get
        {
            return _debuginfo;
        }
        set
        {
            _debuginfo = value;
        }
    }

    /// <summary>
    /// Minimum and maximum task length are set independently, so nothing here keeps the minimum at
    /// or below the maximum.
    /// </summary>
    [SerializeField] private int mintasklength;

    [ExposeProperty]
    public int Mintasklength
    {
        get
        {
            return mintasklength;
        }
        set
        {
            mintasklength = value;
        }
    }

    [SerializeField] private int maxtasklength;

    [ExposeProperty]
    public int Maxtasklength
    {
        get
        {
            return maxtasklength;
        }
        set
        {
            maxtasklength = value;
        }
    }

    /// <summary>
    /// Same pairing as task length: the interval bounds are separate fields with no ordering rule
    /// between them.
    /// </summary>
    [SerializeField] private int mintaskinterval;

    [ExposeProperty]
    public int Mintaskinterval
    {
        get
        {
            return mintaskinterval;
        }
        set
        {
            mintaskinterval = value;
        }
    }

    [SerializeField] private int maxtaskinterval;

    [ExposeProperty]
    public int Maxtaskinterval
    {
        get
        {
            return maxtaskinterval;
        }
        set
        {
            maxtaskinterval = value;
        }
    }

    [SerializeField] private int avgspeedtask;

    [ExposeProperty]
    public int Avgspeedtask
    {
        get
        {
            return avgspeedtask;
        }
        set
        {
            avgspeedtask = value;
        }
    }

    /// <summary>
    /// Checkpoint and overtake counts below are also unchecked min and max pairs, so a zero or a
    /// reversed pair is stored as given.
    /// </summary>
    [SerializeField] private int mincheckpointscount;

    [ExposeProperty]
    public int Mincheckpointscount
    {
        get
        {
            return mincheckpointscount;
        }
        set
        {
            mincheckpointscount = value;
        }
    }

    [SerializeField] private int maxcheckpointscount;

    [ExposeProperty]
    public int Maxcheckpointscount
    {
        get
        {
            return maxcheckpointscount;
        }
        set
        {
            maxcheckpointscount = value;
        }
    }

    [SerializeField] private int minovertakescount;

    [ExposeProperty]
    public int Minovertakescount
    {
        get
        {
            return minovertakescount;
        }
        set
        {
            minovertakescount = value;
        }
    }

    [SerializeField] private int maxovertakescount;

    [ExposeProperty]
    public int Maxovertakescount
    {
        get
        {
            return maxovertakescount;
        }
        set
        {
            maxovertakescount = value;
        }
    }
}
