/*
 * Scrolls one message left by 1000 units over m_DestroyTime, waits half that time, then fades the
 * label out over one second. After the fade it tells its bar to remove it and destroys itself;
 * with the default 5 seconds this takes 8.5 seconds. SetInfo must be called before the fade ends.
 */
using UnityEngine;

public class UIRollingMessageItem : MonoBehaviour
{
	public UILabel m_Label;
	
	private UIRollingMessageBar m_Mgr;
	
	public float m_DestroyTime=5f;

	void Start () 
	{
		TweenPosition tp=TweenPosition.Begin(gameObject,m_DestroyTime,Vector3.left*1000f);
		tp.from=Vector3.zero;
		tp.method=UITweener.Method.Linear;
		tp.eventReceiver=gameObject;
		tp.callWhenFinished="MoveFinished";
	}
	
	public void SetInfo(UIRollingMessageBar _mgr,string _info)
	{
		m_Mgr=_mgr;
		m_Label.text=_info;
	}
	
	public void SetDepth(int _d)
	{
		m_Label.depth=_d;
	}

	void MoveFinished()
	{
		Invoke("BegingDestroy",m_DestroyTime*0.5f);
	}
	
	void BegingDestroy()
	{
		TweenAlpha ta=TweenAlpha.Begin(m_Label.gameObject,1f,0);
		ta.eventReceiver=gameObject;
		ta.callWhenFinished="RealDestroy";
	}

	void RealDestroy()
	{
		m_Mgr.RemoveBroadcastMessage(this);
		MyHelpTools.ToDoDestroy(gameObject);
	}
}
