/*
 * Unity asset holding the LStoryTasks table as an array of LStoryTasksData rows.
 */
using System;
using UnityEngine;

[Serializable]
public class LStoryTasks : ScriptableObject
{
    public LStoryTasksData[] dataArray;

    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new LStoryTasksData[0];
        }
    }
}
