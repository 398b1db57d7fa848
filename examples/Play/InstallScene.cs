using UnityEngine;

namespace Play
{
	// "Install": connects to the server, checks the version, then loads "Main Menu".
	public static class InstallScene
	{
		public static void Build ()
		{
			UIViewportManager manager = Ui.ViewportManager ();
			Transform main = manager.viewportMain.transform;
			Ui.Texture (main, "Background", Ui.Blank ("install_bg"));

			GameInstall install = Ui.Node (null, "GameInstall").AddComponent<GameInstall> ();
			install.m_IsLocal = true;
			install.m_TcpPort = Scenes.Port;
			install.m_Zone = Scenes.Zone;
			install.m_LabelInfo = Ui.Label (main, "LabelInfo");
		}
	}
}
