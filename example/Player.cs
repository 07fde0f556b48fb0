/*
 * Runs typed commands against the game. Start registers the scenes, requests MainScene and runs
 * one frame so that the scene gets built. Execute splits a line on spaces and tabs and acts on the
 * first word. Click and send first settle the loop, then act on an object found by path under the
 * active MainPanel-tagged object, then run exactly one frame. Wait runs frames, show returns the
 * screen text and quit saves PlayerPrefs; a wrong word count or an unknown command returns the
 * usage line.
 */
using System;
using UnityEngine;

// The typed commands: click PATH, send [PATH] FUNCTION [ARG], wait SECONDS, show, quit. PATH is an
// object's path under the UI panel. A click or a send takes one frame.
public static class Player
{
	public const string sUsage = "commands: click PATH | send [PATH] FUNCTION [ARG] | wait SECONDS | show | quit";

	public static void Start ()
	{
		Scenes.Register ();
		Application.LoadLevel ("MainScene");
		PlayerLoop.Frame ();
	}

	// Carries out one command; returns what it prints.
	public static string Execute (string sLine)
	{
		string[] words = sLine.Trim ().Split (new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return "";
		}
		if (words [0] == "click" || words [0] == "send") {
			PlayerLoop.Settle ();
		}
		switch (words [0]) {
		case "click":
			if (words.Length != 2) {
				return sUsage + "\n";
			}
			GameObject goButton = Find (words [1]);
			if (goButton == null || !PlayerLoop.Click (goButton)) {
				return "nothing to tap at " + words [1] + "\n";
			}
			PlayerLoop.Frame ();
			return "";
		case "send":
			if (words.Length < 2 || words.Length > 4) {
				return sUsage + "\n";
			}
			// With three words, the second counts as a path only if an object exists there: "send
			// OnTap 5" finds no object named OnTap, so OnTap gets 5 (parsed as an int) on the
			// GameManager-tagged object.
			int iFunction = words.Length == 4 || (words.Length == 3 && Find (words [1]) != null) ? 2 : 1;
			GameObject goTarget = iFunction == 2 ? Find (words [1]) : GameObject.FindGameObjectWithTag ("GameManager");
			if (goTarget == null) {
				return "no object at " + words [1] + "\n";
			}
			if (words.Length > iFunction + 1) {
				int iArg;
				goTarget.SendMessage (words [iFunction], int.TryParse (words [iFunction + 1], out iArg) ? (object)iArg : words [iFunction + 1]);
			} else {
				goTarget.SendMessage (words [iFunction]);
			}
			PlayerLoop.Frame ();
			return "";
		case "wait":
			float fSeconds;
			if (words.Length != 2 || !float.TryParse (words [1], out fSeconds)) {
				return sUsage + "\n";
			}
			PlayerLoop.Run (fSeconds);
			return "";
		case "show":
			return PlayerLoop.DescribeScreen ();
		case "quit":
			PlayerPrefs.Save ();
			return "";
		}
		return sUsage + "\n";
	}

	static GameObject Find (string sPath)
	{
		GameObject goUIPanel = GameObject.FindGameObjectWithTag ("MainPanel");
		Transform t = goUIPanel == null ? null : goUIPanel.transform.Find (sPath, false);
		return t == null ? null : t.gameObject;
	}
}
