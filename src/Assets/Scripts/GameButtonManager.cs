/*
 * Forwards a UI click to a named method through SendMessage, choosing the target object and the
 * argument type from its Inspector fields.
 */
using UnityEngine;

public class GameButtonManager : MonoBehaviour {
	public string functionName;
	public int intArgument;
	public string strArgument;
	public bool zeroFlg;
	public bool selfFlg = true;

	void OnClick () {
		if(functionName == string.Empty){
			return;
		}
		GameObject goTarget = null;
		// True sends to the GameManager-tagged object, false to this button's root object.
		if(selfFlg){
			goTarget = GameObject.FindGameObjectWithTag("GameManager");
		}else{
			goTarget = gameObject.transform.root.gameObject;
		}
		// When both are set, the number is sent as text with the string in a two-element string
		// array. Otherwise a non-zero int, or 0 with zeroFlg, is sent as an int; then a string;
		// then no argument. For example, intArgument 3 with an empty string sends 3.
		if(intArgument != 0 && strArgument != string.Empty){
			string[] strArgAry;
			string intArg = intArgument.ToString();
			strArgAry = new string[2]{intArg, strArgument};
			goTarget.SendMessage(functionName, strArgAry);
		}else if(intArgument != 0 || (intArgument == 0 && zeroFlg)){
			goTarget.SendMessage(functionName, intArgument);
		}else if(strArgument != string.Empty){
			goTarget.SendMessage(functionName, strArgument);
		}else{
			goTarget.SendMessage(functionName);
		}
	}
}
