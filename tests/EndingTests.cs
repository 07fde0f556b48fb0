/*
 * Plays the game to the last section, then checks the ending: how its type is judged, what is
 * saved, the scripted text, the credits and the gallery. Game.PlayTo gets the game to the ending.
 * Game.WatchEnding takes the tests past it to the gallery. Each later step is typed as commands
 * for Game.Do, where "send NAME ARG" calls a function and "wait N" moves time on. After each one
 * the test reads texts, objects or PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class EndingTests
{
	[Fact]
	public void AfterTheLastSectionTheEndingIsJudgedSavedAndPlayedToTheCredits ()
	{
		// With this run the ending is expected to be type 1. The test then checks that ED_1_1,
		// iClearNum and clearFlg are saved as 1 and that the END1 track is looping.
		Game.PlayTo (7, 2, 5, 1, 2, 1, 1, 1);
		Assert.Equal (1, Game.Manager.iEndingType);
		Assert.Equal (1, PlayerPrefs.GetInt ("ED_1_1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iClearNum"));
		Assert.Equal (1, PlayerPrefs.GetInt ("clearFlg"));
		Assert.Contains ("Bgm/END1 (loop)", Game.Screen);
		Assert.Equal ("……终于完成了吗。", Game.Text ("FooterSerif/Text"));
		// Each EDFrameTap, followed by a wait, moves the footer text on one line. The eight-second
		// wait reaches the line that names the ending.
		Game.Do ("send EDFrameTap", "wait 1");
		Assert.Equal ("哼，你做得还不错嘛。", Game.Text ("FooterSerif/Text"));
		Game.Do ("send EDFrameTap", "wait 8");
		Assert.Equal ("幸福的结局（怒）", Game.Text ("FooterSerif/Text"));
		// Three footer clicks, each with a wait, bring up the ending logo with the type-1 art.
		Game.Do ("click FooterSerif/FooterBtn", "wait 1", "click FooterSerif/FooterBtn", "wait 1", "click FooterSerif/FooterBtn", "wait 2");
		Assert.Equal ("ED1_rogo", Game.Find ("EDLogo/EDLogoImg").GetComponent<UISprite> ().spriteName);
		// endingFinish 2 with a seven-second wait replaces the logo with the credits and saves
		// resetFlg as 1.
		Game.Do ("send endingFinish 2", "wait 7");
		Assert.NotNull (Game.Find ("Credit"));
		Assert.Null (Game.Find ("EDLogo"));
		Assert.Equal (1, PlayerPrefs.GetInt ("resetFlg"));
		Game.Do ("send callClearMsg");
		Assert.Equal ("恭喜你通关了游戏。", Game.Text ("FooterSerif/Text"));
		Game.Do ("click FooterSerif/FooterBtn");
		Assert.NotNull (Game.Find ("Posting"));
		Game.Do ("send callGallerySelect");
		Assert.NotNull (Game.Find ("EDGalleryButton"));
		Assert.Empty (PlayerLoop.errors);
	}

	[Theory]
	[InlineData (2, 2)]
	[InlineData (1, 3)]
	public void TheTapSharesJudgeTheNormalAndTheBadEnding (int iItem, int iEndingType)
	{
		// After the same first argument, item 2 gives ending type 2 and item 1 gives type 3.
		Game.PlayTo (7, iItem);
		Assert.Equal (iEndingType, Game.Manager.iEndingType);
		Assert.Equal (1, PlayerPrefs.GetInt ("ED_1_" + iEndingType));
		Assert.Contains ("Bgm/END" + iEndingType + " (loop)", Game.Screen);
		Game.Do ("send EDFrameTap", "wait 1", "send EDFrameTap", "wait 8");
		// The array is indexed by ending type, so slot 0 is an unused blank.
		Assert.Equal (new[] { "", "幸福的结局（怒）", "平凡的结局（怒）", "悲伤的结局（怒）" } [iEndingType], Game.Text ("FooterSerif/Text"));
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void TheEndedDollIsSavedInTheGalleryAndTheNextStartBeginsAfresh ()
	{
		Game.PlayTo (7, 2, 5, 1, 2, 1, 1, 1);
		Game.WatchEnding ();
		// The parts are copied now, before the gallery is saved, so the saved array can be
		// compared with them afterwards.
		int[] parts = (int[])Game.Data.iPartsNo.Clone ();
		// Slot 2 is filled by hand so that it counts as used. The test then expects it to ask
		// before overwriting (saveConfirmGallery), while empty slot 1 saves at once (saveGallery).
		PlayerPrefsX.SetIntArray ("GalleryPartsNo2", new int[] { 0, 4, 1, 10, 4, 4, 4, 4, 11, 0, 0, 0, 0 });
		PlayerPrefs.SetInt ("GalleryPersonality2", 2);
		PlayerPrefs.SetInt ("GalleryEndindType2", 3);
		Game.Do ("send callGallery", "wait 1");
		Assert.NotNull (Game.Find ("NonSaveBtn"));
		Assert.Equal ("saveConfirmGallery", Game.Find ("GalleryBg/GalleryBtn2").GetComponent<AppButtonManager> ().functionName);
		Assert.True (Game.Find ("GalleryBg/GalleryBtn2/Floppy").activeSelf);
		Assert.Equal ("saveGallery", Game.Find ("GalleryBg/GalleryBtn1").GetComponent<AppButtonManager> ().functionName);
		Game.Do ("send saveConfirmGallery 2");
		Assert.NotNull (Game.Find ("EDGalleryConfirm"));
		// The confirm view shows slot 2's doll, whose saved eye number is 4.
		Assert.Equal ("face_eye4", Game.Manager.uisEyes.spriteName);
		Game.Do ("send delConfirmGallery");
		Assert.Null (Game.Find ("EDGalleryConfirm"));
		Assert.True (Game.Find ("GalleryBg").activeSelf);
		Game.Do ("send saveGallery 1");
		Assert.Equal ("文件已保存。", Game.Text ("FooterSerif/Text"));
		Assert.Null (Game.Find ("GalleryBg"));
		Assert.Equal (1, PlayerPrefs.GetInt ("GalleryEndindType1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("GalleryPersonality1"));
		Assert.Equal (parts, PlayerPrefsX.GetIntArray ("GalleryPartsNo1"));
		Assert.Equal (3, PlayerPrefs.GetInt ("GalleryEndindType2"));
		Game.Do ("click FooterSerif/FooterBtn");
		Assert.NotNull (Game.Find ("BtnClearResetWigdet"));
		Assert.NotNull (Game.Find ("ClearMsg"));
		// After a restart the progress starts again from 0, while the gallery, the clear count and
		// the seen endings stay. With one clear, iTapKeisu is 2.
		Game.Restart ();
		Game.Do ("wait 2");
		Assert.Equal (0, PlayerPrefs.GetInt ("iNowSection"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iPartsNo1"));
		Assert.Equal (0, PlayerPrefs.GetInt ("resetFlg"));
		Assert.Equal (1, PlayerPrefs.GetInt ("GalleryEndindType1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iClearNum"));
		Assert.Equal (1, PlayerPrefs.GetInt ("ED_1_1"));
		Assert.Equal (2, Game.Manager.gSEM.iTapKeisu);
		Assert.True (Game.Find ("Items/Item1").activeInHierarchy);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void TheGalleryFromTheSettingsShowsAndReplaysASavedEnding ()
	{
		Game.PlayTo (7, 2, 5, 1, 2, 1, 1, 1);
		Game.WatchEnding ();
		Game.Do ("send callGallery", "wait 1", "send saveGallery 3", "click FooterSerif/FooterBtn");
		// Index 1 of the saved parts array is the eye number that the replay view is expected to
		// show.
		int iEyes = PlayerPrefsX.GetIntArray ("GalleryPartsNo3") [1];
		Game.Restart ();
		Game.Do ("wait 10", "send callSetting", "send callGallery", "wait 1");
		Assert.True (Game.Find ("GalleryBg/GalleryBtn3/Floppy").activeSelf);
		// Empty slot 1 is dimmed to a red value of 0.2 and its collider is off, so it cannot be
		// tapped.
		Assert.Equal (0.2f, Game.Find ("GalleryBg/GalleryBtn1").GetComponent<UISprite> ().color.r);
		Assert.False (Game.Find ("GalleryBg/GalleryBtn1").GetComponent<BoxCollider> ().enabled);
		Assert.Equal ("画廊模式\n可以查看过去\n所有培育出的人偶。 ", Game.Text ("CommonText/Text"));
		Game.Do ("send GalleryBg galleryEndingPlayConfirm 3");
		Assert.NotNull (Game.Find ("PlayConfirm"));
		Assert.Equal ("face_eye" + iEyes, Game.Manager.uisEyes.spriteName);
		Assert.NotNull (Game.Manager.goAccessory1);
		Game.Do ("send GalleryBg delPlayConfirm");
		Assert.Null (Game.Find ("PlayConfirm"));
		Assert.True (Game.Find ("GalleryBg/GalleryBtn3").activeSelf);
		Game.Do ("send GalleryBg galleryEndingPlayConfirm 3", "send GalleryBg galleryEndingPlay 3", "wait 10");
		Assert.False (Game.Find ("GalleryBg").activeSelf);
		Assert.Equal ("幸福的结局（怒）", Game.Text ("FooterSerif/Text"));
		Assert.Contains ("Bgm/END1 (loop)", Game.Screen);
		// Three EDTxtFrameTap steps end the replay. They bring the gallery back and remove the
		// footer.
		Game.Do ("send EDTxtFrameTap", "wait 1", "send EDTxtFrameTap", "wait 1", "send EDTxtFrameTap", "wait 1");
		Assert.True (Game.Find ("GalleryBg").activeSelf);
		Assert.Null (Game.Find ("FooterSerif"));
		Game.Do ("send delGallery", "wait 1");
		Assert.Null (Game.Find ("GalleryBg"));
		Assert.False (Game.Data.bGalleryFlg);
		Assert.True (Game.Find ("Items").activeSelf);
		Assert.Empty (PlayerLoop.errors);
	}
}
