using System;
using System.IO;
using Play;
using Sfs2X.Entities.Data;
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

		public static T Get<T> (string path) where T : Component
		{
			return Player.Find (path).GetComponent<T> ();
		}

		public static bool Enabled (string path)
		{
			return Get<UIButton> (path).isEnabled;
		}

		// The text of the newest message box, once one shows.
		public static string Message (Harness h)
		{
			Assert.True (h.WaitFor (() => Active ("MessageBox1/LabelInfo")), "no message box:\n" + h.Show ());
			return Text ("MessageBox1/LabelInfo");
		}

		// Confirms the message box and returns its text.
		public static string Ok (Harness h)
		{
			string text = Message (h);
			h.Command ("click MessageBox1/ButtonOK");
			h.Command ("wait 0.1");
			return text;
		}

		// A player in the server's store (password and second password 123456), member of guild when given.
		public static GameServer.Account Stored (Harness h, string nickname = "老玩家", GameServer.Guild guild = null, double gold = 5000)
		{
			GameServer.Account a = h.Server.AddAccount (NewAccount (), nickname, "123456");
			a.Gold = gold;
			if (guild != null)
			{
				a.Society = guild.Name;
			}
			return a;
		}

		// Request parameters wrapped as NetworkListener sends them, with the given check code.
		public static ISFSObject Wrap (ISFSObject data, int code)
		{
			ISFSObject wrapped = SFSObject.NewInstance ();
			wrapped.PutInt (ParamKey.COMMAND_FROM, 0);
			wrapped.PutByteArray (ParamKey.COMMAND_DATA, data.ToBinary ());
			wrapped.PutInt (ParamKey.COMMAND_CODE, code);
			return wrapped;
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
			Assert.True (WaitFor (() => Active ("LoginBox")), "no login box:\n" + Show ());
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
			LoggedInNow ();
			return account;
		}

		// Logs in through the login box.
		public void Login (string account, string password = "123456")
		{
			ToLoginBox ();
			Command ("type LoginBox/InputAccount " + account);
			Command ("type LoginBox/InputPassword " + password);
			Command ("click LoginBox/ButtonLogin");
			LoggedInNow ();
		}

		void LoggedInNow ()
		{
			Assert.True (WaitFor (LoggedIn), "not logged in:\n" + Show ());
			// The rooms' variables and other replies after the login come later; the tests rely on them.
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
