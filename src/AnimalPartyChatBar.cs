/*
 * Appends lines to a UITextList. AddNormalMessage adds text unchanged, and AddChatMessage shows
 * the nickname in cyan and the message in white using NGUI color tags. The extension-response
 * handler registered in Awake and removed in OnDestroy does nothing.
 */
using UnityEngine;

using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Core;
using Sfs2X.Util;

public class AnimalPartyChatBar : MonoBehaviour
{
    public UITextList m_TextList;

    void Awake()
    {
        SmartFoxConnection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    void OnDestroy()
    {
        SmartFoxConnection.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    public void OnExtensionResponse(BaseEvent evt)
    {

    }

    // Use this for initialization
    void Start()
    {
    }

    void OnEventBroadcastMessage(string _type, string _message)
    {
    }

    public void AddNormalMessage(string _message)
    {
        m_TextList.Add(_message);
    }

    public void AddChatMessage(string _nkname, string _message)
    {
        m_TextList.Add(string.Format("[00ffff]{0}[ffffff]{1}", _nkname, _message));
    }
}
