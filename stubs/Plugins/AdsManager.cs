// Stand-in for the ad plug-in's AdsManager (an ad service, not rebuilt here): prints one line for
// each icon, banner or interstitial that the game asks it to show or hide.
using System;

public class AdsManager
{
	public static AdsManager instance = new AdsManager ();

	public void ctrlShowIcon (int iconNo, bool show)
	{
		Console.WriteLine ("[ads] icon " + iconNo + (show ? " shown" : " hidden"));
	}

	public void ctrlShowBanner (int bannerNo, bool show)
	{
		Console.WriteLine ("[ads] banner " + bannerNo + (show ? " shown" : " hidden"));
	}

	public void ctrlShowInters (bool show, float seconds)
	{
		Console.WriteLine ("[ads] interstitial " + (show ? "shown" : "hidden"));
	}
}
