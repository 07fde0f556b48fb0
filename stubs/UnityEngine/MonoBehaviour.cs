// Stand-in for UnityEngine.MonoBehaviour, Coroutine, WaitForSeconds and Time (Unity engine): a
// script's coroutines and Invoke timers, which the player loop (PlayerLoop.cs) runs frame by frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool bAwoken;
		internal bool bStarted;
		internal List<Coroutine> coroutines = new List<Coroutine> ();
		internal List<KeyValuePair<string, double>> invokes = new List<KeyValuePair<string, double>> ();

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return PlayerLoop.StartCoroutine (this, routine, null);
		}

		public Coroutine StartCoroutine (string methodName, object value = null)
		{
			return PlayerLoop.StartCoroutine (this, methodName, value);
		}

		public void StopCoroutine (string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (c.sName == methodName) {
					c.bDone = true;
					coroutines.Remove (c);
				}
			}
		}

		public void Invoke (string methodName, float time)
		{
			invokes.Add (new KeyValuePair<string, double> (methodName, Time.dTime + time));
		}

		public void CancelInvoke (string methodName)
		{
			invokes.RemoveAll (i => i.Key == methodName);
		}

		public bool IsInvoking (string methodName)
		{
			return invokes.Exists (i => i.Key == methodName);
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}

		internal override Component CloneFor (GameObject go)
		{
			MonoBehaviour mb = (MonoBehaviour)base.CloneFor (go);
			mb.bAwoken = false;
			mb.bStarted = false;
			mb.coroutines = new List<Coroutine> ();
			mb.invokes = new List<KeyValuePair<string, double>> ();
			return mb;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string sName;
		internal IEnumerator routine;
		internal double dResumeAt;
		internal int iResumeFrame;
		internal bool bDone;
	}

	public class WaitForSeconds
	{
		internal float fSeconds;

		public WaitForSeconds (float seconds)
		{
			fSeconds = seconds;
		}
	}

	public static class Time
	{
		internal static double dTime;
		/// <summary>
		/// The player loop sets this to a fixed 0.02 each frame; in Unity it is read-only and
		/// follows the real frame time.
		/// </summary>
		public static float deltaTime;
	}
}
