/*
 * Plays race audio through a singleton MonoBehaviour that adds its own AudioSource components to
 * its GameObject. Awake publishes the instance. Init must run before any play call, because it
 * adds the UI and crash/wind sources. It also starts a looping location ambience when a matching
 * clip is found, and loads either task clips for Grind races or boss-beat clips for other types.
 * Final-window sources are created on first use. Each play method puts a clip on a shared source
 * and restarts it, so a new sound cuts off the one still playing there.
 */
using UnityEngine;

public class RT_RaceSoundController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last controller to wake is the one callers reach.
	/// </summary>
	private static RT_RaceSoundController instance = null;

	private AudioSource UISource;
	private AudioSource FinalWindowSource;
	private AudioSource FinalWindowSecondSource;
	private AudioSource LocationIdleSource;
	private AudioSource CrashWindSource;

	public AudioClip ClickClip;

	public AudioClip[] WindClips;
	public AudioClip[] HitClips;
	public AudioClip[] CrashClips;
	public AudioClip[] LongHornClips;

	public AudioClip[] FinalWindowSounds;

	public AudioClip TimerClip;


	private AudioClip[] TaskClips;
	private AudioClip[] BossBeatClips;

	/// <summary>
	/// Lets PlayFinalWindowSound create the two final-window sources on first use, and lets
	/// StopFinalWindowSound return early before they exist.
	/// </summary>
	private bool FinalWindowSourcesInitialized;


	public static RT_RaceSoundController Instance
	{
		get	{ return instance; }
	}

	void Awake()
	{
		instance = this;
	}

	public void Init(string _loc_id, RaceType _type)
	{
		UISource = gameObject.AddComponent<AudioSource>();
		CrashWindSource = gameObject.AddComponent<AudioSource>();

		AudioClip loop_clip;
		// The clip path ends in the location id, so a location with no matching asset plays no
		// ambience loop.
		loop_clip = (AudioClip)Resources.Load("Sounds/locations_idles/" + _loc_id, typeof(AudioClip));
		if (loop_clip != null)
		{
			LocationIdleSource = gameObject.AddComponent<AudioSource>();
			LocationIdleSource.clip = loop_clip;
			LocationIdleSource.loop = true;
			LocationIdleSource.Play();
			LocationIdleSource.volume = 1;
		}
		else
		{
			Debug.Log("location idle loop == null");
		}


		UISource.loop = CrashWindSource.loop = false;
		UISource.volume = 1;
		// Boosted by 1.3 and capped at 1: SoundVolume 0.5 gives 0.65, and 0.9 gives 1.
		CrashWindSource.volume = Mathf.Min(1, SettingsController.Data.SoundVolume * 1.3f);
		
		// Only one clip set is loaded, so PlayTaskClip needs a Grind race and PlayBossBeatClip
		// needs any other race type.
		if (_type == RaceType.Grind)
		{
			TaskClips = new AudioClip[]
			{
				(AudioClip)Resources.Load("Sounds/tasks/task_got", typeof(AudioClip)),
				(AudioClip)Resources.Load("Sounds/tasks/task_success", typeof(AudioClip)),
				(AudioClip)Resources.Load("Sounds/tasks/task_fail", typeof(AudioClip)),
			};
		}
		else
		{
			BossBeatClips = new AudioClip[]
			{
				(AudioClip)Resources.Load("Sounds/boss_beat/boss_beat_1", typeof(AudioClip)),
				(AudioClip)Resources.Load("Sounds/boss_beat/boss_beat_2", typeof(AudioClip)),
			};
		}
	}

	public void PlayTimer()
	{
		PlayClip(UISource, TimerClip);
	}

	public void PlayTaskClip(int _type)
	{
		// Indices follow the load order in Init: 0 got, 1 success, 2 fail.
		PlayClip(UISource, TaskClips[_type]);
	}

	public void PlayBossBeatClip(int _n)
	{
		// Shares the crash/wind source, so a boss beat interrupts any crash, hit or wind sound
		// still playing.
		PlayClip(CrashWindSource, BossBeatClips[_n]);
	}

	public void InitializeFinalWindowAudioSource()
	{
		FinalWindowSourcesInitialized = true;

		FinalWindowSource = gameObject.AddComponent<AudioSource>();
		FinalWindowSecondSource = gameObject.AddComponent<AudioSource>();
		
		FinalWindowSource.loop = FinalWindowSecondSource.loop = false;
		FinalWindowSource.volume = FinalWindowSecondSource.volume = 1;
	}

	public void PlayUIClick()
	{
		PlayClip(UISource, ClickClip);
	}

	public void PlayWind()
	{
		Debug.Log("!!! PlayWind");
		PlayClip(CrashWindSource, WindClips[Random.RandomRange(0, WindClips.Length)]);
	}

	public void PlayHit()
	{
		PlayClip(CrashWindSource, HitClips[Random.RandomRange(0, HitClips.Length)]);
	}

	public void PlayCrash()
	{
		PlayClip(CrashWindSource, CrashClips[Random.RandomRange(0, CrashClips.Length)]);
	}

	/// <summary>
	/// Replaces whatever clip the source held and plays from the start.
	/// </summary>
	private void PlayClip(AudioSource _source, AudioClip _clip)
	{
		_source.clip = _clip;
		_source.Play();
	}

	public void PlayLongHornOnTrafficCar(GameObject _traffic_car)
	{
		AudioSource _source = _traffic_car.GetComponent<AudioSource>();
		// A car that already has any AudioSource gets no horn. Otherwise a temporary source is
		// added and destroyed after 8 seconds, so further calls on that car do nothing until then.
		if (_source == null)
		{
			_source = _traffic_car.AddComponent<AudioSource>();
			PlayClip(_source, LongHornClips[Random.RandomRange(0, LongHornClips.Length)]);
			Destroy(_source, 8);
		}
	}

	public void PlayFinalWindowSound(E_FWSound _clip)
	{
		if (_clip == E_FWSound.None)
			return;

		if (!FinalWindowSourcesInitialized)
			InitializeFinalWindowAudioSource();

		AudioSource _source;
		// RaceEnd has its own source and all other sounds share the second, so the race-end sound
		// keeps playing under them. The enum value indexes FinalWindowSounds directly, so that
		// array must follow E_FWSound's order.
		if (_clip == E_FWSound.RaceEnd)
			_source = FinalWindowSource;
		else
			_source = FinalWindowSecondSource;
		_source.clip = FinalWindowSounds[(int)_clip];
		_source.Play();
	}

	public void StopFinalWindowSound()
	{
		if (!FinalWindowSourcesInitialized)
			return;

		FinalWindowSource.Stop();
		FinalWindowSecondSource.Stop();
	}
}
