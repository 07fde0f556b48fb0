/*
 * Runs the fairy and fever-time cycle of the game scene. Update accumulates fCourseTime while
 * nothing else is active and spawns a fairy once gSEM.fFairyTime is reached. Tapping the fairy
 * opens a movie panel, and the timer resumes only after delMoviePanel. startFeverTime multiplies
 * gSEM.iTapKeisu, switches the BGM to the fever track and shows a gauge that Update drains until
 * endFeverTime restores the normal state. bTimeAddFlg gates the fairy timer and is cleared and set
 * at each of these steps. startFeverTime, tapFairy and delFairyMsg are private and have no callers
 * in this class, so they are reached by name.
 */
using UnityEngine;
using System;

public class FeverTimeManager : MonoBehaviour {
	GameObject goUIPanel;
	GameManager gameManagerObj;
	GameSettingMng gSEM;
	GameDataMng gDM;
	[NonSerialized]
	public bool bFeverTimeFlg;
	[NonSerialized]
	public bool bSuperFeverTimeFlg;	
	/// <summary>
	/// Frame counter that lets Update refresh the gauge fill only every fourth frame.
	/// </summary>
	[NonSerialized]
	public int iGuageCnt = 1;	
	[NonSerialized]
	public bool bTimeAddFlg;
	[NonSerialized]
	public bool bFeverTimeMinusFlg;
	[NonSerialized]
	public bool bFairyTapFlg;
	/// <summary>
	/// Seconds left in the running fever; startFeverTime sets it and Update drains it.
	/// </summary>
	float fFeverRmainTime;
	[NonSerialized]
	public float fDuration;
	[NonSerialized]
	public float fDistance;
	/// <summary>
	/// Seconds accumulated toward the next fairy; reset to zero when a fairy spawns or a fever
	/// starts.
	/// </summary>
	[NonSerialized]
	public float fCourseTime;
	[NonSerialized]
	public GameObject goFairy;
	[NonSerialized]
	public GameObject goApperTxt;
	[NonSerialized]
	public GameObject goWaku;
	[NonSerialized]
	public GameObject goWakuMsg;
	[NonSerialized]
	public GameObject goWakuWindow;
	UISprite uisWakuMsg;
	iTween itFairy;
	GameObject goFairyMsg;
	GameObject goOverlay;
	GameObject goMoviePanel;
	BoxCollider boMoviePanel;
	GameObject goAddMsg;
	[NonSerialized]
	public GameObject goGuage;
	UISprite uisGuage;
	[NonSerialized]
	public GameObject goSuperFeverBtn;
	GameObject goSuperFeverTxt;
	[NonSerialized]
	public UILabel uLbSuperFeverTxt;
	[NonSerialized]
	public GameObject goFeverBtn;
	GameObject goFeverTxt;
	[NonSerialized]
	public UILabel uLbFeverTxt;
	float fTimePer;
	float fEyesMoveX;
	float fEyesMoveY;
	/// <summary>
	/// Expects GameManager, GameSettingMng and GameDataMng on this same GameObject, plus a
	/// MainPanel-tagged object that parents every prefab spawned here.
	/// </summary>
	void Awake () {
		goUIPanel = GameObject.FindGameObjectWithTag("MainPanel");
		gameManagerObj = gameObject.GetComponent<GameManager>();
		gSEM =  gameObject.GetComponent<GameSettingMng>();
		gDM = gameObject.GetComponent<GameDataMng>();
	}

	void Start () {
		
	}

	void Update () {
		// The fairy timer advances only when the flag is set, no fairy exists, no fever runs and
		// the tutorial has ended.
		if(bTimeAddFlg && goFairy == null && bFeverTimeFlg == false && bSuperFeverTimeFlg == false && gDM.iTutorialEndFlg == 1){
			fCourseTime += Time.deltaTime;
			// The EndingPlay preference must be 0. Clearing bTimeAddFlg pauses the timer until
			// delFairy or delMoviePanel sets it again.
			if(fCourseTime >= gSEM.fFairyTime && PlayerPrefs.GetInt("EndingPlay") == 0){
				callFairy();
				bTimeAddFlg = false;
				fCourseTime = 0;
			}
		}
		if(bFeverTimeFlg || bSuperFeverTimeFlg){
			if(bFeverTimeMinusFlg){
				fFeverRmainTime -= Time.deltaTime;
				// Fill is the remaining time over the full duration of the current kind; for
				// example, 3 s left of a 10 s fever gives 0.3.
				if(iGuageCnt == 3){
					iGuageCnt = 0;
					if(bFeverTimeFlg){
						uisGuage.fillAmount = fFeverRmainTime / gSEM.fFeverTime;
			        }else{
			   			uisGuage.fillAmount = fFeverRmainTime / gSEM.fSuperFeverTime;
			        }				
				}else{
					iGuageCnt++;
				}
				// endFeverTime clears both fever flags, so this block stops running from the next
				// frame.
				if(fFeverRmainTime <= 0){
					endFeverTime();
				}
			}
		}			
	}

