using UnityEngine;

/// <summary>
/// Gives a player's head texture by sex; the scene sets the two textures.
/// </summary>
public class GameHeadManager : MonoBehaviour
{
	public Texture2D m_HeadMan;
	public Texture2D m_HeadWoman;

	private static GameHeadManager m_Singleton = null;
	public static GameHeadManager Instance
	{
		get
		{
			if (m_Singleton == null)
			{
				m_Singleton = new GameObject("Game Head Manager").AddComponent<GameHeadManager>();
			}
			return m_Singleton;
		}
	}

	void Awake()
	{
		m_Singleton = this;
	}

	/// <summary>
	/// "男" shows the man's head, any other value the woman's.
	/// </summary>
	public void SetHead(UITexture _texture, string _sex)
	{
		_texture.mainTexture = _sex == "男" ? m_HeadMan : m_HeadWoman;
	}
}
