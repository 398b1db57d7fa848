using System;
using System.IO;
using Play;
using UnityEngine;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Tests
{
	// One game under test: the server stand-in in-process on a free port and the player started from
	// "Install" with the example's scenes, in simulated time. Dispose resets both.
	public sealed class Harness : IDisposable
	{
		static int ms_Accounts;

		public readonly GameServer.Server Server;
		readonly StringWriter m_Output = new StringWriter ();
		readonly TextWriter m_OldOut;
		readonly string m_Prefs;

		public Harness (Action<GameServer.ServerOptions> configure = null)
		{
			m_OldOut = Console.Out;
			Console.SetOut (TextWriter.Synchronized (m_Output));
			m_Prefs = Path.Combine (Path.GetTempPath (), "prefs-" + Guid.NewGuid ().ToString ("N") + ".txt");
			Environment.SetEnvironmentVariable ("UNITY_PLAYERPREFS", m_Prefs);

			GameServer.ServerOptions options = new GameServer.ServerOptions ();
			options.Port = 0;
			if (configure != null)
			{
				configure (options);
			}
			Server = new GameServer.Server (options);
			Server.Start ();

			Player.Reset ();
			Scenes.RegisterAll ();
			Scenes.Port = Server.Port;
			Player.Start ("Install");
		}

		// Everything written to the console so far (game and server).
		public string Output
		{
			get { lock (m_Output) { return m_Output.ToString (); } }
		}

		public void Command (string line)
		{
			Player.Command (line);
		}

		public string Show (string path = null)
		{
			return Player.Show (path);
		}

		public bool WaitFor (Func<bool> cond, float seconds = 10)
		{
			return Player.WaitUntil (cond, seconds);
		}

		// Waits until the scene is current and has run a few frames.
		public bool WaitForScene (string scene, float seconds = 10)
		{
			bool ok = Player.WaitUntil (() => Player.CurrentScene == scene, seconds);
			Player.Command ("wait 0.2");
			return ok;
		}

		// True while an active object answers to path (Find falls back to inactive ones).
		public bool Exists (string path)
		{
			return Active (path);
		}

		public static bool Active (string path)
		{
			GameObject go = Player.Find (path);
			return go != null && go.activeInHierarchy;
		}

		// The text of the label (or the input's value) at path; null when nothing answers to it.
		public static string Text (string path)
		{
			GameObject go = Player.Find (path);
			if (go == null)
			{
				return null;
			}
			UILabel label = go.GetComponent<UILabel> ();
			return label != null ? label.text : go.GetComponent<UIInput> ().value;
		}

		// The text of the newest message box, once one shows.
		public static string Message (Harness h)
		{
			Assert.True (h.WaitFor (() => Active ("MessageBox1/LabelInfo")), "no message box:\n" + h.Show ());
			return Text ("MessageBox1/LabelInfo");
		}

		// A new account name (letters and digits, at least 6).
		public static string NewAccount ()
		{
			return "test" + DateTime.Now.ToString ("HHmmss") + (++ms_Accounts).ToString ("D3");
		}

		// From Install to the Main Menu's login box.
		public void ToLoginBox ()
		{
			Assert.True (WaitForScene ("Main Menu"), "Main Menu did not load:\n" + Output);
			Assert.True (WaitFor (() => Exists ("LoginBox")), "no login box:\n" + Show ());
		}

		// Registers a fresh account through the register box (logged in on success); returns it.
		public string Register (string nickname = "玩家", string password = "123456", string account = null)
		{
			ToLoginBox ();
			account = account ?? NewAccount ();
			Command ("click LoginBox/ButtonRegiest");
			Command ("type RegiestBox/InputAccount " + account);
			Command ("type RegiestBox/InputNickname " + nickname);
			Command ("type RegiestBox/InputPassword1 " + password);
			Command ("type RegiestBox/InputPassword2 " + password);
			Command ("click RegiestBox/ButtonOK");
			Assert.True (WaitFor (LoggedIn), "registration failed:\n" + Show ());
			Command ("wait 1.5");
			return account;
		}

		// Logs in through the login box.
		public void Login (string account, string password = "123456")
		{
			ToLoginBox ();
			Command ("type LoginBox/InputAccount " + account);
			Command ("type LoginBox/InputPassword " + password);
			Command ("click LoginBox/ButtonLogin");
			Assert.True (WaitFor (LoggedIn), "login failed:\n" + Show ());
			Command ("wait 1.5");
		}

		public static bool LoggedIn ()
		{
			return SmartFoxConnection.Instance != null && SmartFoxConnection.Instance.SelfData.ContainsKey (ParamKey.USER_DB_ID);
		}

		public void Dispose ()
		{
			// The scene's listeners go first, while SmartFoxConnection lives: destroyed after it, their
			// OnDestroy would create a new one through Instance that outlives the reset.
			Player.RegisterScene ("Empty", () => { });
			Application.LoadLevel ("Empty");
			Player.Frame ();
			Player.Reset ();
			Server.Stop ();
			Console.SetOut (m_OldOut);
			Environment.SetEnvironmentVariable ("UNITY_PLAYERPREFS", null);
			File.Delete (m_Prefs);
		}
	}
}
