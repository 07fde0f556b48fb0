/*
 * Checks the settings panel and what it leads to: the sound and gyro switches, the share and
 * review rewards, the web view, the data reset and the screenshot share. Tests open the panel with
 * callSetting after the tutorial and send its button commands. They then check panels, saved keys
 * and the audio line at the end of the screen dump.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void TheSettingsPanelOpensAndItsSwitchesWork ()
	{
		Game.Start ();
		Game.PassTutorial ();
		Game.Do ("send callSetting");
		Assert.NotNull (Game.Find ("SettingPanel"));
		Assert.False (Game.Find ("Items").activeSelf);
		Game.Do ("send soundOnOff");
		Assert.EndsWith ("audio: -\n", Game.Screen);
		Assert.Equal ("button_off", Game.Find ("SettingPanel/MngFrameSound/Sound").GetComponent<UISprite> ().spriteName);
		Game.Do ("send soundOnOff");
		Assert.Contains ("Bgm/BGM", Game.Screen);
		Game.Do ("send GyroOnOff");
		Assert.False (Game.Manager.GyroComponent.enabled);
		Game.Do ("send GyroOnOff");
		Assert.True (Game.Manager.GyroComponent.enabled);
		// Pressed twice in a row, each button gives its reward once: one fever for the tweet and
		// one super fever for the review.
		Game.Do ("send callTwitter", "send callTwitter");
		Assert.Equal (1, PlayerPrefs.GetInt ("iFeverNum"));
		Assert.False (Game.Find ("SettingPanel/Btn/Twitter").GetComponent<BoxCollider> ().enabled);
		Game.Do ("send reviewMove", "send reviewMove");
		Assert.Equal (1, PlayerPrefs.GetInt ("iSuperFeverNum"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iReviewFlg"));
		Game.Do ("send callWebView");
		Assert.NotNull (Game.Find ("WebViewClose"));
		Assert.False (Game.Find ("SettingPanel").activeSelf);
		Game.Do ("send delWebView", "wait 1");
		Assert.Null (Game.Find ("SettingPanel"));
		Assert.Null (Game.Find ("WebViewClose"));
		Assert.True (Game.Find ("Items").activeSelf);
		Assert.NotNull (Game.Find ("FeverBtn"));
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void TheSettingsAreRefusedDuringTheTutorialAndAFever ()
	{
		Game.Start ();
		Game.Do ("wait 10", "send callSetting");
		// The panel stays closed during the tutorial, and also while a fever runs.
		Assert.Null (Game.Find ("SettingPanel"));
		Game.Taps (1, 40);
		Game.Data.calucFeverNum (1);
		Game.Do ("send startFeverTime 2", "send callSetting");
		Assert.Null (Game.Find ("SettingPanel"));
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void AShareRewardIsGivenOncePerTweetSpan ()
	{
		Game.Start ();
		Game.PassTutorial ();
		// The last tweet time is stored as year, month, day, hour, minute and second fields. Three
		// hours back gives nothing and 4.1 hours back gives a fever, so the span lies between the
		// two.
		Game.Data.sTweetTimeArray = System.DateTime.Now.AddHours (-3).ToString ("yyyy M d H m s").Split (' ');
		Game.Do ("send callSetting", "send callTwitter");
		Assert.Equal (0, Game.Data.iFeverNum);
		Game.Data.sTweetTimeArray = System.DateTime.Now.AddHours (-4.1).ToString ("yyyy M d H m s").Split (' ');
		Game.Do ("send callTwitter");
		Assert.Equal (1, Game.Data.iFeverNum);
	}

	[Fact]
	public void AResetClearsTheProgressBackToSectionZero ()
	{
		Game.PlayTo (2, 1);
		Game.Taps (3, 5);
		// Five taps are made in section 2 before the reset. Afterwards the section, parts and taps
		// are zero, the counter is back at 50 and the doll returns without its skin.
		Game.Do ("send callSetting", "send resetConfirm");
		Assert.NotNull (Game.Find ("ResetPanel"));
		Game.Do ("send callPreDataReset", "wait 4");
		Assert.Equal (0, PlayerPrefs.GetInt ("iNowSection"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iPartsNo1"));
		Assert.Equal (0, Game.Data.iItemTapValue [2, 3]);
		Assert.Null (Game.Find ("ResetPanel"));
		Assert.NotNull (Game.Find ("CharaStand"));
		Assert.Null (Game.Find ("CharaStandSkin"));
		Assert.Equal ("50", Game.Text ("TotalCounter/Number"));
		Assert.True (Game.Find ("Items/Item1").activeInHierarchy);
		Assert.NotNull (Game.Find ("BtnSettingWigdet"));
		Assert.NotNull (Game.Find ("Camera"));
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void AResetCanBeCalledOff ()
	{
		Game.PlayTo (2, 1);
		Game.Do ("send callSetting", "send resetConfirm", "send delResetPanel", "wait 1");
		Assert.Null (Game.Find ("ResetPanel"));
		Assert.Equal (2, PlayerPrefs.GetInt ("iNowSection"));
		Assert.True (Game.Find ("Items").activeSelf);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void ShareTakesTheScreenshotAndRestoresTheScreen ()
	{
		Game.Start ();
		Game.PassTutorial ();
		Game.Do ("send OnShareBtn 1", "wait 0.5");
		Assert.False (Game.Find ("Items").activeSelf);
		Assert.False (Game.Find ("BtnSettingWigdet").activeSelf);
		Game.Do ("wait 2");
		// The screenshot written here is text naming what was on screen, so it should hold the
		// doll and not the hidden items.
		string sShot = File.ReadAllText (Path.Combine (Application.persistentDataPath, "Screenshot.png"));
		Assert.Contains ("CharaStand", sShot);
		Assert.DoesNotContain ("Items", sShot);
		Assert.True (Game.Find ("Items").activeSelf);
		Assert.True (Game.Find ("BtnSettingWigdet").activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("iFeverNum"));
		// A screenshot not yet written is waited for, up to three seconds, at every share.
		for (int i = 0; i < 2; i++) {
			Game.Do ("send OnShareBtn 1", "wait 0.5");
			// Deleting the file makes the share wait its full three seconds: the screen is still
			// hidden 2.5 seconds after the press and shown again by 5.
			File.Delete (Path.Combine (Application.persistentDataPath, "Screenshot.png"));
			Game.Do ("wait 2");
			Assert.False (Game.Find ("Items").activeSelf);
			Game.Do ("wait 2.5");
			Assert.True (Game.Find ("Items").activeSelf);
		}
		// The two later shares add no more fevers.
		Assert.Equal (1, PlayerPrefs.GetInt ("iFeverNum"));
		Assert.Empty (PlayerLoop.errors);
	}
}
