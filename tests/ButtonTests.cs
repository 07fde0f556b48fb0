/*
 * Checks the buttons, the game status and the settings by driving a running game through Game's
 * helpers and then reading its objects, its saved values and PlayerLoop.errors. Receiver stands in
 * for whatever a button calls: it catches the argument passed to a function named take, so a test
 * can see in what form the button passed it. Each test starts with its own Game.Start. Statics
 * that outlive a restart are set back by hand before the test ends.
 */
using System;
using UnityEngine;
using Xunit;

// Takes what a button sends, to see its argument.
public class Receiver : MonoBehaviour
{
	/// <summary>
	/// The default is a string that no test expects, so an assertion passes only once take has
	/// really been called.
	/// </summary>
	public object got = "nothing";

	/// <summary>
	/// Private and reached only by name, as a button's functionName "take". The object parameter
	/// keeps whatever form the button picked: an int, a string or a string pair.
	/// </summary>
	void take (object arg)
	{
		got = arg;
	}
}

public class ButtonTests
{
	/// <summary>
	/// Puts the button under the object tagged MainPanel and names it "Button" plus the function,
	/// which is the path the click commands use. bZero and bSelf set zeroFlg and selfFlg.
	/// </summary>
	static GameButtonManager Button (string sFunction, int iArg, string sArg, bool bZero = false, bool bSelf = true)
	{
		GameObject go = new GameObject ("Button" + sFunction);
		go.transform.parent = GameObject.FindGameObjectWithTag ("MainPanel").transform;
		GameButtonManager gbm = go.AddComponent<GameButtonManager> ();
		gbm.functionName = sFunction;
		gbm.intArgument = iArg;
		gbm.strArgument = sArg;
		gbm.zeroFlg = bZero;
		gbm.selfFlg = bSelf;
		return gbm;
	}

