/*
 * One cell in the guild list grid. SetData keeps the row it shows, and OnClickInfo opens a
 * SocietyInfoBox from the m_SocietyInfoBox prefab as a child viewport and hands it that same row,
 * so the popup's join request uses this guild's name.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

public class SocietyItem : MonoBehaviour
{
	public	UILabel	    m_LabelName;
	public	UILabel	    m_LabelCaptain;
	public	UILabel	    m_LabelInfo;

    public  GameObject  m_SocietyInfoBox;

    private ISFSObject  m_SocietyData;

	#region MonoBehaviour
	protected	void	Start()	{
	}
	#endregion	
	
	public void SetData(ISFSObject _data)
	{
        m_SocietyData = _data;
		
		m_LabelName.text = _data.GetUtfString("Name");
		m_LabelCaptain.text = _data.GetUtfString("CaptainName");
        m_LabelInfo.text = _data.GetUtfString("Info");
	}
	
	public void OnClickInfo()
	{
        SocietyInfoBox  box = UIViewportManager.Instance.CreateChildViewport<SocietyInfoBox>(m_SocietyInfoBox);
        box.SetData(m_SocietyData);
	}
}
