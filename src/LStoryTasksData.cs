/*
 * Holds one serializable story task row: an integer ID, the employer, a task type with an integer
 * value, the text shown before and after, and the reward. Each column is a private serialized
 * field with a get and set accessor.
 */
using System;
using UnityEngine;

[Serializable]
public class LStoryTasksData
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

    [SerializeField] private string employer;

    [ExposeProperty]
    public string Employer
    {
        get
        {
            return employer;
        }
        set
        {
            employer = value;
        }
    }

    /// <summary>
    /// Type is free text, so nothing here ties it to a fixed set of task kinds.
    /// </summary>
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
    /// A single integer per task, not checked for range or sign.
    /// </summary>
    [SerializeField] private int taskvalue;

    [ExposeProperty]
    public int Taskvalue
    {
        get
        {
            return taskvalue;
        }
        set
        {
            taskvalue = value;
        }
    }

    [SerializeField] private string textbefore;

    [ExposeProperty]
    public string Textbefore
    {
        get
        {
            return textbefore;
        }
        set
        {
            textbefore = value;
        }
    }

    [SerializeField] private string textafter;

    [ExposeProperty]
    public string Textafter
    {
        get
        {
            return textafter;
        }
        set
        {
            textafter = value;
        }
    }

    /// <summary>
    /// Reward is a string, so any amount in it must be parsed by whoever reads it.
    /// </summary>
    [SerializeField] private string reward;

    [ExposeProperty]
    public string Reward
    {
        get
        {
            return reward;
        }
        set
        {
            reward = value;
        }
    }
}
