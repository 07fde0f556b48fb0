// Stand-in for UnityEngine.Application (Unity engine). persistentDataPath is the folder that the
// environment variable GAME_SAVE_DIR names (else a folder under the user's local data); the host may
// set it. LoadLevel builds the named scene at the end of the frame; OpenURL prints the address;
// CaptureScreenshot writes the screen, as text, into the file under persistentDataPath.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string sDataPath;

		public static string persistentDataPath {
			get {
				if (sDataPath == null) {
					sDataPath = Environment.GetEnvironmentVariable ("GAME_SAVE_DIR");
					if (string.IsNullOrEmpty (sDataPath)) {
						sDataPath = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "DollGame");
					}
				}
				Directory.CreateDirectory (sDataPath);
				return sDataPath;
			}
			set { sDataPath = value; }
		}

		public static void LoadLevel (string name)
		{
			PlayerLoop.RequestLevel (name);
		}

		public static void OpenURL (string url)
		{
			Console.WriteLine ("OpenURL: " + url);
		}

		public static void CaptureScreenshot (string filename)
		{
			File.WriteAllText (Path.Combine (persistentDataPath, filename), PlayerLoop.DescribeScreen ());
		}
	}
}
