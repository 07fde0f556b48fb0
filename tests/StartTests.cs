/*
 * Checks the first start from an empty save, through the opening and title to the doll and the
 * tutorial. It also checks what a restart reads back from the save: taps, tutorial state and worn
 * parts.
 */
using System;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartGoesThroughTheOpeningToTheTitleAndTheDoll ()
	{
		Game.Start ();
		Game.Do ("send itemTap 1");
		Assert.Equal (1, PlayerPrefs.GetInt ("iOPShowFlg"));
		Game.Do ("wait 1");
		Assert.NotNull (Game.Find ("Title"));
		Game.Do ("wait 9");
		Assert.Null (Game.Find ("Title"));
		int iHour = DateTime.Now.Hour;
		// Background and music follow the clock: hours 6 to 16 give 1, hours 17 and 18 give 2, and
		// other hours give 3.
		string sTime = iHour >= 6 && iHour < 17 ? "1" : iHour >= 17 && iHour < 19 ? "2" : "3";
		Assert.NotNull (Game.Find ("Bg" + sTime));
		Assert.Contains ("Bgm/BGM" + sTime + " (loop)", Game.Screen);
		Assert.NotNull (Game.Find ("CharaStand"));
		Assert.NotNull (Game.Find ("TutorialPanel(Clone)"));
		// 40 saved taps show as 10 left of 50, so 49 here means the tap sent during the opening
		// was counted.
		Assert.Equal ("49", Game.Find ("TotalCounter/Number").GetComponent<UILabel> ().text);
		for (int i = 1; i <= 5; i++) {
			Assert.True (Game.Find ("Items/Item" + i).activeInHierarchy);
		}
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void SavedTapsAreReadBackOnTheNextStart ()
	{
		Game.Start ();
		Game.PassTutorial ();
		Game.Restart ();
		Assert.Equal (40, Game.Data.iItemTapValue [0, 1]);
		Assert.Equal (40, Game.Data.iTotalTapValue);
		Assert.Equal (1, Game.Data.iTutorialEndFlg);
		// 40 of the section's 50 taps leave 10, and item 1's gauge fills to 40/170.
		Assert.Equal ("10", Game.Text ("TotalCounter/Number"));
		Assert.Equal (40f / 170f, Game.Find ("Guages/Guage1/Guage").GetComponent<UISprite> ().fillAmount, 3);
		Assert.Null (Game.Find ("TutorialPanel(Clone)"));
		Assert.NotNull (Game.Find ("Camera"));
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void TheDollIsDressedInThePartsThatItHasOnTheNextStart ()
	{
		Game.PlayTo (3, 1);
		int[] parts = (int[])Game.Data.iPartsNo.Clone ();
		Game.Restart ();
		GameManager gm = Game.Manager;
		Assert.Equal (3, gm.gDM.iNowSection);
		// After three clears the doll gets its skin back and is dressed again from the saved parts
		// numbers.
		Assert.NotNull (Game.Find ("CharaStandSkin"));
		Assert.Equal ("face_eye" + parts [1], gm.uisEyes.spriteName);
		Assert.Equal ("Hair" + parts [3] + "_front", gm.uisHairFrontWidget.spriteName);
		Assert.Equal ("headdress" + parts [4], gm.uisHeadDress.spriteName);
		Assert.Equal ("sox" + parts [5] + "_left", gm.uisSoxLeft.spriteName);
		Assert.Empty (PlayerLoop.errors);
	}
}
