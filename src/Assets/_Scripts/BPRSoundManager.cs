using UnityEngine;
using System.Collections.Generic;

//	Plays the game's sounds and music by name, each on an AudioSource of its own, and tells when one has ended.
public class BPRSoundManager : MonoBehaviour
{
	private class Playing
	{
		public string name;
		public AudioSource source;
		public float endTime;
		public bool isMusic;
		public System.Action onFinished;
	}

	private static BPRSoundManager mInstance;
	public static BPRSoundManager instance { get { return mInstance; } }

	public Dictionary<string, AudioClip> soundList = new Dictionary<string, AudioClip>();
	public Dictionary<string, AudioClip> musicList = new Dictionary<string, AudioClip>();
	public float musicVolume = 0.5f;
	public float clipLength = 1f;

	private List<Playing> playing = new List<Playing>();
	private string currentMusic;

	void Awake()
	{
		mInstance = this;
	}

	public void InitializeDictionaries()
	{
		soundList.Clear();
		musicList.Clear();
	}

	//	There are no recordings here: every clip is a silent one of clipLength seconds.
	public AudioClip LoadClipForName(bool isMusic, string name, bool keep)
	{
		Dictionary<string, AudioClip> list = isMusic ? musicList : soundList;
		AudioClip clip;
		if (!list.TryGetValue(name, out clip))
		{
			clip = AudioClip.Create(name, (int)(clipLength * 44100), 1, 44100, false);
			if (keep)
			{
				list[name] = clip;
			}
		}
		return clip;
	}

	public float ProperMusicVolume()
	{
		return OptionsManager.musicEnabled ? musicVolume : 0f;
	}

	//	The music that plays goes on at the volume of the options: none while music is off.
	public void UpdateMusicVolume()
	{
		foreach (Playing p in playing)
		{
			if (p.isMusic)
			{
				p.source.volume = ProperMusicVolume();
			}
		}
	}

	//	A sound may come from an object on screen (source); it is heard the same.
	public void PlaySound(string name, float volume = 1f, Transform source = null)
	{
		if (!OptionsManager.soundsEnabled)
		{
			return;
		}
		Play(name, LoadClipForName(false, name, true), volume, false, false, null);
	}

	public void PlayMusic(string name, float volume, float fadeInTime = 0f, bool loop = true, System.Action onFinished = null)
	{
		StopAllMusic();
		currentMusic = name;
		Play(name, LoadClipForName(true, name, true), volume, true, loop, onFinished);
	}

	public void PlayCurrentMusic()
	{
		if (currentMusic != null)
		{
			PlayMusic(currentMusic, ProperMusicVolume());
		}
	}

	public void PlayGameMusic(bool loop, float fadeInTime, bool restart)
	{
		if (restart || currentMusic != Constants.instance.GAME_MUSIC || !SoundIsPlaying(currentMusic))
		{
			PlayMusic(Constants.instance.GAME_MUSIC, ProperMusicVolume(), fadeInTime, loop);
		}
	}

	void Play(string name, AudioClip clip, float volume, bool isMusic, bool loop, System.Action onFinished)
	{
		Playing p = new Playing();
		p.name = name;
		p.source = gameObject.AddComponent<AudioSource>();
		p.source.clip = clip;
		p.source.volume = volume;
		p.source.loop = loop;
		p.source.Play();
		p.endTime = loop ? float.MaxValue : Time.realtimeSinceStartup + clip.length;
		p.isMusic = isMusic;
		p.onFinished = onFinished;
		playing.Add(p);
	}

	public bool SoundIsPlaying(string name)
	{
		foreach (Playing p in playing)
		{
			if (p.name == name)
			{
				return true;
			}
		}
		return false;
	}

	public void StopSound(string name, float fadeOutTime = 0f)
	{
		foreach (Playing p in playing.ToArray())
		{
			if (p.name == name)
			{
				Stop(p);
			}
		}
	}

	public void StopAllMusic(float fadeOutTime = 0f)
	{
		foreach (Playing p in playing.ToArray())
		{
			if (p.isMusic)
			{
				Stop(p);
			}
		}
	}

	public void StopAllSFX()
	{
		foreach (Playing p in playing.ToArray())
		{
			if (!p.isMusic)
			{
				Stop(p);
			}
		}
	}

	void Stop(Playing p)
	{
		playing.Remove(p);
		p.source.Stop();
		Destroy(p.source);
	}

	//	Real time: sounds go on while the game is paused.
	void Update()
	{
		foreach (Playing p in playing.ToArray())
		{
			if (Time.realtimeSinceStartup >= p.endTime)
			{
				Stop(p);
				if (p.onFinished != null)
				{
					p.onFinished();
				}
			}
		}
	}
}
