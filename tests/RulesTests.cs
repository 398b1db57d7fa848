using System.IO;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

namespace Tests
{
	// The rules the jobs rest on.
	public class RulesTests
	{
		// The bonus wheel stops on the nearest prize of the room's tier (高级房 is the tier of any other room),
		// from a random start; an index past the wheel wraps.
		[Theory]
		[InlineData ("3D动物-新手房", 150000, 100000)]
		[InlineData ("3D动物-初级房", 150000, 150000)]
		[InlineData ("3D动物-中级房", 600000, 500000)]
		[InlineData ("3D动物-高级房", 600000, 300000)]
		public void RunBoxStopsOnTheNearestPrizeOfTheTierAndWraps (string room, long value, long prize)
		{
			for (int i = 0; i < 20; i++)
			{
				Assert.Equal (prize, AnimalPartyRunBoxValue.GetRunValue (room, AnimalPartyRunBoxValue.GetRunIndex (room, value) + 24));
			}
		}

		// The server takes NetworkListener's check code and refuses the same request with a wrong one.
		[Fact]
		public void ServerChecksNetworkListenersCode ()
		{
			using (Harness h = new Harness ())
			{
				Assert.True (h.WaitForScene ("Main Menu"), h.Output);
				ISFSObject data = SFSObject.NewInstance ();
				data.PutUtfString ("Account", "test");
				new GameObject ("Sender").AddComponent<NetworkListener> ().SendToGlobal (RequestCode.APPLICATION_VERSION, data);
				Assert.True (h.WaitFor (() => h.Output.Split ("] APPLICATION_VERSION from").Length == 3), h.Output);

				SmartFoxConnection.Instance.GetSmartFox ().Send (new ExtensionRequest (RequestCode.APPLICATION_VERSION, Harness.Wrap (data, 0)));
				Assert.True (h.WaitFor (() => h.Output.Contains ("refused " + RequestCode.APPLICATION_VERSION)), h.Output);
				Assert.Equal (3, h.Output.Split ("] APPLICATION_VERSION from").Length);
			}
		}

		// Level from total experience, experience inside the level and the level's need; the last level has no cap.
		[Theory]
		[InlineData (999, 1, 999, 1000)]
		[InlineData (1000, 2, 0, 2000)]
		[InlineData (3000000, 20, 1097000, 500000)]
		public void LevelTable (long exp, int level, long have, long full)
		{
			GameLevelOperation table = GameLevelOperation.Instance;
			Assert.Equal (level, table.GetLevel (exp));
			Assert.Equal (have, table.HaveExp (exp));
			Assert.Equal (full, table.FullExp (level));
		}

		[Fact]
		public void IniSettingsSurviveASaveAndReload ()
		{
			string path = Path.GetTempFileName ();
			try
			{
				File.WriteAllText (path, "; 来源\n[SpreaderInfo]\n SpreaderName = 百度广告 \n\n[Other]\nKey=a=b\n");
				IniParser ini = new IniParser (path);
				Assert.Equal ("百度广告", ini.GetSetting ("SpreaderInfo", "SpreaderName"));
				Assert.Equal ("a=b", ini.GetSetting ("Other", "Key"));
				Assert.Null (ini.GetSetting ("Other", "SpreaderName"));
				ini.AddSetting ("SpreaderInfo", "SpreaderName", "360");
				ini.AddSetting ("New", "K", "v");
				ini.SaveSettings ();

				ini = new IniParser (path);
				Assert.Equal ("360", ini.GetSetting ("SpreaderInfo", "SpreaderName"));
				Assert.Equal ("a=b", ini.GetSetting ("Other", "Key"));
				Assert.Equal ("v", ini.GetSetting ("New", "K"));
			}
			finally
			{
				File.Delete (path);
			}
		}

		[Theory]
		[InlineData ("127.0.0.1", true)]
		[InlineData ("255.255.255.255", true)]
		[InlineData ("256.1.1.1", false)]
		[InlineData ("01.2.3.4", false)]
		[InlineData ("1.2.3", false)]
		[InlineData ("1.2.3.4.5", false)]
		[InlineData ("game.example.com", false)]
		[InlineData (null, false)]
		public void IPv4Check (string host, bool ipv4)
		{
			Assert.Equal (ipv4, RalvitorRegex.IsIPv4 (host));
		}
	}
}
