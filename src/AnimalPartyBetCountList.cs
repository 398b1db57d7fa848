/*
 * Keeps twelve stake labels in step with the server. Start lays them out, and the
 * extension-response listener, added in Awake and removed in OnDestroy, fills them from each
 * countdown message and sets them to zero when the game enters the waiting state.
 */
using System.Collections.Generic;
using UnityEngine;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;



public class AnimalPartyBetCountList : MonoBehaviour
{
	public GameObject m_StatisticsRoot = null;
	public GameObject m_StatisticsPrefab = null;

	protected List<AnimalPartyBetCountItem> m_BetCountList = new List<AnimalPartyBetCountItem>();

	void Awake()
	{
		SmartFoxConnection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}
	void OnDestroy()
	{
		SmartFoxConnection.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}
	void Start()
	{
		// Three columns of four: i / 4 picks the column, 83 units apart, and i % 4 picks the row,
		// 60 units down; for example, i = 5 goes to (83, -60).
		for(int i = 0; i < 12; i++)
		{
			float px = (i / 4) * 83.0f;
			float py = ((i %4)  * -60.0f);
			GameObject obj = MyHelpTools.AddChild(m_StatisticsRoot, m_StatisticsPrefab);
			obj.transform.localPosition = new Vector3(px, py, 0.0f);
			AnimalPartyBetCountItem item = obj.GetComponent<AnimalPartyBetCountItem>();
			m_BetCountList.Add(item);
		}
	}
	public void OnExtensionResponse(BaseEvent evt)
	{
		// Retrieve command name and params from event
		string cmd = (string)evt.Params[ParamKey.COMMAND];
		ISFSObject responseParams = (ISFSObject)evt.Params[ParamKey.PARAMS];
		// Servicing 
		if (cmd == RequestCode.ANIMAL_PARTY_SYNC)
		{
		}
		if (cmd == RequestCode.GAME_COUNTDOWN)
		{
			int timer = responseParams.GetInt(ParamKey.GAME_TIME_CURR);
			if (timer > 0)
			{
				
			}

			// Server totals are copied by position, stopping at the shorter of the label list and
			// the array.
			long[] bets = responseParams.GetLongArray(ParamKey.GAME_BET_ARRAY);
			for (int i = 0; i < m_BetCountList.Count && i < bets.Length; i++)
			{
				m_BetCountList[i].BetCount = bets[i];
			}
		}
		// 游戏阶段 
		if (cmd == RequestCode.GAME_STATE_CHANGE)
		{
			string state = responseParams.GetUtfString(ParamKey.GAME_STATE);
			// A new betting phase starts, so every label goes back to 0.
			if (state == AnimalPartyCode.STATE_WAITING)//状态-开始下注
			{
				foreach (AnimalPartyBetCountItem i in m_BetCountList)
				{
					i.BetCount = 0;
				}
			}
		}
	}
}
