using System;
using UnityEngine;

namespace Play
{
	// The four scenes the code loads, registered with the player under their names.
	public static class Scenes
	{
		// Server port given to GameInstall (env GAME_PORT or option --port).
		public static int Port = PortFromEnvironment ();
		// Zone given to GameInstall.
		public static string Zone = "BasicExamples";

		public static void RegisterAll ()
		{
			Player.RegisterScene ("Install", InstallScene.Build);
			Player.RegisterScene ("Main Menu", MainMenuScene.Build);
			Player.RegisterScene ("Animal Party Loading", AnimalPartyScene.BuildLoading);
			Player.RegisterScene ("Animal Party Main Game", AnimalPartyScene.BuildMainGame);
		}

		static int PortFromEnvironment ()
		{
			int port;
			return int.TryParse (Environment.GetEnvironmentVariable ("GAME_PORT"), out port) ? port : 9933;
		}
	}
}
