/*
 * Checks the collection room and the dress-up screen, both reached from the settings panel after a
 * restart. Each test builds saved progress by playing or by setting PlayerPrefs keys, then
 * restarts so the game reads it back. It then walks the screens with send and click commands and
 * compares labels, sprite names and parts numbers.
 */
using UnityEngine;
using Xunit;

public class RoomTests
{
	[Fact]
	public void TheCollectionRoomShowsTheRecordAndTurnsItsPages ()
	{
		Game.PlayTo (2, 1);
		int iEyes = Game.Data.iPartsNo [1];
		// Two clears and ending 2_3 are put in the save. After the restart the record shows 2回, 3
		// of 42 parts as round(7.14) = 7%, and 1 of 9 endings as 11%.
		PlayerPrefs.SetInt ("iClearNum", 2);
		PlayerPrefs.SetInt ("ED_2_3", 1);
		Game.Restart ();
		Game.Do ("wait 10", "send callSetting", "send callCompRoom");
		Assert.Equal ("2回", Game.Text ("CompRoom/Record/ClearNum/Num"));
		Assert.Equal (Mathf.Round (3f / 42f * 100) + "%", Game.Text ("CompRoom/Record/ClothNum/Num"));
		Assert.Equal ("11%", Game.Text ("CompRoom/Record/EdPer/Num"));
		Assert.Equal ("✤眼睛✤", Game.Text ("CompRoom/PageContent/PartsLeft"));
		string[] eyes = { "蓝色眼睛", "绿色眼睛", "紫色眼睛", "金色眼睛" };
		for (int i = 1; i <= 4; i++) {
			// Only the eyes drawn in play are named; the other three show question marks.
			Assert.Equal (i == iEyes ? eyes [i - 1] : "???????", Game.Text ("CompRoom/PageContent/PartsLeft/Parts" + i));
		}
		Assert.Equal ("陶瓷身体", Game.Text ("CompRoom/PageContent/PartsRight/Parts1"));
		Assert.False (Game.Find ("CompRoom/PageContent/PartsRight/Parts2").activeSelf);
		Game.Do ("send changeCompRoom 2");
		Assert.Equal ("✤头发✤", Game.Text ("CompRoom/PageContent/PartsLeft"));
		// From page 2 the next button points at page 3; from page 5, the endings page, it wraps to
		// 1.
		Assert.Equal (3, Game.Find ("CompRoom/Btn/Next").GetComponent<GameButtonManager> ().intArgument);
		Game.Do ("send changeCompRoom 5");
		Assert.Equal ("悲伤的结局（爱）", Game.Text ("CompRoom/PageContentED/PartsLeft/Parts2_3"));
		// An ending not yet seen shows an empty label.
		Assert.Equal ("", Game.Text ("CompRoom/PageContentED/PartsLeft/Parts1_1"));
		Assert.Equal (1, Game.Find ("CompRoom/Btn/Next").GetComponent<GameButtonManager> ().intArgument);
		Game.Do ("send changeCompRoom 1");
		Assert.Equal ("✤眼睛✤", Game.Text ("CompRoom/PageContent/PartsLeft"));
		Game.Do ("send delCompRoom", "wait 1");
		Assert.Null (Game.Find ("CompRoom"));
		Assert.True (Game.Find ("Items").activeSelf);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void EveryPartAndEndingCollectedIsAHundredPercent ()
	{
		Game.Start ();
		GameSettingMng gSEM = Game.Manager.gSEM;
		// Every slot from 1 to one below iTotalPartsKind gets each number up to its count,
		// accessories get 1 to 11, and all 9 endings (three by three) are marked, so both rates
		// should read 100%.
		for (int a = 1; a < gSEM.iTotalPartsKind; a++) {
			for (int b = 1; b <= gSEM.iPartsNoNum [a]; b++) {
				PlayerPrefs.SetInt ("GetData_" + a + "_" + b, 1);
			}
		}
		for (int c = 1; c <= 11; c++) {
			PlayerPrefs.SetInt ("GetData_8_" + c, 1);
		}
		for (int p = 1; p <= 3; p++) {
			for (int t = 1; t <= 3; t++) {
				PlayerPrefs.SetInt ("ED_" + p + "_" + t, 1);
			}
		}
		// As an ending leaves it: the next start resets the play.
		PlayerPrefs.SetInt ("resetFlg", 1);
		Game.Restart ();
		Game.PassTutorial ();
		Game.Do ("send callSetting", "send callCompRoom");
		Assert.Equal ("100%", Game.Text ("CompRoom/Record/ClothNum/Num"));
		Assert.Equal ("100%", Game.Text ("CompRoom/Record/EdPer/Num"));
	}

	[Fact]
	public void DressUpStepsThroughWhatWasObtainedAndPutsTheSavedDollBack ()
	{
		// PlayTo cycles through the listed items, so the seven clears use items 2, 5, 1, 2, 1, 1
		// and 1 in turn. The ending is then watched and the doll saved to gallery slot 1.
		Game.PlayTo (7, 2, 5, 1, 2, 1, 1, 1);
		Game.WatchEnding ();
		Game.Do ("send callGallery", "wait 1", "send saveGallery 1", "click FooterSerif/FooterBtn");
		int[] parts = (int[])Game.Data.iPartsNo.Clone ();
		for (int c = 1; c <= 11; c++) {
			PlayerPrefs.SetInt ("GetData_8_" + c, 1);
		}
		Game.Restart ();
		GameManager gm = Game.Manager;
		Game.Do ("wait 10", "send callSetting", "send callDressUp", "wait 1");
		Assert.NotNull (Game.Find ("DressUpPanel"));
		Assert.True (Game.Data.bDressUpFlg);
		Assert.Equal ("face_eye" + parts [1], gm.uisEyes.spriteName);
		int iFirstHair = 1;
		// Dress up should step the hair to the lowest number marked as obtained.
		while (PlayerPrefs.GetInt ("GetData_3_" + iFirstHair) == 0) {
			iFirstHair++;
		}
		Game.Do ("send dressUpChange 3");
		Assert.Equal ("Hair" + iFirstHair + "_front", gm.uisHairFrontWidget.spriteName);
		// The accessory steps go as follows: the first press hides the left arm, the second shows
		// accessory_2 with the arm back, nine more reach the eleventh (a wing object), and one
		// more wraps to none, 0.
		Game.Do ("send dressUpChange 8");
		Assert.False (gm.uisArmLeft.enabled);
		Game.Do ("send dressUpChange 8");
		Assert.Equal ("accessory_2", gm.goAccessory1.GetComponent<UISprite> ().spriteName);
		Assert.True (gm.uisArmLeft.enabled);
		for (int c = 3; c <= 11; c++) {
			Game.Do ("send dressUpChange 8");
		}
		Assert.Equal ("AccessoryWing(Clone)", gm.goAccessory1.name);
		Game.Do ("send dressUpChange 8");
		Assert.Equal (0, Game.Data.iPartsNo [8]);
		Game.Do ("send dressUpChange 11", "send dressUpChange 12", "send dressUpChange 14");
		Assert.Equal ("face_eyebrows1", gm.uisEyebrows.spriteName);
		Assert.Equal ("face_mouth2", gm.uisMouth.spriteName);
		Assert.NotNull (Game.Find ("Bg1"));
		Game.Do ("send dressUpChange 15", "send dressUpTap");
		Assert.Contains ("Voice/ItemTap/u1_", Game.Screen);
		Game.Do ("send onOffDressUpBtn");
		Assert.False (Game.Find ("DressUpPanel/ChangeBtn1").activeSelf);
		Assert.Equal ("onOffDressUpBtn", Game.Find ("DressUpPanel").GetComponent<GameButtonManager> ().functionName);
		// Hiding the buttons turns the whole panel into the button that shows them again.
		Game.Do ("click DressUpPanel");
		Assert.True (Game.Find ("DressUpPanel/ChangeBtn1").activeSelf);
		Game.Do ("send delDressUp", "wait 1");
		Assert.Null (Game.Find ("DressUpPanel"));
		Assert.NotNull (Game.Find ("SettingPanel"));
		// Leaving dress up restores the live parts, which after the ending hold no hair.
		Assert.False (Game.Data.bDressUpFlg);
		Assert.Equal (0, Game.Data.iPartsNo [3]);
		Assert.Empty (PlayerLoop.errors);
	}
}
