/*
 * Plain serializable settings record; SettingsController holds the reference it is given in Init.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[Serializable]
public class SettingsData  {
    public GraphicsLevelE GraphicsLevel;
    public ControlModeE ControlMode;
    public float MusicVolume;
    public float SoundVolume;               // from 0.0 - 1.0
    public bool MBState;                    // music button state
    public bool RRState;                    // remove restrictions state
}

public static class SettingsController{
    public static SettingsData Data;

    /// <summary>
    /// Data stays null until Init runs.
    /// </summary>
    public static void Init(SettingsData _data) {
        Data = _data;
    }

}
