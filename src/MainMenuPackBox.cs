/*
 * A read-only pack box that shows the player's gold, rounded to whole units, next to a fixed
 * capacity label. It closes on request.
 */
using UnityEngine;
using Sfs2X.Requests;

public class MainMenuPackBox : UIViewportItem
{
    public UILabel m_LabelGold;
    public UILabel m_LabelFull;

    void Start()
    {
        Sfs2X.Entities.Data.ISFSObject _SelfData = SmartFoxConnection.Instance.SelfData;
        // F0 rounds to a whole number, so 1234.6 shows as 1235.
        m_LabelGold.text = string.Format("{0:F0}", _SelfData.GetDouble(ParamKey.USER_GOLD));
        m_LabelFull.text = "0/18";
    }
    public void OnBoxClose()
    {
        UIViewportManager.Instance.DestroyChildViewport(this);
    }
}
