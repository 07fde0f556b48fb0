// Stand-in for iTween (the tween library): MoveTo moves the object's position to the "x", "y", "z"
// given, over "time" after "delay" (looping back and forth with "looptype" pingPong);
// ShakePosition shakes it by up to the amounts given, then puts it back. Each tween is an iTween
// component that goes when done; a disabled one waits; the screen marks its object while it moves.
// iTweenPath keeps the named paths.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }

	Hashtable args = new Hashtable ();
	bool bShake;
	bool bBegun;
	float fElapsed;
	Vector3 v3From;
	Vector3 v3To;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash [((string)args [i]).ToLower ()] = args [i + 1];
		}
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		target.AddComponent<iTween> ().args = args;
	}

	public static void ShakePosition (GameObject target, Hashtable args)
	{
		iTween it = target.AddComponent<iTween> ();
		it.args = args;
		it.bShake = true;
	}

	float number (string sKey, float fDefault)
	{
		return args.ContainsKey (sKey) ? Convert.ToSingle (args [sKey]) : fDefault;
	}

	Vector3 place {
		get { return args.ContainsKey ("islocal") && (bool)args ["islocal"] ? transform.localPosition : transform.position; }
		set {
			if (args.ContainsKey ("islocal") && (bool)args ["islocal"]) {
				transform.localPosition = value;
			} else {
				transform.position = value;
			}
		}
	}

	internal override string Describe ()
	{
		return enabled && bBegun ? " (moving)" : "";
	}

	void Update ()
	{
		if (args.Count == 0) {
			return;
		}
		fElapsed += Time.deltaTime;
		float fTime = number ("time", 1f);
		float fRun = fElapsed - number ("delay", 0f);
		if (fRun < 0f) {
			return;
		}
		if (!bBegun) {
			bBegun = true;
			v3From = place;
			v3To = bShake ? v3From : new Vector3 (number ("x", v3From.x), number ("y", v3From.y), number ("z", v3From.z));
		}
		float f = fTime <= 0f ? 1f : Mathf.Min (1f, fRun / fTime);
		if (bShake) {
			place = f >= 1f ? v3From : v3From + new Vector3 (number ("x", 0f) * UnityEngine.Random.Range (-1f, 1f), number ("y", 0f) * UnityEngine.Random.Range (-1f, 1f), number ("z", 0f) * UnityEngine.Random.Range (-1f, 1f));
		} else {
			place = v3From + (v3To - v3From) * f;
		}
		if (f < 1f) {
			return;
		}
		if (args.ContainsKey ("looptype") && (LoopType)args ["looptype"] == LoopType.pingPong) {
			fElapsed = number ("delay", 0f);
			Vector3 v3Back = v3From;
			v3From = v3To;
			v3To = v3Back;
		} else {
			Destroy (this);
		}
	}
}

public class iTweenPath : MonoBehaviour
{
	public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath> ();
}
