using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayTests
{
	[Fact]
	public void AccessoriesAreThreeDifferentOnesDrawnByWeightAndWorn ()
	{
		Game.PlayTo (6, 1);
		Game.TapUntilClear (1);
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
		for (int i = 0; i < 40; i++) {
			gm.gSEM = new GameObject ("Settings").AddComponent<GameSettingMng> ();
			gm.installingParts ();
			Assert.Empty (PlayerLoop.errors);
			Assert.Equal (3, new HashSet<int> { gm.gDM.iPartsNo [8], gm.gDM.iPartsNo [9], gm.gDM.iPartsNo [10] }.Count);
		}
	}
}
