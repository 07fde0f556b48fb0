/*
 * On start, records iOPShowFlg as 1, saves the prefs, then loads MainScene.
 */
using UnityEngine;

//オープニング: 見たことを記録してメインへ
public class OpenningManager : MonoBehaviour {
	void Start () {
		PlayerPrefs.SetInt("iOPShowFlg", 1);
		PlayerPrefs.Save();
		Application.LoadLevel("MainScene");
	}
}
