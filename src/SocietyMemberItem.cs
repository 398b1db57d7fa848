/*
 * One cell in the member grid showing a nickname. OnDetails opens a SocietyMemeberInfoBox from the
 * m_MemberInfoBox prefab and passes it the whole member row, which that box later hands on to the
 * subsidy dialog.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

public class SocietyMemberItem : MonoBehaviour
{
	public	UILabel	m_LabelName;

	public  GameObject  m_MemberInfoBox;

	private ISFSObject  m_MemberData;

	#region MonoBehaviour
	protected	void	Start()	{
	}
	#endregion	
	
	public void SetData(ISFSObject _data)
	{
		m_MemberData = _data;
		
		m_LabelName.text = _data.GetUtfString(ParamKey.USER_NICKNAME);
	}

	public void OnDetails()
	{
		SocietyMemeberInfoBox  box = UIViewportManager.Instance.CreateChildViewport<SocietyMemeberInfoBox>(m_MemberInfoBox);
		box.SetData(m_MemberData);
	}
}
