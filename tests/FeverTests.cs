/*
 * Drives the game through the Game harness to check the fairy that offers the video ad, the normal
 * and super fevers that rewards grant, and the idle doll's eye and blink animation. Each test
 * starts from a fresh save and steps simulated time with wait commands. Each test except the
 * clear-factor one ends by expecting no logged errors.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FeverTests
{
	[Fact]
	public void TheFairyComesWithItsFirstMessageLeavesAndComesBackWithItsText ()
	{
		Game.Start ();
		Game.PassTutorial ();
		// The fairy is absent 29 seconds after the tutorial, present by 30.5 and showing its
		// message by 32. Once the message is dismissed it leaves within 12 seconds and is back
		// within another 30.
		Game.Do ("wait 29");
		Assert.Null (Game.Find ("Fairy"));
		Game.Do ("wait 1.5");
		Assert.NotNull (Game.Find ("Fairy"));
		Game.Do ("wait 1.5");
		Assert.NotNull (Game.Find ("FairyMsg"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iFirstMovieFlg"));
		Game.Do ("send delFairyMsg", "wait 12");
		Assert.Null (Game.Find ("Fairy"));
		Game.Do ("wait 30");
		Assert.NotNull (Game.Find ("Fairy"));
		Assert.NotNull (Game.Find ("ApperTxt"));
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void TheVideoAdRewardsASuperFeverThatMultipliesTapsUntilItsTimeRunsOut ()
	{
		Game.Start ();
		Game.PassTutorial ();
		Game.Do ("wait 33", "send delFairyMsg", "send tapFairy");
		Assert.NotNull (Game.Find ("MoviePanel"));
		Assert.Null (Game.Find ("Fairy"));
		Game.Do ("send Show", "wait 1");
		Assert.Null (Game.Find ("MoviePanel"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iSuperFeverNum"));
		Assert.Equal ("1", Game.Text ("SuperFeverBtn/Text1"));
		Game.Do ("wait 31");
		Assert.NotNull (Game.Find ("Fairy"));
		// Argument 1 starts the super fever, which uses up the banked one and sets the tap factor
		// to 5, so a single tap lifts the 40 tutorial taps to 45.
		Game.Do ("send startFeverTime 1");
		Assert.DoesNotContain ("Fairy", Game.Screen);
		Assert.Equal (0, PlayerPrefs.GetInt ("iSuperFeverNum"));
		Assert.Null (Game.Find ("SuperFeverBtn"));
		Assert.Equal (5, Game.Manager.gSEM.iTapKeisu);
		Game.Do ("send itemTap 2", "wait 10");
		Assert.Equal (45, Game.Data.iTotalTapValue);
		// Half the gauge is left after 10 seconds and the factor is back at 1 after 20, which puts
		// the super fever's length near 20 seconds.
		Assert.InRange (Game.Find ("TimeGuageText/TimeGuage").GetComponent<UISprite> ().fillAmount, 0.4f, 0.6f);
		Assert.Contains ("Bgm/fever (loop)", Game.Screen);
		Game.Do ("wait 10");
		Assert.Equal (1, Game.Manager.gSEM.iTapKeisu);
		Assert.Null (Game.Find ("TimeGuageText"));
		Assert.False (Game.Manager.FTM.isSuperFeverTime ());
		Assert.Contains ("Bgm/BGM", Game.Screen);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void AFeverIsRefusedBeforeTheTutorialEndsOrWhileOneRuns ()
	{
		Game.Start ();
		Game.Data.calucFeverNum (2);
		Game.Do ("send startFeverTime 2");
		Assert.False (Game.Manager.FTM.isFeverTime ());
		Game.PassTutorial ();
		// Two fevers are banked, but the second send while the first runs is refused, so one is
		// left; a normal fever gives factor 3.
		Game.Do ("send startFeverTime 2", "send startFeverTime 2");
		Assert.True (Game.Manager.FTM.isFeverTime ());
		Assert.Equal (1, Game.Data.iFeverNum);
		Assert.Equal (3, Game.Manager.gSEM.iTapKeisu);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void AfterAClearAFeverEndsOnTheClearTapFactor ()
	{
		Game.Start ();
		Game.PassTutorial ();
		Game.Data.clearFlg = 1;
		Game.Data.calucFeverNum (1);
		// With clearFlg set, the fever is over within 11 seconds and leaves the clear factor in
		// place of the base one.
		Game.Do ("send startFeverTime 2", "wait 11");
		Assert.Equal (Game.Manager.gSEM.iTapKeisuClear, Game.Manager.gSEM.iTapKeisu);
	}

	[Fact]
	public void TheIdleDollMovesItsEyesAndBlinks ()
	{
		Game.PlayTo (1, 1);
		GameManager gm = Game.Manager;
		Game.Do ("send itemTap 1");
		Assert.False (gm.uisaMabuta.enabled);
		bool bEyesMoved = false, bEyesStopped = false, bBlinked = false;
		// The loop takes up to 6000 steps of 0.1 seconds, 600 simulated seconds. The eyes count as
		// stopped only after a moving mark with a nonzero x offset has been seen and has then gone
		// from the screen.
		for (int i = 0; i < 6000 && !(bEyesStopped && bBlinked); i++) {
			Game.Do ("wait 0.1");
			bool bMarked = Regex.IsMatch (Game.Screen, @"\n +Eyes \[face_eye\d\] \(moving\)\n");
			bEyesStopped |= bEyesMoved && !bMarked;
			bEyesMoved |= bMarked && gm.goEyes.transform.localPosition.x != 0f;
			bBlinked |= gm.uisaMabuta.enabled;
		}
		Assert.True (bEyesStopped);
		Assert.True (bBlinked);
		Assert.Empty (PlayerLoop.errors);
	}
}
