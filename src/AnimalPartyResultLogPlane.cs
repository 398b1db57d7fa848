/*
 * Keeps the visible history of round results as a vertical stack of rows, newest at the top. A
 * sync response rebuilds the stack from the server's old results. After that, a result is appended
 * in the clearing state, but only once a result state has been seen. New results wait in
 * m_TempResultList. Each shift moves all rows down one slot, and the top row's tween callback
 * inserts the next waiting result at slot 0, dropping the oldest row when the stack is full.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities.Data;

public class AnimalPartyResultLogPlane : MonoBehaviour
{
    public GameObject m_ItemRoot;
    public GameObject m_ItemPrefab;

    /// <summary>
    /// Starts false and is set by the first result state; nothing in this class clears it, so only
    /// clearing states before any result state add no row.
    /// </summary>
    bool m_CanAddLog;

    List<AnimalPartyResultLogItem> m_ItemList = new List<AnimalPartyResultLogItem>();

    /// <summary>
    /// Results waiting for a row, oldest at index 0; its count also tells AddResultLogItem whether
    /// a shift is already under way.
    /// </summary>
    List<ISFSObject> m_TempResultList = new List<ISFSObject>();

    public float m_MoveTime = 0.8f;
    /// <summary>
    /// Row spacing: row i sits at y = -i × m_Height, so with 55 the third row (i = 2) is at -110.
    /// </summary>
    public float m_Height = 55;

    public int m_MaxResult = 10;

    void Awake()
    {
        // Registered in Awake and removed in OnDestroy, so a destroyed panel stops receiving
        // server messages.
        SmartFoxConnection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    void OnDestroy()
    {
        SmartFoxConnection.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    void Start()
    {
 
    }

    public void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params[ParamKey.COMMAND];
        if (cmd == RequestCode.ANIMAL_PARTY_SYNC)
        {
            ISFSObject dataObj = (ISFSObject)evt.Params[ParamKey.PARAMS];
            ISFSArray oldResults = dataObj.GetSFSArray(ParamKey.ANIMAL_PARTY_OLD_RESULTS);
            SetStartLog(oldResults);
        }

        if (cmd == RequestCode.GAME_STATE_CHANGE)
        {
            //进入结果阶段 解锁
            ISFSObject dataObj = (ISFSObject)evt.Params[ParamKey.PARAMS];
            string currState = dataObj.GetUtfString(ParamKey.GAME_STATE);
            if (currState == AnimalPartyCode.STATE_RESULT)
            {
                m_CanAddLog = true;
            }

            if (currState == AnimalPartyCode.STATE_CLEARING && m_CanAddLog)
            {
                // The result to log arrives with the clearing-state message itself.
                ISFSObject result = dataObj.GetSFSObject(ParamKey.ANIMAL_PARTY_RESULT);
                AddResultLogItem(result);
            }
        }
    }

    /// <summary>
    /// Drops any existing rows and queued results first, so a repeated sync does not pile up entries.
    /// </summary>
    void SetStartLog(ISFSArray _log_list)
    {
        foreach (AnimalPartyResultLogItem item in m_ItemList)
        {
            MyHelpTools.ToDoDestroy(item.gameObject);
        }
        m_ItemList.Clear();
        // The history holds the queued results too, and a running shift's callback goes with its
        // row.
        m_TempResultList.Clear();

        if (_log_list.Size() > 0)
        {
            for (int i = 0; i < m_MaxResult; i++)
            {
                // Reads from the end of the array, newest first: with 15 entries and m_MaxResult
                // 10, entries 14 down to 5 become rows 0 to 9; with 3 entries only 2, 1 and 0 are
                // added.
                if (_log_list.Size()-i>0)
                {
                    GameObject newObj = MyHelpTools.AddChild(m_ItemRoot, m_ItemPrefab);
                    AnimalPartyResultLogItem item = newObj.GetComponent<AnimalPartyResultLogItem>();
                    item.SetInfo(_log_list.GetSFSObject(_log_list.Size() - i - 1));
                    item.transform.localScale = Vector3.one;
                    item.transform.localRotation = Quaternion.identity;
                    item.transform.localPosition = Vector3.zero;

                    m_ItemList.Add(item);
                }
            }
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                // Every new row starts at zero and slides to its slot over half the move time.
                m_ItemList[i].MoveToObject(new Vector3(0, i * -m_Height), m_MoveTime * 0.5f);
            }
        }
        Debug.Log("下载开奖历史完成:" + _log_list.ToString());
    }

    void AddResultLogItem(ISFSObject _result)
    {
        GameAudioManager.Instance.PlaySpecial(3);
        m_TempResultList.Add(_result);
        // With no rows there is nothing to shift, so the result is inserted at once.
        if (m_ItemList.Count == 0)
        {
            MoveToNextFinished();
        }
        else
        {
            //当有一个的时候正在播放
            if (m_TempResultList.Count <= 1)
            {
                MoveAndResult();
            }
        }
    }

    void MoveAndResult()
    {
        if (m_ItemList.Count >= m_MaxResult)
        {
            // Drops the bottom, oldest row before shifting, so the count stays at m_MaxResult:
            // with 10 rows and a maximum of 10, nine move to slots 1 to 9 and slot 0 is left for
            // the new row.
            AnimalPartyResultLogItem remove = m_ItemList[m_ItemList.Count - 1];
            m_ItemList.Remove(remove);
            MyHelpTools.ToDoDestroy(remove.gameObject);
        }

        for (int i = 0; i < m_ItemList.Count; i++)
        {
            TweenPosition move= m_ItemList[i].MoveToObject(new Vector3(0, (i + 1) * -m_Height), m_MoveTime);
            // Only the top row's tween calls back, so MoveToNextFinished runs once per shift and
            // is found by method name.
            if (i == 0)
            {
                move.eventReceiver = gameObject;
                move.callWhenFinished = "MoveToNextFinished";
            }
        }
    }

    void MoveToNextFinished()
    {
        if (m_TempResultList.Count > 0)
        {
            ISFSObject result = m_TempResultList[0];
            m_TempResultList.RemoveAt(0);

            GameObject newObj = MyHelpTools.AddChild(m_ItemRoot, m_ItemPrefab);
            AnimalPartyResultLogItem item = newObj.GetComponent<AnimalPartyResultLogItem>();
            item.SetInfo(result);
            item.transform.localScale = Vector3.one;
            item.transform.localRotation = Quaternion.identity;
            // The new row sits at zero, the slot 0 position the shift just emptied.
            item.transform.localPosition = Vector3.zero;

            m_ItemList.Insert(0, item);
            // Chains another shift while results are still waiting.
            if (m_TempResultList.Count > 0)
            {
                MoveAndResult();
            }
        }
       
    }

    /// <summary>
    /// 恢复Item的颜色设置
    /// </summary>
    void SetItemsAlphaNormal()
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            // Every row gets 0.65 except the last one in the list, the bottom row, which stays at
            // 1: with 3 rows, rows 0 and 1 fade and row 2 stays opaque.
            if (i!=m_ItemList.Count-1)
            {
                m_ItemList[i].SetAlpha(0.65f);
            }
            else
            {
                m_ItemList[i].SetAlpha(1);
            }
        }
    }

    /// <summary>
    /// 清算的时候 为0.15f
    /// </summary>
    void SetItemsAlphaClearing()
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].SetAlpha(0.15f);
        }
    }
}
