// Stand-in for the SocialConnector share plug-in (the phone's share sheet, not rebuilt here):
// prints what it is asked to share.
using System;

public static class SocialConnector
{
	public static void Share (string text, string url, string textureUrl)
	{
		Console.WriteLine ("[share] " + text + " " + url.Trim () + " " + textureUrl);
	}
}
