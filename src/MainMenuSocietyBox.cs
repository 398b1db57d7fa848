/*
 * A guild box with three pages switched by toggles. On start it wires the toggles, resets the
 * shared SelfSociety to an empty object, hides the toggles when the player has no guild, and
 * requests the full guild list. In the reply, the entry whose name equals the player's guild
 * becomes SelfSociety and opens page 0. Other boxes read SelfSociety statically; for example, the
 * donation box takes the guild name from it.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class MainMenuSocietyBox : UIViewportItem
{
    public SocietyPageBase[] m_Pages;
    public UIToggle[] m_Toggles;

    /// <summary>
    /// Static, so other boxes can read the player's guild without a reference to this box. It stays
    /// empty until a list reply matches, and Size() == 0 means not yet found.
    /// </summary>
    private static ISFSObject m_SelfSociety = null;
    public static ISFSObject SelfSociety
    {
        get { return MainMenuSocietyBox.m_SelfSociety; }
        private set { MainMenuSocietyBox.m_SelfSociety = value; }
    }
	void Start ()
    {
        // Each toggle handler acts only when its own toggle turns on. The previous toggle turning
        // off therefore doesn't reopen its page.
        m_Toggles[0].onChange.Add(new EventDelegate(OnTogglesChange0));
        m_Toggles[1].onChange.Add(new EventDelegate(OnTogglesChange1));
        m_Toggles[2].onChange.Add(new EventDelegate(OnTogglesChange2));
        // Reset each time the box opens, so a guild found by an earlier box is not reused and the
        // match in OnExtensionResponse can fire again.
        SelfSociety = SFSObject.NewInstance();
        string societyName = SmartFoxConnection.Instance.SelfData.GetUtfString(ParamKey.USER_SOCIETY);
        // Without a guild the page toggles are hidden, but the guild list is still requested.
        if (societyName == "无")
        {
            m_Toggles[0].gameObject.SetActive(false);
            m_Toggles[1].gameObject.SetActive(false);
            m_Toggles[2].gameObject.SetActive(false);
        }
        QuerySocietyList();
    }
    void OnTogglesChange0()
    {
        if (m_Toggles[0].value)
        {
            OnSelectPage(0);
        }
    }
    void OnTogglesChange1()
    {
        if (m_Toggles[1].value)
        {
            OnSelectPage(1);
        }
    }
    void OnTogglesChange2()
    {
        if (m_Toggles[2].value)
        {
            OnSelectPage(2);
        }
    }
    public void OnBoxClose()
    {
        UIViewportManager.Instance.DestroyChildViewport(this);
    }
    void OnSelectPage(int _index)
    {
        // Every active page gets EndedPage before the pages are toggled, then only the chosen page
        // is started with this box as its owner. For example, moving from page 0 to 2 ends 0,
        // hides 0 and 1, and shows and starts 2.
        for (int i = 0; i < m_Pages.Length; i++)
        {
            if (m_Pages[i].gameObject.activeSelf == true)
            {
                m_Pages[i].EndedPage();
            }
            m_Pages[i].gameObject.SetActive(_index == i);
        }
        m_Pages[_index].StartPage(this);
    }
    void QuerySocietyList()
    {
        ISFSObject _SendObj = SFSObject.NewInstance();
        // Page 1 with int.MaxValue items asks for the whole list in one reply.
        _SendObj.PutInt("Page", 1);
        _SendObj.PutInt("Items", int.MaxValue);
        SendToGlobal(RequestCode.SOCIETY_LIST, _SendObj);
    }
    protected override void OnExtensionResponse(Sfs2X.Core.BaseEvent evt)
    {
        string _Cmd = (string)evt.Params[ParamKey.COMMAND];
        if (_Cmd == RequestCode.SOCIETY_LIST)
        {
            ISFSObject objOut = (ISFSObject)evt.Params[ParamKey.PARAMS];
            if (objOut.GetBool(ParamKey.SUCCESS) == true)
            {
                ISFSArray societyArray = objOut.GetSFSArray("SocietyArray");
                string societyName = SmartFoxConnection.Instance.SelfData.GetUtfString(ParamKey.USER_SOCIETY);
                for (int i = 0; i < societyArray.Size(); i++)
                {
                    ISFSObject society = societyArray.GetSFSObject(i);
                    // The player's guild is found by exact name match; if no entry matches, no
                    // page opens. Only the first match opens it: the list page's replies come here too.
                    if (society.GetUtfString("Name") == societyName && SelfSociety.Size() == 0)
                    {
                        SelfSociety = society;
                        OnSelectPage(0);
                    }
                }
            }
        }
    }
}
