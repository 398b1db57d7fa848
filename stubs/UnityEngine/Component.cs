// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (Invoke, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
	}

	public partial class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_GameObject != null) GameObject.Sync(m_GameObject);
			}
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_OnEnabled, m_Started;
		internal readonly List<InvokeEntry> m_Invokes = new List<InvokeEntry>();
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			m_Invokes.Add(new InvokeEntry { name = methodName, time = Time.time + Math.Max(0f, time), rate = repeatRate });
		}
		public void CancelInvoke(string methodName) { m_Invokes.RemoveAll(e => e.name == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!m_GameObject.activeInHierarchy || m_Destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			m_Coroutines.Add(co);
			co.Step();
			return co;
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_Coroutines) c.m_Done = true;
			m_Coroutines.Clear();
		}
	}

	class InvokeEntry
	{
		public string name;
		public float time, rate;
	}
}
