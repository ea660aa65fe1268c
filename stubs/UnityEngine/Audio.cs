// Stand-in for the Unity engine: audio. Sources keep their settings and play nothing; a source
// counts as playing from Play until Stop, or until the clip's length has passed if it does not loop.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip lasts one second in this stub, unlike Unity, so a non-looping source stops
		/// counting as playing one second after Play.
		/// </summary>
		public float length
		{
			get { return 1f; }
		}

		public int samples
		{
			get { return 44100; }
		}

		public int channels
		{
			get { return 2; }
		}

		public int frequency
		{
			get { return 44100; }
		}

		public bool isReadyToPlay
		{
			get { return true; }
		}

		public AudioDataLoadState loadState
		{
			get { return AudioDataLoadState.Loaded; }
		}

		public bool LoadAudioData()
		{
			return true;
		}

		public bool UnloadAudioData()
		{
			return true;
		}
	}

	public enum AudioDataLoadState
	{
		Unloaded = 0,
		Loading = 1,
		Loaded = 2,
		Failed = 3
	}

	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1,
		Custom = 2
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float time;
		public int priority = 128;
		public float spatialBlend;
		public float panStereo;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public bool ignoreListenerVolume;
		public bool ignoreListenerPause;
		public bool bypassEffects;
		public AudioRolloffMode rolloffMode;

		bool m_bPlaying;
		float m_fPlayStart;

		public bool isPlaying
		{
			get { return m_bPlaying && clip != null && (loop || Time.unscaledTime - m_fPlayStart < clip.length); }
		}

		public void Play()
		{
			m_bPlaying = true;
			m_fPlayStart = Time.unscaledTime;
		}

		public void Play(ulong delay)
		{
			Play();
		}

		public void PlayDelayed(float delay)
		{
			Play();
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		public void Stop()
		{
			m_bPlaying = false;
		}

		/// <summary>
		/// Does nothing here, unlike Unity, which pauses the source.
		/// </summary>
		public void Pause()
		{
		}

		public void UnPause()
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
