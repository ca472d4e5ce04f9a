/*
 * Plays background music from the Resources folder on an AudioSource that it adds to its own
 * object. It chooses a garage or race track list from the loaded scene index. Init must run before
 * Update does anything: it builds the list, picks a random starting track, then loads and plays
 * it. Update starts the next track when less than a second of the current clip remains. It also
 * fades the volume toward TargetVolume at 0.8 per second, and stops and disables the source at
 * zero. In race mode two loaded clips alternate; otherwise a new random track is loaded and the
 * old clip unloaded.
 */
using UnityEngine;
using System;

public class RT_MusicController : MonoBehaviour {
    #region variables
	//Instance (singleton)
	static RT_MusicController instance = null;
	public static RT_MusicController Instance {
		get {
			return instance;
		}
	}

    AudioClip CurrentClip;
    AudioClip[] PreLoadedClips;
    int PreloadedClipIndex;
    [SerializeField, HideInInspector]
	int CurrentIndex;
	bool ResourcesMode;
	int TracksCount;
	string[] Tracks;
	float Timer;
	float CurrentTrackDuration;
	float TargetVolume;
	float CurrentVolume;

	public DelegateVoidNoParams PlayHandler;

	AudioSource AudioS;

	bool RaceMode;
	bool Initialized;
    #endregion

    #region events
    void Awake()
    {
        // Each instance that wakes overwrites the static reference.
        instance = this;
    }

    public void Init()
    {
        Initialized = true;
        // Scene index 0 counts as the garage; any later scene uses the race list.
        RaceMode = Application.loadedLevel > 0;
		if (RaceMode) {
			Tracks = new string[] { "race1", "race2", "shared1", "shared2", "shared3" };
		}
		else {
			Tracks = new string[] { "garage1", "garage2", "garage3", "shared1", "shared2", "shared3" };
		}
			
        AudioS = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        // The source starts silent and Update fades CurrentVolume from 0 up to the 0.5 target.
        AudioS.volume = 0f;
        AudioS.playOnAwake = false;
        AudioS.dopplerLevel = 0f;
        AudioS.rolloffMode = AudioRolloffMode.Custom;
        AudioS.maxDistance = 5000f;
        CurrentVolume = 0f;
        TargetVolume = 0.5f;

		InitializeFiles();
    }

	void InitializeFiles() {
		ResourcesMode = true;
		TracksCount = Tracks.Length;
		// The integer overload excludes the maximum, so the index lies in 0 to TracksCount - 1.
		CurrentIndex = UnityEngine.Random.RandomRange(0, TracksCount);
		LoadCurrent();
	}

	public void SetForcedVolumeQuickly(float _volume) {
		// Setting both current and target volume skips Update's fade branch, so the change takes
		// effect in one step.
		CurrentVolume = TargetVolume = _volume;
		AudioS.volume = _volume;
		if (CurrentVolume == 0f) {
			NullVolumeLevel();
		}
		else if (AudioS.clip != null && !AudioS.enabled) {
			AudioS.enabled = true;
			AudioS.Play();
		}
	}

	public void SetMusicVolume(float _volume, float _time = 0f) {
		TargetVolume = _volume;
		// Only the target is stored and Update does the fade; when both values are already zero,
		// Update's fade branch would not run, so the source is stopped here.
		if (CurrentVolume == TargetVolume && TargetVolume == 0f) {
			NullVolumeLevel();
		}
	}

    public void SwitchTrack(int _dir) {
        // With a single track the random pick below could never find a different index.
        if (TracksCount == 1) {
            return;
        }

        if (_dir == 0)
        {
            int rnd = 0;
            do {
                rnd = UnityEngine.Random.RandomRange(0, TracksCount);
            } while(rnd == CurrentIndex);

            CurrentIndex = rnd;
        }
        else {
            // Stepping past either end jumps to the other end, e.g. with 5 tracks index 4 plus 1
            // becomes 0; a step larger than one is not wrapped modulo.
            CurrentIndex += _dir;
            if (CurrentIndex < 0) {
                CurrentIndex = TracksCount - 1;
            }
            if (CurrentIndex >= TracksCount) {
                CurrentIndex = 0;
            }
        }
        
        Timer = 0f;
        CurrentTrackDuration = 1000f;

        Debug.Log("SwitchTrack _dir=" + _dir + ", CurrentIndex=" + CurrentIndex);

        LoadCurrent();
    }

