/*
 * Handles one bet button, either an animal-and-color bet or a ZHX bet, depending on which
 * SetButtonInfo overload runs. Holding the left mouse button or the assigned key calls StartBet,
 * which may place the room minimum first and then repeats AddOnBet every 0.15 s. Each tick raises
 * the running total by the manager's chip size, within the room cap and the player's gold, and a
 * right click clears the total. Every change reports the full total, not the increment, to
 * AnimalPartyBetManager.OnBetChange. SetOddAndResetBet starts a round, and the effect setters mark
 * results.
 */
using System;
using UnityEngine;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;



public class AnimalPartyBetButtonItem : MonoBehaviour
{
	public UISprite m_AnimalHead;
	public UISprite m_AnimalButtom;
	public GameObject m_ResultEffect;
	public UISprite m_WinEffect;
	public UISprite m_SpriteBackground;
	public UILabel m_LabelOdds;
	public UILabel m_LabelBets;

	private AnimalPartyBetManager m_BetManager;
	public AnimalPartyCode.Animal m_Animal;
	public AnimalPartyCode.Color m_Color;
	public AnimalPartyCode.ZHX m_ZHX;
	private int m_OddCount = 0;		// 赔率
	
	/// <summary>
	/// Chooses which OnBetChange overload is called: animal and color, or ZHX.
	/// </summary>
	private bool m_IsAnimalButton = false;
	private System.Int64 m_BetCount = 0;
	/// <summary>
	/// Keyboard shortcut checked in Update; pressing and releasing it does the same as holding and
	/// releasing the button.
	/// </summary>
	private KeyCode m_BetKey = KeyCode.R;

	public int OddCount
	{
		get
		{
			return m_OddCount;
		}
		set
		{
			m_OddCount = value;
			m_LabelOdds.text = string.Format("{0}", m_OddCount);
		}
	}
	public System.Int64 BetCount
	{
		get 
		{
			return m_BetCount; 
		}
		set
		{
			m_BetCount = value;
			m_LabelBets.text = string.Format("{0}", m_BetCount);
		}
	}
	public System.Int64 AllBetCount
	{
		get
		{
			return 0;
		}
		set
		{
		}
	}
	// Use this for initialization
	void Start()
	{
		BetCount = 0;
		OddCount = 0;
		AllBetCount = 0;

		ResetEffect();
	}
	public void ResetEffect()
	{
		m_WinEffect.gameObject.SetActive(false);
		m_ResultEffect.gameObject.SetActive(false);
	}
	public void SetResultEffect()
	{
		m_ResultEffect.gameObject.SetActive(true);
	}
	public void SetWinEffect()
	{ 
		m_WinEffect.gameObject.SetActive(true);
	}
	/// <summary>
	/// Any color other than Yellow, Green or Red falls to the default branch, which uses the blue
	/// prefix and the round base sprite.
	/// </summary>
	public void SetButtonInfo(AnimalPartyBetManager _mgr, int _color, int _animal, KeyCode _key)
	{
		m_BetManager = _mgr;

		m_IsAnimalButton = true;
		// 动物 
		m_Animal = (AnimalPartyCode.Animal)_animal;
		// 颜色
		m_Color = (AnimalPartyCode.Color)_color;

		string color = "红";
		m_BetKey = _key;
		UIButton button = GetComponent<UIButton>();
		switch ((AnimalPartyCode.Color)_color)
		{
			case AnimalPartyCode.Color.Yellow:
				m_AnimalButtom.spriteName = "圈黄";
				color = "黄";
				break;
			case AnimalPartyCode.Color.Green:
				m_AnimalButtom.spriteName = "圈绿";
				color = "绿";
				break;
			case AnimalPartyCode.Color.Red:
				color = "红";
				m_AnimalButtom.spriteName = "圈红";
				break;
			default:
				color = "蓝";
				m_AnimalButtom.spriteName = "字-圆底";
				break;
		}
		// Head
		switch ((AnimalPartyCode.Animal)_animal)
		{
			case AnimalPartyCode.Animal.Rabbit:
				m_AnimalHead.spriteName = "圈-兔子";
				break;
			case AnimalPartyCode.Animal.Monkey:
				m_AnimalHead.spriteName = "圈-猴子";
				break;
			case AnimalPartyCode.Animal.Panda:
				m_AnimalHead.spriteName = "圈-熊猫";
				break;
			case AnimalPartyCode.Animal.Lion:
				m_AnimalHead.spriteName = "圈-狮子";
				break;
			default:
				break;
		}
		// Button sprites are the color prefix with suffix -1 for normal, -2 for hover and -3 for
		// pressed; disabled reuses -3.
		button.normalSprite = string.Format("{0}-1", color);
		button.hoverSprite = string.Format("{0}-2", color);
		button.pressedSprite = string.Format("{0}-3", color);
		button.disabledSprite = string.Format("{0}-3", color);
		m_AnimalHead.MakePixelPerfect();
		m_AnimalButtom.MakePixelPerfect();
	}
	
