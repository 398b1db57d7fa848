/*
 * Draws a number as a row of digit sprites, optionally preceded by a marker sprite. Setting Score
 * returns the old digit objects to UIScoreNumberManager and takes one pooled object for each
 * character of the new value. The row is then placed left-aligned, right-aligned or centred
 * according to m_Side. The alpha set through SetAlpha is stored and applied to digits created
 * later.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScoreObject : MonoBehaviour
{		
	public GameObject m_NumberMaker;
	public GameObject m_NumberPrefab;
	public Side m_Side=Side.Left;
	public string m_SpriteNmae=string.Empty;
	public int m_Depth=1;
		
	/// <summary>
	/// Starting at -1 means any first assignment other than -1 draws the digits.
	/// </summary>
	private long m_Score=-1;
	private float m_Alpha=1f;
	private List<GameObject> m_GameObjectList=new List<GameObject>();
	
	public enum Side
	{
		Left=0,
		Center,
		Right
	}
	
	public long Score
	{
		set
		{
			// Assigning the current value does nothing, so nothing is drawn again.
			if (m_Score!=value)
			{
				m_Score=value;
				UpdateScore();
			}
		}
		get{return m_Score;}
	}
	
	void Start()
	{
	}
	
	/// <summary>
	/// Decreases Score by one, which redraws the digits through the setter.
	/// </summary>
	void TestUpdateScore()
	{
		Score--;
	}
	
	public float GetAlpha()
	{
		return m_Alpha;
	}
	
	public void SetAlpha(float _value)
	{
		m_Alpha=_value;

		foreach (GameObject gNumber in m_GameObjectList)
		{
			UISprite sprite=gNumber.GetComponent<UISprite>();
			if (sprite!=null)
				sprite.alpha=_value;
		}

		if (m_NumberMaker!=null)
		{
			UISprite sprite=m_NumberMaker.GetComponent<UISprite>();
			if (sprite!=null)
				sprite.alpha=_value;
		}
	}
	
	private void UpdateScore()
	{
		if (m_GameObjectList != null)
		{
			foreach (GameObject gNumber in m_GameObjectList)
			{
				UIScoreNumberManager.Instance.DestroyPrefab(gNumber);
			}
			m_GameObjectList.Clear();
		}
		else
			m_GameObjectList = new List<GameObject>();	

		string self_text = m_Score.ToString();

		for (int i = 0, imax = self_text.Length; i < imax; ++i)
		{
			GameObject go = UIScoreNumberManager.Instance.AddChild(gameObject, m_NumberPrefab);

			go.transform.localScale = m_NumberPrefab.transform.localScale;
			UISprite sprite=go.GetComponent<UISprite>();
			// Each character picks a sprite named prefix plus that character. For example, prefix
			// "n" and score 305 give "n3", "n0" and "n5"; a negative score also asks for "n-".
			sprite.spriteName=m_SpriteNmae+self_text[i];
			sprite.MakePixelPerfect();
			sprite.alpha=m_Alpha;
			sprite.depth=m_Depth;
			
			m_GameObjectList.Add(go);
		}

		// The marker is not moved here. Digits start right after the marker's width and run to the
		// right.
		if (m_Side == Side.Left)
		{
			Vector3 pos = Vector3.zero;
			if (m_NumberMaker!=null)
			{
				pos.x+=m_NumberMaker.GetComponent<UISprite>().localSize.x;
			}
			for (int i = 0; i < m_GameObjectList.Count;++i)
			{
				GameObject go = m_GameObjectList[i];
				go.transform.localPosition = pos;
				pos.x += m_GameObjectList[i].GetComponent<UISprite>().localSize.x;
			}
		}

		else if (m_Side == Side.Right)
		{
			// Right alignment sums the widths W and starts at -W, so the row ends at x = 0. For
			// example, a marker of width 20 and two digits of width 10 give W = 40; the marker
			// goes at -40 and the digits at -20 and -10.
			float pos = 0f;
			if (m_NumberMaker!=null)
			{
				pos+=m_NumberMaker.GetComponent<UISprite>().localSize.x;
			}
			for (int i = 0; i < m_GameObjectList.Count;++i)
			{
				pos += m_GameObjectList[i].GetComponent<UISprite>().localSize.x;
			}

			Vector3 pos1 = Vector3.left* pos;

			if (m_NumberMaker!=null)
				m_NumberMaker.transform.localPosition =pos1;
			
			for (int i = 0; i < m_GameObjectList.Count;++i)
			{
				GameObject go = m_GameObjectList[i];
				go.transform.localPosition = pos1;
				pos1.x += m_GameObjectList[i].GetComponent<UISprite>().localSize.x;
			}
		}
		else
		{
			// Centring places each sprite by its centre. A marker of width 20 and digits of width
			// 10 give W = 40. The marker goes at -10 and the digits at 5 and 15, so the row spans
			// -20 to 20.
			float pos =0;
			
			if (m_NumberMaker!=null)
			{
				pos+=m_NumberMaker.GetComponent<UISprite>().localSize.x;
			}
			for (int i = 0; i < m_GameObjectList.Count;++i)
			{
				pos += m_GameObjectList[i].GetComponent<UISprite>().localSize.x;
			}
			Vector3 pos1 = Vector3.left* pos*0.5f;
			if (m_NumberMaker!=null)
			{
				pos1.x+=m_NumberMaker.GetComponent<UISprite>().localSize.x*0.5f;
				m_NumberMaker.transform.localPosition =pos1;
			}
			for (int i = 0; i < m_GameObjectList.Count;++i)
			{
				// The first step moves from the marker's centre, or from the row's left edge when
				// there is no marker. Each later step adds half of the previous width and half of
				// the current width.
				if (i==0)
				{
					if (m_NumberMaker!=null)
					{
						pos1.x += m_NumberMaker.GetComponent<UISprite>().localSize.x*0.5f+m_GameObjectList[i].GetComponent<UISprite>().localSize.x*0.5f;
					}
					else
					{
						pos1.x += m_GameObjectList[i].GetComponent<UISprite>().localSize.x*0.5f;
					}
				}
				else
				{
					pos1.x += m_GameObjectList[i].GetComponent<UISprite>().localSize.x*0.5f+ m_GameObjectList[i-1].GetComponent<UISprite>().localSize.x*0.5f;
				}
				GameObject go = m_GameObjectList[i];
				go.transform.localPosition = pos1;
			}
		}
	}
}
