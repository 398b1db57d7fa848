// Stand-in for the Unity engine: Object (names, Instantiate, Destroy, DontDestroyOnLoad, null semantics).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		static int s_NextId;
		internal int m_Id = ++s_NextId;
		internal bool m_Destroyed;
		internal string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public override string ToString() { return this == null ? "null" : name + " (" + GetType().Name + ")"; }
		public override int GetHashCode() { return m_Id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }

		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// Instantiate: deep copy of a GameObject subtree; references inside it point at the copies.
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				// This copy is shallow, so reference fields such as a Material's property table
				// stay shared with the original; Unity's Instantiate gives an independent object.
				Object copy = (Object)original.MemberwiseClone();
				copy.m_Id = ++s_NextId;
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = Cloner.CopyTree(srcGo, null, map);
			root.m_Name = srcGo.m_Name + "(Clone)";
			Cloner.CopyFields(map);
			GameObject.Sync(root);
			return map[original];
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// For a child, this stub keeps its whole root tree; Unity accepts only root objects or
			// their components and warns for a child.
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (go is T g) list.Add(g);
				foreach (Component c in go.m_Components)
					if (c is T t && (!(c is Behaviour b) || b.enabled)) list.Add(t);
			}
			return list.ToArray();
		}
	}

	// Copies a subtree as Unity's serializer does: public or [SerializeField] fields of scripts,
	// Object references remapped inside the copy, arrays/List<>/[Serializable] classes copied deeply.
	static class Cloner
	{
		internal static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.m_Name, true);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.layer = src.layer;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = go;
				if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
				go.m_Components.Add(copy);
				if (copy is MonoBehaviour mb) Engine.s_Behaviours.Add(mb);
				map[c] = copy;
			}
			foreach (Transform ch in st.m_Children)
				if (!ch.m_Destroyed) CopyTree(ch.gameObject, t, map);
			return go;
		}

		internal static void CopyFields(Dictionary<Object, Object> map)
		{
			foreach (var kv in new List<KeyValuePair<Object, Object>>(map))
				if (kv.Key is Component c && !(c is Transform))
					CopyObject(c, kv.Value, map, 0);
		}

		static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

		static List<FieldInfo> Fields(Type type)
		{
			if (s_Fields.TryGetValue(type, out var list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					list.Add(f);
				}
			}
			s_Fields[type] = list;
			return list;
		}

		static void CopyObject(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				if (!Copyable(f.FieldType)) continue;
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
			}
		}

		static bool Copyable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Copyable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Assembly == typeof(Object).Assembly)) return v;
			if (depth > 10) return null;
			if (v is Array a)
			{
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return r;
			}
			if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (object e in l) r.Add(CopyValue(e, map, depth + 1));
				return r;
			}
			if (t.IsValueType)
			{
				object copy = v;
				CopyObject(v, copy, map, depth + 1);
				return copy;
			}
			if (!Copyable(t)) return null;
			object c = Activator.CreateInstance(t, true);
			CopyObject(v, c, map, depth + 1);
			return c;
		}
	}
}
