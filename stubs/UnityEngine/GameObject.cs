// Stand-in for the Unity engine: GameObject (components, activation, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroy;
		internal bool m_Asset;
		Transform m_Transform;

		public GameObject(string name) : this(name, true) { GameObject.Sync(this); }
		internal GameObject(string name, bool raw)
		{
			m_Name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.s_Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for other
		/// values.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}
		internal bool IsAsset
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (t.m_GameObject.m_Asset) return true;
				return false;
			}
		}
		// Live: part of the running scene, active, not being built.
		internal bool IsLive { get { return !m_Destroyed && activeInHierarchy && !IsAsset && !Engine.s_Building; } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Sync(this);
		}
		// Brings the lifecycle of a subtree up to date: Awake on first activation, OnEnable/OnDisable
		// as the object becomes active/inactive, coroutines stop when it goes inactive.
		internal static void Sync(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
				bool live = go.IsLive;
				if (live && !mb.m_Awoken)
				{
					mb.m_Awoken = true;
					Engine.SendMessage(mb, "Awake", null);
					live = go.IsLive && !mb.m_Destroyed;
				}
				bool want = live && mb.m_Enabled;
				if (want && !mb.m_OnEnabled)
				{
					mb.m_OnEnabled = true;
					Engine.SendMessage(mb, "OnEnable", null);
				}
				else if (!want && mb.m_OnEnabled)
				{
					mb.m_OnEnabled = false;
					Engine.SendMessage(mb, "OnDisable", null);
				}
				if (!go.activeInHierarchy) mb.StopAllCoroutines();
			}
			foreach (Transform t in go.m_Transform.m_Children.ToArray()) Sync(t.m_GameObject);
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_Transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type) == null) AddComponent(rc.m_Type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour mb) Engine.s_Behaviours.Add(mb);
			Sync(this);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform t in m_Transform.m_Children)
			{
				if (!includeInactive && !t.m_GameObject.m_ActiveSelf) continue;
				c = t.m_GameObject.GetComponentInChildren(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			Collect(type, includeInactive, list);
			return list.ToArray();
		}
		void Collect(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(GetComponents(type));
			foreach (Transform t in m_Transform.m_Children)
				if (!t.m_Destroyed) t.m_GameObject.Collect(type, includeInactive, list);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }

		// Messages go to every script of the object (inactive objects receive none).
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			if (activeInHierarchy && !m_Destroyed && !IsAsset)
				foreach (Component c in m_Components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_Destroyed && Engine.SendMessage(mb, methodName, value)) found = true;
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
