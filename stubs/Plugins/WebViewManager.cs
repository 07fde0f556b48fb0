// Stand-in for the web view plug-in's WebViewManager (not rebuilt here): prints the page that it is
// asked to show, and when it is hidden.
using System;

public class WebViewManager
{
	public static WebViewManager instance = new WebViewManager ();

	public void setShow (string url, int left, int top, int right, int bottom)
	{
		Console.WriteLine ("[web view] shows " + url);
	}

	public void setHide ()
	{
		Console.WriteLine ("[web view] hidden");
	}
}
