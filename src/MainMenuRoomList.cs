/*
 * Fills the room items with bet data from the server. Two seconds after start it begins a room
 * search every three seconds, looking for game rooms whose names contain the first item's group
 * name. A result whose first room's group id contains that name stops the repeat. Each item not
 * yet filled then gets min bet, max bet and gold limit from every found room whose name contains
 * the item's room name.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Match;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;

public class MainMenuRoomList : NetworkListener
{
    public MainMenuRoomItem[] m_ItemList;
    /// <summary>
    /// Guards UpdateRoomData so the repeating search starts at most once.
    /// </summary>
    private bool m_IsFind = false;
    private string m_FindGroupName = string.Empty;
    
    void Start()
    {
        Invoke("UpdateRoomData", 2);
    }
    void UpdateRoomData()
    {
        if (m_IsFind == false)
        {
            m_IsFind = true;
            InvokeRepeating("RealFindRoomName", 0.1f, 3);
        }
    }
    void RealFindRoomName()
    {
        // Every item is searched under the first item's group name, so the list needs at least one
        // item.
        m_FindGroupName = m_ItemList[0].m_GroupName;


        MatchExpression exp = new MatchExpression(RoomProperties.IS_GAME, BoolMatch.EQUALS, true);
        Debug.Log("选择的组:" + m_FindGroupName);

        if (m_FindGroupName == "CatchFishCode.GROUP_NAME")
        {
            exp.And(RoomProperties.NAME, StringMatch.ENDS_WITH, "-1");
            SendFindRoom(new FindRoomsRequest(exp));
        }
        else
        {
            exp.And(RoomProperties.NAME, StringMatch.CONTAINS, m_FindGroupName);
            // Limits the search to the group with that name and to at most 4 results.
            SendFindRoom(new FindRoomsRequest(exp, m_FindGroupName, 4));
        }
    }

    protected override void OnRoomFindResult(BaseEvent evt)
    {
        List<Room> rooms = evt.Params[ParamKey.ROOM_LIST] as List<Room>;
        Debug.Log("Rooms found: " + rooms.Count);
        // An empty result or one from another group leaves the repeat running, so the search tries
        // again three seconds later.
        if (rooms.Count > 0 && rooms[0].GroupId.Contains(m_FindGroupName) == true)
        {
            m_IsFind = true;
            CancelInvoke("RealFindRoomName");
            foreach (MainMenuRoomItem _Item in m_ItemList)
            {
                if (_Item.UpdateRoomData == false)
                {
                    foreach (Room _Room in rooms)
                    {
                        // Uses a substring match, so a room named "X-1" fills item "X". If several
                        // rooms match, each one calls SetInfo and the last one wins.
                        if (_Room.Name.Contains(_Item.m_RoomName) == true)
                        {
                            int nMin = _Room.GetVariable(AnimalPartyCode.ROOM_MIN_BET).GetIntValue();
                            int nMax = _Room.GetVariable(AnimalPartyCode.ROOM_MAX_BET).GetIntValue();
                            int nLimit = _Room.GetVariable(AnimalPartyCode.ROOM_LIMIT_GOLD).GetIntValue();
                            _Item.SetInfo(nMin, nMax, nLimit);
                        }
                    }
                }
            }
        }
    }
}
