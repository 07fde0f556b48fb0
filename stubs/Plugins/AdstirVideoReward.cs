// Stand-in for the Adstir video reward plug-in (an ad service, not rebuilt here): Load answers
// OnLoad; Show plays the video to its end at once, then answers OnComplete and OnClose.
using System;

public class AdstirVideoReward
{
	public static Action<int> OnLoad;
	public static Action<int> OnFailToLoad;
	public static Action<int> OnComplete;
	public static Action<int> OnCancel;
	public static Action<int> OnClose;

	public static void SetMediaUserID (string userId)
	{
	}

	public static void Init (string media, int[] spots)
	{
		Console.WriteLine ("[video ad] ready for media " + media);
	}

	public static void Load (int spot)
	{
		OnLoad (spot);
	}

	public static void Show (int spot)
	{
		Console.WriteLine ("[video ad] played to its end");
		OnComplete (spot);
		OnClose (spot);
	}
}