	void callFairy(){
        goFairy = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/Fairy", goUIPanel.transform);
        // Fairy2 loops, so it plays until delFairy or startFeverTime stops and destroys it.
        AudioManager.instance._SE_PlayVolume( "Fairy1", 0.4f, false);
        AudioManager.instance._SE_PlayVolume( "Fairy2", 0.2f, true);
        if(goFairy.transform.localPosition.x > 0){
	        fEyesMoveX = 2.0f;
        }else{
        	fEyesMoveX = -2.0f;
        }
        if(goFairy.transform.localPosition.y > 0){
	        fEyesMoveY = 2.0f;
        }else{
        	fEyesMoveY = -2.0f;
        }
        // On the very first fairy, the explanation message appears after 1.5 s and delFairyMsg
        // later schedules the removal. Otherwise the fairy leaves after fFairyApperTime and a
        // notice is shown for 4 s.
        if(PlayerPrefs.GetInt("iFirstMovieFlg") == 0){
        	 Invoke("showFirstMsg", 1.5f);
        }else{
       		Invoke ("delFairy", gSEM.fFairyApperTime);
     		goApperTxt = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/ApperTxt", goUIPanel.transform);
     		Invoke ("delApperTxt", 4.0f);
        }
			gameManagerObj.fBlinkTime = 0;					
	}

	void delApperTxt(){
		// Cancels the pending timed call so it does not run again after a direct call.
		if (IsInvoking ("delApperTxt")) {
			CancelInvoke ("delApperTxt");
		}			
		Destroy(goApperTxt);
		goApperTxt = null;		
	}

	public void delFairy(){
		// Restarts the fairy timer unless the movie panel is open or the gallery is active; in the
		// movie case, delMoviePanel restarts it instead.
		if(goMoviePanel == null && gDM.bGalleryFlg == false){
			bTimeAddFlg = true;
		}
		if(goFairy != null){
			Destroy(goApperTxt);
			goApperTxt = null;
			AudioManager.instance._SE_Stop(new string[]{"Fairy1"});
			AudioManager.instance._SE_Destroy(new string[]{"Fairy1"});
			AudioManager.instance._SE_Stop(new string[]{"Fairy2"});
			AudioManager.instance._SE_Destroy(new string[]{"Fairy2"});
			iTweenPath.paths.Clear();
			// In the gallery, with the settings panel open, or after a tap, the fairy is removed
			// at once. Otherwise it slides linearly to local (500, -200) and is destroyed after
			// 1.2 times the move time.
			if(gDM.bGalleryFlg || gameManagerObj.goSettingPanel != null || bFairyTapFlg){
				bFairyTapFlg = false;
				Destroy(goFairy);
				goFairy = null;
				iTweenPath.paths.Clear();
			} else{
				Vector3 vOutSt = new Vector3(500, -200, 0);
				Vector3 vOut = goFairy.transform.TransformPoint(vOutSt);
				// Move time is 0.8 times the world distance between this object and the target
				// point.
				fDistance = Vector3.Distance(transform.position, vOut);
				fDuration = fDistance * 0.8f;
				iTween.MoveTo(goFairy, iTween.Hash("x", 500, "y", -200, "time", fDuration, "easetype","linear", "isLocal",true));			
				Destroy(goFairy, fDuration * 1.2f);
				goFairy = null;
			}
		}
	}

	void showFirstMsg(){
		if(gameManagerObj.GCtalkingframemanager.goSerif != null){
			gameManagerObj.GCtalkingframemanager.goSerif.SetActive(false);
		}
		// Saving the flag here means later fairies skip this message and can be tapped.
		PlayerPrefs.SetInt("iFirstMovieFlg", 1);
		PlayerPrefs.Save();
		goFairyMsg = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/FairyMsg", goUIPanel.transform);
		// Pauses the fairy's tween while the message is up; delFairyMsg re-enables it.
		itFairy = goFairy.GetComponent<iTween>();
		itFairy.enabled = false;
		gameManagerObj.callOverlay(1100);
		AdsManager.instance.ctrlShowIcon(1, false);
	}

