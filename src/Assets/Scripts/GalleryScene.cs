/*
 * Drives the gallery screen, whose buttons GalleryBtn1..N map to entries kept in PlayerPrefs under
 * keys suffixed with the entry number. When bEDProductionFlg is set, Start rewires the buttons to
 * saveConfirmGallery or saveGallery depending on whether a slot is filled. Otherwise Start dims
 * empty slots. Choosing an entry loads its parts, personality and ending type for a preview with a
 * yes/no confirm. Declining restores the live values from PlayerPrefs, and accepting closes a
 * curtain and hands over to GameManager's endingProduction coroutine. bGalleryFlg stays set for
 * this object's lifetime.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GalleryScene : MonoBehaviour {
	TalkingFrameManager GCtalkingframemanager;
	[NonSerialized]
	public GameObject goBackBtn;
	GameManager gameManagerObj;
	GameDataMng gDM;
	GameObject goPlayConfirm;

	void Awake () {
		gameManagerObj = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		gDM = gameManagerObj.GetComponent<GameDataMng>();
		// Other scripts read this flag; for example, FeverTimeManager keeps its fairy timer
		// paused. OnDestroy clears it.
		gameManagerObj.gDM.bGalleryFlg = true;
	}

	// Use this for initialization
	void Start () {
		if(gameManagerObj.bEDProductionFlg){
			gameObject.GetComponent<UISprite>().enabled =  false;
			string functionNameSet = string.Empty;
			for(int i = 1; i <= gDM.iGalleryNum; i++){
				// A slot counts as filled when its stored ending type is above 0, and filled slots
				// also show their Floppy marker.
				if(PlayerPrefs.GetInt( "GalleryEndindType" + i.ToString(), 0) > 0){
					functionNameSet = "saveConfirmGallery";
					gameObject.transform.FindChild("GalleryBtn" + i.ToString() + "/Floppy").gameObject.SetActive(true);
				}else{
					functionNameSet = "saveGallery";
				}
				gameObject.transform.FindChild("GalleryBtn" + i.ToString()).gameObject.GetComponent<AppButtonManager>().functionName = functionNameSet;
				gameObject.transform.FindChild("GalleryBtn" + i.ToString()).gameObject.GetComponent<AppButtonManager>().TargetObj = null;
			}
		}else{
			for(int i = 1; i <= gDM.iGalleryNum; i++){
				// A stored personality of 0 marks an empty slot, which is greyed to 0.2 and made
				// unclickable.
				if(PlayerPrefs.GetInt("GalleryPersonality" + i.ToString()) == 0){
					GameObject goGalleryBtn = gameObject.transform.FindChild("GalleryBtn" + i.ToString()).gameObject;
					goGalleryBtn.GetComponent<UISprite>().color = new Color(0.2f, 0.2f, 0.2f, 1.0f);
					goGalleryBtn.GetComponent<BoxCollider>().enabled = false;
					goGalleryBtn = null;
				}else{
					gameObject.transform.FindChild("GalleryBtn" + i.ToString() + "/Floppy").gameObject.SetActive(true);
				}
			}	
			goBackBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GalleryScene/BackBtn", gameManagerObj.goUIPanel.transform);
			gameManagerObj.callCommonText("画廊模式@可以查看过去@所有培育出的人偶。 ");
		}
	}

	/// <summary>
	/// Has no caller in this class, so it is reached by name. iGalleryNo is 1-based, matching the
	/// button names.
	/// </summary>
	void galleryEndingPlayConfirm(int iGalleryNo){
		gameManagerObj.goOverlay.SetActive(false);
		gameManagerObj.bTapOKFlg = false;
		gDM.iPartsNo = PlayerPrefsX.GetIntArray("GalleryPartsNo" + iGalleryNo.ToString());
		gDM.iPersonality = PlayerPrefs.GetInt("GalleryPersonality" + iGalleryNo.ToString());
		gameManagerObj.iEndingType = PlayerPrefs.GetInt("GalleryEndindType" + iGalleryNo.ToString());
		gameManagerObj.goCommonText.SetActive(false);
		Destroy(gameManagerObj.goCharaStand);
		gameManagerObj.goCharaStand = null;
		// Ending type 4 shows the plain CharaStand prefab; any other type rebuilds the character
		// with every part kind from 1 to iTotalPartsKind.
		if(gameManagerObj.iEndingType == 4){
			gameManagerObj.goCharaStand = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/CharaStand", gameManagerObj.goUIPanel.transform);
		}else{
			gameManagerObj.callMainChara();
			for(int i = 1; i <= gameManagerObj.gSEM.iTotalPartsKind; i++){
				gameManagerObj.callParts(i);
			}
		}
		goPlayConfirm = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GalleryScene/PlayConfirm", gameManagerObj.goUIPanel.transform);
		GameObject goBtnYes = goPlayConfirm.transform.FindChild("BtnYes").gameObject;
		AppButtonManager YesAppBtnMng = goBtnYes.GetComponent<AppButtonManager>();
		YesAppBtnMng.intArgument = iGalleryNo;
		YesAppBtnMng.TargetObj = gameObject;
		GameObject goBtnNo = goPlayConfirm.transform.FindChild("BtnNo").gameObject;
		AppButtonManager NoAppBtnMng = goBtnNo.GetComponent<AppButtonManager>();
		NoAppBtnMng.TargetObj = gameObject;
		for(int i = 1; i <= gDM.iGalleryNum; i++){
			gameObject.transform.FindChild("GalleryBtn" + i.ToString()).gameObject.SetActive(false);
		}
		gameObject.GetComponent<UISprite>().enabled = false;
		goBackBtn.SetActive(false);			
	}

	void delPlayConfirm(){
		Destroy(goPlayConfirm);
		goPlayConfirm = null;
		gameManagerObj.goOverlay.SetActive(true);
		for(int i = 0; i < gameManagerObj.gSEM.iTotalPartsKind; i++){
			// The live keys are 0-based (iPartsNo0 onward), unlike the 1-based gallery keys.
			gDM.iPartsNo[i] = PlayerPrefs.GetInt("iPartsNo" + i.ToString());
		}
		gDM.iPersonality = PlayerPrefs.GetInt("iPersonality");
		for(int i = 1; i <= gDM.iGalleryNum; i++){
			gameObject.transform.FindChild("GalleryBtn" + i.ToString()).gameObject.SetActive(true);
		}
		gameObject.GetComponent<UISprite>().enabled = true;	
		goBackBtn.SetActive(true);
		gameManagerObj.goCharaStand.SetActive(false);		
	}

	IEnumerator galleryEndingPlay(int iGalleryNo){
		Destroy(goPlayConfirm);
		goPlayConfirm = null;
		gameManagerObj.callCurtain();
		// Curtains start 350 units out on each side and meet at x 0 over one second. The 1.5 s
		// wait below lets them close before the ending starts.
		gameManagerObj.goCurtainRight.transform.localPosition = new Vector3(350, 0, 0);
		gameManagerObj.goCurtainLeft.transform.localPosition = new Vector3(-350, 0, 0);
		float fCurtainTime = 1.0f;
		iTween.MoveTo(gameManagerObj.goCurtainRight, iTween.Hash("x", 0, "easeType","linear", "isLocal",true, "time", fCurtainTime));
		iTween.MoveTo(gameManagerObj.goCurtainLeft, iTween.Hash("x", 0, "easeType","linear", "isLocal",true, "time", fCurtainTime));
		AudioManager.instance._SE_PlayVolume("curtain", 0.2f, false);
		gameManagerObj.goSerifFotter = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FooterSerif", gameManagerObj.goUIPanel.transform);
		gameManagerObj.goSerifFotterBtn = gameManagerObj.goSerifFotter.transform.FindChild("FooterBtn").gameObject;
		// Points the talking frame's text at the new footer so the ending's lines appear there;
		// the footer starts hidden.
		gameManagerObj.GCtalkingframemanager.goTextField = gameManagerObj.goSerifFotter.transform.FindChild("Text").gameObject;
		gameManagerObj.GCtalkingframemanager.uLbTextField = null != gameManagerObj.GCtalkingframemanager.goTextField ? (gameManagerObj.GCtalkingframemanager.goTextField.GetComponent("UILabel") as UILabel):null;
		gameManagerObj.goSerifFotter.SetActive(false);
		goBackBtn.SetActive(false);
		yield return new WaitForSeconds(1.5f);
		gameManagerObj.StartCoroutine("endingProduction");
		// Only deactivates this object, so OnDestroy and the clearing of bGalleryFlg wait until it
		// is destroyed.
		gameObject.SetActive(false);
	}	

	void OnDestroy(){
		Destroy(goBackBtn);
		goBackBtn = null;
		gameManagerObj.gDM.bGalleryFlg = false;
	}
}
