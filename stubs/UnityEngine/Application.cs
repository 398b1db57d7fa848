// Stand-in for the Unity engine: Application, Time, Debug, Screen, SystemInfo.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { ReachableViaLocalAreaNetwork = 2 }

	public static partial class Application
	{
		internal static string s_LoadedLevelName = "";
		internal static bool s_CancelQuit;
		public static int targetFrameRate { get; set; } = 60;
		public static bool runInBackground { get; set; }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		// LinuxPlayer; a test may act as another build's player.
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// Fixed at LAN reachability; Unity reports the device's actual network state.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory.TrimEnd('/', '\\'), "Data"); } }

		// The scene is replaced at the end of the current frame.
		public static void LoadLevel(string name) { Engine.s_PendingScene = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			Engine.s_PendingScene = name;
			Engine.s_PendingOp = op;
			return op;
		}

		/// <summary>
		/// Only prints the URL; Unity opens it with the system's default handler, such as the
		/// browser.
		/// </summary>
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
		public static void CancelQuit() { s_CancelQuit = true; }
		// Sends OnApplicationQuit to every script; stops unless one of them called CancelQuit.
		public static void Quit()
		{
			s_CancelQuit = false;
			foreach (GameObject go in Engine.LiveObjects())
				go.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
			if (!s_CancelQuit) Player.s_Quit = true;
		}
	}

	public static partial class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			deltaTime = Math.Min(dt, 1f / 3);
			time += deltaTime;
			frameCount++;
		}
		internal static void Reset()
		{
			time = deltaTime = 0;
			frameCount = 0;
		}
	}

	public static partial class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
		public static void LogException(Exception ex) { Console.Out.WriteLine("Exception: " + ex); }
	}

	public static partial class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = -2;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
	}

	public static partial class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
		/// <summary>
		/// Built from the machine name; Unity derives this identifier from the device hardware.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "linux-" + Environment.MachineName; } }
	}
}
