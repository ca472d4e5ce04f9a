/*
 * Logs Firebase Analytics events and remembers one-time events in ObscuredPrefs as a comma-joined
 * list, so they fire only once across sessions. Init must run before SendEvent for one-time events
 * to work.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase.Analytics;

public class AnalyticsController : MonoBehaviour {

    List<string> SendedEvents;

    private static AnalyticsController instance = null;
    public static AnalyticsController Instance
    {
        get { return instance; }
    }

    public void _setInstance()
    {
        instance = this;
    }

    public void Init()
    {
        string sEvents = ObscuredPrefs.GetString("saved_analytics_events", string.Empty);
        SendedEvents = new List<string>();
        Debug.Log("SendedEvents = new List<string>();");
        // An empty saved string gives an empty list rather than one blank entry.
        if (!string.IsNullOrEmpty(sEvents))
        {
            SendedEvents = new List<string>(sEvents.Split(','));
        }
    }

    public void SendEvent(string _action, bool _single = false)
    {
        if (_single)
        {
            // Before Init, one-time events are dropped entirely instead of logged.
            if (SendedEvents == null)
                return;

            if (SendedEvents.Contains(_action))
                return;

            SendedEvents.Add(_action);
            ObscuredPrefs.SetString("saved_analytics_events", KGFUtility.JoinToString(SendedEvents, ","));
        }

        FirebaseAnalytics.LogEvent(_action);
    }
}
