/*
 * Drives the Main Menu's jobs the way a player would. Each test builds a Harness and usually
 * registers or logs in through the boxes. It then clicks, types, hovers and presses keys by object
 * path. Finally it checks labels, message boxes, PlayerPrefs, console output and the server's
 * stored accounts. Ok both reads and confirms a message box, so a test can walk a table of bad
 * inputs through one open box. LoginElsewhere adds a second raw SmartFox client to test one
 * account logged in twice.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

using static Tests.Harness;

namespace Tests
{
	// The Main Menu's player jobs, each through the example's scenes and the in-process server.
	public class LobbyTests
	{
		[Fact]
		public void LobbyJoinOpensLoginAndInfoShowsThePlayer ()
		{
			using (Harness h = new Harness ())
			{
				h.ToLoginBox ();
				// Before any login the player panel shows the placeholder nickname.
				Assert.Equal ("请登录", Text ("PlayerInfo/LabelNickname"));
				// Stored gives the account 5000 gold, the value the gold label shows below; sex
				// and test gold are set before the login so they show up after it.
				GameServer.Account a = Stored (h, "小红");
				a.SEX = "女";
				a.GoldTest = 300;
				h.Login (a.AccountName);
				Assert.True (h.WaitFor (() => Text ("PlayerInfo/LabelNickname") == "小红"), h.Show ());
				Assert.Equal ("5000", Text ("PlayerInfo/LabelGold"));
				Assert.Equal ("300", Text ("PlayerInfo/LabelGoldTest"));
				Assert.Equal ("头像-女", Get<UISprite> ("PlayerInfo/SpriteHead").spriteName);
			}
		}

		[Fact]
		public void LoginChecksAndRemembersThePassword ()
		{
			using (Harness h = new Harness ())
			{
				GameServer.Account a = Stored (h);
				h.ToLoginBox ();
				h.Command ("click LoginBox/ButtonLogin");
				Assert.Equal ("请输入完整的帐号和密码.", Ok (h));
				h.Command ("type LoginBox/InputAccount " + a.AccountName);
				h.Command ("type LoginBox/InputPassword 654321");
				h.Command ("click LoginBox/ButtonLogin");
				Assert.Equal ("密码错误,请重新输入。", Ok (h));
				// Keep is switched on before the good login so that it is remembered; the Harness
				// points PlayerPrefs at a fresh temporary file per test, so these keys start
				// empty.
				h.Command ("click LoginBox/ToggleKeep");
				h.Login (a.AccountName);
				Assert.True (h.WaitFor (() => !Active ("LoginBox")), h.Show ());
				Assert.Equal ("123456", PlayerPrefs.GetString ("Password"));
				Assert.Equal (a.AccountName, PlayerPrefs.GetString ("Account"));
			}
		}

		[Fact]
		public void RegistrationChecksEachFieldAndLogsIn ()
		{
			// StartExperience 2600 makes a new account level 2: level 1 takes 1000, leaving 1600
			// of level 2's 2000, as the labels check at the end.
			using (Harness h = new Harness (o => o.StartExperience = 2600))
			{
				GameServer.Account taken = Stored (h);
				h.ToLoginBox ();
				h.Command ("click LoginBox/ButtonRegiest");
				// Each row is account, nickname, first and second password, then the expected
				// message; each row breaks one rule while the other fields pass, and the last uses
				// an account already in the store.
				string[][] cases = {
					new[] { "abc", "玩家", "123456", "123456", "您的帐号不能低于6位字母或数字!" },
					new[] { "abcdef", "", "123456", "123456", "您的昵称不能为空,请重新输入!" },
					new[] { "abcdef", "九个字的昵称太长了", "123456", "123456", "您的昵称不能大于于6个字符!" },
					new[] { "abcdef", "玩家", "123", "123", "您的密码不能低于6位字母或数字!" },
					new[] { "abcdef", "玩家", "123456", "654321", "您输入的两个密码不一致,请重新输入!" },
					new[] { taken.AccountName, "玩家", "123456", "123456", "该帐号已被注册,请换一个帐号。" },
				};
				foreach (string[] c in cases)
				{
					h.Command ("type RegiestBox/InputAccount " + c [0]);
					h.Command ("type RegiestBox/InputNickname " + c [1]);
					h.Command ("type RegiestBox/InputPassword1 " + c [2]);
					h.Command ("type RegiestBox/InputPassword2 " + c [3]);
					h.Command ("click RegiestBox/ButtonOK");
					Assert.Equal (c [4], Ok (h));
				}
				Assert.False (LoggedIn ());
				// Register starts from the login box, so the register box is closed first.
				h.Command ("click RegiestBox/ButtonBack");
				string account = h.Register ("新人");
				GameServer.Account a = h.Server.FindAccount (account);
				Assert.Equal ("新人", a.Nickname);
				Assert.Equal ("123456", a.Password2);
				// The server fills the society with 无 and the source with the one the client read
				// at Install.
				Assert.Equal ("无", a.Society);
				Assert.Equal (RegiestBox.m_RegiestSource, a.Source);
				Assert.True (h.WaitFor (() => !Active ("LoginBox") && !Active ("RegiestBox")), h.Show ());
				Assert.Equal ("新人", Text ("PlayerInfo/LabelNickname"));
				Assert.Equal ("2", Text ("PlayerInfo/LabelLevel"));
				Assert.Equal ("1600/2000", Text ("PlayerInfo/LabelExp"));
			}
		}

		[Fact]
		public void NicknameBoxAfterLoginChangesTheName ()
		{
			using (Harness h = new Harness ())
			{
				string account = NewAccount ();
				// The nickname is the account name itself, and the test expects such an account to
				// be asked for a new name after login.
				h.Server.AddAccount (account, account, "123456");
				h.Login (account);
				Assert.True (h.WaitFor (() => Active ("CreateNameBox")), h.Show ());
				// A one-character name is refused and the box stays open for the retry.
				h.Command ("type CreateNameBox/InputName 大");
				h.Command ("click CreateNameBox/ButtonOK");
				Assert.Equal ("新昵称长度有误，至少需要2个字符。", Ok (h));
				h.Command ("type CreateNameBox/InputName 大英雄");
				h.Command ("click CreateNameBox/ButtonOK");
				Assert.True (h.WaitFor (() => !Active ("CreateNameBox") && Text ("PlayerInfo/LabelNickname") == "大英雄"), h.Show ());
				Assert.Equal ("大英雄", h.Server.FindAccount (account).Nickname);
			}
		}

		[Fact]
		public void PasswordChangeChecksTheOldOne ()
		{
			using (Harness h = new Harness ())
			{
				string account = h.Register ();
				h.Command ("click ButtonPassword");
				// Rows run in order with the successful change last, since it closes the box and
				// sets the stored password to abcdef.
				string[][] cases = {
					new[] { "123", "abcdef", "abcdef", "旧密码长度有误，至少需要6位密码。" },
					new[] { "123456", "abc", "abc", "新密码长度有误，至少需要6位密码。" },
					new[] { "123456", "abcdef", "abcdeg", "两次新密码不一致，请重新输入新密码。" },
					new[] { "999999", "abcdef", "abcdef", "旧密码错误,请重新输入。" },
					new[] { "123456", "abcdef", "abcdef", "密码修改成功。" },
				};
				foreach (string[] c in cases)
				{
					h.Command ("type PasswordBox/InputOld " + c [0]);
					h.Command ("type PasswordBox/InputNew1 " + c [1]);
					h.Command ("type PasswordBox/InputNew2 " + c [2]);
					h.Command ("click PasswordBox/ButtonOK");
					Assert.Equal (c [3], Ok (h));
				}
				Assert.False (Active ("PasswordBox"));
				Assert.Equal ("abcdef", h.Server.FindAccount (account).Password);
			}
		}

		[Fact]
		public void TestGoldIsAddedAndActive ()
		{
			using (Harness h = new Harness ())
			{
				string account = h.Register ();
				// Claiming test gold sets the account's test gold to 30000, on both the label and
				// the server.
				h.Command ("click ButtonTestGold");
				h.Command ("click GetTestBox/ButtonOK");
				Assert.Equal ("成功领取30000测试币。", Ok (h));
				Assert.False (Active ("GetTestBox"));
				Assert.True (h.WaitFor (() => Text ("PlayerInfo/LabelGoldTest") == "30000"), h.Show ());
				Assert.Equal (30000, h.Server.FindAccount (account).GoldTest);
			}
		}

		[Fact]
		public void PackShowsGoldAndSettingsMuteTheSound ()
		{
			using (Harness h = new Harness ())
			{
				h.Register ();
				h.Command ("click ButtonPack");
				// The short wait lets the pack box fill its gold label before it is read.
				h.Command ("wait 0.1");
				Assert.Equal ("5000", Text ("PackBox/LabelGold"));
				h.Command ("click PackBox/ButtonClose");
				h.Command ("click ButtonSetting");
				// Each click on the sound toggle flips the global mute.
				h.Command ("click SettingBox/ToggleSound");
				Assert.True (GameAudioManager.IsMute);
				h.Command ("click SettingBox/ToggleSound");
				Assert.False (GameAudioManager.IsMute);
				h.Command ("click SettingBox/ButtonOK");
				Assert.False (Active ("SettingBox"));
			}
		}

		[Fact]
		public void GetGoldBoxOpensPayUrlAndGuild ()
		{
			using (Harness h = new Harness ())
			{
				string account = h.Register ();
				h.Command ("click ButtonGetGold");
				h.Command ("click GetGoldBox/ButtonPay");
				// The pay address ends with the account name.
				Assert.Contains ("OpenURL: http://127.0.0.1/pay/?q=" + account, h.Output);
				h.Command ("click GetGoldBox/ButtonSociety");
				Assert.True (h.WaitFor (() => Active ("SocietyJoinBox")), h.Show ());
			}
		}

		[Fact]
		public void UrlButtonsOpenTheirAddresses ()
		{
			using (Harness h = new Harness (o => o.Website = "https://127.0.0.1/"))
			{
				string account = h.Register ();
				h.Command ("click ButtonHome");
				h.Command ("click ButtonWebsite");
				h.Command ("click ButtonPay");
				// Changing the button's URL field at run time takes effect on the next click, so
				// both the default http address and the new https one appear in the output.
				Get<UIButtonURL> ("ButtonHome").m_URL = "https://www.baidu.com";
				h.Command ("click ButtonHome");
				Assert.Contains ("OpenURL: http://www.baidu.com\n", h.Output);
				Assert.Contains ("OpenURL: https://www.baidu.com\n", h.Output);
				Assert.Contains ("OpenURL: https://127.0.0.1/\n", h.Output);
				Assert.Contains ("OpenURL: http://127.0.0.1/pay/?q=" + account, h.Output);
			}
		}

		[Fact]
		public void HoverObjectShowsItsTip ()
		{
			using (Harness h = new Harness ())
			{
				h.Register ();
				Assert.False (Active ("ButtonHelp/HelpTip"));
				// Hover with no path ends the hover, which hides the tip.
				h.Command ("hover ButtonHelp");
				Assert.True (Active ("ButtonHelp/HelpTip"));
				h.Command ("hover");
				Assert.False (Active ("ButtonHelp/HelpTip"));
			}
		}

		[Fact]
		public void RoomListShowsLimitsAndJoinsTheGame ()
		{
			using (Harness h = new Harness ())
			{
				h.Register ();
				// Room limits arrive with the room variables after login, so the test waits for
				// them; the info panel stays hidden until the room is hovered.
				Assert.True (h.WaitFor (() => Text ("Room1/Info/LabelLimitGold") == "1000"), h.Show ());
				Assert.False (Active ("Room1/Info"));
				h.Command ("hover Room1");
				Assert.True (Active ("Room1/Info"));
				Assert.Equal ("10", Text ("Room1/Info/LabelMinBet"));
				Assert.Equal ("5000", Text ("Room1/Info/LabelMaxBet"));
				// A fresh account has 5000 gold, below Room2's limit of 10000, so joining is
				// refused, while Room1's limit of 1000 lets it in.
				h.Command ("click Room2");
				Assert.Equal ("您的金币不足10000,不能进入该房间。", Ok (h));
				h.Command ("click Room1");
				// The loading scene may already be gone when the wait looks, so either scene is
				// accepted before waiting for the main game.
				Assert.True (h.WaitForScene ("Animal Party Loading") || Player.CurrentScene == "Animal Party Main Game", h.Output);
				Assert.True (h.WaitForScene ("Animal Party Main Game"), h.Output);
			}
		}

		[Fact]
		public void ExitAsksAndQuitsOnYes ()
		{
			using (Harness h = new Harness ())
			{
				h.Register ();
				// Held for several frames, Escape opens one box.
				h.Command ("keydown Escape");
				h.Command ("wait 0.3");
				h.Command ("keyup Escape");
				Assert.True (h.WaitFor (() => Active ("MessageBox2")), h.Show ());
				Assert.Single (GameObject.FindObjectsOfType<MessageBox2> ());
				h.Command ("click MessageBox2/ButtonCancel");
				Assert.False (Player.HasQuit);
				// The quit command is caught like Escape: it opens the same confirmation instead
				// of quitting, and only OK quits and ends the server session.
				h.Command ("quit");
				Assert.False (Player.HasQuit);
				Assert.Equal ("您确定要退出游戏吗？", Text ("MessageBox2/LabelInfo"));
				h.Command ("click MessageBox2/ButtonOK");
				Assert.True (Player.HasQuit);
				Assert.True (h.WaitFor (() => h.Server.Sessions.Count == 0), h.Output);
			}
		}

		// Logs the account in from a second client (a plain SmartFox connection) and returns it.
		static SmartFox LoginElsewhere (Harness h, string account)
		{
			// The second client connects, logs into the zone with an empty name, takes MainCode
			// from the login reply and sends the game login wrapped with the check code ORed with
			// MainCode; the first extension response ends the wait.
			SmartFox sfs = new SmartFox (false);
			bool done = false;
			sfs.AddEventListener (SFSEvent.CONNECTION, e => sfs.Send (new LoginRequest ("", "", Play.Scenes.Zone)));
			sfs.AddEventListener (SFSEvent.LOGIN, e => {
				ISFSObject data = SFSObject.NewInstance ();
				data.PutUtfString ("Account", account);
				data.PutUtfString ("Password", "123456");
				int mainCode = ((ISFSObject)e.Params ["data"]).GetInt ("MainCode");
				sfs.Send (new ExtensionRequest ("GAME_CLIENT_LOGIN", Wrap (data, GameServer.Server.CheckCode (data.ToBinary ().Bytes) | mainCode)));
			});
			sfs.AddEventListener (SFSEvent.EXTENSION_RESPONSE, e => done = true);
			sfs.Connect ("127.0.0.1", h.Server.Port);
			// The condition calls ProcessEvents on each check so the second client's queued
			// events, and with them done, are handled during the wait.
			Assert.True (h.WaitFor (() => { sfs.ProcessEvents (); return done; }), h.Output);
			return sfs;
		}

		[Fact]
		public void KickedLoginQuitsWithoutAsking ()
		{
			using (Harness h = new Harness ())
			{
				string account = h.Register ();
				SmartFox other = LoginElsewhere (h, account);
				// The first session is told it was logged in elsewhere; after OK it quits in kick
				// state without the exit confirmation.
				Assert.Equal ("您的帐号已在别处登录,您被迫下线。", Ok (h));
				Assert.True (SmartFoxConnection.IsKickState);
				Assert.True (Player.HasQuit);
				Assert.False (Active ("MessageBox2"));
				// Disconnecting keeps the second client from outliving the test when the server
				// stops.
				other.Disconnect ();
			}
		}

		[Fact]
		public void GameItemOpensLoginWhenLoggedOut ()
		{
			using (Harness h = new Harness ())
			{
				Assert.True (h.WaitFor (() => Player.CurrentScene == "Main Menu"));
				h.Command ("click GameItem");
				// Clicking GameItem while logged out shows a login box at once; splitting the tree
				// dump on the clone's line gives three pieces only when two copies exist.
				Assert.True (Active ("LoginBox"));
				// The lobby join opens its own login box on top.
				Assert.True (h.WaitFor (() => h.Show ().Split ("UIRoot/LoginBox(Clone)\n").Length == 3), h.Show ());
			}
		}

		[Fact]
		public void RollingMessagesShowOneAtATime ()
		{
			using (Harness h = new Harness ())
			{
				h.ToLoginBox ();
				// Two messages are queued back to back; only one item shows at a time and the
				// second appears once the first is done, hence the longer 20-second wait.
				h.Server.RollingMessage ("第一条");
				h.Server.RollingMessage ("第二条");
				Assert.True (h.WaitFor (() => Active ("Messages/RollingMessageItem")), h.Show ());
				Assert.Equal ("第一条", Text ("RollingMessageItem/Label"));
				Assert.Single (GameObject.FindObjectsOfType<UIRollingMessageItem> ());
				Assert.True (h.WaitFor (() => Active ("RollingMessageItem/Label") && Text ("RollingMessageItem/Label") == "第二条", 20), h.Show ());
			}
		}
	}
}
