using UnityEngine;

// звуки машины игрока: двигатель (тон растёт с разгоном), занос, нитро, переключение передач
public class CarSoundController : MonoBehaviour
{
	AudioSource EngineSource, SkidSource, NitroSource, EffectsSource;
	AudioSource[] Sources;
	AudioClip ShiftClip, ShortSkidClip;

	float Rpm;
	bool PauseLocked;

	public void InitializeAudio(CarSoundType _type)
	{
		EngineSource = CreateSource("engine_" + _type.ToString().ToLower(), true);
		SkidSource = CreateSource("skid", true);
		NitroSource = CreateSource("nitro", true);
		EffectsSource = CreateSource(null, false);
		Sources = new AudioSource[] { EngineSource, SkidSource, NitroSource, EffectsSource };

		ShiftClip = LoadClip("shift");
		ShortSkidClip = LoadClip("short_skid");

		EngineSource.Play();
	}

	AudioSource CreateSource(string _clip, bool _loop)
	{
		AudioSource _source = gameObject.AddComponent<AudioSource>();
		if (_clip != null) _source.clip = LoadClip(_clip);
		_source.loop = _loop;
		_source.playOnAwake = false;
		_source.volume = SettingsController.Data.SoundVolume;
		return _source;
	}

	AudioClip LoadClip(string _name)
	{
		return (AudioClip)Resources.Load("Sounds/car/" + _name, typeof(AudioClip));
	}

	// _curve_x = -1, когда машина не разгоняется; _progress — доля пройденной кривой разгона; _throttle < 0 — тормоз
	public void UpdateEngine(float _curve_x, float _progress, float _throttle)
	{
		float _target = _curve_x >= 0f ? Mathf.Clamp01(_progress) : 0f;
		Rpm = Mathf.Lerp(Rpm, _target, Time.deltaTime * (_throttle < 0f ? 2f : 5f));

		EngineSource.pitch = 0.6f + Rpm;
		EngineSource.volume = SettingsController.Data.SoundVolume * (_throttle > 0f ? 1f : 0.6f);
	}

	public void PlaySkid(float _volume)
	{
		SkidSource.volume = SettingsController.Data.SoundVolume * Mathf.Min(1f, _volume);
		if (!SkidSource.isPlaying) SkidSource.Play();
	}

	public void StopSkid()
	{
		SkidSource.Stop();
	}

	public void PlayShortSkid()
	{
		PlayEffect(ShortSkidClip);
	}

	public void PlayShift()
	{
		PlayEffect(ShiftClip);
	}

	void PlayEffect(AudioClip _clip)
	{
		EffectsSource.clip = _clip;
		EffectsSource.Play();
	}

	public void EnableNitro()
	{
		NitroSource.Play();
	}

	public void DisableNitro()
	{
		NitroSource.Stop();
	}

	// _lock оставляет звук в этом состоянии до конца гонки (после победы над боссом)
	public void SetPauseStateToAllAudioSources(bool _pause, bool _lock)
	{
		if (PauseLocked) return;
		PauseLocked = _lock;

		for (int i = 0; i < Sources.Length; i++)
		{
			if (_pause) Sources[i].Pause();
			else Sources[i].UnPause();
		}
	}
}
