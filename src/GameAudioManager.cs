using UnityEngine;

/// <summary>
/// Plays the background music and the special sounds by index; the scene fills the clip arrays.
/// </summary>
public class GameAudioManager : MonoBehaviour
{
	public AudioClip[] m_BackgroundClips;
	public AudioClip[] m_SpecialClips;

	private AudioSource m_Background;
	private AudioSource m_Special;

	private static bool ms_IsMute = false;
	/// <summary>
	/// Mutes every sound, now and later (UIToggleSound sets it).
	/// </summary>
	public static bool IsMute
	{
		get { return ms_IsMute; }
		set
		{
			ms_IsMute = value;
			if (m_Singleton != null)
			{
				m_Singleton.ApplyMute();
			}
		}
	}

	private static GameAudioManager m_Singleton = null;
	public static GameAudioManager Instance
	{
		get
		{
			if (m_Singleton == null)
			{
				m_Singleton = new GameObject("Game Audio Manager").AddComponent<GameAudioManager>();
			}
			return m_Singleton;
		}
	}

	void Awake()
	{
		m_Singleton = this;
		m_Background = gameObject.AddComponent<AudioSource>();
		m_Special = gameObject.AddComponent<AudioSource>();
		ApplyMute();
	}

	private void ApplyMute()
	{
		if (m_Background != null)
		{
			m_Background.mute = ms_IsMute;
			m_Special.mute = ms_IsMute;
		}
	}

	/// <summary>
	/// Replaces the background music with clip _index.
	/// </summary>
	public void PlayerBackground(int _index, bool _loop)
	{
		if (m_BackgroundClips == null || _index < 0 || _index >= m_BackgroundClips.Length)
		{
			return;
		}
		m_Background.Stop();
		m_Background.clip = m_BackgroundClips[_index];
		m_Background.loop = _loop;
		m_Background.Play();
	}

	/// <summary>
	/// Plays special clip _index once over whatever is playing.
	/// </summary>
	public void PlaySpecial(int _index)
	{
		if (m_SpecialClips == null || _index < 0 || _index >= m_SpecialClips.Length || m_SpecialClips[_index] == null)
		{
			return;
		}
		m_Special.PlayOneShot(m_SpecialClips[_index]);
	}
}
