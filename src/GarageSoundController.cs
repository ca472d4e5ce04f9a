/*
 * Plays garage click and upgrade clips through one AudioSource created in Init; Init must run
 * before SetVolume or any Play call, because they all use that source.
 */
using UnityEngine;

public class GarageSoundController : MonoBehaviour {

	private static GarageSoundController instance = null;
	public static GarageSoundController Instance {
		get { return instance; }
	}

	AudioSource MainSource;

	public AudioClip ClickClip;

	public AudioClip[] UpdradeClips;

	void Awake() {
		instance = this;
	}

	public void Init() {
		MainSource = this.gameObject.AddComponent<AudioSource>();
		MainSource.loop = false;
		SetVolume(SettingsController.Data.SoundVolume);
	}

	public void SetVolume(float _volume) {
		MainSource.volume = _volume;
	}
	public void PlayUIClick() {
		PlayClip(ClickClip);
	}

	public void PlayUpgradeSound(int _id) {
		PlayClip(UpdradeClips[_id]);
	}

	/// <summary>
	/// All sounds share one source, so starting a new clip stops any clip that is still playing.
	/// </summary>
	private void PlayClip(AudioClip _clip) {
		MainSource.clip = _clip;
		MainSource.Play();
	}

}
