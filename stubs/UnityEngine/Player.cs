// Stand-in for the Unity engine: the player. Runs registered scenes and takes console commands
// in place of mouse and keyboard; tests drive it frame by frame in simulated time.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public static partial class Player
	{
		internal static bool s_Quit;
		static int s_HeldButton = -1;

		public static bool HasQuit { get { return s_Quit; } }
		public static string CurrentScene { get { return Application.s_LoadedLevelName; } }
		static float FrameTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }

		public static void RegisterScene(string name, Action build)
		{
			Engine.s_Scenes[name] = build;
		}

		// Keeps root and its subtree out of the live scene, as an asset to Instantiate from.
		public static void Prefab(GameObject root)
		{
			root.m_Asset = true;
		}

		// Destroys everything and forgets the scenes and the engine's state.
		public static void Reset()
		{
			DestroyAll(true);
			Engine.s_Objects.Clear();
			Engine.s_Behaviours.Clear();
			Engine.s_DestroyQueue.Clear();
			Engine.s_Scenes.Clear();
			Engine.s_PendingScene = null;
			Engine.s_PendingOp = null;
			Engine.s_Building = false;
			s_Quit = false;
			s_HeldButton = -1;
			Application.s_LoadedLevelName = "";
			Application.s_CancelQuit = false;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.targetFrameRate = 60;
			Input.Reset();
			Time.Reset();
			PlayerPrefs.Reset();
			Random.Reset();
		}

		// Loads the first scene (simulated time from here on, one Frame() at a time).
		public static void Start(string firstScene)
		{
			s_Quit = false;
			Engine.LoadScene(firstScene);
		}

		public static void Frame() { Engine.Frame(FrameTime); }

		public static bool WaitUntil(Func<bool> cond, float realSeconds = 10)
		{
			var sw = Stopwatch.StartNew();
			while (!cond())
			{
				if (sw.Elapsed.TotalSeconds > realSeconds) return false;
				Frame();
				Thread.Sleep(2);
			}
			return true;
		}

		// Runs one console command to its end in simulated time.
		public static void Command(string line)
		{
			var steps = Execute(line, true);
			while (steps.MoveNext()) { Frame(); if (steps.Current > 0) Thread.Sleep(steps.Current); }
		}

		// Real time at Application.targetFrameRate; commands one after another; exits at the end of input or on Quit.
		public static void Run(string firstScene, TextReader commands)
		{
			var lines = new BlockingCollection<string>();
			var reader = new Thread(() =>
			{
				string l;
				while ((l = commands.ReadLine()) != null) lines.Add(l);
				lines.CompleteAdding();
			}) { IsBackground = true };
			reader.Start();
			Start(firstScene);
			IEnumerator<int> current = null;
			var clock = Stopwatch.StartNew();
			double last = 0, next = 0;
			while (!s_Quit)
			{
				if (current == null && lines.TryTake(out string line)) current = Execute(line, false);
				// a finished command still lets one frame run, so the next one sees its effect
				if (current != null && !current.MoveNext()) current = null;
				if (current == null && lines.IsCompleted)
				{
					SendQuit();
					break;
				}
				next += FrameTime;
				double wait = next - clock.Elapsed.TotalSeconds;
				if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
				else next = clock.Elapsed.TotalSeconds;
				double now = clock.Elapsed.TotalSeconds;
				Engine.Frame((float)(now - last));
				last = now;
			}
			DestroyAll(false);
		}

		// Repeated, as OnDestroy may create objects again (a singleton looked up while shutting down).
		static void DestroyAll(bool assets)
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (GameObject go in Engine.s_Objects.ToArray())
					if (!go.m_Destroyed && go.transform.m_Parent == null && (assets || !go.m_Asset)) { any = true; Engine.DestroyNow(go); }
				if (!any) break;
			}
		}

		static void SendQuit()
		{
			foreach (GameObject go in Engine.LiveObjects())
				go.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
			s_Quit = true;
		}

		// A command as a sequence of frames: each MoveNext asks for one more frame (Current = ms to sleep in tests).
		static IEnumerator<int> Execute(string line, bool simulated)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) yield break;
			string cmd = w[0], arg = w.Length > 1 ? w[1] : null;
			GameObject target = null;
			if (arg != null && (cmd == "click" || cmd == "press" || cmd == "hover" || cmd == "type"))
			{
				target = Find(arg);
				if (target == null) { Console.Out.WriteLine("Not found: " + arg); yield break; }
			}
			switch (cmd)
			{
				case "click":
				case "type":
					Input.pointerObject = target;
					Input.Press(KeyCode.Mouse0);
					yield return 0;
					Input.Release(KeyCode.Mouse0);
					yield return 0;
					if (cmd == "type")
					{
						Input.typedText = w.Length > 2 ? w[2] : "";
						yield return 0;
					}
					break;
				case "press":
					Input.pointerObject = target;
					s_HeldButton = w.Length > 2 && w[2] == "right" ? 1 : 0;
					Input.Press(KeyCode.Mouse0 + s_HeldButton);
					yield return 0;
					break;
				case "release":
					if (s_HeldButton >= 0) Input.Release(KeyCode.Mouse0 + s_HeldButton);
					s_HeldButton = -1;
					yield return 0;
					break;
				case "hover":
					Input.pointerObject = target;
					yield return 0;
					break;
				case "key":
				case "keydown":
				case "keyup":
					if (!Enum.TryParse(arg, true, out KeyCode key)) { Console.Out.WriteLine("Unknown key: " + arg); yield break; }
					if (cmd != "keyup") Input.Press(key);
					if (cmd != "keydown") { if (cmd == "key") yield return 0; Input.Release(key); }
					yield return 0;
					break;
				case "wait":
					if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) { Console.Out.WriteLine("Bad seconds: " + arg); yield break; }
					if (simulated)
						for (float t = 0; t < seconds - 1e-4f; t += FrameTime) yield return 1;
					else
						for (var sw = Stopwatch.StartNew(); sw.Elapsed.TotalSeconds < seconds;) yield return 0;
					break;
				case "show":
					Console.Out.Write(Show(arg));
					break;
				case "quit":
					Application.Quit();
					break;
				default:
					Console.Out.WriteLine("Unknown command: " + cmd);
					break;
			}
		}

		static bool Matches(GameObject go, string[] parts)
		{
			Transform t = go.transform;
			for (int i = parts.Length - 1; i >= 0; i--, t = t.m_Parent)
			{
				if (t == null) return false;
				string n = t.name;
				if (n != parts[i] && !(n.EndsWith("(Clone)") && n.Substring(0, n.Length - 7) == parts[i])) return false;
			}
			return true;
		}

		// PATH: a name or the end of a /-separated path; `X(Clone)` answers to X; the newest active match wins
		// (an inactive one only when no active one matches).
		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			GameObject active = null, inactive = null;
			foreach (GameObject go in Engine.LiveObjects())
				if (Matches(go, parts))
				{
					if (go.activeInHierarchy) active = go; else inactive = go;
				}
			return active ?? inactive;
		}

		// One line per active object (under path): its path and what its widgets show.
		public static string Show(string path = null)
		{
			var sb = new StringBuilder();
			if (path != null)
			{
				GameObject go = Find(path);
				if (go == null) return "Not found: " + path + "\n";
				Describe(go, sb);
			}
			else
				foreach (GameObject go in Engine.LiveObjects())
					if (go.transform.m_Parent == null) Describe(go, sb);
			return sb.ToString();
		}

		static void Describe(GameObject go, StringBuilder sb)
		{
			if (!go.activeInHierarchy) return;
			sb.Append(Engine.PathOf(go));
			foreach (Component c in go.m_Components)
			{
				if (c.m_Destroyed || !(c is IDescribable d) || (c is Behaviour b && !b.enabled)) continue;
				string text = d.Describe();
				if (text != null) sb.Append(' ').Append(text);
			}
			sb.Append('\n');
			foreach (Transform t in go.transform.m_Children.ToArray()) Describe(t.gameObject, sb);
		}
	}
}
