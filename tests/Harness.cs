using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Runs the game as the example does: its scenes, its typed commands.
static class Game
{
	// A first start, from an empty save folder.
	public static void Start (bool bDebug = false)
	{
		// A new empty folder on each start, so nothing saved by an earlier test is read. Tests run
		// one at a time because this path and PlayerLoop.errors are shared.
		Application.persistentDataPath = Directory.CreateTempSubdirectory ("doll").FullName;
		Scenes.bDebugFlg = bDebug;
		// Cleared so each test's Assert.Empty sees only its own errors.
		PlayerLoop.errors.Clear ();
		Player.Start ();
	}

	// The next start: the program quits (saving) and starts again on what it saved.
	public static void Restart ()
	{
		// The quit comes first so the save file is written before it is copied.
		Do ("quit");
		string sSaved = Application.persistentDataPath;
		Application.persistentDataPath = Directory.CreateTempSubdirectory ("doll").FullName;
		// Only the save file is carried into the new folder.
		File.Copy (Path.Combine (sSaved, "PlayerPrefs.txt"), Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"));
		Player.Start ();
	}

	public static void Do (params string[] commands)
	{
		foreach (string sCommand in commands) {
			// Execute gives "" when a command succeeds; any other text fails the test and is shown
			// in the assertion.
			Assert.Equal ("", Player.Execute (sCommand));
		}
	}

	public static void Taps (int iItem, int iCount)
	{
		for (int i = 0; i < iCount; i++) {
			Do ("send itemTap " + iItem);
		}
	}

	// The tutorial's 40 taps on item 1, after the title.
	public static void PassTutorial ()
	{
		Do ("wait 10");
		Taps (1, 40);
	}

	// Taps the item until the section is cleared.
	public static void TapUntilClear (int iItem)
	{
		int iSection = Data.iNowSection;
		// At most 100 taps; the loop stops as soon as the section number changes.
		for (int i = 0; i < 100 && Data.iNowSection == iSection; i++) {
			Do ("send itemTap " + iItem);
		}
	}

	// The section's event, skipped; play goes on (or the ending starts after the last section).
	public static void SkipEvent ()
	{
		Do ("wait 3", "send skipEvent", "wait 1");
		// After the last section, the skipped event leads into the ending, where there is no
		// continueGame to send.
		if (Data.iNowSection != 6) {
			Do ("send continueGame", "wait 1");
		}
	}

	// From a first start to the given section, each cleared by tapping the item given for it.
	public static void PlayTo (int iSection, params int[] items)
	{
		Start ();
		PassTutorial ();
		for (int i = 0; i < iSection; i++) {
			// The items repeat: PlayTo (7, 1) taps item 1 in every section, and PlayTo (7, 2, 5,
			// 1, 2, 1, 1, 1) gives each section its own item.
			TapUntilClear (items [i % items.Length]);
			SkipEvent ();
		}
	}

	// After the last section: the doll's talk, the ending's talk, the logo and the credits.
	public static void WatchEnding ()
	{
		Do ("send EDFrameTap", "wait 1", "send EDFrameTap", "wait 8");
		Do ("send EDTxtFrameTap", "wait 1", "send EDTxtFrameTap", "wait 1", "send EDTxtFrameTap", "wait 2");
		Do ("send endingFinish 2", "wait 7");
	}

	public static string Text (string sPath)
	{
		return Find (sPath).GetComponent<UILabel> ().text;
	}

	/// <summary>
	/// Runs "show" on every read, so it always describes the screen as it is now.
	/// </summary>
	public static string Screen { get { return Player.Execute ("show"); } }

	public static GameObject Find (string sPath)
	{
		// Paths are taken from the MainPanel, so "Items/Item1" means MainPanel/Items/Item1.
		Transform t = GameObject.FindGameObjectWithTag ("MainPanel").transform.Find (sPath, false);
		return t == null ? null : t.gameObject;
	}

	public static GameManager Manager { get { return GameObject.FindGameObjectWithTag ("GameManager").GetComponent<GameManager> (); } }

	public static GameDataMng Data { get { return Manager.gDM; } }
}