	/// <summary>
	/// ZHX buttons always use the blue sprite set, shrink the base group to 0.365 and resize both
	/// effects to fit.
	/// </summary>
	public void SetButtonInfo(AnimalPartyBetManager _mgr, int _zxh, KeyCode _key)
	{
		m_BetManager = _mgr;

		m_IsAnimalButton = false;
		m_Animal = AnimalPartyCode.Animal.Rabbit;
		m_ZHX = (AnimalPartyCode.ZHX)_zxh;
		m_BetKey = _key;
		string color = "蓝";

		m_AnimalButtom.spriteName = "字-圆底";
		// Head
		switch ((AnimalPartyCode.ZHX)_zxh)
		{
			case AnimalPartyCode.ZHX.Z:
				m_AnimalHead.spriteName = "字庄拷贝";
				break;
			case AnimalPartyCode.ZHX.H:
				m_AnimalHead.spriteName = "字和拷贝";
				break;
			case AnimalPartyCode.ZHX.X:
				m_AnimalHead.spriteName = "字闲拷贝";
				break;
			default:
				break;
		}
		m_WinEffect.transform.localScale = Vector3.one * 0.8f;
		m_ResultEffect.transform.localScale = new Vector3(1.05f,0.90f,1.0f);
		m_AnimalButtom.transform.parent.localScale = Vector3.one*0.365f;
		UIButton button = GetComponent<UIButton>();
		button.normalSprite = string.Format("{0}-1", color);
		button.hoverSprite = string.Format("{0}-2", color);
		button.pressedSprite = string.Format("{0}-3", color);
		button.disabledSprite = string.Format("{0}-3", color);

		m_AnimalHead.MakePixelPerfect();
		m_AnimalButtom.MakePixelPerfect();
	}
	/// <summary>
	/// Starts a new round: new odds, a zero total and hidden effects.
	/// </summary>
	public void SetOddAndResetBet(int _odds)
	{
		OddCount = _odds;
		BetCount = 0;
		AllBetCount = 0;
		ResetEffect();
	}
	/// <summary>
	/// Bets are taken only while the component is enabled and the manager allows them; a release or
	/// a blocked press cancels any repeating AddOnBet.
	/// </summary>
	void OnPress(bool isPressed)
	{
		if (enabled == true)
		{
			if (isPressed == true && m_BetManager.CanAddBet == true)
			{
				//++ 右击 表示减小 
				if (Input.GetMouseButtonDown(1))
				{
					//++ 取消压注
					BetCount = 0; 
					// A right click sets this button's total to 0 and reports it, so it cancels
					// the whole stake rather than stepping it down.
					if (m_IsAnimalButton)
					{
						m_BetManager.OnBetChange(m_Animal, m_Color, BetCount);
					}
					else
					{
						m_BetManager.OnBetChange(m_ZHX, BetCount);
					}
					Debug.Log("这里取消压注..." + Time.time.ToString());
					CancelInvoke("AddOnBet");
				}
				else if (Input.GetMouseButtonDown(0))
				{
					StartBet();
				}
			}
			else
			{
				CancelInvoke("AddOnBet");
			}
		}
	}
	/// <summary>
	/// When nothing is staked and the room minimum exceeds the chip size, the minimum is placed at
	/// once if gold allows and ticks start after 0.15 s; otherwise nothing starts. For example, a
	/// minimum of 100 with a chip of 10 gives 100 at once, then +10 per tick. In all other cases
	/// ticks start after 0.05 s.
	/// </summary>
	void StartBet()
	{
		CancelInvoke("AddOnBet");
		
		Int32 minBet = SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.ROOM_MIN_BET).GetIntValue();
		if (BetCount <= 0 && minBet > m_BetManager.CurrBetOne)
		{
			if (m_BetManager.CanAddBet == true && m_BetManager.m_PlayerInfo.GoldCount >= minBet)
			{
				BetCount = minBet;
				if (m_IsAnimalButton)
				{
					m_BetManager.OnBetChange(m_Animal, m_Color, BetCount);
				}
				else
				{
					m_BetManager.OnBetChange(m_ZHX, BetCount);
				}
				GameAudioManager.Instance.PlaySpecial(0);
				InvokeRepeating("AddOnBet", 0.15f, 0.15f);
			}
		}
		else
		{
			InvokeRepeating("AddOnBet", 0.05f, 0.15f);
		}
	}
	public void EndedBet()
	{
		CancelInvoke("AddOnBet");
	}
	void AddOnBet()
	{
		if (m_BetManager.CanAddBet == true)
		{
			Int64 maxBet = SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.ROOM_MAX_BET).GetIntValue();
			////++ 根据动物动物/图案的限投额
			if (m_IsAnimalButton == false)
			{
				// ZHX buttons may hold twice the room maximum.
				maxBet *= 2;
			}

			// Room left under the cap; for example, cap 1000, total 950 and chip 100 leave 50, so
			// the last step is trimmed to 50.
			Int64 bet = maxBet - BetCount;
			if (bet <= 0)
			{
				//++ 达到限投，动物/图案不再增加压注
				return;
			}

			Int64 addBet = m_BetManager.CurrBetOne;
			if (bet < m_BetManager.CurrBetOne)
			{
				addBet = bet;
			}
			
			// Gold is checked against the step on each tick; if it cannot cover the step, all
			// remaining gold is added instead, so gold 30 against a step of 50 adds 30, and at 0
			// nothing changes.
			if (m_BetManager.m_PlayerInfo .GoldCount>= addBet)
			{
				GameAudioManager.Instance.PlaySpecial(0);
				BetCount += addBet;
				if (m_IsAnimalButton)
				{
					m_BetManager.OnBetChange(m_Animal, m_Color, BetCount);
				}
				else
				{
					m_BetManager.OnBetChange(m_ZHX, BetCount);
				}
			}
			else if(m_BetManager.m_PlayerInfo.GoldCount>0)
			{
				GameAudioManager.Instance.PlaySpecial(0);
				BetCount += m_BetManager.m_PlayerInfo.GoldCount;
				if (m_IsAnimalButton)
				{
					m_BetManager.OnBetChange(m_Animal, m_Color, BetCount);
				}
				else
				{
					m_BetManager.OnBetChange(m_ZHX, BetCount);
				}
			}
		}
	}
	void Update()
	{
		if (m_WinEffect.gameObject.activeSelf)
		{
			// The win effect spins at 500 degrees per second while visible.
			m_WinEffect.transform.Rotate(Vector3.forward, Time.deltaTime * 500.0f, Space.Self);
		}
		if (Input.GetKeyDown(m_BetKey))
		{
			StartBet();
		}
		if (Input.GetKeyUp(m_BetKey))
		{
			EndedBet();
		}
	}
}
