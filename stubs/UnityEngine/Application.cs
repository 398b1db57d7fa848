// Stand-in for the Unity engine: Application, Time, Debug, Screen, SystemInfo.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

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
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory.TrimEnd('/', '\\'), "Data"); } }
		public static string loadedLevelName { get { return s_LoadedLevelName; } }

		// The scene is replaced at the end of the current frame.
		public static void LoadLevel(string name) { Engine.s_PendingScene = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			Engine.s_PendingScene = name;
			Engine.s_PendingOp = op;
			return op;
		}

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
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
		static System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();

		internal static void Advance(float dt)
		{
			dt = Math.Min(dt, 1f / 3);
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			frameCount++;
		}
		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
			timeScale = 1;
			frameCount = 0;
		}
	}

	public static partial class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception ex) { Console.Out.WriteLine("Exception: " + ex); }
	}

	public static partial class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; } = -2;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static partial class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceUniqueIdentifier { get { return "linux-" + Environment.MachineName; } }
	}
}