	void delFairyMsg(){
		Destroy(goFairyMsg);
		goFairyMsg = null;
		gameManagerObj.delOverlay();
		Resources.UnloadUnusedAssets();
		itFairy.enabled = true;
		Invoke ("delFairy", gSEM.fFairyApperTime);
		// ctrlShowIcon is restored only from section 2 on or once the game is cleared.
		if(gDM.iNowSection >= 2 || gDM.clearFlg == 1){
			AdsManager.instance.ctrlShowIcon(1, true);
		}			
	}

	void tapFairy(){
		// Ignores taps before the first-time message has been seen, while the movie panel is open,
		// or when a tap is already registered.
		if(PlayerPrefs.GetInt("iFirstMovieFlg") == 0 || goMoviePanel != null || bFairyTapFlg){
			return;
		}
		if(gameManagerObj.GCtalkingframemanager.goSerif != null){
			gameManagerObj.GCtalkingframemanager.goSerif.SetActive(false);
		}
		AudioManager.instance._SE_Play("ok", false);		
		goMoviePanel = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/MoviePanel", goUIPanel.transform);	
		// Kept so buttonColliderOnOff can toggle the panel's Yes button.
		boMoviePanel = goMoviePanel.transform.FindChild("BtnYes").gameObject.GetComponent<BoxCollider>();
		// Set before delFairy so the fairy is destroyed at once instead of flying off; delFairy
		// clears it again.
		bFairyTapFlg = true;
		delFairy();
		showHideFeverBtn(false);
		AdsManager.instance.ctrlShowIcon(1, false);
	}

	public void delMoviePanel(){
		Destroy(goMoviePanel);
		goMoviePanel = null;
		Resources.UnloadUnusedAssets();
		bTimeAddFlg = true;
		showHideFeverBtn(true);
        AudioManager.instance._SE_Stop(new string[]{"clap02"});
        AudioManager.instance._SE_Destroy(new string[]{"clap02"});
        BtnActController.MsButtonFlg = true;
        gameManagerObj.bTapOKFlg = true;
		gameManagerObj.PlayBGM();
		if(gDM.iNowSection >= 2 || gDM.clearFlg == 1){
			AdsManager.instance.ctrlShowIcon(1, true);
		}   
	}

	public void showAddMsg () {
		goAddMsg = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/AddMsg", goUIPanel.transform);
		UnityEngine.Object.Destroy(goAddMsg, 2.5f);
	}
	public void buttonColliderOnOff(bool bOnOff){
		if(goMoviePanel == null){
			return;
		}
		boMoviePanel.enabled = bOnOff;
	}	

