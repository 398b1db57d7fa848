// Stand-in for the Unity engine: Input (driven by the player's console commands) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_NextDown = new HashSet<KeyCode>(), s_NextUp = new HashSet<KeyCode>();

		// The object the console pointer is on (null = off everything).
		public static GameObject pointerObject;
		// Text of a `type` command, for one frame after its click; otherwise null.
		public static string typedText;

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		// The player queues presses and releases; they take effect in the next frame.
		internal static void Press(KeyCode key) { s_NextDown.Add(key); }
		internal static void Release(KeyCode key) { s_NextUp.Add(key); }
		internal static void BeginFrame()
		{
			foreach (KeyCode k in s_NextDown) if (s_Held.Add(k)) s_Down.Add(k);
			foreach (KeyCode k in s_NextUp) if (s_Held.Remove(k)) s_Up.Add(k);
			s_NextDown.Clear();
			s_NextUp.Clear();
		}
		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			typedText = null;
		}
		internal static void Reset()
		{
			s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_NextDown.Clear(); s_NextUp.Clear();
			pointerObject = null;
			typedText = null;
		}
	}

	// The keys src reads; Mouse0 + n is mouse button n.
	public enum KeyCode
	{
		A, B, C, D, E, F, G, Q, R, S, T, V, W, X, Z,
		Escape, Home, Break, Menu, LeftArrow, RightArrow, DownArrow,
		Mouse0, Mouse1
	}
}
