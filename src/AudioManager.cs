/*
 * Plays game sounds and keeps music and effect volumes. Start indexes the inspector clips by
 * lowercased name, restores both volumes from PlayerPrefs and applies them to the music source and
 * to each effect source. The setters apply and save new volumes. Play sends a named clip to every
 * effect source, so it needs Start to have filled the dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
	[SerializeField]
	private AudioClip[] audioClips;

	private float musicVolume = 1f;

	public float effectVolumeDefault;

	public float musicVolumeDefault;

	public List<AudioSource> audioSources;

	[SerializeField]
	private AudioSource musicSource;

	public Dictionary<string, AudioClip> dicClips = new Dictionary<string, AudioClip>();

	private float effectVolume = 1f;

	private void Start()
	{
		foreach (AudioClip audioClip in this.audioClips)
		{
			// Keys are lowercased so Play matches names in any case; two clips whose names differ
			// only in case make Add throw.
			this.dicClips.Add(audioClip.name.ToLower(), audioClip);
		}
		// A saved value wins; the serialized defaults apply only while nothing has been stored
		// under these keys.
		this.musicVolume = PlayerPrefs.GetFloat("MUSIC_VOLUME", this.musicVolumeDefault);
		this.effectVolume = PlayerPrefs.GetFloat("EFFECT_VOLUME", this.effectVolumeDefault);
		if (UnityEngine.Object.FindObjectOfType<GameManager>() != null)
		{
			// The snake's source joins the effect list only when a GameManager is in the scene, so
			// it then follows the effect volume and plays every effect too.
			this.audioSources.Add(Singleton<GameManager>.Instance.snake.GetComponent<AudioSource>());
		}
		foreach (AudioSource audioSource in this.audioSources)
		{
			audioSource.volume = this.effectVolume;
		}
		this.musicSource.volume = this.musicVolume;
	}

	public float GetMusicVolume()
	{
		return this.musicVolume;
	}

	public float GetEffectVolume()
	{
		return this.effectVolume;
	}

	public void SetMusicVolume(float value)
	{
		this.musicVolume = value;
		this.musicSource.volume = this.musicVolume;
		PlayerPrefs.SetFloat("MUSIC_VOLUME", this.musicVolume);
	}

	public void SetEffectVolume(float value)
	{
		this.effectVolume = value;
		foreach (AudioSource audioSource in this.audioSources)
		{
			audioSource.volume = this.effectVolume;
		}
		PlayerPrefs.SetFloat("EFFECT_VOLUME", this.effectVolume);
	}

	public void Play(string name)
	{
		foreach (AudioSource audioSource in this.audioSources)
		{
			// A name with no clip throws KeyNotFoundException here.
			audioSource.PlayOneShot(this.dicClips[name.ToLower()]);
		}
	}
}
