/*
 * Shows one stake total in a label; setting BetCount updates the text at once, and Start clears it
 * to 0.
 */
using System;
using UnityEngine;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;



public class AnimalPartyBetCountItem : MonoBehaviour
{
	public UILabel m_LabelCount;
	private System.Int64 m_BetCount = 0;
	public System.Int64 BetCount
	{
		get
		{
			return m_BetCount;
		}
		set
		{
			m_BetCount = value;
			m_LabelCount.text = string.Format("{0}", m_BetCount);
		}
	}
	void Start()
	{
		BetCount = 0;
	}
}
