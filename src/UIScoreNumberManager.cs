/*
 * Pools UI objects by prefab name through a lazily created singleton. AddChild reuses an inactive
 * pooled object or instantiates a new one. DestroyPrefab deactivates pooled objects and destroys
 * any others. ClearObjects destroys every pooled object and empties the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScoreNumberManager : MonoBehaviour
{	
	/// <summary>
	/// Kept equal to the total pooled count after each AddChild and DestroyPrefab.
	/// </summary>
	public int m_CountObjects;

	private Dictionary<string,List<GameObject>> m_ObjectList = new Dictionary<string, List<GameObject>>();
	
	private static UIScoreNumberManager m_Singleton = null;
    public static UIScoreNumberManager Instance
    {
        get
        {
            // The first access creates a new GameObject that carries the manager.
            if (m_Singleton == null)
                m_Singleton = new GameObject("UI Score Number Manager").AddComponent<UIScoreNumberManager>();

            return m_Singleton;
        }
    }
	
	void Start ()
	{
	
	}

	public int ObjectCount()
	{
		int count=0;
	    foreach (KeyValuePair<string,List<GameObject>> kp in m_ObjectList)
		{
			count+=kp.Value.Count;
		}
		return count;
	}
	
	/// <summary>
	/// 添加一个对象
	/// 这个函数可以减少 GameObject.Instantiate 的频率
	/// 曾经某一时刻产生的物体没有被销毁，将会一直被保留，以备后面使用。
	/// 程序通过 Prefab 名来区分Object的分类。
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="prefab">Prefab.</param>
	public GameObject AddChild(GameObject parent, GameObject prefab)
	{		
		List<GameObject> GOList=null;
		// Objects are grouped by prefab name, so two different prefabs with the same name share
		// one list.
		if (m_ObjectList.ContainsKey(prefab.name))
		{
			GOList=m_ObjectList[prefab.name];
		}
		else
		{
			GOList=new List<GameObject>();
			m_ObjectList.Add(prefab.name,GOList);
		}
		
		GameObject go = null;
		
		if (GOList!=null)
		{
			List<GameObject> removeList=new List<GameObject>();
			foreach (GameObject game in GOList)
			{
				// Pooled objects destroyed elsewhere compare equal to null. Those seen before the
				// first inactive object are removed from the list; later entries are not checked.
				if (game!=null)
				{
					if (!game.activeSelf)
					{
						go = game;
						go.SetActive(true);
						break;
					}
				}
				else
				{
					removeList.Add(game);
				}
			}
			foreach (GameObject game in removeList)
			{
				GOList.Remove(game);
			}
		}

		if (go == null)
		{
			// When every pooled object is active, a new instance is created and added to the pool.
			go = GameObject.Instantiate(prefab) as GameObject;
			GOList.Add(go);
		}
		
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			
			// The true argument also includes inactive descendants, so the whole hierarchy takes
			// the parent's layer.
			Transform[] ts=go.GetComponentsInChildren<Transform>(true);
			foreach (Transform child in ts)
			{
				child.gameObject.layer=parent.layer;
			}
		}
		
		// Instantiate gives a new name, so the object is renamed to the prefab name. DestroyPrefab
		// later uses that name to find the object's list.
		go.name = prefab.name;
		m_CountObjects=ObjectCount();
		return go;
	}

	public void ClearObjects()
	{
	    foreach (KeyValuePair<string,List<GameObject>> kp in m_ObjectList)
		{
			List<GameObject> list=kp.Value;
			foreach (GameObject go in list)
			{
				MyHelpTools.ToDoDestroy(go);
			}
		}
		m_ObjectList.Clear();
	}
	
	public void DestroyPrefab(GameObject _go)
	{
		if (_go==null)
			return;
		
		if (m_ObjectList.ContainsKey(_go.name))
		{
			List<GameObject> GOList=m_ObjectList[_go.name];
			// Only objects found in their name's list are kept for reuse. An object with an
			// unknown name, or one missing from its list, is destroyed.
			if (GOList.IndexOf(_go)>=0)
			{
				_go.SetActive(false);
			}
			else
			{
				MyHelpTools.ToDoDestroy(_go);
				_go=null;
			}
		}
		else
		{
			MyHelpTools.ToDoDestroy(_go);
			_go=null;
		}
		
		m_CountObjects=ObjectCount();
	}
}
