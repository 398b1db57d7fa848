/// <summary>
/// The player level table: level n (from 1) needs m_LevelExp[n - 1] experience to reach level n + 1.
/// </summary>
public class GameLevelOperation
{
	private static GameLevelOperation m_Singleton = null;
	public static GameLevelOperation Instance
	{
		get
		{
			if (m_Singleton == null)
			{
				m_Singleton = new GameLevelOperation();
			}
			return m_Singleton;
		}
	}

	private long[] m_LevelExp = { 1000, 2000, 4000, 7000, 11000, 16000, 22000, 30000, 40000, 52000,
		66000, 82000, 100000, 120000, 150000, 200000, 260000, 330000, 410000, 500000 };

	/// <summary>
	/// The level reached with this total experience; the last level has no cap.
	/// </summary>
	public int GetLevel(long _exp)
	{
		int level = 1;
		for (int i = 0; i < m_LevelExp.Length - 1 && _exp >= m_LevelExp[i]; i++)
		{
			_exp -= m_LevelExp[i];
			level++;
		}
		return level;
	}

	/// <summary>
	/// The experience gained inside the current level.
	/// </summary>
	public long HaveExp(long _exp)
	{
		int level = GetLevel(_exp);
		for (int i = 0; i < level - 1; i++)
		{
			_exp -= m_LevelExp[i];
		}
		return _exp;
	}

	/// <summary>
	/// The experience the level needs in all.
	/// </summary>
	public long FullExp(int _level)
	{
		return m_LevelExp[_level - 1];
	}
}