	void PlayCurrent() {
		Timer = 0f;
		CurrentTrackDuration = CurrentClip.length;

		if (ResourcesMode && AudioS.clip != null) {
			AudioS.Stop();

			// Outside race mode the previous clip is unloaded; race mode keeps both clips because
			// playback alternates between them.
			if (!RaceMode) {
				UnityEngine.Object oldClip = AudioS.clip;
				AudioS.clip = null;
				Resources.UnloadAsset(oldClip);
			}
		}

		AudioS.clip = CurrentClip;
		AudioS.Play();

		// PlayHandler is one-shot: it runs when the next track starts and is then cleared.
		if (PlayHandler != null) {
			PlayHandler();
			PlayHandler = null;
		}
	}

    void LoadCurrent()
    {
        LoadResourcesFile();
    }

    void LoadResourcesFile() {
        AudioClip clip = Resources.Load("Music/" + Tracks[CurrentIndex], typeof(AudioClip)) as AudioClip;
        CurrentClip = clip;
		Debug.Log("!!! load music " + Tracks[CurrentIndex]);
        if (RaceMode)
        {
            // Slot 0 holds the current track and slot 1 a random different one; Update flips
            // between them with 1 - index.
            PreLoadedClips = new AudioClip[2];
            PreLoadedClips[0] = clip;
            int nextIndex = 0;
            do {
                nextIndex = UnityEngine.Random.RandomRange(0, TracksCount);
            } while(nextIndex == CurrentIndex);
            PreLoadedClips[1] = Resources.Load("Music/" + Tracks[nextIndex], typeof(AudioClip)) as AudioClip;
			Debug.Log("!!! load music " + Tracks[nextIndex]);
			PreloadedClipIndex = 0;
        }
        PlayCurrent();
    }

    void NullVolumeLevel() {
		AudioS.Stop();
		AudioS.enabled = false;
        Timer = 0f;
    }

    void Update() {
		if (!Initialized) {
			return;
		}

		// Timer advances only while the music is audible.
		if (CurrentVolume != 0f) {
			Timer += Time.deltaTime;
		}

		// Under one second left triggers the next track, e.g. a 180 s clip switches once playback
		// passes 179 s.
		if (CurrentTrackDuration - AudioS.time < 1f) {
			if (RaceMode) {
				PreloadedClipIndex = 1 - PreloadedClipIndex;
				Debug.Log("!!! PreloadedClipIndex = " + PreloadedClipIndex);
				CurrentClip = PreLoadedClips[PreloadedClipIndex];
				PlayCurrent();
			}
			else {
                SwitchTrack(0);
            }
		}

		if (CurrentVolume != TargetVolume) {
			float sign = Mathf.Sign(TargetVolume - CurrentVolume);

			// Overshoot shows as a sign change and snaps to the target, e.g. 0.45 toward 0.5 with
			// a 0.1 s frame reaches 0.53, so it is set to 0.5.
			CurrentVolume += sign * 0.8f * Time.deltaTime;
			if (Mathf.Sign(TargetVolume - CurrentVolume) != sign) {
				CurrentVolume = TargetVolume;
			}

			AudioS.volume = CurrentVolume;

			// Reaching zero stops and disables the source; when the volume rises again, a disabled
			// source is re-enabled and restarted.
			if (CurrentVolume == 0f) {
				NullVolumeLevel();
			}
			else if (AudioS.clip != null && !AudioS.enabled) {
				AudioS.enabled = true;
				AudioS.Play();
			}
		}
	}
    #endregion
}
