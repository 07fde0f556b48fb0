// Stand-in for UnityEngine.PlayerPrefs (Unity engine): saved ints and strings, written by Save to
// the file PlayerPrefs.txt under Application.persistentDataPath and read back from it.
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string sLoadedFrom;

		static string file { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values {
			get {
				if (sLoadedFrom != file) {
					sLoadedFrom = file;
					values = new Dictionary<string, object> ();
					if (File.Exists (sLoadedFrom)) {
						foreach (string sLine in File.ReadAllLines (sLoadedFrom)) {
							string[] parts = sLine.Split ('\t');
							string sValue = Unescape (parts [2]);
							values [Unescape (parts [1])] = parts [0] == "i" ? (object)int.Parse (sValue) : sValue;
						}
					}
				}
				return values;
			}
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			object value;
			return Values.TryGetValue (key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Values [key] = value;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			object value;
			return Values.TryGetValue (key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			Values [key] = value;
		}

		public static bool HasKey (string key)
		{
			return Values.ContainsKey (key);
		}

		/// <summary>
		/// Only Save writes the prefs to disk in this stub, so values set without a later Save are
		/// lost; Unity also saves PlayerPrefs by itself when the application quits.
		/// </summary>
		public static void Save ()
		{
			StringBuilder sb = new StringBuilder ();
			foreach (KeyValuePair<string, object> kv in Values) {
				sb.Append (kv.Value is int ? "i" : "s").Append ('\t').Append (Escape (kv.Key)).Append ('\t').Append (Escape (kv.Value.ToString ())).Append ('\n');
			}
			File.WriteAllText (file, sb.ToString ());
		}

		static string Escape (string s)
		{
			return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n");
		}

		static string Unescape (string s)
		{
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				if (s [i] == '\\' && i + 1 < s.Length) {
					i++;
					sb.Append (s [i] == 't' ? '\t' : s [i] == 'n' ? '\n' : s [i]);
				} else {
					sb.Append (s [i]);
				}
			}
			return sb.ToString ();
		}
	}
}
