/*
 * Unity asset holding the LTableTutorial table as an array of LTableTutorialData rows.
 */
using System;
using UnityEngine;

[Serializable]
public class LTableTutorial : ScriptableObject
{
    public LTableTutorialData[] dataArray;

    void OnEnable()
    {
        if (dataArray == null)
        {
            dataArray = new LTableTutorialData[0];
        }
    }
}
