using System;
using UnityEngine;

namespace Play
{
	// The host: registers the scenes and runs the console player from "Install".
	public static class Program
	{
		public static void Main (string[] args)
		{
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args [i] == "--port")
				{
					Scenes.Port = int.Parse (args [i + 1]);
				}
			}
			// the game's desktop build: GameInstall offers the update box on this player
			Application.platform = RuntimePlatform.WindowsPlayer;
			Scenes.RegisterAll ();
			Player.Run ("Install", Console.In);
		}
	}
}