	public void delAddMsg(){
		Destroy(goAddMsg);
		goAddMsg = null;
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Spawns the button the first time stock is positive, and afterwards only refreshes its label.
	/// Nothing happens while stock is zero.
	/// </summary>
	public void setSuperFeverBtn(){
		if(goSuperFeverBtn == null && gDM.iSuperFeverNum > 0){
			goSuperFeverBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/SuperFeverBtn", goUIPanel.transform);
			goSuperFeverTxt = goSuperFeverBtn.transform.FindChild("Text1").gameObject;
			uLbSuperFeverTxt = goSuperFeverTxt.GetComponent<UILabel>();
			uLbSuperFeverTxt.text = gDM.iSuperFeverNum.ToString();
		}else if(gDM.iSuperFeverNum > 0){
			uLbSuperFeverTxt.text = gDM.iSuperFeverNum.ToString();
		}
	}

	public void setFeverBtn(){
		if(goFeverBtn == null && gDM.iFeverNum > 0){
			goFeverBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/FeverBtn", goUIPanel.transform);
			goFeverTxt = goFeverBtn.transform.FindChild("Text1").gameObject;
			uLbFeverTxt = goFeverTxt.GetComponent<UILabel>();
			uLbFeverTxt.text = gDM.iFeverNum.ToString();
		}else if(gDM.iFeverNum > 0){
			uLbFeverTxt.text = gDM.iFeverNum.ToString();
		}
	}	

	public void showHideFeverBtn(bool bShowFlg = true){
		if(goSuperFeverBtn != null){
			goSuperFeverBtn.SetActive(bShowFlg);
		}
		if(goFeverBtn != null){
			goFeverBtn.SetActive(bShowFlg);
		}
	}	

	void callGuage () {
		goGuage = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/TimeGuageText", goUIPanel.transform);
		uisGuage = goGuage.transform.FindChild("TimeGuage").gameObject.GetComponent<UISprite>();
	}
	void delGuage(){
		Destroy(goGuage);
		goGuage = null;
	}

	void startFeverTime(int iTimeKind){
		// A start is ignored while either fever runs, and none starts before the tutorial ends.
		if(bFeverTimeFlg || bSuperFeverTimeFlg || gDM.iTutorialEndFlg == 0){
			return;
		}
		gameManagerObj.bTapOKFlg =  true;
		// Kind 1 is the super fever and kind 2 the normal one. Each consumes one from its stock,
		// multiplies iTapKeisu by its coefficient, sets its duration and removes its button once
		// the stock reaches zero.
		if(iTimeKind == 1){
        	gameManagerObj.GCtalkingframemanager.voiceFlgOn();
        	gameManagerObj.GCtalkingframemanager.playVoice("System/FeverStart2", 1);
			gDM.calucSuperFeverNum(-1);
			setSuperFeverBtn();
			bSuperFeverTimeFlg = true;
			gSEM.iTapKeisu =gSEM.iTapKeisu * gSEM.iSuperFeverTimeKeisu;
			fFeverRmainTime = gSEM.fSuperFeverTime;
			if(gDM.iSuperFeverNum <= 0){
				Destroy(goSuperFeverBtn);
				goSuperFeverBtn = null;
				Resources.UnloadUnusedAssets();
			}			
		} else if(iTimeKind == 2){
        	gameManagerObj.GCtalkingframemanager.voiceFlgOn();

        	gameManagerObj.GCtalkingframemanager.playVoice("System/FeverStart1", 1);
			gDM.calucFeverNum(-1);
			setFeverBtn();
			bFeverTimeFlg = true;
			gSEM.iTapKeisu =gSEM.iTapKeisu * gSEM.iFeverTimeKeisu;
			fFeverRmainTime = gSEM.fFeverTime;
			if(gDM.iFeverNum <= 0){
				Destroy(goFeverBtn);
				goFeverBtn = null;
				Resources.UnloadUnusedAssets();
			}				
		}
		callGuage();
        // Existing BGM sources are stopped and destroyed before the looping fever track is created
        // at the game's BGM volume.
        AudioManager.instance._BGM_StopALL(false);
        AudioManager.instance._BGM_DestroyALL(false);
        AudioManager.instance._BGM_SetData("fever", false, gameManagerObj.fBGMVolume, true);
        AudioManager.instance._BGM_Play("fever");
		bTimeAddFlg= false;
		fCourseTime = 0;
		bFeverTimeMinusFlg = true;
		// callFeverWaku reads bFeverTimeFlg, so it must run after the flag is set; a super fever
		// keeps the frame's default sprite.
		callFeverWaku();
		if(goFairy != null){
			Destroy(goFairy);
			goFairy = null;
			AudioManager.instance._SE_Stop(new string[]{"Fairy1", "Fairy2"});
			AudioManager.instance._SE_Destroy(new string[]{"Fairy1", "Fairy2"});
			iTweenPath.paths.Clear();
			Resources.UnloadUnusedAssets();
		}	
		showHideFeverBtn(false);
		gameManagerObj.goSettingBtn.SetActive(false);
	}

	public void endFeverTime(){
        AudioManager.instance._BGM_StopALL(false);
        AudioManager.instance._BGM_DestroyALL(false);
		gameManagerObj.PlayBGM();
		// Sets the coefficient directly rather than dividing the fever factor back out: 1
		// normally, or iTapKeisuClear after clearing.
		gSEM.iTapKeisu = 1;
		if(gDM.clearFlg == 1){
			gSEM.iTapKeisu = gSEM.iTapKeisuClear;
		}
		bFeverTimeFlg = false;
		bSuperFeverTimeFlg = false;
		delFeverWaku();
		showHideFeverBtn(true);
		delGuage();
		bFeverTimeMinusFlg = false;
		gameManagerObj.goSettingBtn.SetActive(true);
		bTimeAddFlg = true;
	}

	void callFeverWaku(){
		goWaku = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/Waku", goUIPanel.transform);	
		goWakuMsg = goWaku.transform.FindChild("Msg").gameObject;
		goWakuWindow = goWaku.transform.FindChild("Window").gameObject;
		if(bFeverTimeFlg){
			uisWakuMsg = goWakuMsg.GetComponent<UISprite>();
			uisWakuMsg.spriteName = "fever3";
		}
	}
	void delFeverWaku(){
		Destroy(goWaku);
		goWaku = null;
		Resources.UnloadUnusedAssets();
	}

	public bool isSuperFeverTime(){
		return bSuperFeverTimeFlg;
	}
	public bool isFeverTime(){
		return bFeverTimeFlg;
	}
}
