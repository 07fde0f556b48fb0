// Stand-in for PlayerPrefsX (the PlayerPrefs add-on): int and string arrays kept in PlayerPrefs,
// as a count followed by the items, one a line.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
	public static int[] GetIntArray (string key)
	{
		return Array.ConvertAll (GetStringArray (key, "0", 0), int.Parse);
	}

	public static bool SetIntArray (string key, int[] intArray)
	{
		return SetStringArray (key, Array.ConvertAll (intArray, i => i.ToString ()));
	}

	public static string[] GetStringArray (string key, string defaultValue, int defaultSize)
	{
		if (!PlayerPrefs.HasKey (key)) {
			string[] defaults = new string[defaultSize];
			for (int i = 0; i < defaultSize; i++) {
				defaults [i] = defaultValue;
			}
			return defaults;
		}
		string[] lines = PlayerPrefs.GetString (key).Split ('\n');
		string[] items = new string[int.Parse (lines [0])];
		Array.Copy (lines, 1, items, 0, items.Length);
		return items;
	}

	public static bool SetStringArray (string key, string[] stringArray)
	{
		PlayerPrefs.SetString (key, stringArray.Length + "\n" + string.Join ("\n", stringArray));
		return true;
	}
}
