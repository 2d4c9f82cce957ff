// Stand-in for the Unity engine's audio (AudioSource, AudioClip): a clip that plays reports
// isPlaying for its length, then stops; nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
		public int samples { get; set; }
		public int channels { get; set; } = 2;
		public int frequency { get; set; } = 44100;
	}

	public class AudioSource : Behaviour
	{
		float m_playStarted = -1f;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float time { get { return m_playStarted < 0f ? 0f : Time.time - m_playStarted; } set { m_playStarted = Time.time - value; } }
		public bool isPlaying { get { return m_playStarted >= 0f && clip != null && (loop || time < clip.length); } }
		public void Play() { m_playStarted = Time.time; }
		/// <summary>
		/// The delay is ignored; Unity waits that many samples before playing.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { m_playStarted = -1f; }
		/// <summary>
		/// Pause forgets the position as Stop does, so time reads 0; Unity keeps it for UnPause.
		/// </summary>
		public void Pause() { m_playStarted = -1f; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
