using System;
using UnityEngine;

// Starts the game (the Unity player's part) and reads the typed commands, one a line.
// Arguments: --save DIR (where the saved data is kept; else GAME_SAVE_DIR), --debug.
public static class Program
{
	public static void Main (string[] args)
	{
		for (int i = 0; i < args.Length; i++) {
			if (args [i] == "--debug") {
				Scenes.bDebugFlg = true;
			} else if (args [i] == "--save" && i + 1 < args.Length) {
				Application.persistentDataPath = args [++i];
			}
		}
		Console.WriteLine (Player.sUsage);
		Player.Start ();
		string sLine;
		while ((sLine = Console.ReadLine ()) != null) {
			Console.Write (Player.Execute (sLine));
			if (sLine.Trim () == "quit") {
				return;
			}
		}
		Player.Execute ("quit");
	}
}
