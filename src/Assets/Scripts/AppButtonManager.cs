/*
 * On click, sends functionName to TargetObj, or else to the GameManager-tagged object, passing
 * intArgument unless it is zero; the click is skipped while MsButtonFlg is off or the name is
 * empty.
 */
using UnityEngine;

public class AppButtonManager : MonoBehaviour {
	public string functionName;
	public int intArgument;
	public GameObject TargetObj;

	void OnClick () {
		if(functionName == string.Empty || !BtnActController.MsButtonFlg){
			return;
		}
		GameObject goTarget = TargetObj;
		if(goTarget == null){
			goTarget = GameObject.FindGameObjectWithTag("GameManager");
		}
		if(intArgument != 0){
			goTarget.SendMessage(functionName, intArgument);
		}else{
			goTarget.SendMessage(functionName);
		}
	}
}
