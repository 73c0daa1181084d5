/*
 * Keeps one persistent audio object whose Awake takes a music source and an effects source from
 * two child objects. Music is started, stopped, paused and resumed directly on its source. Effects
 * pass through an enabled flag that starts false, so nothing plays until SetEnabledSe(1) is
 * called.
 */
using System;
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
	public enum Effect
	{
		TapCoin,
		CompTown,
		LevelUp
	}

	private static AudioPlayer instance = null;

	public GameObject bgmPlayer;

	public GameObject sePlayer;

	public AudioClip tapCoinClip;

	public AudioClip compTownClip;

	public AudioClip levelUpClip;

	private AudioSource _bgmSource;

	private AudioSource _seSource;

	private bool _isSeEnabled;

	public static AudioPlayer GetInstance()
	{
		return AudioPlayer.instance;
	}

	private void Awake()
	{
		if (AudioPlayer.instance == null)
		{
			AudioPlayer.instance = this;
		}
		else if (AudioPlayer.instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		this._bgmSource = this.bgmPlayer.GetComponent<AudioSource>();
		this._seSource = this.sePlayer.GetComponent<AudioSource>();
		// Music plays at half volume, and effects keep the effect source's own volume.
		this._bgmSource.volume = 0.5f;
	}

	/// <summary>
	/// Only 1 turns music on; any other value stops it, so the next start plays from the beginning,
	/// unlike PauseBgm followed by ResumeBgm.
	/// </summary>
	public void SetEnabledBgm(int isEnabled)
	{
		if (isEnabled == 1)
		{
			this._bgmSource.Play();
		}
		else
		{
			this._bgmSource.Stop();
		}
	}

	public void SetEnabledSe(int isEnabled)
	{
		this._isSeEnabled = (isEnabled == 1);
	}

	public void PauseBgm()
	{
		this._bgmSource.Pause();
	}

	public void ResumeBgm()
	{
		this._bgmSource.UnPause();
	}

	public void Play(AudioPlayer.Effect effect)
	{
		if (!this._isSeEnabled)
		{
			return;
		}
		switch (effect)
		{
		case AudioPlayer.Effect.TapCoin:
			// PlayOneShot lets quick repeated taps overlap on one source.
			this._seSource.PlayOneShot(this.tapCoinClip);
			break;
		case AudioPlayer.Effect.CompTown:
			this._seSource.PlayOneShot(this.compTownClip);
			break;
		case AudioPlayer.Effect.LevelUp:
			this._seSource.PlayOneShot(this.levelUpClip);
			break;
		}
	}
}