	[Fact]
	public void AGameButtonSendsItsFunctionWithItsArgumentsToTheGameManager ()
	{
		Game.Start ();
		Game.PassTutorial ();
		Button ("itemTap", 2, "");
		Game.Do ("click ButtonitemTap");
		// An itemTap button with argument 2 is expected to raise iItemTapValue[0, 2] to 1.
		Assert.Equal (1, Game.Data.iItemTapValue [0, 2]);
		// The Receiver sits on the game manager's object, so a selfFlg button's "take" reaches it
		// there.
		Receiver r = Game.Manager.gameObject.AddComponent<Receiver> ();
		GameButtonManager gbm = Button ("take", 3, "three");
		Game.Do ("click Buttontake");
		// When both the int and the string argument are set, they arrive together as the string
		// pair {"3", "three"}.
		Assert.Equal (new[] { "3", "three" }, r.got);
		gbm.intArgument = 0;
		Game.Do ("click Buttontake");
		// With the int at 0, only the string is passed.
		Assert.Equal ("three", r.got);
		gbm.strArgument = "";
		gbm.zeroFlg = true;
		Game.Do ("click Buttontake");
		// With zeroFlg on and both arguments empty, the int 0 is passed.
		Assert.Equal (0, r.got);
		gbm.functionName = "";
		Game.Do ("click Buttontake");
		// With an empty function name, got still holds 0 from the step before.
		Assert.Equal (0, r.got);
		gbm.functionName = "callSetting";
		gbm.zeroFlg = false;
		Game.Do ("click Buttontake");
		Assert.NotNull (Game.Find ("SettingPanel"));
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void AGameButtonNotForTheGameManagerSendsToItsRoot ()
	{
		Game.Start ();
		Receiver r = GameObject.FindGameObjectWithTag ("MainPanel").AddComponent<Receiver> ();
		Button ("take", 5, "", false, false);
		Game.Do ("click Buttontake");
		// With selfFlg off, the call goes to the button's root, here MainPanel, and the bare int 5
		// arrives.
		Assert.Equal (5, r.got);
	}

	[Fact]
	public void AnAppButtonSendsToItsTargetOrTheGameManagerWhileButtonsMayAct ()
	{
		Game.Start ();
		Game.PassTutorial ();
		Game.Do ("send callSetting", "send callCompRoom");
		GameButtonManager gbmNext = Game.Find ("CompRoom/Btn/Next").GetComponent<GameButtonManager> ();
		gbmNext.functionName = "changeCompRoom";
		Game.Do ("click CompRoom/Btn/Next");
		Assert.Equal ("✤头发✤", Game.Text ("CompRoom/PageContent/PartsLeft"));
		Game.Do ("send delCompRoom", "send callSetting", "send callWebView");
		AppButtonManager apm = Game.Find ("WebViewClose").GetComponent<AppButtonManager> ();
		apm.functionName = "delWebView";
		// While BtnActController.MsButtonFlg is false the click does nothing and WebViewClose
		// stays. Setting the flag back to true lets the same click remove it.
		BtnActController.MsButtonFlg = false;
		Game.Do ("click WebViewClose");
		Assert.NotNull (Game.Find ("WebViewClose"));
		BtnActController.MsButtonFlg = true;
		Game.Do ("click WebViewClose");
		Assert.Null (Game.Find ("WebViewClose"));
		Receiver r = GameObject.FindGameObjectWithTag ("MainPanel").AddComponent<Receiver> ();
		GameObject go = new GameObject ("AppButton");
		go.transform.parent = r.transform;
		AppButtonManager apmTarget = go.AddComponent<AppButtonManager> ();
		apmTarget.functionName = "take";
		apmTarget.intArgument = 7;
		// TargetObj sends the call to r's object instead of the game manager.
		apmTarget.TargetObj = r.gameObject;
		Game.Do ("click AppButton");
		Assert.Equal (7, r.got);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void TheStatusKeepsItsFlagsAndSavesWhereItSaves ()
	{
		Game.Start ();
		GameStatusMng gSTM = Game.Manager.gSTM;
		// GSMNGPause stays true up to tutorial step 7 and turns false at 8. Asking for 9 leaves 8
		// stored.
		Assert.True (gSTM.GSMNGPause ());
		gSTM.setPPTutorial (7);
		Assert.True (gSTM.GSMNGPause ());
		gSTM.setPPTutorial (8);
		Assert.False (gSTM.GSMNGPause ());
		gSTM.setPPTutorial (9);
		Assert.Equal (8, gSTM.getPPTutorial ());
		Assert.False (gSTM.getFirstEnemy ());
		gSTM.setFirstEnemy ();
		gSTM.finishOP ();
		gSTM.changeEffectFlg (true);
		gSTM.newItemFlgOn ();
		Game.Restart ();
		Assert.Equal (8, PlayerPrefs.GetInt ("Tutorial"));
		Assert.True (Game.Manager.gSTM.getFirstEnemy ());
		Assert.Equal (1, PlayerPrefs.GetInt ("OpFinish"));
		Assert.True (GameStatusMng.bEffectNowFlg);
		Assert.True (GameStatusMng.bNewItemFlg);
		// These statics keep their values across Game.Restart, as the asserts above show, so they
		// are cleared here to stop later tests from starting with them set.
		GameStatusMng.bEffectNowFlg = false;
		GameStatusMng.bNewItemFlg = false;
	}

	[Fact]
	public void TheSettingsGiveTheStartDateOnceTheAddressesAndTheTotals ()
	{
		Game.Start ();
		GameSettingMng gSEM = Game.Manager.gSEM;
		PlayerPrefs.SetString ("gameStart", "2020101");
		gSEM.gameStartDate ();
		Assert.Equal ("2020101", PlayerPrefs.GetString ("gameStart"));
		// After a second Game.Start no start date is kept, so gameStartDate writes today's. It
		// joins year, month and day with no zero padding.
		Game.Start ();
		gSEM = Game.Manager.gSEM;
		gSEM.gameStartDate ();
		Assert.Equal ("" + DateTime.Now.Year + DateTime.Now.Month + DateTime.Now.Day, PlayerPrefs.GetString ("gameStart"));
		Assert.Equal ("https://share.example/tweet", gSEM.getTwitterURL ());
		Assert.Equal ("https://share.example/line", gSEM.getLineURL ());
		Assert.Equal ("https://store.example/review", gSEM.getReviewURL ());
		// The totals are only checked after a one-second wait.
		Game.Do ("wait 1");
		Assert.Equal (100, gSEM.iAccessoryPerTotal);
		Assert.Equal (42, gSEM.iTotalPartsNum);
	}

	[Fact]
	public void TheDevelopmentResetClearsEverySavedValueAndGoesBackThroughTheOpening ()
	{
		// Passing true to Game.Start brings up BtnResetWigdet. The plain Game.Start at 978 leaves
		// it away.
		Game.Start (true);
		Game.Do ("wait 1");
		Assert.NotNull (Game.Find ("BtnResetWigdet"));
		// Each changeResetFlg swaps the widget's sprite, so two calls bring back the first one.
		Game.Do ("send changeResetFlg");
		Assert.Equal ("Button_ZoomCancel", Game.Find ("BtnResetWigdet").GetComponent<UISprite> ().spriteName);
		Game.Do ("send changeResetFlg");
		Assert.Equal ("Button_Plus", Game.Find ("BtnResetWigdet").GetComponent<UISprite> ().spriteName);
		Game.PassTutorial ();
		Game.TapUntilClear (1);
		PlayerPrefs.SetInt ("clearFlg", 1);
		PlayerPrefs.SetInt ("GalleryEndindType1", 2);
		// After allResetPrefs, one itemTap shows 49 on the counter. The saved progress, the clear
		// flags and the gallery are all back at 0, and the tutorial panel opens again.
		Game.Do ("send allResetPrefs", "send itemTap 1");
		Assert.Equal ("49", Game.Text ("TotalCounter/Number"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iOPShowFlg"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iNowSection"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iTutorialEndFlg"));
		Assert.Equal (0, PlayerPrefs.GetInt ("clearFlg"));
		Assert.Equal (0, PlayerPrefs.GetInt ("GalleryEndindType1"));
		Assert.Equal (0, PlayerPrefs.GetInt ("GetData_1_" + Game.Data.iPartsNo [1]));
		Assert.NotNull (Game.Find ("TutorialPanel(Clone)"));
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void WithoutTheDevelopmentSwitchNothingIsCleared ()
	{
		Game.Start ();
		Game.PassTutorial ();
		Game.Do ("send allResetPrefs", "wait 1");
		Assert.Equal (1, PlayerPrefs.GetInt ("iTutorialEndFlg"));
		Assert.Null (Game.Find ("BtnResetWigdet"));
	}
}
