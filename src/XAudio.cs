/*
 * Plays audio clips through AudioSource components it adds in Awake: a main source, plus a looping
 * ambient source only when an ambient clip is assigned. When m_continuousPlay is off, the PlayWith
 * methods fire clips with PlayOneShot. When it is on, Play only sets a flag, and Update then steps
 * through m_audioClips in order, waiting m_firstDelayTime before the first clip and m_delayTime
 * after each one ends. Every frame, Update sets each source's volume to a static global factor
 * times this instance's factor.
 */
using System.Collections.Generic;
using UnityEngine;

public class XAudio : MonoBehaviour
{
    public string m_name = string.Empty;
	
	public bool m_continuousPlay = false;

	public float m_ambientSourceVolume = 1;
	public float m_backgroundSourceVolume = 1;
	public float m_sfxSourceVolume = 1;

	/// <summary>
	/// These statics are shared by every XAudio instance and applied on the next Update. For
	/// example, a global 0.5 times a local 0.8 gives a volume of 0.4.
	/// </summary>
	public static float m_g_ambientSourceVolume = 1;
	public static float m_g_backgroundSourceVolume = 1;
	public static float m_g_sfxSourceVolume = 1;

	public AudioClip m_ambinentClip;

	public float m_firstDelayTime = 3;
	public float m_delayTime = 5;

	public List<AudioClip> m_audioClips = new List<AudioClip>();

	/// <summary>
	/// This is write-only and affects only the sources that already exist. Before Awake neither
	/// source exists, so setting it has no effect.
	/// </summary>
	public int priority
	{
		set
		{
			if (_m_audioSource != null)
				_m_audioSource.priority = value;
			if (_m_ambinentAudioSource != null)
				_m_ambinentAudioSource.priority = value;
		}
	}
	
	public void AddAudioClip(AudioClip clip)
	{
		// Clips are kept unique by name, so a second clip with the same name is not added.
		if (GetAudioClip(clip.name) == null)
		{
		    m_audioClips.Add(clip);
		}
	}
	
	public void RemoveAudioClip(string name)
	{
		AudioClip clip = GetAudioClip(name);
		if (clip != null)
		{
			m_audioClips.Remove(clip);
		}
	}
	
	public void Play()
	{
		_m_play = true;
	}

	public bool IsReadyToPlay()
	{
		// This reads the clip at _m_curPlay, which is the next one the continuous cycle will play.
		return m_audioClips[_m_curPlay].isReadyToPlay;
	}

	public void PlayAmbinent()
	{
		if (m_ambinentClip != null)
		{
			_m_ambinentAudioSource.clip = m_ambinentClip;
			_m_ambinentAudioSource.Play();
		}
	}
	
	public void PlayWithIndex(int index)
	{
		// Continuous mode ignores requests by index or name, and an out-of-range index is also
		// ignored. PlayWithClip has no such check.
		if (m_continuousPlay)
			return;
		
		if (index >= 0 && index < m_audioClips.Count)
		{
		    _Play(m_audioClips[index]);
		}
	}
	
	public void PlayWithName(string name)
	{
		if (m_continuousPlay)
			return;
		
		foreach(AudioClip clip in m_audioClips)
		{
			if (name == clip.name)
			{
				_Play(clip);
				break;
			}
		}
	}

	public void PlayWithClip(AudioClip clip)
	{
		_Play(clip);
	}
	
	public void Stop()
	{
		_m_audioSource.Stop();
		_m_play = false;
	}

	public void StopAmbinent()
	{
		if (m_ambinentClip != null)
			_m_ambinentAudioSource.Stop();
	}
	
	public void Pause()
	{
		_m_audioSource.Pause();
	}

	public void PauseAmbinent()
	{
		if (m_ambinentClip != null)
			_m_ambinentAudioSource.Pause();
	}
	
	protected void Awake()
	{
		_m_audioSource = gameObject.AddComponent<AudioSource>();
        _m_audioSource.playOnAwake = false;
		
		if (m_ambinentClip != null)
		{
			_m_ambinentAudioSource = gameObject.AddComponent<AudioSource>();
			_m_ambinentAudioSource.loop = true;
		}
		
		// When m_firstDelayTime is 0, _m_curDelay stays at 0, so the first clip plays on the first
		// Update after Play.
		if (m_firstDelayTime != 0)
			_m_curDelay = m_firstDelayTime;
	}
	
	protected void Update()
	{
		if (m_ambinentClip != null)
			_m_ambinentAudioSource.volume = m_g_ambientSourceVolume * m_ambientSourceVolume;
		
		if (m_continuousPlay)
			_m_audioSource.volume = m_g_backgroundSourceVolume * m_backgroundSourceVolume;
		else
			_m_audioSource.volume = m_g_sfxSourceVolume * m_sfxSourceVolume;
		
		if (m_continuousPlay && _m_play)
		{
			// The countdown runs only while nothing is playing, so each delay starts when a clip
			// ends. After a clip is started, the index moves on and wraps to 0 past the last clip.
			if (!_m_audioSource.isPlaying)
			{
				_m_curDelay -= Time.deltaTime;
				if (_m_curDelay <= 0f)
				{
					_Play(m_audioClips[_m_curPlay]);
					
					_m_curDelay = m_delayTime;
					_m_curPlay++;
					if (_m_curPlay >= m_audioClips.Count)
					{
						_m_curPlay = 0;
					}
				}
			}
		}
		else if (_m_audioSource.clip != null)
		{
			// This branch runs whenever continuous play is off or stopped, and it clears the clip
			// left over from continuous play.
			_m_audioSource.clip = null;
		}
	}
	
	private void _Play(AudioClip clip)
	{
		if (clip == null)
			return;
		
		// In continuous mode the new clip replaces whatever the main source is playing. Otherwise
		// PlayOneShot is used, which can overlap other sounds.
		if (m_continuousPlay)
		{
			_m_audioSource.clip = clip;
			_m_audioSource.Play();
		}
		else
		{
			_m_audioSource.PlayOneShot(clip);
		}
	}
	
	/// <summary>
	/// This is a linear search that returns the first clip whose name matches, or null if none
	/// does.
	/// </summary>
	private AudioClip GetAudioClip(string name)
	{
		foreach (AudioClip clip in m_audioClips)
		{
			if (clip.name == name)
				return clip;
		}
		
		return null;
	}
	
	private bool _m_play = false;
	private float _m_curDelay = 0;
	private int _m_curPlay = 0;

	private AudioSource _m_audioSource;
	private AudioSource _m_ambinentAudioSource;
}
