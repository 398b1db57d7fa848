/*
 * A singleton manager stacks modal child viewports, such as message boxes, above a main and a top
 * viewport. It turns BoxColliders on and off so that only the newest child receives input. Each
 * new child gets a panel depth above every existing child. When a child is destroyed, input goes
 * back to the last remaining child, or to the main and top viewports if none are left. Message
 * boxes store callbacks, run them on a button, then ask the manager to remove them. MessageItem is
 * a toast that scales in, waits, fades and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageBox1 : UIViewportItem
{
	public UILabel m_LabelInfo;
	/// <summary>
	/// Calling SetInfo more than once adds callbacks rather than replacing them; a null delegate
	/// adds nothing.
	/// </summary>
	private List<EventDelegate> onOk = new List<EventDelegate> ();

	void Start ()
	{
	}

	public void SetInfo (string _info, EventDelegate _ok)
	{
		m_LabelInfo.text = _info;
		if (_ok != null)
		{
			onOk.Add (_ok);
		}
	}

	public void OnConfirm ()
	{
		// Callbacks run before the box is removed, so input is handed back only after they finish.
		EventDelegate.Execute (onOk);
		UIViewportManager.Instance.DestroyChildViewport (this);
	}
}

public class MessageBox2 : UIViewportItem
{
	public UILabel m_LabelInfo;
	private List<EventDelegate> onOk = new List<EventDelegate> ();
	private List<EventDelegate> onCel = new List<EventDelegate> ();

	void Start ()
	{
	}

	public void SetInfo (string _info, EventDelegate _ok, EventDelegate _cancel)
	{
		m_LabelInfo.text = _info;
		if (_ok != null)
		{
			onOk.Add (_ok);
		}

		if (_cancel != null)
		{
			onCel.Add (_cancel);
		}
	}

	public void OnConfirm ()
	{
		EventDelegate.Execute (onOk);
		UIViewportManager.Instance.DestroyChildViewport (this);
	}

	/// <summary>
	/// Works like OnConfirm, but runs the cancel list.
	/// </summary>
	public void OnCancle ()
	{
		EventDelegate.Execute (onCel);
		UIViewportManager.Instance.DestroyChildViewport (this);
	}
}

public class MessageItem : MonoBehaviour
{
	public UILabel m_Label;
	public UISprite m_Background;
	public float m_DestroyTime = 5f;

	void Start ()
	{
		TweenScale tween = TweenScale.Begin (this.gameObject, 0.25f, Vector3.one);
		tween.from = Vector3.zero;
		tween.method = UITweener.Method.EaseInOut;

		// Clamps the lifetime to at least one second before scheduling the fade.
		m_DestroyTime = Mathf.Max (m_DestroyTime, 1f);
		Invoke ("DestroyItem", m_DestroyTime);
	}

	public void SetInfo (string _info)
	{
		m_Label.text = _info;
	}

	public void MoveUP (int _index)
	{
		// The offset grows linearly with the index; for example, a label y scale of 20 and an
		// index of 2 give (20+5)*2 = 50 units up.
		TweenPosition.Begin (gameObject, 0.25f, Vector3.up * (m_Label.transform.localScale.y + 5) * _index);
	}

	void DestroyItem ()
	{
		// Only the label's fade has a finish receiver, so RealDestroy runs once after 0.5 seconds
		// while the background fades alongside it.
		TweenAlpha tweener = TweenAlpha.Begin (m_Label.gameObject, 0.5f, 0f);
		tweener.method = UITweener.Method.EaseInOut;
		tweener.eventReceiver = this.gameObject;
		tweener.callWhenFinished = "RealDestroy";

		tweener = TweenAlpha.Begin (m_Background.gameObject, 0.5f, 0f);
		tweener.method = UITweener.Method.EaseInOut;
	}

	void RealDestroy (UITweener _tweener)
	{
		MyHelpTools.ToDoDestroy (this.gameObject);
	}
}


[RequireComponent (typeof(UIPanel))]
public class UIViewportItem : NetworkListener
{
	public enum Mark
	{
		MainView = 0,
		BoxView = 1,
		TopView = 2,
	}

	public Mark mark;

	/// <summary>
	/// Returns 0 when there is no UIPanel.
	/// </summary>
	public int GetDepth ()
	{
		UIPanel panel = GetComponent<UIPanel> ();
		if (panel != null)
		{
			return panel.depth;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Writes both depth and sortingOrder, so the panel's draw order and sort order stay equal.
	/// </summary>
	public void SetDepth (int _depth)
	{
		UIPanel panel = GetComponent<UIPanel> ();
		if (panel == null)
		{
			panel = gameObject.AddComponent<UIPanel> ();
		}
		panel.depth = _depth;
		panel.sortingOrder = _depth;
	}

	/// <summary>
	/// Includes colliders on inactive children, and returns whether at least one collider was
	/// found.
	/// </summary>
	public bool ReceiveEvent (bool _enable)
	{
		BoxCollider[] colliders = gameObject.GetComponentsInChildren<BoxCollider> (true);
		if (colliders != null)
		{
			foreach (BoxCollider collider in colliders)
			{
				collider.enabled = _enable;
			}
		}
		return colliders != null && colliders.Length > 0;
	}
}


public class UIViewportManager : MonoBehaviour
{
	private static UIViewportManager m_Singleton = null;

	/// <summary>
	/// Set in Awake and null before any manager has woken; if several managers exist, the one that
	/// woke last is used.
	/// </summary>
	public static UIViewportManager Instance
	{
		get
		{
			return m_Singleton;
		}
	}

	public GameObject viewportRoot;
	public List<UIViewportItem> viewportChilds = new List<UIViewportItem> ();

	public UIViewportItem viewportMain;
	public UIViewportItem viewportTop;
	public GameObject messageBox1;
	public GameObject messageBox2;

	void Awake ()
	{
		m_Singleton = this;
	}

	void Start ()
	{
	}

	void OnDestroy ()
	{
	}

	public MessageBox1 MessageBox (string _info, EventDelegate _ok = null)
	{
		MessageBox1 box = CreateChildViewport<MessageBox1> (messageBox1);
		box.SetInfo (_info, _ok);
		return box;
	}

	public MessageBox2 MessageBox (string _info, EventDelegate _ok, EventDelegate _cancel)
	{
		MessageBox2 box = CreateChildViewport<MessageBox2> (messageBox2);
		box.SetInfo (_info, _ok, _cancel);
		return box;
	}

	/// <summary>
	/// The prefab needs a UIViewportItem. Depth starts from 10, so the first box gets 11; with
	/// existing children at 11 and 14, the new one gets 15. The main viewport, the top viewport and
	/// every earlier child lose input. Returns null if T is not on the instance.
	/// </summary>
	public T CreateChildViewport<T> (GameObject _prefab) where T : UIViewportItem
	{
		GameObject box = MyHelpTools.AddChild (viewportRoot, _prefab);
		UIViewportItem comp = box.GetComponent<UIViewportItem> ();
		comp.mark = UIViewportItem.Mark.BoxView;

		viewportMain.ReceiveEvent (false);
		viewportTop.ReceiveEvent (false);
		int max = 10;
		for (int i = 0; i < viewportChilds.Count; i++)
		{
			if (max < viewportChilds [i].GetDepth ())
			{
				max = viewportChilds [i].GetDepth ();
			}
			viewportChilds [i].ReceiveEvent (false);
		}
		comp.SetDepth (max + 1);
		comp.ReceiveEvent (true);
		viewportChilds.Add (comp);

		return box.GetComponent<T> ();
	}

	/// <summary>
	/// The object is destroyed even when it is not in the list.
	/// </summary>
	public void DestroyChildViewport (UIViewportItem _box)
	{
		if (viewportChilds.IndexOf (_box) >= 0)
		{
			viewportChilds.Remove (_box);
		}
		MyHelpTools.ToDoDestroy (_box.gameObject);

		if (viewportChilds.Count > 0)
		{
			viewportMain.ReceiveEvent (false);
			viewportTop.ReceiveEvent (false);
			for (int i = 0; i < viewportChilds.Count - 1; i++)
			{
				viewportChilds [i].ReceiveEvent (false);
			}
			// The last entry is the most recently added child still open, so it regains input.
			UIViewportItem box = viewportChilds [viewportChilds.Count - 1];
			box.ReceiveEvent (true);
		}
		else
		{
			viewportMain.ReceiveEvent (true);
			viewportTop.ReceiveEvent (true);
		}
	}
}
