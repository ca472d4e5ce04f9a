/*
 * Unity asset holding the LTableStory table as an array of LTableStoryData rows.
 */
using System;
using UnityEngine;

[Serializable]
public class LTableStory : ScriptableObject
{
    public LTableStoryData[] dataArray;

    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new LTableStoryData[0];
        }
    }
}
