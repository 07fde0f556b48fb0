using System;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartGoesThroughTheOpeningToTheTitleAndTheDoll ()
	{
		Game.Start ();
		Assert.Equal (1, PlayerPrefs.GetInt ("iOPShowFlg"));
		Game.Do ("wait 1");
		Assert.NotNull (Game.Find ("Title"));
		Game.Do ("wait 9");
		Assert.Null (Game.Find ("Title"));
		string sBg = DateTime.Now.Hour >= 6 && DateTime.Now.Hour < 17 ? "Bg1" : DateTime.Now.Hour >= 17 && DateTime.Now.Hour < 19 ? "Bg2" : "Bg3";
		Assert.NotNull (Game.Find (sBg));
		Assert.NotNull (Game.Find ("CharaStand"));
		Assert.NotNull (Game.Find ("TutorialPanel(Clone)"));
		Assert.Equal ("50", Game.Find ("TotalCounter/Number").GetComponent<UILabel> ().text);
		for (int i = 1; i <= 5; i++) {
			Assert.True (Game.Find ("Items/Item" + i).activeInHierarchy);
		}
		Assert.Empty (PlayerLoop.errors);
	}
}
