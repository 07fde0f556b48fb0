/*
 * Plays through the Game harness from the tutorial to the later sections and checks taps,
 * counters, gauges, saved keys, the doll's lines, section-clear events with their part draws, the
 * personality choice and the accessory draw. Most tests reach a section with PlayTo and then step
 * its events with send and wait commands. They read live state through Game.Data and Game.Manager
 * and saved values through PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayTests
{
	[Fact]
	public void TheTutorialTurnsItsPageEveryTenTapsAndEndsAtItsLastStep ()
	{
		Game.Start ();
		Game.Do ("wait 10");
		// Any item counts toward the tutorial: 10 taps reach page 2, 20 more reach page 4, and the
		// camera appears only after the 40th tap.
		Game.Taps (1, 10);
		Assert.Equal ("Tutorial2", Game.Find ("TutorialPanel(Clone)").GetComponent<UISprite> ().spriteName);
		Game.Taps (2, 20);
		Assert.Equal ("Tutorial4", Game.Find ("TutorialPanel(Clone)").GetComponent<UISprite> ().spriteName);
		Assert.Null (Game.Find ("Camera"));
		Game.Taps (3, 10);
		Assert.Null (Game.Find ("TutorialPanel(Clone)"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iTutorialEndFlg"));
		Assert.NotNull (Game.Find ("Camera"));
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void AnItemTapRaisesAndSavesItsValuesAndTheDollSpeaksFromSectionOne ()
	{
		// The tutorial's 40 taps plus 10 clearing taps make 50, and one more gives 51 across
		// sections. Meanwhile the section's own counter falls from 20 to 19 and gauge 4 fills to
		// 1/170.
		Game.PlayTo (1, 1);
		Game.Do ("send itemTap 4");
		Assert.Equal (1, Game.Data.iItemTapValue [1, 4]);
		Assert.Equal (1, PlayerPrefs.GetInt ("iItem1_4TapValue"));
		Assert.Equal (51, PlayerPrefs.GetInt ("iTotalTapValueAllSection"));
		Assert.Equal ("19", Game.Text ("TotalCounter/Number"));
		Assert.Equal (1f / 170f, Game.Find ("Guages/Guage4/Guage").GetComponent<UISprite> ().fillAmount, 3);
		Assert.Contains (Game.Text ("Serif/Text"), new[] { "……（她好像在看着你）", "……谢谢你。", "……再多陪我一会儿。" });
		Assert.Contains ("Voice/ItemTap/t0_1_", Game.Screen);
		Game.Do ("send randomTap");
		Assert.Equal (2, Game.Data.iTotalTapValue);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void AGirlTapTapsARandomItemAndMovesTheDoll ()
	{
		Game.Start ();
		Game.PassTutorial ();
		Game.Do ("send girlTap");
		// This is the 40 tutorial taps plus the one random item that the doll tap hits.
		Assert.Equal (41, Game.Data.iTotalTapValue);
		Assert.Contains ("<CharaStand@Move>", Game.Screen);
		Game.Do ("wait 4");
		Assert.Contains ("<CharaStand@Face>", Game.Screen);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void ASectionClearDrawsPartsTellsTheEventAndPlayGoesOn ()
	{
		Game.Start ();
		Game.PassTutorial ();
		// The tutorial's 40 taps and these 10 make the 50 that clear section 0. The clear draws
		// eyes numbered 1 to 4 and marks them as obtained.
		Game.Taps (2, 10);
		Assert.Equal (1, PlayerPrefs.GetInt ("iNowSection"));
		int iEyes = Game.Data.iPartsNo [1];
		Assert.InRange (iEyes, 1, 4);
		Assert.Equal (1, PlayerPrefs.GetInt ("GetData_1_" + iEyes));
		Game.Do ("wait 3");
		Assert.Equal ("幕布落下了。", Game.Text ("FooterSerif/Text"));
		Game.Do ("send FrameTap");
		Assert.NotNull (Game.Find ("AnswerButton"));
		Game.Do ("send newPartsProduction", "wait 7");
		string[] eyes = { "蓝色眼睛", "绿色眼睛", "紫色眼睛", "金色眼睛" };
		// The drawn number picks its name at iEyes - 1, so eyes 3 expects the third name in the
		// list.
		Assert.Equal (eyes [iEyes - 1] + "\n陶瓷身体", Game.Text ("FooterSerif/Text"));
		Assert.Equal ("face_eye" + iEyes, Game.Manager.uisEyes.spriteName);
		Game.Do ("send FrameTap", "wait 1");
		Assert.Equal ("人偶换上了新的眼睛和身体。", Game.Text ("FooterSerif/Text"));
		Game.Do ("send FrameTap", "wait 1");
		Assert.Null (Game.Find ("FooterSerif"));
		Assert.True (Game.Find ("Items/Item1").activeInHierarchy);
		Assert.Equal ("20", Game.Text ("TotalCounter/Number"));
		Assert.True (Game.Manager.bTapOKFlg);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void ASkippedEventShowsTheNewPartsAndPlayGoesOn ()
	{
		Game.PlayTo (1, 1);
		Game.TapUntilClear (2);
		Game.Do ("wait 3", "send skipEvent", "wait 1");
		// A skipped event still puts on the hair drawn at the second clear.
		Assert.StartsWith ("Hair" + Game.Data.iPartsNo [3], Game.Manager.uisHairFrontWidget.spriteName);
		Assert.Null (Game.Find ("AnswerButton"));
		Game.Do ("send continueGame", "wait 1");
		Assert.Null (Game.Find ("FooterSerif"));
		Assert.True (Game.Find ("Items/Item1").activeInHierarchy);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void TheMostTappedOfItemsOneThreeFiveSetsThePersonalityAndItsLines ()
	{
		// Tapping only item 5 through three clears makes it the most tapped of items 1, 3 and 5,
		// which gives personality 3.
		Game.PlayTo (2, 5);
		Game.TapUntilClear (5);
		Assert.Equal (3, PlayerPrefs.GetInt ("iPersonality"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iGetPersonality3"));
		Game.Do ("wait 3");
		Assert.Equal ("幕布落下了。（乐）", Game.Text ("FooterSerif/Text"));
		Game.Do ("send skipEvent", "wait 1", "send continueGame", "wait 1", "send itemTap 1");
		Assert.Contains (Game.Text ("Serif/Text"), new[] { "哈哈，好好玩！", "再来一次嘛！", "今天也很开心哦！" });
		Assert.Empty (PlayerLoop.errors);
	}

	[Theory]
	[InlineData (1, 1)]
	[InlineData (3, 2)]
	public void ThePersonalityGoesToTheFirstOfTheMostTappedWhereTheyTie (int iItem, int iPersonality)
	{
		Game.Start ();
		GameManager gm = Game.Manager;
		// The first index is the section and the second the item, and totals count across
		// sections. With iItem 1, items 1, 3 and 5 all have 10, so the first of them, item 1,
		// gives personality 1. With iItem 3, item 1 drops to 5 and items 3 and 5 tie, so item 3
		// gives personality 2.
		gm.gDM.iItemTapValue [0, 1] = iItem == 1 ? 10 : 5;
		gm.gDM.iItemTapValue [0, 3] = 10;
		gm.gDM.iItemTapValue [1, 5] = 10;
		gm.gDM.iNowSection = 3;
		gm.installingParts ();
		Assert.Equal (iPersonality, gm.gDM.iPersonality);
	}

	// Section 6's event, told to its fourth line, where the parts change panel opens.
	static void ToThePartsChangePanel ()
	{
		// Five clears plus the sixth section's clearing taps leave the game at that section's
		// event, whose fourth frame opens the panel.
		Game.PlayTo (5, 1);
		Game.TapUntilClear (1);
		Game.Do ("wait 3");
		for (int i = 0; i < 4; i++) {
			Game.Do ("send FrameTap", "wait 1");
		}
	}

	[Fact]
	public void AtSectionSixAPartCanBeChangedForAnotherOrLeftAsItIs ()
	{
		ToThePartsChangePanel ();
		Assert.NotNull (Game.Find ("PartsChangePanel"));
		int iHair = Game.Data.iPartsNo [3];
		Game.Do ("send changeParts 3");
		Assert.Null (Game.Find ("PartsChangePanel"));
		Assert.NotNull (Game.Find ("AnswerButton/BtnYes"));
		// The change must draw a different hair, and the new number is both saved and drawn on the
		// doll.
		Game.Do ("send changePartsExec 3", "wait 7");
		int iNewHair = Game.Data.iPartsNo [3];
		Assert.NotEqual (iHair, iNewHair);
		Assert.Equal (iNewHair, PlayerPrefs.GetInt ("iPartsNo3"));
		Assert.Equal ("Hair" + iNewHair + "_front", Game.Manager.uisHairFrontWidget.spriteName);
		Game.Do ("send FrameTap", "wait 1", "send FrameTap", "wait 1");
		Assert.True (Game.Find ("Items/Item1").activeInHierarchy);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void AtSectionSixThePartsChangeCanBeDeclined ()
	{
		ToThePartsChangePanel ();
		int[] parts = (int[])Game.Data.iPartsNo.Clone ();
		Game.Do ("send delPartsChangePanel", "wait 4");
		Assert.Null (Game.Find ("PartsChangePanel"));
		Assert.Equal (parts, Game.Data.iPartsNo);
		Assert.True (Game.Find ("Items/Item1").activeInHierarchy);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void AccessoriesAreThreeDifferentOnesDrawnByWeightAndWorn ()
	{
		Game.PlayTo (6, 1);
		Game.TapUntilClear (1);
		// The seventh clear draws accessories into parts slots 8 to 10, each numbered 1 to 11 and
		// marked as obtained.
		Game.Do ("wait 3", "send FrameTap", "wait 1", "send newPartsProduction", "wait 7");
		int[] acc = { Game.Data.iPartsNo [8], Game.Data.iPartsNo [9], Game.Data.iPartsNo [10] };
		Assert.Equal (3, new HashSet<int> (acc).Count);
		foreach (int a in acc) {
			Assert.InRange (a, 1, 11);
			Assert.Equal (1, PlayerPrefs.GetInt ("GetData_8_" + a));
		}
		Assert.NotNull (Game.Manager.goAccessory1);
		Assert.Equal ("accessory_" + acc [0], Game.Manager.goAccessory1.GetComponent<UISprite> ().spriteName);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void EveryAccessoryCanBeDrawnWithoutFault ()
	{
		Game.Start ();
		GameManager gm = Game.Manager;
		gm.gDM.iNowSection = 7;
		// Forty draws, each with a new settings component, check that no draw faults and that the
		// three accessories always differ.
		for (int i = 0; i < 40; i++) {
			gm.gSEM = new GameObject ("Settings").AddComponent<GameSettingMng> ();
			gm.installingParts ();
			Assert.Empty (PlayerLoop.errors);
			Assert.Equal (3, new HashSet<int> { gm.gDM.iPartsNo [8], gm.gDM.iPartsNo [9], gm.gDM.iPartsNo [10] }.Count);
		}
	}
}
