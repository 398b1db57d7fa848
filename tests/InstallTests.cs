/*
 * Checks the Install scene's start-up against the in-process server. Each test builds a Harness,
 * sometimes changing server options such as the version code, version state or download address.
 * It then watches console output, labels and message boxes to see whether the player reaches the
 * Main Menu, stays at Install, offers an update or quits. Test runs are not parallel and each
 * using block disposes its Harness, so the static player, console and connection are reset between
 * tests.
 */
using UnityEngine;

using static Tests.Harness;

namespace Tests
{
	// The Install job: connect, check the version, go on to the Main Menu.
	public class InstallTests
	{
		[Fact]
		public void SameVersionLoadsMainMenu ()
		{
			using (Harness game = new Harness ())
			{
				Assert.True (game.WaitForScene ("Main Menu"), game.Output);
				Assert.True (SmartFoxConnection.Instance.IsConnected);
				Assert.Contains ("当前版本:1.0.0.0", game.Output);
				// from.txt (written on the first run) names the registration source.
				Assert.Equal ("百度广告", RegiestBox.m_RegiestSource);
			}
		}

		[Fact]
		public void UnresolvedHostSaysTheConnectionFailed ()
		{
			using (Harness game = new Harness ())
			{
				// These fields are set before the test's first wait moves simulated time on, so
				// the connection goes to a name under .invalid, a reserved domain that never
				// resolves.
				GameInstall install = Get<GameInstall> ("GameInstall");
				install.m_IsLocal = false;
				install.m_HostPC = "no-such-host.invalid";
				Assert.True (game.WaitFor (() => Text ("LabelInfo") == "服务器连接失败..."), game.Show ());
			}
		}

		[Fact]
		public void NewerVersionStopsAtInstall ()
		{
			using (Harness game = new Harness (o => o.VersionCode = "1.0.0.1"))
			{
				Assert.True (game.WaitFor (() => game.Output.Contains ("当前版本:1.0.0.1")), game.Output);
				// The extra second gives a scene change time to happen, so still being at Install
				// is a real result.
				game.Command ("wait 1");
				Assert.Equal ("Install", Player.CurrentScene);
				// The update box is offered on Windows and mobiles; this player (LinuxPlayer) waits for the update.
				Assert.Contains ("系统维护中,请等待系统更新...", game.Show ("LabelInfo"));
				Assert.False (Active ("MessageBox2"));
			}
		}

		[Fact]
		public void NewerVersionOffersTheUpdateOnWindows ()
		{
			using (Harness game = new Harness (o => { o.VersionCode = "1.0.0.1"; o.VersionUrl = "https://127.0.0.1/download/"; }))
			{
				Application.platform = RuntimePlatform.WindowsPlayer;
				Assert.True (game.WaitFor (() => Active ("MessageBox2/LabelInfo")), game.Show ());
				Assert.Contains ("发现最新版本1.0.0.1,是否现在更新程序!", game.Show ("MessageBox2"));
				game.Command ("click MessageBox2/ButtonOK");
				Assert.Contains ("OpenURL: https://127.0.0.1/download/\n", game.Output);
				Assert.True (Player.HasQuit);
			}
		}

		[Fact]
		public void MaintenanceShowsTheBoxThenQuits ()
		{
			using (Harness game = new Harness (o => o.VersionState = 2))
			{
				Assert.True (game.WaitFor (() => Active ("MessageBox1/LabelInfo")), game.Show ());
				Assert.Contains ("系统维护中,开机时间请留意官方网站公告", game.Show ("MessageBox1"));
				game.Command ("click MessageBox1/ButtonOK");
				Assert.True (Player.HasQuit);
				Assert.Equal ("Install", Player.CurrentScene);
			}
		}
	}
}
