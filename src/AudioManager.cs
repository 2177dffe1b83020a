using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays voice-over, sound effects, tagged looping effects and music through AudioSources on its
/// own GameObject. Clips by name come from Resources: Audio/VO/, Audio/SFX/ and Audio/Music/.
/// </summary>
public class AudioManager : MonoBehaviour
{
	private const string VO_RESOURCE_PATH = "Audio/VO/";
	private const string SFX_RESOURCE_PATH = "Audio/SFX/";
	private const string MUSIC_RESOURCE_PATH = "Audio/Music/";
	private const string FILE_URL_PREFIX = "file://";
	/// <summary>
	/// The 16-bit PCM WAV layout GenericMicrophone.Save writes: a 44-byte header, then samples.
	/// </summary>
	private const int WAV_HEADER_SIZE = 44;
	private const int WAV_CHANNELS_OFFSET = 22;
	private const int WAV_FREQUENCY_OFFSET = 24;
	private const float WAV_SAMPLE_SCALE = 32767f;

	[SerializeField] private bool m_IsVOEnabled = true;

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static AudioManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("AudioManager").AddComponent<AudioManager>();
			}
			return m_Instance;
		}
	}

	public bool IsVOEnabled
	{
		get { return m_IsVOEnabled; }
	}

	protected void Awake()
	{
		m_Instance = this;
		m_VOSource = AddSource();
		m_MusicSource = AddSource();
	}

	private void Update()
	{
		// A looping effect moves from its start clip to its loop clip once the start clip ends.
		foreach (LoopingSFX loopingSFX in m_LoopingSFX.Values)
		{
			if (!loopingSFX.m_Source.loop && !loopingSFX.m_Source.isPlaying)
			{
				loopingSFX.m_Source.clip = loopingSFX.m_LoopClip;
				loopingSFX.m_Source.loop = true;
				loopingSFX.m_Source.Play();
			}
		}
	}

	#region Voice-over
	public void PlayVOSFX(string voPath)
	{
		m_VOSource.clip = Resources.Load<AudioClip>(VO_RESOURCE_PATH + voPath);
		m_VOSource.Play();
	}

	public bool IsVOSFXPlaying()
	{
		return m_VOSource.isPlaying;
	}

	public void StopVOSFX()
	{
		m_VOSource.Stop();
	}

	public float FindVOLength(string voPath)
	{
		AudioClip clip = Resources.Load<AudioClip>(VO_RESOURCE_PATH + voPath);
		return clip != null ? clip.length : 0f;
	}
	#endregion

	#region Sound effects
	/// <summary>
	/// Plays the clip once on a free source, so effects can overlap. A null clip is ignored.
	/// </summary>
	public void PlaySFX(AudioClip clip)
	{
		if (clip == null)
		{
			return;
		}
		AudioSource source = m_SFXSources.Find(s => !s.isPlaying);
		if (source == null)
		{
			source = AddSource();
			m_SFXSources.Add(source);
		}
		source.clip = clip;
		source.Play();
	}

	/// <summary>
	/// Plays the named effect; a looping one is tagged with its name.
	/// </summary>
	public void PlaySFX(string sfxName, bool loop = false, float delay = 0f)
	{
		AudioClip clip = Resources.Load<AudioClip>(SFX_RESOURCE_PATH + sfxName);
		if (loop)
		{
			PlayLoopingSFX(sfxName, clip);
		}
		else
		{
			PlaySFX(clip);
		}
	}

	/// <summary>
	/// Plays the start clip, then repeats the loop clip until StopLoopingSFX; a lone clip loops
	/// itself. Starting a tag that is playing restarts it unless restartIfPlaying is false.
	/// </summary>
	public void PlayLoopingSFX(string tag, AudioClip startClip, AudioClip loopClip = null, AudioClip endClip = null, float volume = 1f, bool restartIfPlaying = true)
	{
		LoopingSFX loopingSFX;
		if (m_LoopingSFX.TryGetValue(tag, out loopingSFX))
		{
			if (!restartIfPlaying)
			{
				return;
			}
		}
		else
		{
			loopingSFX = new LoopingSFX();
			loopingSFX.m_Source = AddSource();
			m_LoopingSFX.Add(tag, loopingSFX);
		}

		bool hasIntro = startClip != null && loopClip != null;
		loopingSFX.m_LoopClip = loopClip != null ? loopClip : startClip;
		loopingSFX.m_EndClip = endClip;
		loopingSFX.m_Source.volume = volume;
		loopingSFX.m_Source.clip = hasIntro ? startClip : loopingSFX.m_LoopClip;
		loopingSFX.m_Source.loop = !hasIntro;
		loopingSFX.m_Source.Play();
	}

	/// <summary>
	/// True from PlayLoopingSFX until StopLoopingSFX for that tag.
	/// </summary>
	public bool IsLoopingSFXPlaying(string tag)
	{
		return m_LoopingSFX.ContainsKey(tag);
	}

	/// <summary>
	/// Stops the tagged loop; its end clip then plays once unless stopImmediately.
	/// </summary>
	public void StopLoopingSFX(string tag, bool stopImmediately = false)
	{
		LoopingSFX loopingSFX;
		if (!m_LoopingSFX.TryGetValue(tag, out loopingSFX))
		{
			return;
		}
		m_LoopingSFX.Remove(tag);
		loopingSFX.m_Source.Stop();
		Destroy(loopingSFX.m_Source);
		if (!stopImmediately)
		{
			PlaySFX(loopingSFX.m_EndClip);
		}
	}
	#endregion

	#region Music
	public void PlayMusic(string musicName, bool isLooping)
	{
		m_MusicSource.clip = Resources.Load<AudioClip>(MUSIC_RESOURCE_PATH + musicName);
		m_MusicSource.loop = isLooping;
		m_MusicSource.Play();
	}

	public void SetMusicAsLooping(bool isLooping)
	{
		m_MusicSource.loop = isLooping;
	}
	#endregion

	#region Loading
	/// <summary>
	/// Reads a 16-bit PCM WAV file named by a file:// URL into a new clip and passes it to
	/// onLoaded; a missing file passes null.
	/// </summary>
	public void LoadAudioClipFromURL(string url, Action<AudioClip> onLoaded)
	{
		string path = url.StartsWith(FILE_URL_PREFIX) ? url.Substring(FILE_URL_PREFIX.Length) : url;
		if (!File.Exists(path))
		{
			onLoaded(null);
			return;
		}

		byte[] bytes = File.ReadAllBytes(path);
		int channels = BitConverter.ToInt16(bytes, WAV_CHANNELS_OFFSET);
		int frequency = BitConverter.ToInt32(bytes, WAV_FREQUENCY_OFFSET);
		float[] samples = new float[(bytes.Length - WAV_HEADER_SIZE) / 2];
		for (int i = 0; i < samples.Length; i++)
		{
			samples[i] = BitConverter.ToInt16(bytes, WAV_HEADER_SIZE + i * 2) / WAV_SAMPLE_SCALE;
		}

		AudioClip clip = AudioClip.Create(Path.GetFileName(path), samples.Length / channels, channels, frequency, false);
		clip.SetData(samples, 0);
		onLoaded(clip);
	}
	#endregion

	#region Private Methods
	private AudioSource AddSource()
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.playOnAwake = false;
		return source;
	}
	#endregion

	private class LoopingSFX
	{
		public AudioSource m_Source;
		public AudioClip m_LoopClip;
		public AudioClip m_EndClip;
	}

	#region Members -- do not reference directly
	static AudioManager m_Instance;

	private AudioSource m_VOSource;
	private AudioSource m_MusicSource;
	private List<AudioSource> m_SFXSources = new List<AudioSource>();
	private Dictionary<string, LoopingSFX> m_LoopingSFX = new Dictionary<string, LoopingSFX>();
	#endregion
}
