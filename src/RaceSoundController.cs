/*
 * Plays race sound effects through five AudioSources that Init adds to this object, one per sound
 * group. Starting a clip on one group therefore cuts off only that group's previous clip. Awake
 * publishes the instance through the static Instance property, and Init must run before any play
 * or nitro call. Nitro sound runs in two stages: EnableNitro plays the launch clip once, then
 * Update switches to the looping clip after SOUND_NITRO_START seconds.
 */
using System.Collections;
using UnityEngine;

public class RaceSoundController : MonoBehaviour 
{
    private const float SOUND_NITRO_START = 0.659f;

    private static RaceSoundController instance = null;
    public static RaceSoundController Instance
    {
        get
        {
            return instance;
        }
    }

    private AudioSource UISource;
    private AudioSource ResultSource;
    private AudioSource NitroSource;
    private AudioSource PickupSource;
    private AudioSource CrashSource;

    public AudioClip ClickClip;
    public AudioClip NitroLaunchClip;
    public AudioClip NitroLoopClip;
    public AudioClip NitroPickupClip;
    public AudioClip[] CrashClips;
    public AudioClip[] RaceResultClips;

    private bool NitroEnabled;
    private float NitroTouchTimer;

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        UISource = gameObject.AddComponent<AudioSource>();
        ResultSource = gameObject.AddComponent<AudioSource>();
        NitroSource = gameObject.AddComponent<AudioSource>();
        PickupSource = gameObject.AddComponent<AudioSource>();
        CrashSource = gameObject.AddComponent<AudioSource>();

        // All sources start non-looping; only the nitro source is later set to loop.
        UISource.loop = ResultSource.loop = NitroSource.loop = PickupSource.loop = CrashSource.loop = false;
    }

    public void PlayUIClick()
    {
        PlayClip(UISource, ClickClip);
    }

    public void EnableNitro()
    {
        NitroTouchTimer = 0f;
        NitroEnabled = true;
        NitroSource.loop = false;
        PlayClip(NitroSource, NitroLaunchClip);
    }

    public void DisableNitro()
    {
        NitroSource.Stop();
        NitroSource.loop = false;
        NitroEnabled = false;
        NitroTouchTimer = 0f;
    }

    void Update()
    {
        if (NitroEnabled)
        {
            // The timer advances only until it passes the threshold, so the loop clip starts once
            // per EnableNitro; with 0.02 s frames it starts on frame 33 (0.66 s).
            if (NitroTouchTimer <= SOUND_NITRO_START)
            {
                NitroTouchTimer += Time.deltaTime;
                if (NitroTouchTimer > SOUND_NITRO_START)
                {
                    NitroSource.loop = true;
                    PlayClip(NitroSource, NitroLoopClip);
                }
            }
        }
    }

    IEnumerator DelayAction(System.Action _act, float _t)
    {
        yield return new WaitForSeconds(_t);
        _act();
        yield return null;
    }

    public void PlayNitroPickup()
    {
        PlayClip(PickupSource, NitroPickupClip);
    }

    public void PlayCrash()
    {
        // The int overload's upper bound is exclusive, so any index in CrashClips can come up.
        PlayClip(CrashSource, CrashClips[Random.RandomRange(0, CrashClips.Length)]);
    }

    public void PlayRaceResult(bool _win)
    {
        // Index 1 is played for a win and 0 for a loss, so RaceResultClips needs at least two
        // entries.
        PlayClip(ResultSource, RaceResultClips[_win ? 1 : 0]);
    }

    private void PlayClip(AudioSource _source, AudioClip _clip)
    {
        _source.clip = _clip;
        _source.Play();
    }
}
