// Stand-in for the Unity engine: the object registry, message lookup, the frame loop and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Engine
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		internal static bool s_Building;
		internal static string s_PendingScene;
		internal static AsyncOperation s_PendingOp;

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		// The most derived class declaring the name wins, whatever its access level (0 or 1 parameter).
		static MethodInfo[] Lookup(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			if (s_Methods.TryGetValue(key, out MethodInfo[] found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
				if (list.Count > 0) { found = list.ToArray(); break; }
			}
			s_Methods[key] = found;
			return found;
		}

		// Calls the message; returns whether a receiver was found. Exceptions are logged as Unity does.
		internal static bool SendMessage(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo[] ms = Lookup(mb.GetType(), name);
			if (ms.Length == 0) return false;
			Invoke(mb, ms, arg);
			return true;
		}

		static void Invoke(MonoBehaviour mb, MethodInfo[] ms, object arg)
		{
			// With an argument the one-parameter form that takes it is preferred, without one the parameterless form.
			MethodInfo pick = null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				bool fits = ps.Length == 0 || arg == null || ps[0].ParameterType.IsInstanceOfType(arg);
				if (!fits) continue;
				if (pick == null || (ps.Length == 1) == (arg != null)) pick = m;
			}
			if (pick == null) { Debug.LogError("Failed to call function " + ms[0].Name + " of class " + mb.GetType().Name + ": wrong parameter"); return; }
			try
			{
				object[] args = pick.GetParameters().Length == 0 ? null : new[] { arg ?? Default(pick.GetParameters()[0].ParameterType) };
				object r = pick.Invoke(mb, args);
				// Here Awake and OnEnable are also run as coroutines when they return IEnumerator;
				// Unity lets Start be a coroutine but not Awake or OnEnable.
				if (r is IEnumerator e && (pick.Name == "Start" || pick.Name == "Awake" || pick.Name == "OnEnable")) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
		}
		static object Default(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && !go.IsAsset) yield return go;
		}

		internal static string PathOf(GameObject go)
		{
			string p = go.name;
			for (Transform t = go.transform.m_Parent; t != null; t = t.m_Parent) p = t.name + "/" + p;
			return p;
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				Disable(go);
				Kill(go);
				Transform t = go.transform;
				if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.m_OnEnabled) { mb.m_OnEnabled = false; SendMessage(mb, "OnDisable", null); }
					if (mb.m_Awoken) SendMessage(mb, "OnDestroy", null);
					mb.StopAllCoroutines();
					mb.m_Invokes.Clear();
					s_Behaviours.Remove(mb);
				}
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
			}
			else if (obj is Transform tr) DestroyNow(tr.gameObject);
			else obj.m_Destroyed = true;
		}
		static void Disable(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && mb.m_OnEnabled) { mb.m_OnEnabled = false; SendMessage(mb, "OnDisable", null); }
			foreach (Transform t in go.transform.m_Children.ToArray()) Disable(t.gameObject);
		}
		static void Kill(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed)
				{
					if (mb.m_Awoken) SendMessage(mb, "OnDestroy", null);
					mb.StopAllCoroutines();
					mb.m_Invokes.Clear();
					s_Behaviours.Remove(mb);
				}
			foreach (Transform t in go.transform.m_Children.ToArray()) Kill(t.gameObject);
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			go.m_Destroyed = true;
			s_Objects.Remove(go);
		}

		static bool Runs(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_OnEnabled && mb.m_GameObject.IsLive; }

		// One frame: Start, Update, Invoke, coroutines, LateUpdate, then destroys and scene loads.
		internal static void Frame(float dt)
		{
			// FixedUpdate is never sent, and time moves only by the caller's dt; Unity also calls
			// FixedUpdate on its fixed timestep.
			Time.Advance(dt);
			Input.BeginFrame();
			MonoBehaviour[] all = s_Behaviours.ToArray();
			foreach (MonoBehaviour mb in all)
				if (Runs(mb) && !mb.m_Started) { mb.m_Started = true; SendMessage(mb, "Start", null); }
			foreach (MonoBehaviour mb in all)
				if (Runs(mb) && mb.m_Started) SendMessage(mb, "Update", null);
			float now = Time.time;
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Destroyed) continue;
				foreach (InvokeEntry e in mb.m_Invokes.ToArray())
				{
					if (e.time > now || !mb.m_Invokes.Contains(e) || mb.m_Destroyed) continue;
					if (e.rate > 0) e.time += e.rate; else mb.m_Invokes.Remove(e);
					if (!mb.m_GameObject.IsAsset) SendMessage(mb, e.name, null);
				}
			}
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				foreach (Coroutine co in mb.m_Coroutines.ToArray())
					if (!co.m_Done && co.Ready()) co.Step();
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (Runs(mb) && mb.m_Started) SendMessage(mb, "LateUpdate", null);
			EndOfFrame();
			Input.EndFrame();
		}

		internal static void EndOfFrame()
		{
			float now = Time.time;
			foreach (var kv in s_DestroyQueue.ToArray())
				if (kv.Value <= now) { s_DestroyQueue.Remove(kv); DestroyNow(kv.Key); }
			// An async load takes ten frames, its progress going up a tenth each.
			if (s_PendingOp != null && s_PendingOp.progress < 0.9f) s_PendingOp.progress += 0.1f;
			else if (s_PendingScene != null)
			{
				string name = s_PendingScene;
				AsyncOperation op = s_PendingOp;
				s_PendingScene = null;
				s_PendingOp = null;
				LoadScene(name);
				if (op != null) { op.progress = 1; op.isDone = true; }
			}
		}

		// Destroys the scene's objects (DontDestroyOnLoad ones stay) and builds the registered scene.
		internal static void LoadScene(string name)
		{
			if (!s_Scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' is not registered."); return; }
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy && !go.m_Asset) DestroyNow(go);
			s_DestroyQueue.RemoveAll(kv => kv.Key.m_Destroyed);
			Application.s_LoadedLevelName = name;
			Build(build);
		}

		// Runs a builder with Awake/OnEnable held back, then brings everything built up to date.
		internal static void Build(Action build)
		{
			bool was = s_Building;
			s_Building = true;
			try { build(); }
			catch (Exception ex) { Debug.LogException(ex); }
			finally { s_Building = was; }
			if (was) return;
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null) GameObject.Sync(go);
		}
	}
}
