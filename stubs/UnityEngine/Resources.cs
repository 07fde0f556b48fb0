// Stand-in for UnityEngine.Resources, TextAsset and AudioClip (Unity engine). Load reads what
// src/Assets/Resources holds (copied beside the program as Resources/): a .csv or .txt file is a
// TextAsset; a .prefab file is a prefab in its plainest form, a list of lines "component TYPE" and
// "child NAME". Missing art is a blank placeholder: a blank prefab under Prefabs/, a blank (silent,
// one second) AudioClip elsewhere. Nothing is held in memory to unload.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static string sRoot = Path.Combine (AppContext.BaseDirectory, "Resources");

		public static Object Load (string path)
		{
			string sDir = Path.GetDirectoryName (Path.Combine (sRoot, path));
			string sName = Path.GetFileName (path);
			string[] files = Directory.Exists (sDir) ? Directory.GetFiles (sDir, sName + ".*") : new string[0];
			if (files.Length > 0 && files [0].EndsWith (".prefab")) {
				return LoadPrefab (files [0], sName);
			}
			if (files.Length > 0) {
				return new TextAsset { name = sName, text = File.ReadAllText (files [0]) };
			}
			if (path.StartsWith ("Prefabs/")) {
				return new GameObject (sName, true) { bPrefab = true };
			}
			return new AudioClip { name = path };
		}

		static GameObject LoadPrefab (string sFile, string sName)
		{
			GameObject go = new GameObject (sName, true) { bPrefab = true };
			foreach (string sLine in File.ReadAllLines (sFile)) {
				string[] parts = sLine.Split (new[] { ' ' }, 2);
				if (parts [0] == "component") {
					go.AddComponent (PlayerLoop.FindType (parts [1]));
				} else if (parts [0] == "child") {
					GameObject goChild = new GameObject (parts [1], true) { bPrefab = true };
					goChild.transform.tParent = go.transform;
					go.transform.children.Add (goChild.transform);
				}
			}
			return go;
		}

		public static void UnloadAsset (Object assetToUnload)
		{
		}

		public static void UnloadUnusedAssets ()
		{
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}
}
