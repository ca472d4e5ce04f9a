/*
 * Keeps a UTC clock fetched over NTP through the anti-cheat TimeCheatingDetector and answers timer
 * queries against it. One persistent instance tries its servers in order. A failed reply, reported
 * as -1, moves on to the next server, and the first success sets UTCRealtime, marks the time as
 * synchronised and refreshes notifications. Update then advances the clock by frame time, retries
 * the sync every 20 seconds on level 0 and ends internet checks after 3 seconds. Regaining focus
 * or resuming clears the sync so the time is fetched again.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.Detectors;

public class TimersController : MonoBehaviour
{
    static TimersController instance = null;
    public static TimersController Instance { get { return instance; } }

    TimeCheatingDetector TCD;

    /// <summary>
    /// The first sync retry on level 0 comes after 10 seconds; later retries use 20.
    /// </summary>
    float CheckTimer = 10.0f;

    DateTime UTCRealtime = new DateTime();
    bool TimeHasBeenSynch = false;

    string[] NTPServers;
    int NTPCounter;
    bool NTPCheckIsRunning;

    /// <summary>
    /// Internet checks query the same server list but keep their own counter and running flag, so
    /// they can overlap a time sync.
    /// </summary>
    int INTPCounter;
    bool INTPCheckIsRunning;

    float InternalSecTimer;
    float CheckInternetTimer;
    Action<bool> CheckInternetHandler;

    /// <summary>
    /// A second instance destroys its own object, so only the first one survives scene loads.
    /// </summary>
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }

        TCD = gameObject.GetComponent<TimeCheatingDetector>();
        TCD.SetOnlyNTPRequestsMode();

        Init();

        DontDestroyOnLoad(this.gameObject);
    }

    void Init()
    {
        NTPServers = new string[] {  "pool.ntp.org", 
																      "ntp1.vniiftri.ru",
                                                                      "ntp3.vniiftri.ru" };

        NTPCheckIsRunning = false;
    }

    /// <summary>
    /// Does nothing while the time is synchronised or a sync chain is already running.
    /// </summary>
    public void CheckRealtime()
    {
        if (TimeHasBeenSynch || NTPCheckIsRunning)
        {
            return;
        }

        GetNTPTimeHandler(-1.0);
    }

    /// <summary>
    /// While the tutorial is active the time counts as set even without NTP.
    /// </summary>
    public bool IsUTCTimeSet()
    {
        if (TutorC.IsActive())
        {
            return true;
        }
        return TimeHasBeenSynch;
    }

    /// <summary>
    /// Returns ticks for now plus _seconds, or -1 when unsynchronised outside the tutorial, which
    /// also starts a sync. For example, 60 seconds adds 600,000,000 ticks. In the tutorial the
    /// device's UTC clock is used.
    /// </summary>
    public long GetFinalTime(int _seconds)
    {
        Debug.Log("getfinaltime, TimeHasBeenSynch = " + TimeHasBeenSynch);

        if (!TimeHasBeenSynch)
        {
            if (TutorC.IsActive())
            {
                UTCRealtime = System.DateTime.UtcNow;
            }
            else
            {
                CheckRealtime();
                return -1;
            }
        }

        long _ret_value = UTCRealtime.Ticks + (_seconds * TimeSpan.TicksPerSecond);

        Debug.Log("GetFinalTime " + new DateTime(_ret_value));

        return _ret_value;
    }

    /// <summary>
    /// Returns -1 when unsynchronised, and -2 when the clock is unset, before 2000, or the target
    /// is over 1000 days away. It returns 0 once the target has passed; otherwise it gives the
    /// rounded seconds left, so 90.6 seconds gives 91.
    /// </summary>
    public int GetDiffInSeconds(long _ticks)
    {
        if (!TimeHasBeenSynch)
        {
            if (TutorC.IsActive())
            {
                UTCRealtime = System.DateTime.UtcNow;
            }
            else
            {
                CheckRealtime();
                return -1;
            }
        }

        TimeSpan _diff = new DateTime(_ticks) - UTCRealtime;

        if (UTCRealtime.Ticks == 0 || _diff.TotalDays > 1000 || UTCRealtime.Year < 2000)
        {
            return -2;
        }

        if (_diff.TotalSeconds <= 0)
        {
            return 0;
        }

        return Mathf.RoundToInt((float)_diff.TotalSeconds);
    }

    /// <summary>
    /// Ignored while a check is running. The handler gets true on the first server reply, and false
    /// if every server fails or 3 seconds pass.
    /// </summary>
    public void CheckInternet(Action<bool> _handler)
    {
        if (INTPCheckIsRunning)
        {
            return;
        }

        CheckInternetTimer = 0.0f;
        CheckInternetHandler = _handler;
        _checkInternetIteration(-1.0);
    }

    void _checkInternetIteration(double _time)
    {
        // The value -1 both starts the chain and signals that the previous server failed.
        if (_time == -1.0)
        {
            if (!INTPCheckIsRunning)
            {
                INTPCheckIsRunning = true;
                INTPCounter = 0;
            }
            else
            {
                INTPCounter++;
            }

            if (INTPCounter >= NTPServers.Length)
            {
                INTPCheckIsRunning = false;
                if (CheckInternetHandler != null)
                {
                    CheckInternetHandler(false);
                }
            }
            else
            {
                TCD.GetOnlineTimeAsync(NTPServers[INTPCounter], _checkInternetIteration);
            }
        }
        else
        {
            INTPCheckIsRunning = false;
            if (CheckInternetHandler != null)
            {
                CheckInternetHandler(true);
            }
        }
    }

    void GetNTPTimeHandler(double _time)
    {
        Debug.Log("!!! GetNTPTimeHandler " + _time);

        if (_time == -1.0)
        {
            if (!NTPCheckIsRunning)
            {
                NTPCheckIsRunning = true;
                NTPCounter = 0;
            }
            else
            {
                NTPCounter++;
            }

            if (NTPCounter >= NTPServers.Length)
            {
                NTPCheckIsRunning = false;
            }
            else
            {
                TCD.GetOnlineTimeAsync(NTPServers[NTPCounter], GetNTPTimeHandler);
            }
        }
        else
        {
            NTPCheckIsRunning = false;
            // _time is taken as milliseconds since 1 January 1900; multiplying by 10000 converts
            // it to ticks, so 1000 ms becomes 10,000,000 ticks, one second.
            UTCRealtime = new DateTime(new DateTime(1900, 1, 1).Ticks + ((long)_time * 10000));
            Debug.Log("!!! UTCRealtime was set " + UTCRealtime);
            TimeHasBeenSynch = true;

            NotificationsController.Instance.UpdateAllNotifications();
        }
    }

    void Update()
    {
        if (TimeHasBeenSynch)
        {
            // Subtracting 1 keeps the fractional remainder, and at most one second is added per
            // frame.
            InternalSecTimer += Time.deltaTime;
            if (InternalSecTimer > 1.0f)
            {
                InternalSecTimer--;
                UTCRealtime = UTCRealtime.AddSeconds(1);
            }
        }

        // Automatic retries happen only on level 0.
        if (!TimeHasBeenSynch && Application.loadedLevel == 0)
        {
            CheckTimer -= Time.deltaTime;
            if (CheckTimer < 0.0f)
            {
                CheckRealtime();
                CheckTimer = 20.0f;
            }
        }

        // On timeout the handler is told false and then cleared.
        if(INTPCheckIsRunning)
        {
            CheckInternetTimer += Time.deltaTime;
            if(CheckInternetTimer > 3.0f)
            {
                INTPCheckIsRunning = false;
                if(CheckInternetHandler != null)
                {
                    CheckInternetHandler(false);
                }
                CheckInternetHandler = null;
                CheckInternetTimer = 0.0f;
            }
        }
    }

    public void ResetInternalUTCTime()
    {
        TimeHasBeenSynch = false;
        CheckRealtime();
    }

    /// <summary>
    /// CheckTimer -1 makes the next Update on level 0 retry at once, rather than after the usual
    /// wait.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            TimeHasBeenSynch = false;
            CheckTimer = -1;
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            TimeHasBeenSynch = false;
            CheckTimer = -1;
        }
    }
}
