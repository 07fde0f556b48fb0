// Stand-in for the Unity player loop (Unity engine), which the host drives: the scenes that the host
// registers and Application.LoadLevel builds, the frames (Awake, Start, Update, Invoke timers,
// coroutines, delayed Destroy, level loads), SendMessage, prefab clones, and the screen written as
// text. An exception inside the game's code is logged (to stderr and to errors) and play goes on, as
// in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		/// <summary>
		/// Each Frame advances game time by exactly this much, whereas Unity's frame time follows
		/// the device's real frame rate.
		/// </summary>
		public const float fFrameTime = 0.02f;
		public static List<string> errors = new List<string> ();
		internal static List<GameObject> objects = new List<GameObject> ();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>> ();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static string sPendingLevel;
		static int iFrame;

		public static void AddScene (string name, Action build)
		{
			scenes [name] = build;
		}

		internal static void RequestLevel (string name)
		{
			sPendingLevel = name;
		}

		public static void Run (float seconds)
		{
			for (float f = 0f; f < seconds - fFrameTime / 2; f += fFrameTime) {
				Frame ();
			}
		}

		public static void Frame ()
		{
			LoadPendingLevel ();
			iFrame++;
			Time.deltaTime = fFrameTime;
			Time.dTime += fFrameTime;
			StartNew ();
			// Of the per-frame messages only Update is sent here; Unity also sends LateUpdate and
			// FixedUpdate, which never run in this loop.
			foreach (MonoBehaviour mb in Behaviours ()) {
				if (mb.bStarted && Live (mb)) {
					Call (mb, "Update");
				}
			}
			foreach (MonoBehaviour mb in Behaviours ()) {
				foreach (KeyValuePair<string, double> i in mb.invokes.ToArray ()) {
					if (i.Value <= Time.dTime + 1e-6 && !mb.bDestroyed && mb.invokes.Remove (i)) {
						Call (mb, i.Key, true);
					}
				}
			}
			foreach (MonoBehaviour mb in Behaviours ()) {
				foreach (Coroutine c in mb.coroutines.ToArray ()) {
					if (!c.bDone && iFrame >= c.iResumeFrame && Time.dTime + 1e-6 >= c.dResumeAt) {
						Step (c);
					}
				}
			}
			foreach (KeyValuePair<Object, double> d in destroys.ToArray ()) {
				if (d.Value <= Time.dTime + 1e-6 && destroys.Remove (d)) {
					DestroyNow (d.Key);
				}
			}
			LoadPendingLevel ();
		}

		// As Unity does before the player's input reaches a scene: the pending level loads and the
		// scripts not yet started start.
		public static void Settle ()
		{
			do {
				LoadPendingLevel ();
				StartNew ();
			} while (sPendingLevel != null);
		}

		static void StartNew ()
		{
			foreach (MonoBehaviour mb in Behaviours ()) {
				if (mb.bAwoken && !mb.bStarted && Live (mb)) {
					mb.bStarted = true;
					Call (mb, "Start");
				}
			}
		}

		static List<MonoBehaviour> Behaviours ()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject go in objects.ToArray ()) {
				foreach (Component c in go.components) {
					if (c is MonoBehaviour) {
						list.Add ((MonoBehaviour)c);
					}
				}
			}
			return list;
		}

		static bool Live (MonoBehaviour mb)
		{
			return !mb.bDestroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static void LoadPendingLevel ()
		{
			for (int i = 0; i < 8 && sPendingLevel != null; i++) {
				string sLevel = sPendingLevel;
				sPendingLevel = null;
				foreach (GameObject go in objects.ToArray ()) {
					if ((object)go.transform.tParent == null) {
						DestroyNow (go);
					}
				}
				destroys.Clear ();
				Action build;
				if (scenes.TryGetValue (sLevel, out build)) {
					build ();
				} else {
					LogError ("Level '" + sLevel + "' couldn't be loaded because it has not been added to the build settings.");
				}
			}
		}

		internal static void ScheduleDestroy (Object obj, float t)
		{
			destroys.Add (new KeyValuePair<Object, double> (obj, Time.dTime + t));
		}

		static void DestroyNow (Object obj)
		{
			if (obj.bDestroyed) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) {
				if (!(obj is Transform)) {
					DestroyComponent ((Component)obj);
				}
				return;
			}
			foreach (Transform t in go.transform.children.ToArray ()) {
				DestroyNow (t.gameObject);
			}
			foreach (Component c in go.components.ToArray ()) {
				DestroyComponent (c);
			}
			if ((object)go.transform.tParent != null) {
				go.transform.tParent.children.Remove (go.transform);
			}
			objects.Remove (go);
			go.bDestroyed = true;
		}

		static void DestroyComponent (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				StopAll (mb);
				mb.invokes.Clear ();
				if (mb.bAwoken) {
					Call (mb, "OnDestroy");
				}
			}
			c.bDestroyed = true;
			if (!(c is Transform)) {
				c.gameObject.components.Remove (c);
			}
		}

		static void StopAll (MonoBehaviour mb)
		{
			foreach (Coroutine c in mb.coroutines) {
				c.bDone = true;
			}
			mb.coroutines.Clear ();
		}

		internal static GameObject Instantiate (GameObject original)
		{
			GameObject go = Clone (original, null);
			go.name = original.name + "(Clone)";
			ActiveChanged (go, false);
			return go;
		}

		static GameObject Clone (GameObject src, Transform tParent)
		{
			GameObject go = new GameObject (src.name);
			go.tag = src.tag;
			go.bActive = src.bActive;
			go.bPrefab = src.bPrefab;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.localRotation = src.transform.localRotation;
			if ((object)tParent != null) {
				go.transform.tParent = tParent;
				tParent.children.Add (go.transform);
			}
			foreach (Component c in src.components) {
				if (!(c is Transform)) {
					go.components.Add (c.CloneFor (go));
				}
			}
			foreach (Transform t in src.transform.children) {
				Clone (t.gameObject, go.transform);
			}
			return go;
		}

		internal static void SetParent (Transform t, Transform tParent)
		{
			bool bWasActive = t.gameObject.activeInHierarchy;
			if ((object)t.tParent != null) {
				t.tParent.children.Remove (t);
			}
			t.tParent = tParent;
			if ((object)tParent != null) {
				tParent.children.Add (t);
			}
			ActiveChanged (t.gameObject, bWasActive);
		}

		// Awake for what has become active; coroutines end for what has gone inactive.
		internal static void ActiveChanged (GameObject go, bool bWasActive)
		{
			bool bActiveNow = go.activeInHierarchy;
			if (bWasActive == bActiveNow) {
				return;
			}
			List<GameObject> subtree = new List<GameObject> { go };
			for (int i = 0; i < subtree.Count; i++) {
				foreach (Transform t in subtree [i].transform.children) {
					subtree.Add (t.gameObject);
				}
			}
			// A change here only runs Awake or stops coroutines; OnEnable and OnDisable, which
			// Unity sends when an object turns active or inactive, are never called.
			foreach (GameObject g in subtree) {
				foreach (Component c in g.components.ToArray ()) {
					if (!bActiveNow && c is MonoBehaviour) {
						StopAll ((MonoBehaviour)c);
					} else if (bActiveNow) {
						Awaken (c);
					}
				}
			}
		}

		internal static void Awaken (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.bAwoken && mb.gameObject.activeInHierarchy) {
				mb.bAwoken = true;
				Call (mb, "Awake");
			}
		}

		internal static Coroutine StartCoroutine (MonoBehaviour mb, string sMethod, object value)
		{
			MethodInfo m = FindMethod (mb.GetType (), sMethod, value != null);
			if (m == null || m.ReturnType != typeof (IEnumerator)) {
				LogError ("Coroutine '" + sMethod + "' couldn't be started!");
				return null;
			}
			return StartCoroutine (mb, (IEnumerator)Invoke (mb, m, value != null, value), sMethod);
		}

		internal static Coroutine StartCoroutine (MonoBehaviour mb, IEnumerator routine, string sName)
		{
			if (routine == null) {
				return null;
			}
			if (!mb.gameObject.activeInHierarchy) {
				LogError ("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = mb, sName = sName, routine = routine };
			mb.coroutines.Add (c);
			Step (c);
			return c;
		}

		static void Step (Coroutine c)
		{
			bool bMore;
			try {
				bMore = c.routine.MoveNext ();
			} catch (Exception e) {
				LogException (e);
				bMore = false;
			}
			if (!bMore || c.bDone) {
				c.bDone = true;
				c.owner.coroutines.Remove (c);
				return;
			}
			// Any yielded value other than WaitForSeconds resumes on the next frame; Unity instead
			// waits until a yielded Coroutine has finished.
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			c.iResumeFrame = iFrame + 1;
			c.dResumeAt = w == null ? 0 : Time.dTime + w.fSeconds;
		}

		internal static void SendMessage (GameObject go, string sMethod, object value, bool bHasArg, bool bRequireReceiver)
		{
			bool bFound = false;
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				MethodInfo m = mb == null ? null : FindMethod (mb.GetType (), sMethod, bHasArg);
				if (m != null) {
					bFound = true;
					object r = Invoke (mb, m, bHasArg, value);
					if (r is IEnumerator) {
						StartCoroutine (mb, (IEnumerator)r, sMethod);
					}
				}
			}
			if (!bFound && bRequireReceiver) {
				LogError ("SendMessage " + sMethod + " has no receiver!");
			}
		}

		// A tap, as NGUI's camera gives it: OnClick to an active object whose collider is not off.
		public static bool Click (GameObject go)
		{
			// An object with no BoxCollider at all still takes the tap here, while NGUI's camera
			// finds tap targets only through their colliders.
			BoxCollider bc = (BoxCollider)go.FindComponent (typeof (BoxCollider));
			if (!go.activeInHierarchy || (bc != null && !bc.enabled)) {
				return false;
			}
			SendMessage (go, "OnClick", null, false, false);
			return true;
		}

		// A message (Awake, Start, Update, OnDestroy, an Invoke): nothing happens where the script
		// has no such method, but for an Invoke.
		static void Call (MonoBehaviour mb, string sMethod, bool bRequired = false)
		{
			MethodInfo m = FindMethod (mb.GetType (), sMethod, false);
			if (m == null) {
				if (bRequired) {
					LogError ("Trying to Invoke method: " + mb.GetType ().Name + "." + sMethod + " couldn't be called.");
				}
				return;
			}
			object r = Invoke (mb, m, false, null);
			if (r is IEnumerator) {
				StartCoroutine (mb, (IEnumerator)r, sMethod);
			}
		}

		static object Invoke (MonoBehaviour mb, MethodInfo m, bool bHasArg, object value)
		{
			ParameterInfo[] ps = m.GetParameters ();
			object[] args = new object[ps.Length];
			try {
				for (int i = 0; i < ps.Length; i++) {
					if (i == 0 && bHasArg) {
						Type t = ps [0].ParameterType;
						args [0] = value == null || t.IsInstanceOfType (value) ? value : Convert.ChangeType (value, t);
					} else if (ps [i].HasDefaultValue) {
						args [i] = ps [i].DefaultValue;
					} else {
						LogError ("Failed to call function " + m.Name + " of class " + mb.GetType ().Name + ": it takes a parameter that was not given.");
						return null;
					}
				}
				return m.Invoke (mb, args);
			} catch (Exception e) {
				LogException (e);
				return null;
			}
		}

		static MethodInfo FindMethod (Type type, string sMethod, bool bHasArg)
		{
			string sKey = type.FullName + "." + sMethod + "/" + bHasArg;
			MethodInfo found;
			if (methods.TryGetValue (sKey, out found)) {
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == sMethod && (found == null || m.GetParameters ().Length == (bHasArg ? 1 : 0))) {
						found = m;
					}
				}
			}
			methods [sKey] = found;
			return found;
		}

		internal static Type FindType (string sName)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies ()) {
				foreach (Type t in a.GetTypes ()) {
					if (t.Name == sName && typeof (Component).IsAssignableFrom (t)) {
						return t;
					}
				}
			}
			return null;
		}

		internal static void LogError (string sMessage)
		{
			errors.Add (sMessage);
			Console.Error.WriteLine (sMessage);
		}

		internal static void LogException (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) {
				e = e.InnerException;
			}
			LogError (e.GetType ().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// The screen as text: each active object with what it shows, then the sounds playing.
		public static string DescribeScreen ()
		{
			StringBuilder sb = new StringBuilder ();
			List<string> sounds = new List<string> ();
			foreach (GameObject go in objects.ToArray ()) {
				if ((object)go.transform.tParent == null) {
					Describe (go, 0, sb);
				}
				foreach (Component c in go.components) {
					AudioSource a = c as AudioSource;
					if (a != null && a.isPlaying) {
						sounds.Add (a.clip.name + (a.loop ? " (loop)" : ""));
					}
				}
			}
			sb.Append ("audio: ").Append (sounds.Count == 0 ? "-" : string.Join (", ", sounds)).Append ('\n');
			return sb.ToString ();
		}

		static void Describe (GameObject go, int iDepth, StringBuilder sb)
		{
			if (!go.activeInHierarchy) {
				return;
			}
			sb.Append (' ', iDepth * 2).Append (go.name);
			foreach (Component c in go.components) {
				sb.Append (c.Describe ());
			}
			sb.Append ('\n');
			foreach (Transform t in go.transform.children) {
				Describe (t.gameObject, iDepth + 1, sb);
			}
		}
	}
}
