/*
 * Runs the main play scene of a tap game. It builds a character from prefabs, shows earned parts
 * on her, and plays idle blinks and eye moves from Update. Taps on items, or on the girl, add to
 * per-section counters that are saved in PlayerPrefs. When a section's quota is reached, a
 * curtain-and-illustration event awards randomly rolled parts, and after the last section an
 * ending is chosen from tap shares. Shared flags (bTapOKFlg, bEffectFlg, bMabatakiFlg,
 * bEndingPlay) gate input and idle animation across the settings, gallery, dress-up, collection
 * room, share and reset flows. Awake must size the item arrays and Start must run chkTutorialEnd
 * before callMainChara and callParts. Many private methods are reached only through functionName
 * strings set on button components, so renaming one breaks those links.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MyLibrary;


/// <summary>
/// Reads progress and tuning from the gDM and gSEM components and fever state from FTM, all fetched
/// from the same GameObject in Awake. Most coroutines are started and stopped by string name,
/// because Unity's StopCoroutine(string) only stops coroutines started that way.
/// </summary>
public class GameManager : MonoBehaviour
{
	//Controller

	[System.NonSerialized] public TalkingFrameManager GCtalkingframemanager;
	/// <summary>
	/// Master gate for taps: girlTap, randomTap and itemTap return at once while it is false. It is
	/// cleared while settings, events, endings, the gallery or dress-up are open, and set again by
	/// finishProduction, closeSettingPanel, delGallery and dataResetPrefs.
	/// </summary>
	[System.NonSerialized] public bool bTapOKFlg = true;
	/// <summary>
	/// When set in the Inspector, Start adds a reset button and allResetPrefs is allowed to wipe
	/// saved data.
	/// </summary>
	public bool bDebugFlg;
	/// <summary>
	/// Switches the tap quotas to iItemEnduranceValueTest and makes judgeEnding print its per-item
	/// counts and shares on screen.
	/// </summary>
	public bool bTestFlg;
	[System.NonSerialized] public bool bAutoFlg;
	/// <summary>
	/// When true, itemTap skips the normal tap sound effect; itemTap clears it after every tap, so
	/// it only affects one tap.
	/// </summary>
	[System.NonSerialized] public bool bGirlTapFlg;
	/// <summary>
	/// True while a section-clear event is running. breakEffect refuses to start a second one,
	/// girlTap and callSetting return early, and callParts does not re-enable the eyes sprite.
	/// finishProduction and dataResetPrefs clear it.
	/// </summary>
	[System.NonSerialized] public bool bEffectFlg;
	/// <summary>
	/// Enables the idle timer in Update. WaitForIt clears it for the length of a blink cycle, and
	/// events, endings and dress-up clear it to freeze the idle face.
	/// </summary>
	[System.NonSerialized] public bool bMabatakiFlg;
	/// <summary>
	/// Reentry guard for moveEyes. breakEffect and endingPlay also set it so that Update stops
	/// scheduling idle motion until finishProduction or dataResetPrefs clears it.
	/// </summary>
	[System.NonSerialized] public bool bEyesMoveFlg;
	[System.NonSerialized] public bool bGirlMoveFlg;
	[System.NonSerialized] public bool bArmAnimeFlg;
	/// <summary>
	/// While set, endingPlay does nothing and endingFinish skips its gallery-return branch;
	/// callResetButton clears it.
	/// </summary>
	[System.NonSerialized] public bool bEDBranchFlg;
	/// <summary>
	/// Makes endingProduction run once per ending; callGallery also checks it to decide whether to
	/// show the save prompt. saveGallery, callResetButton and the gallery branch of endingFinish
	/// clear it.
	/// </summary>
	[System.NonSerialized] public bool bEDProductionFlg;
	/// <summary>
	/// Becomes false when accessory number 1 hides the right arm. dressUpChange then ignores slot
	/// 13 (arm sprites), so an arm sprite is not changed while it is hidden.
	/// </summary>
	[System.NonSerialized] public bool bArmChangeFlg = true;

	/// <summary>
	/// Volume passed to every _BGM_SetData call in this class.
	/// </summary>
	[System.NonSerialized] public float fBGMVolume = 0.25f;
	public string webViewURL;
	[System.NonSerialized] public int[] iItemChildNum;
	/// <summary>
	/// Counts openings of the settings panel; every third opening shows an interstitial and the
	/// count starts again from zero.
	/// </summary>
	[System.NonSerialized] public int iSettingShowCnt;
	/// <summary>
	/// Starts at 1 and is advanced by tutorialStep every tenth tap while the tutorial panel is
	/// active. It selects the "Tutorial" + step sprite, and reaching iTutorialEnd ends the
	/// tutorial.
	/// </summary>
	[System.NonSerialized] public int iTutorialStep = 1;
	public int iTutorialEnd = 5;
	/// <summary>
	/// Per-section tap quota indexed by gDM.iNowSection. chkTutorialEnd and dataResetPrefs point it
	/// at one of gSEM's quota arrays (test, after-clear or normal).
	/// </summary>
	[System.NonSerialized] public int[] iItemValue;
	/// <summary>
	/// Set to 1, 2 or 3 by judgeEnding. The value 4 takes its own paths in endingPlay,
	/// endingProduction, endingFinish, callResetButton and saveGallery; 0 is written when the
	/// gallery or dress-up is left.
	/// </summary>
	[System.NonSerialized] public int iEndingType;
	/// <summary>
	/// Sum of the quotas over all sections, computed in chkTutorialEnd; caluGagePer divides by it
	/// to fill each item gauge.
	/// </summary>
	[System.NonSerialized] public int iTotalTapNum;
	/// <summary>
	/// Seconds the blink animation is left running inside WaitForIt before it is reset.
	/// </summary>
	public float fClearBlinkTime = 1.0f;
	/// <summary>
	/// Idle seconds Update waits before it schedules the next eye move or blink cycle.
	/// </summary>
	public float fBlinkWaitTime = 4.0f;
	/// <summary>
	/// Blink sprite prefixes picked in Update by gDM.iPersonality: 1 uses defaultMabuta1, 3 uses
	/// defaultMabuta3, and 2 or any other value uses defaultMabuta2.
	/// </summary>
	[System.NonSerialized] public string defaultMabuta1 = "face_mabuta5";
	[System.NonSerialized] public string defaultMabuta2 = "face_mabuta1";
	[System.NonSerialized] public string defaultMabuta3 = "face_mabuta3";
	/// <summary>
	/// Name of the background prefab currently chosen by callBgAndBGM. It starts empty, so the
	/// first call always selects a time band and builds the background.
	/// </summary>
	private string bgObjName = string.Empty;
	private string bgmName = string.Empty;
	private string voiceName = string.Empty;
	/// <summary>
	/// Event CSV paths chosen by installingParts or changePartsExec. judgeParts and partsMsgShow
	/// read them; a non-empty LoadCsvName_2 means a second part was awarded in the same event, and
	/// finishProduction clears it.
	/// </summary>
	private string LoadCsvName = string.Empty;
	private string LoadCsvName_2 = string.Empty;
	/// <summary>
	/// BGM key for the current ending, "END" + iEndingType; endingFinish fades this track out
	/// before the credits.
	/// </summary>
	private string EDBGMName = string.Empty;
	
	//UI　OBJ
	public GameObject goUIPanel;
	[System.NonSerialized] public GameObject goPosCamera;
	[System.NonSerialized] public GameObject goCurtainRight;
	[System.NonSerialized] public GameObject goCurtainLeft;
	[System.NonSerialized] public GameObject goIllust;
	[System.NonSerialized] public GameObject goAnswerButton;
	[System.NonSerialized] public GameObject goPartsChangePanel;
	[System.NonSerialized] public GameObject goSerifFotter;
	[System.NonSerialized] public GameObject goSerifFotterBtn;
	[System.NonSerialized] public GameButtonManager gbmSerifFotter;
	[System.NonSerialized] public GameObject goDummyCollider;
	[System.NonSerialized] public GameObject goLoading;
	[System.NonSerialized] public GameObject goLoadingMsg;
	[System.NonSerialized] public GameObject goLoadingAnimation;
	[System.NonSerialized] public GameObject goOverlay;
	[System.NonSerialized] public GameObject goRed;
	[System.NonSerialized] public GameObject goChair;
	[System.NonSerialized] public GameObject goMusicBox;
	[System.NonSerialized] public GameObject goCredit;
	[System.NonSerialized] public GameObject goCharaStand;
	[System.NonSerialized] public BoxCollider bcCharaStand;
	[System.NonSerialized] public GameObject goHeadGroup;
	[System.NonSerialized] public GameObject goChest;
	[System.NonSerialized] public UISprite uisChest;
	[System.NonSerialized] public GameObject goBody;
	[System.NonSerialized] public GameObject goThighs;
	[System.NonSerialized] public UISprite uisThighs;
	[System.NonSerialized] public GameObject goHairGroup;
	[System.NonSerialized] public GameObject goHairOption;
	[System.NonSerialized] public GameObject goHairFrontWidget;
	[System.NonSerialized] public UISprite uisHairFrontWidget;
	[System.NonSerialized] public GameObject goHairBuckWidget;
	[System.NonSerialized] public UISprite uisHairBuckWidget;
	[System.NonSerialized] public GameObject goBottoms;
	[System.NonSerialized] public UISprite uisBottoms;
	[System.NonSerialized] public GameObject goTops;
	[System.NonSerialized] public UISprite uisTops;
	[System.NonSerialized] public GameObject goTops2;
	[System.NonSerialized] public UISprite uisTops2;
	[System.NonSerialized] public GameObject goTopsRight;
	[System.NonSerialized] public GameObject goTopsLeft;
	[System.NonSerialized] public GameObject goAccessory1;
	[System.NonSerialized] public GameObject goAccessory2;
	[System.NonSerialized] public GameObject goAccessory3;
	[System.NonSerialized] public GameObject goHeadDress;
	[System.NonSerialized] public UISprite uisHeadDress;
	[System.NonSerialized] public GameObject goEDWaku;
	[System.NonSerialized] public GameObject goCommonText;
	[System.NonSerialized] public UILabel uilCommonText;
	[System.NonSerialized] public GameObject goSkipEventBtn;
	[System.NonSerialized] public GameObject goArmLeftWidget;
	[System.NonSerialized] public GameObject goSodeLeft;
	[System.NonSerialized] public Vector3 goSodeLeftPos;
	[System.NonSerialized] public UISprite uisSodeLeft;
	[System.NonSerialized] public UISprite uisArmLeft;
	[System.NonSerialized] public UISpriteAnimation uisaSodeLeft;
	[System.NonSerialized] public TweenRotation trArmLeftWidget;
	[System.NonSerialized] public GameObject goSodeLeftBack;
	[System.NonSerialized] public Vector3 goSodeLeftBackPos;
	[System.NonSerialized] public GameObject goArmRightWidget;
	[System.NonSerialized] public GameObject goSodeRight;
	[System.NonSerialized] public Vector3 goSodeRightPos;
	[System.NonSerialized] public UISprite uisSodeRight;
	[System.NonSerialized] public UISprite uisArmRight;
	[System.NonSerialized] public UISpriteAnimation uisaSodeRight;
	[System.NonSerialized] public TweenRotation trArmRightWidget;
	[System.NonSerialized] public GameObject goSodeRightBack;
	[System.NonSerialized] public Vector3 goSodeRightBackPos;
	[System.NonSerialized] public GameObject goArmED;
	[System.NonSerialized] public GameObject goShoulerLeftWidget;
	[System.NonSerialized] public GameObject goArmLock;
	[System.NonSerialized] public GameObject goLegLeftWidget;
	[System.NonSerialized] public UISprite uisLegLeft;
	[System.NonSerialized] public UISpriteAnimation uisaLegLeft;
	[System.NonSerialized] public GameObject goSoxLeft;
	[System.NonSerialized] public UISprite uisSoxLeft;
	[System.NonSerialized] public GameObject goLegRightWidget;
	[System.NonSerialized] public UISprite uisLegRight;
	[System.NonSerialized] public UISpriteAnimation uisaLegRight;
	[System.NonSerialized] public GameObject goSoxRight;
	[System.NonSerialized] public UISprite uisSoxRight;
	[System.NonSerialized] public Vector3 v3HeadGroupPos;
	[System.NonSerialized] public Vector3 v3Body;
	[System.NonSerialized] public Vector3 v3LegLeftWidget;
	[System.NonSerialized] public Vector3 v3LegRightWidget;
	[System.NonSerialized] public GameObject goFace;
	[System.NonSerialized] public UISprite uisFace;
	[System.NonSerialized] public GameObject goMabuta;
	[System.NonSerialized] public UISprite uisMabuta;
	[System.NonSerialized] public GameObject goMabuta2;
	[System.NonSerialized] public UISprite uisMabuta2;
	[System.NonSerialized] public UISpriteAnimation uisaMabuta;
	[System.NonSerialized] public GameObject goMouth;
	[System.NonSerialized] public UISprite uisMouth;
	[System.NonSerialized] public GameObject goMouth2;
	[System.NonSerialized] public UISprite uisMouth2;
	[System.NonSerialized] public GameObject goEyebrows;
	[System.NonSerialized] public UISprite uisEyebrows;
	[System.NonSerialized] public GameObject goEyebrows2;
	[System.NonSerialized] public UISprite uisEyebrows2;
	[System.NonSerialized] public GameObject goEyes;
	[System.NonSerialized] public UISprite uisEyes;
	[System.NonSerialized] public GameObject goSweat;
	[System.NonSerialized] public GameObject goTear;
	[System.NonSerialized] public UISprite uisTear;
	[System.NonSerialized] public GameObject goDummyColliderFull;
	[System.NonSerialized] public GameObject goWhite;
	[System.NonSerialized] public UISprite uisBlack;
	[System.NonSerialized] public GameObject goBlack;
	[System.NonSerialized] public GameObject goBg;
	[System.NonSerialized] public GyroControl GyroComponent;
	[System.NonSerialized] public GameObject goBgBefore;
	[System.NonSerialized] public GameObject goSettingBtn;
	[System.NonSerialized] public GameObject goResetBtn;
	[System.NonSerialized] public GameObject goClearResetBtn;
	[System.NonSerialized] public GameObject goSettingPanel;
	[System.NonSerialized] public GameObject goSoundSettingBtn;
	[System.NonSerialized] public UISprite uisSoundSettingBtn;
	[System.NonSerialized] public GameObject goGyroSettingBtn;
	[System.NonSerialized] public UISprite uisGyroSettingBtn;
	[System.NonSerialized] public GameObject goReviewBtn;
	[System.NonSerialized] public UISprite uisReviewBtn;
	[System.NonSerialized] public BoxCollider bcReviewBtn;
	[System.NonSerialized] public GameObject goTwitterBtn;
	[System.NonSerialized] public UISprite uisTwitterBtn;
	[System.NonSerialized] public BoxCollider bcTwitterBtn;
	[System.NonSerialized] public GameObject goLineBtn;
	[System.NonSerialized] public UISprite uisLineBtn;
	[System.NonSerialized] public BoxCollider bcLineBtn;
	[System.NonSerialized] public GameObject goResetPanel;
	[System.NonSerialized] public GameObject goTitle;
	[System.NonSerialized] public GameObject goLogo;
	[System.NonSerialized] public GameObject goCursor;
	[System.NonSerialized] public GameObject goWebViewClose;
	[System.NonSerialized] public GameObject goTutorialPanel;
	[System.NonSerialized] public GameObject goTutorialCursor;
	[System.NonSerialized] public UISprite uisTutorialPanel;
	[System.NonSerialized] public UILabel uilCounter0;
	[System.NonSerialized] public UILabel uilCounter1;
	[System.NonSerialized] public UILabel uilCounter2;
	[System.NonSerialized] public UILabel uilCounter3;
	[System.NonSerialized] public UILabel uilCounter4;
	[System.NonSerialized] public UILabel uilCounter5;
	[System.NonSerialized] public GameObject goItemParent;
	/// <summary>
	/// The item, gauge and counter arrays are sized iMaxItemNum + 1 in Awake and indexed from 1, so
	/// slot 0 stays unused.
	/// </summary>
	[System.NonSerialized] public GameObject[] goItem;
	[System.NonSerialized] public Vector3[] goItemPos;
	[System.NonSerialized] public GameObject[,] goItemChild;
	[System.NonSerialized] public Vector3[,] goItemChildPos;
	[System.NonSerialized] public GameObject[] goCounter;
	[System.NonSerialized] public GameObject goTotalCounter;
	[System.NonSerialized] public UILabel uilTotalCounter;
	[System.NonSerialized] public UISprite uisTotalCounterGuage;
	[System.NonSerialized] public UISprite uisTotalCounterText;
	[System.NonSerialized] public GameObject goGuageParent;
	[System.NonSerialized] public GameObject[] goGuage;
	[System.NonSerialized] public UISprite[] uisGuage;
	[System.NonSerialized] public GameObject goItemSholder;
	[System.NonSerialized] public GameObject goBreakEffect;
	[System.NonSerialized] public GameObject goBreakChain;
	[System.NonSerialized] public GameObject goBreakFire;
	[System.NonSerialized] public AudioSource asCharaVoice;
	public GameObject goTapEffect;
	[System.NonSerialized] public GameObject[] LoadGameObject;
	[System.NonSerialized] public GameObject goED;
	[System.NonSerialized] public GameObject goEDWhite;
	[System.NonSerialized] public GameObject goClearMsg;
	[System.NonSerialized] public GameObject goMask;
	[System.NonSerialized] public GameObject goEDLogo;
	[System.NonSerialized] public GameObject goEDGalleryButton;
	[System.NonSerialized] public GameObject goSNSBtn;
	[System.NonSerialized] public GameObject goPosting;
	[System.NonSerialized] public GameObject goNonSaveBtn;
	[System.NonSerialized] public GameObject goHint;
	[System.NonSerialized] public UISprite uisHint;
	[System.NonSerialized] public GameObject goGallery;
	[System.NonSerialized] public GameObject goGalleryMsg;
	/// <summary>
	/// Public flag that none of the code in this class reads or writes.
	/// </summary>
	[System.NonSerialized] public bool bTrueEDApFlg;
	private GameObject goAMRU;
	[System.NonSerialized] public GameObject goCompRoom;
	[System.NonSerialized] public GameButtonManager bgmNext;
	[System.NonSerialized] public GameButtonManager bgmBack;
	/// <summary>
	/// Collection room paging: iCompRoomPage is the page shown on open, iBeforePage is the page
	/// shown last, and pages run from 1 to iCompRoomMaxPage, with the Next and Back buttons
	/// wrapping around.
	/// </summary>
	private int iCompRoomPage = 1;
	private int iBeforePage = 1;
	private int iCompRoomMaxPage = 5;
	[System.NonSerialized] public GameObject goPageContent;
	[System.NonSerialized] public GameObject goDressUpPanel;
	[System.NonSerialized] public GameObject goBgDressUp;
	[System.NonSerialized] public GameObject goBgDressUpTmp;
	/// <summary>
	/// Remembered dress-up selections with 16 slots. Indices 1–7 are part numbers, 8–10
	/// accessories, 11 the eyebrows sprite, 12 the mouth sprite, 13 the arm sprite, 14 the
	/// background prefab number and 15 the voice and blink choice, each advanced by dressUpChange.
	/// A value of 0 means nothing was chosen yet.
	/// </summary>
	private int[] iDressUpPos;
	/// <summary>
	/// Dress-up dialogue CSV number. It also becomes gDM.iPersonality when the voice slot changes.
	/// </summary>
	private int iDressUpCSVNo = 1;
	private UISprite uisOverlay;
	/// <summary>
	/// Rare badge objects from the collection room pages, indexed by row (up to 11) or, on the
	/// ending page, by iRareNum.
	/// </summary>
	private GameObject[] goPartsRare = new GameObject[12];
	[System.NonSerialized] public int nowHour;
	[System.NonSerialized] public GameStatusMng gSTM;
	[System.NonSerialized] public GameDataMng gDM;
	[System.NonSerialized] public GameSettingMng gSEM;
	[System.NonSerialized] public FeverTimeManager FTM;
	[System.NonSerialized] public CharaManager CM;
	[System.NonSerialized] public GameObject goBlackImg;
	private GameObject parentObj;
	private Vector3 tmpObjPos;
	public GameObject goAddMobNo;
	private UILabel uilAddMobNo;
	private TweenAlpha twaAddMobNo;
	private TweenPosition twpAddMobNo;
	private Vector3 v3setLabeScale;
	private GameObject goTmp;
	private int iRandomNumber;
	/// <summary>
	/// Scratch ratio shared by caluGagePer and changeCounterLabel. Each writes it just before using
	/// it, so it holds no lasting state.
	/// </summary>
	private float fTapPer;
	private float fDelayTime = 0f;
	/// <summary>
	/// Running sum used inside caluGagePer; it is reset to 0 after each item so the next item
	/// starts clean.
	/// </summary>
	private int iItemTapNum;
	/// <summary>
	/// Local positions of items 1–5, refreshed by callItems each time the items are set up.
	/// </summary>
	public Vector3 Item1Pos;
	public Vector3 Item2Pos;
	public Vector3 Item3Pos;
	public Vector3 Item4Pos;
	public Vector3 Item5Pos;
	/// <summary>
	/// Hand-off to waitForAddTapMob: itemTap writes the tapped item's position here right before
	/// starting that coroutine, which reads it when it spawns the +N label.
	/// </summary>
	[System.NonSerialized] public Vector3 effectPos;
	/// <summary>
	/// Idle seconds accumulated by Update. Taps, blinks and events reset it so the next idle motion
	/// waits a full fBlinkWaitTime again.
	/// </summary>
	[System.NonSerialized] public float fBlinkTime;
	private float fShakeX;
	private float fShakeY;
	/// <summary>
	/// Shake direction chosen in shakeItem; fShakeKeisu is not read anywhere in this class.
	/// </summary>
	private int iShakeKeisu = 0;
	private float fShakeKeisu = 0;
	public const string AdstirMedia = "YOUR_ADSTIR_MEDIA_ID";
	/// <summary>
	/// The single rewarded-video spot registered in Init and used by Load and Show.
	/// </summary>
	public const int AdstirSpot = 1;
	private AdstirVideoReward videoReward;
	/// <summary>
	/// True from OnLoad until the video completes, is cancelled or fails to load; Load requests a
	/// new video only while it is false, and Show plays one only while it is true.
	/// </summary>
	private bool loaded = false;
	private bool was_paused = false;
	/// <summary>
	/// True from endingPlay until endingFinish; itemTap, randomTap and girlTap refuse taps while it
	/// is set.
	/// </summary>
	private bool bEndingPlay = false;
	private GameObject goTestMsg;
	/// <summary>
	/// Background and chair positions saved by endingProduction before the ending zoom and restored
	/// by endingFinish.
	/// </summary>
	private Vector3 vBgPos;
	private Vector3 vChairPos;
	/// <summary>
	/// Step counter for changeMsg: 0 shows the settings hint, 1 closes the tutorial, and higher
	/// values do nothing.
	/// </summary>
	private int ichangeMsgStep = 0;
	private GameObject goConfirmGallery;
	private GameObject goPartsRight;
	private GameObject goPartsLeft;
	private GameObject goPartsChild;
	private UISprite uisPartsRare;
	private UILabel uilParts;
	private UILabel uilPartsLeft;
	private UILabel uilPartsRight;
	private UILabel ullClearNum;
	private UILabel ullPartsGetPer;
	private UILabel ullEDGetPer;
	/// <summary>
	/// Number of rare badges lit on the current collection room page; delCompRoom uses it to bound
	/// its cleanup loop.
	/// </summary>
	private int iRareNum;
	/// <summary>
	/// Seconds spent by WaitSS polling for the screenshot file; the wait gives up after 3 seconds.
	/// </summary>
	private float time = 0.0f;


	/// <summary>
	/// Registers every rewarded-video callback before the first Load, so an early OnLoad or
	/// OnFailToLoad reaches this object.
	/// </summary>
	public void initializeAdstir ()
	{
		AdstirVideoReward.SetMediaUserID ("unique_user_id");
		AdstirVideoReward.Init (AdstirMedia, new int[] {AdstirSpot});
		AdstirVideoReward.OnLoad = OnLoad;
		AdstirVideoReward.OnFailToLoad = OnFailToLoad;
		AdstirVideoReward.OnComplete = OnComplete;
		AdstirVideoReward.OnCancel = OnCancel;
		AdstirVideoReward.OnClose = OnClose;
		Load ();
	}

	public void Load ()
	{
		// Prevents a second load request while a video is already buffered.
		if (!loaded) {
			AdstirVideoReward.Load (AdstirSpot);
		}
	}

	/// <summary>
	/// Stops and destroys all audio before the video, then turns FTM's buttons off for 10 seconds.
	/// The lock applies even when no video was loaded, because the wait is not tied to the ad.
	/// </summary>
	public System.Collections.IEnumerator Show ()
	{
		AudioManager.instance._Audio_StopALL ();
		AudioManager.instance._Audio_DestroyALL ();
		if (loaded) {
			AdstirVideoReward.Show (AdstirSpot);
		}
		FTM.buttonColliderOnOff (false);
		yield return new WaitForSeconds (10.0f);
		FTM.buttonColliderOnOff (true);
	}

	/// <summary>
	/// Marks a video as ready; Show only plays while this flag is set.
	/// </summary>
	public void OnLoad (int spot)
	{
		print ("Loaded.");
		loaded = true;
	}

	/// <summary>
	/// Requests a new video at once after a failed load.
	/// </summary>
	public void OnFailToLoad (int spot)
	{
		print ("Failed to load.");
		loaded = false;
		Load ();
	}

	/// <summary>
	/// Grants the reward through setVideoRewardFairy and marks the video as used, so the Load in
	/// OnClose fetches a fresh one.
	/// </summary>
	public void OnComplete (int spot)
	{
		print ("Rewarded");
		
		setVideoRewardFairy ();
		loaded = false;
	}

	/// <summary>
	/// A cancelled video gives no reward; loaded is cleared so the reload in OnClose requests a new
	/// one.
	/// </summary>
	public void OnCancel (int spot)
	{
		print ("Canceld.");
		loaded = false;
	}

	/// <summary>
	/// Requests the next video as soon as the current one closes.
	/// </summary>
	public void OnClose (int spot)
	{
		print ("Interstitial Closed.");
		Load ();
	}


	/// <summary>
	/// One blink cycle. It pauses the idle timer, waits a random 9–10 seconds, plays the animation
	/// for fClearBlinkTime seconds, then resets it and re-enables the idle timer. The target is
	/// checked after each wait because callMainChara or callParts can destroy and rebuild the
	/// character meanwhile, and a destroyed Unity object compares as false.
	/// </summary>
	IEnumerator WaitForIt (UISpriteAnimation uisaTarget)
	{
		if (!uisaTarget) {
			yield break;	
		}
		bMabatakiFlg = false;
		fBlinkTime = 0f;
		uisaTarget.enabled = false;
		uisaTarget.ResetToBeginning ();
		yield return new WaitForSeconds (UnityEngine.Random.Range (9f, 10f));
		if (!uisaTarget) {
			yield break;	
		}
		uisaTarget.enabled = true;
		yield return new WaitForSeconds (fClearBlinkTime);
		if (!uisaTarget) {
			yield break;	
		}
		uisaTarget.enabled = false;
		uisaTarget.ResetToBeginning ();
		bMabatakiFlg = true;
	}
	
	void Blink ()
	{
		uisaMabuta.enabled = true;
	}
	
	void Update ()
	{
		// Idle scheduler: time counts only while blinking is enabled and no eye move is running.
		// With fBlinkWaitTime 4, the first frame past 4 idle seconds resets the timer and picks an
		// action.
		if (bMabatakiFlg && !bEyesMoveFlg) {
			fBlinkTime += Time.deltaTime;
			if (fBlinkWaitTime < fBlinkTime) {
				fBlinkTime = 0;
				// Random.Range(1, 5) on ints yields 1 to 4, so "< 2" is a 1 in 4 chance of an eye
				// move. Before iSkinChangeFlg is set, an eye move is chosen every time; otherwise
				// a blink cycle starts with the personality's prefix.
				if (UnityEngine.Random.Range (1, 5) < 2 || PlayerPrefs.GetInt ("iSkinChangeFlg", 0) == 0) {
					StartCoroutine ("moveEyes");
				} else {
					switch (gDM.iPersonality) {
						case 1:
							uisaMabuta.namePrefix = defaultMabuta1;
							break;
						case 2:
						default:
							uisaMabuta.namePrefix = defaultMabuta2;
							break;
						case 3:
							uisaMabuta.namePrefix = defaultMabuta3;
							break;
					}
					// Started by string so that resetMabataki, itemTap, breakEffect and endingPlay
					// can stop it with StopCoroutine("WaitForIt").
					StartCoroutine ("WaitForIt", uisaMabuta);
				}
			}
		}
	}

	/// <summary>
	/// Moves the eyes by a random offset of up to ±4.5 in x and ±2.5 in y from where they are,
	/// holds for 1.2 seconds, then tweens them back to local (0, 0) rather than to the starting
	/// point. The whole motion takes 2 seconds, and bEyesMoveFlg keeps Update from stacking another
	/// move on top.
	/// </summary>
	IEnumerator moveEyes ()
	{
		if (bEyesMoveFlg || !goEyes) {
			yield break;	
		}
		bEyesMoveFlg = true;
		float moveValueX = UnityEngine.Random.Range (-4.5f, 4.5f);
		float moveValueY = UnityEngine.Random.Range (-2.5f, 2.5f);
		iTween.MoveTo (goEyes, iTween.Hash ("x", goEyes.transform.localPosition.x + moveValueX,
		                                    "y", goEyes.transform.localPosition.y + moveValueY,
		                                    "time", 0.5f,
		                                    "easetype", "linear",
		                                    "isLocal", true));
		yield return new WaitForSeconds (1.2f);
		iTween.MoveTo (goEyes, iTween.Hash ("x", 0,
		                                    "y", 0,
		                                    "time", 0.5f,
		                                    "easetype", "linear",
		                                    "isLocal", true));
		yield return new WaitForSeconds (0.8f);
		bEyesMoveFlg = false;
	}

	/// <summary>
	/// Freezes the idle face: the flags stop Update, the animation is rewound, and both idle
	/// coroutines are stopped by name.
	/// </summary>
	void resetMabataki ()
	{
		bMabatakiFlg = false;
		uisaMabuta.enabled = false;
		uisaMabuta.ResetToBeginning ();
		fBlinkTime = 0f;
		StopCoroutine ("WaitForIt");
		StopCoroutine ("moveEyes");
	}

	/// <summary>
	/// Builds the character under goUIPanel and caches references to its parts by hierarchy path.
	/// The skin prefab is used once slot gSEM.iPartsNo2 holds a part, and only that branch fills in
	/// the tops, bottoms, hair, head-dress and sox fields that callParts needs for slots 3–7.
	/// FindChild returns null for a missing path, so renaming a prefab child makes the .gameObject
	/// access throw. Callers destroy the old goCharaStand first, since this method always
	/// instantiates a new one.
	/// </summary>
	public void callMainChara ()
	{//メインキャラ
		// The chair is created once and kept across character rebuilds.
		if (!goChair) {
			goChair = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Chair", goUIPanel.transform);
		}
		
		if (gDM.iPartsNo [gSEM.iPartsNo2] >= 1) {
			goCharaStand = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/CharaStandSkin", goUIPanel.transform);
			goBottoms = goCharaStand.transform.FindChild ("LegGroup/Bottoms").gameObject;
			uisBottoms = goBottoms.GetComponent<UISprite> ();
			goTops = goCharaStand.transform.FindChild ("Body-NoAnimation/Chest/Tops").gameObject;
			uisTops = goTops.GetComponent<UISprite> ();
			goTops2 = goCharaStand.transform.FindChild ("Body-NoAnimation/Chest/Bast/Tops2").gameObject;
			uisTops2 = goTops2.GetComponent<UISprite> ();
			goHairGroup = goCharaStand.transform.FindChild ("Body-NoAnimation/HeadGroup/HairGroup").gameObject;
			goHeadDress = goCharaStand.transform.FindChild ("Body-NoAnimation/HeadGroup/HeadDress").gameObject;
			uisHeadDress = goHeadDress.GetComponent<UISprite> ();
			// Hair is shown only after the hair slot (gSEM.iPartsNo3) has a part.
			if (gDM.iPartsNo [gSEM.iPartsNo3] >= 1) {
				goHairGroup.SetActive (true);
			}
			
			goSoxLeft = goCharaStand.transform.FindChild ("LegGroup/LegLeftWidget").gameObject.transform.FindChild ("SoxLeft").gameObject;
			uisSoxLeft = goSoxLeft.GetComponent<UISprite> ();
			goSoxRight = goCharaStand.transform.FindChild ("LegGroup/LegRightWidget").gameObject.transform.FindChild ("SoxRight").gameObject;
			uisSoxRight = goSoxRight.GetComponent<UISprite> ();

		} else {
			goCharaStand = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/CharaStand", goUIPanel.transform);
		}
		
		bcCharaStand = goCharaStand.GetComponent<BoxCollider> ();
		
		CM = goCharaStand.GetComponent<CharaManager> ();
		
		goLegLeftWidget = goCharaStand.transform.FindChild ("LegGroup/LegLeftWidget").gameObject;
		// Rest positions of the legs, head and body are captured right after creation, before any
		// animation moves them.
		v3LegLeftWidget = goLegLeftWidget.transform.localPosition;
		uisLegLeft = goLegLeftWidget.transform.FindChild ("LegLeft").gameObject.GetComponent<UISprite> ();
		uisaLegLeft = goLegLeftWidget.transform.FindChild ("LegLeft").gameObject.GetComponent<UISpriteAnimation> ();
		goLegRightWidget = goCharaStand.transform.FindChild ("LegGroup/LegRightWidget").gameObject;
		v3LegRightWidget = goLegRightWidget.transform.localPosition;
		uisLegRight = goLegRightWidget.transform.FindChild ("LegRight").gameObject.GetComponent<UISprite> ();
		uisaLegRight = goLegRightWidget.transform.FindChild ("LegRight").gameObject.GetComponent<UISpriteAnimation> ();
		
		goChest = goCharaStand.transform.FindChild ("Body-NoAnimation/Chest").gameObject;
		uisChest = goChest.GetComponent<UISprite> ();
		
		goThighs = goCharaStand.transform.FindChild ("LegGroup/West").gameObject;
		uisThighs = goThighs.GetComponent<UISprite> ();
		
		goFace = goCharaStand.transform.FindChild ("Body-NoAnimation/HeadGroup/FaceGroup").gameObject;
		uisFace = goFace.transform.FindChild ("Face").gameObject.GetComponent<UISprite> ();
		
		goMabuta = goFace.transform.FindChild ("Mabuta").gameObject;
		uisMabuta = goMabuta.GetComponent<UISprite> ();
		uisaMabuta = goMabuta.GetComponent<UISpriteAnimation> ();
		
		goMouth = goFace.transform.FindChild ("Mouth").gameObject;
		uisMouth = goMouth.gameObject.GetComponent<UISprite> ();
		
		goEyebrows = goFace.transform.FindChild ("Eyebrows").gameObject;
		uisEyebrows = goEyebrows.GetComponent<UISprite> ();
		
		goEyes = goFace.transform.FindChild ("Eyes").gameObject;
		uisEyes = goEyes.GetComponent<UISprite> ();
		
		// The extra face children (Tear, Sweat, the second eye, mouth and brow sprites) and ArmED
		// are looked up only when iPartsNo[2] is set; without it these fields keep their previous
		// values.
		if (gDM.iPartsNo [2] >= 1) {
			goTear = goFace.transform.FindChild ("Tear").gameObject;
			uisTear = goTear.GetComponent<UISprite> ();
			goSweat = goFace.transform.FindChild ("Sweat").gameObject;
			
			goArmED = goCharaStand.transform.FindChild ("Body-NoAnimation/ArmED").gameObject;
			
			// Eye sprite name comes from the slot 1 part number, so part 3 gives "face_eye3".
			uisEyes.spriteName = "face_eye" + gDM.iPartsNo [1];
			
			goMabuta2 = goFace.transform.FindChild ("Mabuta2").gameObject;
			uisMabuta2 = goMabuta2.GetComponent<UISprite> ();
			
			goMouth2 = goFace.transform.FindChild ("Mouth2").gameObject;
			uisMouth2 = goMouth2.GetComponent<UISprite> ();
			
			goEyebrows2 = goFace.transform.FindChild ("Eyebrows2").gameObject;
			uisEyebrows2 = goEyebrows2.GetComponent<UISprite> ();
			
		}
		
		goHeadGroup = goCharaStand.transform.FindChild ("Body-NoAnimation/HeadGroup").gameObject;
		v3HeadGroupPos = goHeadGroup.transform.localPosition;
		
		goBody = goCharaStand.transform.FindChild ("Body-NoAnimation").gameObject;
		v3Body = goBody.transform.localPosition;
		
		
		goArmLeftWidget = goCharaStand.transform.FindChild ("Body-NoAnimation/ArmLeftWidget").gameObject;
		trArmLeftWidget = goArmLeftWidget.GetComponent<TweenRotation> ();
		uisArmLeft = goArmLeftWidget.transform.FindChild ("ArmLeft").gameObject.GetComponent<UISprite> ();
		
		goArmRightWidget = goCharaStand.transform.FindChild ("Body-NoAnimation/ArmRightWidget").gameObject;
		trArmRightWidget = goArmRightWidget.GetComponent<TweenRotation> ();
		uisArmRight = goArmRightWidget.transform.FindChild ("ArmRight").gameObject.GetComponent<UISprite> ();
		
		
	}
	
	/// <summary>
	/// Shows the share/post button, creating it once and reactivating it later. Its Notice child is
	/// hidden while the share cooldown in chkTweetDate has not passed.
	/// </summary>
	private void callPosCamera ()
	{//   ポストボタン
		if (!goPosCamera) {
			goPosCamera = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Camera", goUIPanel.transform);
		} else {
			goPosCamera.SetActive (true);
		}
		if (!chkTweetDate ()) {
			goPosCamera.transform.FindChild ("Notice").gameObject.SetActive (false);
		}
		// The Msg hint appears only early on (section below 2, game not cleared, never shared,
		// shown by an empty first tweet-time field); the ad icon is hidden while the hint is up.
		if (gDM.iNowSection < 2 && gDM.clearFlg == 0 && gDM.sTweetTimeArray [0].Length == 0) {
			goPosCamera.transform.FindChild ("Msg").gameObject.SetActive (true);
			AdsManager.instance.ctrlShowIcon (1, false);
		} else {
			goPosCamera.transform.FindChild ("Msg").gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// カーテンコール
	/// </summary>
	public void callCurtain ()
	{
		// Both halves are created at their prefab positions. breakEffect moves them to ±350 and
		// closes them, while newPartsProduction and endingProduction open them.
		goCurtainRight = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/CurtainRight", goUIPanel.transform);
		goCurtainLeft = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/CurtainLeft", goUIPanel.transform);
	}

	/// <summary>
	/// Fetches the sibling manager components before anything else uses them. If the opening has
	/// not been seen, the opening scene is loaded and the array setup below is skipped.
	/// </summary>
	void Awake ()
	{
		gSTM = this.gameObject.GetComponent<GameStatusMng> ();
		gDM = this.gameObject.GetComponent<GameDataMng> ();
		gSEM = this.gameObject.GetComponent<GameSettingMng> ();
		FTM = this.gameObject.GetComponent<FeverTimeManager> ();
		GCtalkingframemanager = this.gameObject.GetComponent<TalkingFrameManager> ();

		if (PlayerPrefs.GetInt ("iOPShowFlg", 0) == 0) {
			Application.LoadLevel ("OpenningScene");
			return;
		}
		// A stored 0 is turned back into 1 here. Since GetInt also defaults to 1, Start's title
		// check sees 1 both when the key was 0 and when it was missing.
		if (PlayerPrefs.GetInt ("iTitleShowFlg", 1) == 0) {
			PlayerPrefs.SetInt ("iTitleShowFlg", 1);
			PlayerPrefs.Save ();
		}

		// Sized iMaxItemNum + 1 so items can be indexed from 1; with iMaxItemNum 5 each array has
		// 6 entries and index 0 is unused.
		goItem = new GameObject[gSEM.iMaxItemNum + 1];
		goItemPos = new Vector3[gSEM.iMaxItemNum + 1];
		goCounter = new GameObject[gSEM.iMaxItemNum + 1];
		goGuage = new GameObject[gSEM.iMaxItemNum + 1];
		uisGuage = new UISprite[gSEM.iMaxItemNum + 1];
		
		iItemChildNum = new int[gSEM.iMaxItemNum];
		goItemChild = new GameObject[gSEM.iMaxItemNum + 1, gSEM.iMaxItemChildNum + 1];
		goItemChildPos = new Vector3[gSEM.iMaxItemNum + 1, gSEM.iMaxItemChildNum + 1];
		
		// This allocation is replaced when chkTutorialEnd points iItemValue at one of gSEM's quota
		// arrays.
		iItemValue = new int[gSEM.iMaxItemNum + 1];
		iDressUpPos = new int[16];
		
		// Button input stays off until chkTutorialEnd has built the items and turns it back on.
		BtnActController.MsButtonFlg = false;
	}
	
	/// <summary>
	/// Order matters here: chkTutorialEnd builds the items and settings button, callMainChara
	/// builds the character, and only then can callParts apply saved parts to the cached sprites.
	/// The parts loop covers slots 1 to iTotalPartsKind − 1.
	/// </summary>
	public void Start ()
	{
		AdsManager.instance.ctrlShowBanner (1, true);
		initializeAdstir ();

		if (bDebugFlg) {
			//リセットボタン
			goResetBtn = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/BtnResetWigdet", goUIPanel.transform);
			gDM.goResetBtn = goResetBtn;
		}
		GCtalkingframemanager = this.GetComponent<TalkingFrameManager> ();
		
		// Usually true because Awake normalises the flag; callTitle also resumes a pending ending.
		if (PlayerPrefs.GetInt ("iTitleShowFlg", 1) == 1) {
			StartCoroutine ("callTitle");
		}
		//最初の判断
		chkTutorialEnd ();
		//メインキャラ
		callMainChara ();
		
		// Once the skin has been applied, the face is reset to its default look before the parts
		// are drawn.
		if (PlayerPrefs.GetInt ("iSkinChangeFlg", 0) == 1) {
			GCtalkingframemanager.faceDefault ();
		}
		
		for (int i = 1; i < gSEM.iTotalPartsKind; i++) {
			callParts (i);
		}
		// After a clear each tap adds iTapKeisuClear instead of the normal amount.
		if (gDM.clearFlg == 1) {
			gSEM.iTapKeisu = gSEM.iTapKeisuClear;
		}
		
		callBgAndBGM ();
		
		// When a saved ending is pending, play is frozen and the settings button removed;
		// callTitle then calls endingPlay. iGameFlg 0 later makes endingPlay delay the doll talk
		// by 1.5 seconds.
		if (PlayerPrefs.GetInt ("EndingPlay") == 1) {//エンディング
			
			CM.StopAnimation ();
			Destroy (goSettingBtn);
			goSettingBtn = null;
			PlayerPrefs.SetInt ("iGameFlg", 0);
		} else {
			FTM.setSuperFeverBtn ();
			FTM.setFeverBtn ();
			
			StartCoroutine ("defaultAnimationStart");
			bMabatakiFlg = true;
			PlayerPrefs.SetInt ("iGameFlg", 1);
		}
	}
	
	/// <summary>
	/// dummyColliderを表示
	/// </summary>
	/// <param name="iDepth">I depth.</param>
	public void callOverlay (int iDepth = 10)
	{
		goOverlay = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/ReadOverlay", goUIPanel.transform);
		if (iDepth != 10) {
			uisOverlay = goOverlay.GetComponent<UISprite> ();
			uisOverlay.depth = iDepth;
		}
	}
	
	/// <summary>
	/// dummyColliderを削除
	/// </summary>
	public void delOverlay ()
	{
		Destroy (goOverlay);
		goOverlay = null;
	}
	
	/// <summary>
	/// 背景と音楽の呼出
	/// </summary>
	/// <param name="bBgmChangeFlg">If set to <c>true</c> b BGM change flg.</param>
	public void callBgAndBGM (bool bBgmChangeFlg = false)
	{
		
		nowHour = System.DateTime.Now.Hour;
		bool bgChange = false;
		
		if (nowHour >= 6 && nowHour < 17 && bgObjName != "Bg1") {
			bgObjName = "Bg1";
			bgmName = "BGM1";
			bgChange = true;
		} else if (nowHour >= 17 && nowHour < 19 && bgObjName != "Bg2") {
			bgObjName = "Bg2";
			bgmName = "BGM2";
			bgChange = true;
		} else if (nowHour >= 19 || nowHour < 6) {
			if (bgObjName != "Bg3") {
				bgObjName = "Bg3";
				bgmName = "BGM3";
				bgChange = true;
			}
		}
		// Destroying the background and forcing the BGM change here is what makes the !goBg branch
		// below build the new band's prefab.
		if (bgChange) {
			Destroy (goBg);
			goBg = null;
			bBgmChangeFlg = true;
		}
		
		if (bBgmChangeFlg) {
			AudioManager.instance._BGM_StopALL (false);
			AudioManager.instance._BGM_DestroyALL (false);
			AudioManager.instance._BGM_SetData (bgmName, false, fBGMVolume, true);
			AudioManager.instance._BGM_Play (bgmName);
		}
		
		if (!goBg) {
			// If the background saved from the last session differs, it is shown at depth 2 and
			// faded out by its TweenAlpha over the new one. It is destroyed after 15.5 seconds and
			// its reference is cleared at once.
			if (gDM.sBgName != bgObjName && gDM.sBgName != string.Empty) {
				goBgBefore = MyMethod._ObjectInstanceStartRetrun ("Prefabs/" + gDM.sBgName, goUIPanel.transform);
				UISprite goBgPanel = goBgBefore.GetComponent<UISprite> ();
				goBgPanel.depth = 2;
				TweenAlpha twaInitAlpha = goBgBefore.GetComponent<TweenAlpha> ();
				twaInitAlpha.enabled = true;
				Destroy (goBgBefore, 15.5f);
				goBgBefore = null;
			}
			
			goBg = MyMethod._ObjectInstanceStartRetrun ("Prefabs/" + bgObjName, goUIPanel.transform);
			
			// GyroOnOff toggles this component, so it always follows the background built most
			// recently.
			GyroComponent = goBg.GetComponent<GyroControl> ();
			
			PlayerPrefs.SetString ("sBgName", bgObjName);
			gDM.sBgName = bgObjName;
		} else {
			goBg.SetActive (true);
		}
	}
	
	/// <summary>
	/// Restarts the BGM for the current hour. The band test includes bgObjName, so when the
	/// background already matches the band, bgmName keeps the value callBgAndBGM set for that same
	/// band.
	/// </summary>
	public void PlayBGM ()
	{
		nowHour = System.DateTime.Now.Hour;
		
		if (nowHour >= 6 && nowHour < 17 && bgObjName != "Bg1") {
			bgmName = "BGM1";
		} else if (nowHour >= 17 && nowHour < 19 && bgObjName != "Bg2") {
			bgmName = "BGM2";
		} else if (nowHour >= 19 || nowHour < 6) {
			if (bgObjName != "Bg3") {
				bgmName = "BGM3";
			}
		}
		AudioManager.instance._BGM_StopALL (false);
		AudioManager.instance._BGM_DestroyALL (false);
		AudioManager.instance._BGM_SetData (bgmName, false, fBGMVolume, true);
		AudioManager.instance._BGM_Play (bgmName);
		
	}
	
	/// <summary>
	/// Title sequence. A full-screen collider blocks input, the logo shakes, and 1 second later the
	/// title voice plays. After another 2.5 seconds the title and logo fade over 1.5 seconds and
	/// are destroyed, and after 1.5 more seconds the ad icon and timer are set up. A pending ending
	/// is resumed during the fade.
	/// </summary>
	IEnumerator callTitle ()
	{
		goDummyColliderFull = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/dummyColliderFull", goUIPanel.transform);
		goTitle = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Title/Title", goUIPanel.transform);
		goLogo = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Title/Logo", goUIPanel.transform);
		iTween.ShakePosition (goLogo, iTween.Hash ("y", 0.1f, "time", 0.5f, "easeType", "linear", "delay", 0.3f));
		yield return new WaitForSeconds (1f);
		AudioManager.instance._SE_StopALL (false);
		AudioManager.instance._SE_DestroyALL (false);
		GCtalkingframemanager.playVoice ("System/Title", 0f);
		yield return new WaitForSeconds (2.5f);
		TweenAlpha.Begin (goTitle, 1.5f, 0f);
		TweenAlpha.Begin (goLogo, 1.5f, 0f);
		
		if (PlayerPrefs.GetInt ("EndingPlay") == 1) {
			endingPlay ();
		}
		
		yield return new WaitForSeconds (1.5f);
		Destroy (goTitle);
		Destroy (goLogo);
		goTitle = null;
		goLogo = null;
		
		Destroy (goDummyColliderFull);
		goDummyColliderFull = null;
		Resources.UnloadUnusedAssets ();
		yield return new WaitForSeconds (1.5f);
		
		if (gDM.iNowSection >= 2 || gDM.clearFlg == 1) {
			AdsManager.instance.ctrlShowIcon (1, true);
		}

		if (gDM.iTutorialEndFlg == 1) {
			// Today's key is year, month and day concatenated without separators or padding; it is
			// stored only when it differs from the saved one.
			string thisDay = System.DateTime.Now.Year.ToString () + System.DateTime.Now.Month.ToString () + System.DateTime.Now.Day.ToString ();
			if (PlayerPrefs.GetString ("gameStart", string.Empty) != thisDay) {
				PlayerPrefs.SetString ("gameStart", thisDay);
				PlayerPrefs.Save ();
			}
			
			// The FTM timer starts only after the tutorial and only when no ending is pending.
			if (PlayerPrefs.GetInt ("EndingPlay") == 0) {
				FTM.bTimeAddFlg = true;
			}
		}
	}
	
	/// <summary>
	/// Restores the idle animation after 1 second. Before slot 2 holds a part it waits 1 more
	/// second and plays the Face clip; afterwards it plays the Body clip.
	/// </summary>
	IEnumerator defaultAnimationStart ()
	{
		yield return new WaitForSeconds (1f);
		
		if (gDM.iPartsNo [2] < 1) {
			yield return new WaitForSeconds (1f);
			CM.changeAnimationName ("CharaStand@Face");
		} else {
			CM.changeAnimationName ("CharaStand@Body");
		}
		
		CM.playAnimation ();
		
	}
	
	
	/// <summary>
	/// 最初の判断
	/// </summary>
	private void chkTutorialEnd ()
	{

		
		if (bTestFlg) {
			iItemValue = gSEM.iItemEnduranceValueTest;
		} else if (gDM.clearFlg == 1) {
			iItemValue = gSEM.iItemEnduranceValueSecond;
		} else {
			iItemValue = gSEM.iItemEnduranceValue;
		}
		
		iTotalTapNum = 0;
		for (int j = 0; j < gSEM.iSectionNum; j++) {
			iTotalTapNum += iItemValue [j];
			
		}
		
		if (gDM.iTutorialEndFlg == 0) {
			goTutorialPanel = (GameObject)Instantiate (Resources.Load ("Prefabs/GameSecne/Tutorial/TutorialPanel"));
			
			uisTutorialPanel = goTutorialPanel.GetComponent<UISprite> ();
			
			MyMethod.setParrent (ref goTutorialPanel, ref goUIPanel, Vector3.one, goTutorialPanel.transform.localPosition);
			
		} else if (PlayerPrefs.GetInt ("EndingPlay") == 0) {
			
			callPosCamera ();
			
		}
		//設定
		goSettingBtn = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/BtnSettingWigdet", goUIPanel.transform);

		callItems ();
		
		BtnActController.MsButtonFlg = true;
	}
	
	/// <summary>
	/// Sets up the counter, items and gauges for the current section. It does nothing once the
	/// section index reaches iSectionNum, which is the ending state.
	/// </summary>
	public void callItems ()
	{
		if (gDM.iNowSection >= gSEM.iSectionNum) {
			return;	
		}
		//乾杯変数の生成
		if (!goTotalCounter) {
			goTotalCounter = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Counter/TotalCounter", goUIPanel.transform);
			uilTotalCounter = goTotalCounter.transform.FindChild ("Number").gameObject.GetComponent<UILabel> ();
			uisTotalCounterGuage = goTotalCounter.transform.FindChild ("Guage").gameObject.GetComponent<UISprite> ();
			uisTotalCounterText = goTotalCounter.transform.FindChild ("Text").gameObject.GetComponent<UISprite> ();
			// The second-to-last section uses the alternate gauge caption; finishProduction
			// repeats this choice after every event.
			if (gDM.iNowSection == gSEM.iSectionNum - 2) {
				uisTotalCounterText.spriteName = "gauge_text2";
			} else {
				uisTotalCounterText.spriteName = "gauge_text";
			}
		}
		changeCounterLabel ();

		// Items and gauges are created together, so checking both avoids creating a second copy of
		// either.
		if (!goItemParent && !goGuageParent) {
			goItemParent = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Item/Items", goUIPanel.transform);
			goGuageParent = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Counter/Guages", goUIPanel.transform);
		}
		
		for (int i = 1; i <= gSEM.iMaxItemNum; i++) {
			if (!goItem [i]) {
				goItem [i] = goItemParent.transform.FindChild ("Item" + i).gameObject;
				goItemPos [i] = goItem [i].transform.localPosition;
			}
			// A saved item value at or above the section quota is clamped to quota − 1 and saved;
			// with quota 50 a stored 50 becomes 49. This way a reload never starts with a section
			// already complete.
			if (gDM.iItemTapValue [gDM.iNowSection, i] >= iItemValue [gDM.iNowSection]) {
				gDM.iItemTapValue [gDM.iNowSection, i] = iItemValue [gDM.iNowSection] - 1;
				PlayerPrefs.SetInt ("iItem" + gDM.iNowSection + "_" + i + "TapValue", gDM.iItemTapValue [gDM.iNowSection, i]);
				PlayerPrefs.Save ();
			}
		}
		caluGagePer ();
		
		// Assumes at least five items exist, since indices 1–5 are read directly.
		Item1Pos = goItem [1].transform.localPosition;
		Item2Pos = goItem [2].transform.localPosition;
		Item3Pos = goItem [3].transform.localPosition;
		Item4Pos = goItem [4].transform.localPosition;
		Item5Pos = goItem [5].transform.localPosition;
	}
	
	/// <summary>
	/// Fills each item's gauge with its taps summed over all sections divided by the all-section
	/// quota; 15 taps against a total of 60 fill 0.25. Gauge children are looked up again on every
	/// call, so rebuilt gauge objects are picked up.
	/// </summary>
	private void caluGagePer ()
	{
		for (int i = 1; i <= gSEM.iMaxItemNum; i++) {
			
			for (int j = 0; j < gSEM.iSectionNum; j++) {
				iItemTapNum += gDM.iItemTapValue [j, i];
			}
			fTapPer = (float)(iItemTapNum) / (float)(iTotalTapNum);
			iItemTapNum = 0;
			
			goGuage [i] = goGuageParent.transform.FindChild ("Guage" + i + "/Guage").gameObject;
			uisGuage [i] = goGuage [i].GetComponent<UISprite> ();
			
			if (fTapPer == 1.0f) {
				uisGuage [i].fillAmount = 1f;
			} else {
				uisGuage [i].fillAmount = fTapPer;
			}
		}
	}
	
	/// <summary>
	/// ブラックの生成
	/// </summary>
	public void blackAlpha (float fChangeTime = 1f, float fChangeAlpha = 1, bool bDestroyFlg = false)
	{
		if (!goBlack) {
			goBlack = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Black", goUIPanel.transform);
		}
		TweenAlpha.Begin (goBlack, fChangeTime, fChangeAlpha);
		if (bDestroyFlg) {
			Destroy (goBlack, fChangeTime);
			goBlack = null;
			Resources.UnloadUnusedAssets ();
		}
	}
	
	/// <summary>
	/// ホワイトの生成
	/// </summary>
	public void whiteAlpha (float fChangeTime = 1f, float fChangeAlpha = 1, bool bDestroyFlg = false)
	{
		
		if (!goWhite) {
			goWhite = MyMethod._ObjectInstanceStartRetrun ("Prefabs/White", goUIPanel.transform);
		}
		TweenAlpha.Begin (goWhite, fChangeTime, fChangeAlpha);
		
		if (bDestroyFlg) {
			Destroy (goWhite, fChangeTime);
			goWhite = null;
		}
	}
	
	
	public void callAnswerButton ()
	{
		// The button's callbacks are assigned afterwards by changeParts.
		goAnswerButton = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/AnswerButton", goUIPanel.transform);
		BtnActController.MsButtonFlg = true;
	}
	
	/// <summary>
	/// Maps the section just reached to the part slots it reveals. Sections 1 and 3 reveal two
	/// slots, 6 reveals none, and 7 reveals the accessory slots through slot 8.
	/// </summary>
	private void partsShow ()
	{
		switch (gDM.iNowSection) {
			case 1:
			callParts (gSEM.iPartsNo1);
			callParts (gSEM.iPartsNo2);
			break;
			case 2:
			callParts (gSEM.iPartsNo3);
			break;
			case 3:
			callParts (gSEM.iPartsNo4);
			callParts (gSEM.iPartsNo5);
			break;
			case 4:
			callParts (gSEM.iPartsNo6);
			break;
			case 5:
			callParts (gSEM.iPartsNo7);
			break;
			case 7:
			callParts (gSEM.iPartsNo8);
			break;
		}
	}
	
	/// <summary>
	/// Builds the message shown after a part event. Section 6 shows the text for iChangeParts, and
	/// section 7 joins the three accessory lines with '@' and removes the item UI. Other sections
	/// read the first column of the row for part number − 1.
	/// </summary>
	private void partsMsgShow ()
	{
		GCtalkingframemanager.loadCSV (LoadCsvName);
		
		if (gDM.iNowSection == 6) {
			GCtalkingframemanager.commonTextChange (PlayerPrefs.GetInt ("iChangeParts") - 1);
			
			CM.StopAnimation ();
			StartCoroutine ("defaultAnimationStart");
		} else {
			string serifContents;

			if (gDM.iNowSection == 7) {
				FTM.bTimeAddFlg = false;
				FTM.fCourseTime = 0;
				
				// Accessory rows are read at the stored accessory number itself, with no − 1.
				serifContents = GCtalkingframemanager.stLoadTextCommonVoice [gDM.iPartsNo [gSEM.iPartsNo8], 0];
				
				serifContents += "@";
				serifContents += GCtalkingframemanager.stLoadTextCommonVoice [gDM.iPartsNo [gSEM.iPartsNo9], 0];

				serifContents += "@";
				serifContents += GCtalkingframemanager.stLoadTextCommonVoice [gDM.iPartsNo [gSEM.iPartsNo10], 0];
				
				GCtalkingframemanager.ViewText (serifContents);

				serifContents = null;

				for (int i = 1; i <= gSEM.iMaxItemNum; i++) {
					Destroy (goItem [i]);
					goItem [i] = null;
					Destroy (goGuage [i]);
					goGuage [i] = null;
				}
				Destroy (goSettingBtn);
				goSettingBtn = null;
				Destroy (goTotalCounter);
				goTotalCounter = null;
				Resources.UnloadUnusedAssets ();
			} else {
				// Maps the section to the gDM.iPartsNo indices that were just awarded; section 3
				// uses slots 4 and 5.
				int iNoAdd1 = 0, iNoAdd2 = 0;
				switch (gDM.iNowSection) {
					case 1:
					iNoAdd1 = 1;
					iNoAdd2 = 2;
					break;
					case 2:
					iNoAdd1 = 3;
					break;
					case 3:
					iNoAdd1 = 4;
					iNoAdd2 = 5;
					break;
					case 4:
					iNoAdd1 = 6;
					break;
					case 5:
					iNoAdd1 = 7;
					break;
				}
				// The first CSV is read before LoadCsvName_2 replaces the loaded table. With part
				// 2 from Parts4 and part 6 from Parts5, this reads row 1 of Parts4, then "@", then
				// row 5 of Parts5.
				serifContents = GCtalkingframemanager.stLoadTextCommonVoice [gDM.iPartsNo [iNoAdd1] - 1, 0];
				if (LoadCsvName_2 != string.Empty) {
					GCtalkingframemanager.loadCSV (LoadCsvName_2);
					serifContents += "@";
					serifContents += GCtalkingframemanager.stLoadTextCommonVoice [gDM.iPartsNo [iNoAdd2] - 1, 0];
				}
				GCtalkingframemanager.ViewText (serifContents);
				
				CM.StopAnimation ();
				
				StartCoroutine ("defaultAnimationStart");
			}
		}
	}


	/// <summary>
	/// Reveals a newly changed part. It shows a loading overlay for 3.5 seconds, then redraws the
	/// parts under a break effect and a white flash while the curtains open over 3 seconds. Finally
	/// it restores the background and BGM, clears the effects and shows the part message.
	/// changePartsExec starts it by name, and skipEvent stops it the same way.
	/// </summary>
	public IEnumerator newPartsProduction ()
	{
		Destroy (goAnswerButton);
		goAnswerButton = null;
		goSerifFotter.SetActive (false);
		
		goLoading = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/Loading", goUIPanel.transform);
		goLoadingMsg = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/LoadingMsg", goUIPanel.transform);
		goLoadingAnimation = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/LoadingAnimation", goUIPanel.transform);
		
		yield return new WaitForSeconds (3.5f);
		
		Destroy (goLoading);
		goLoading = null;
		Destroy (goLoadingMsg);
		goLoadingMsg = null;
		Destroy (goLoadingAnimation);
		goLoadingAnimation = null;
		
		uisEyes.enabled = true;
		
		goChair.SetActive (true);
		goSerifFotter.SetActive (false);
		
		//parts
		
		partsShow ();


		//break effect
		goBreakEffect = (GameObject)Instantiate (Resources.Load ("Prefabs/Common/Effect/BreakEffect"));
		MyMethod.setParrent (ref goBreakEffect, ref goUIPanel, Vector3.one, new Vector3 (0f, 0f, 0f));
		
		AudioManager.instance._SE_PlayVolume ("kaijyo", 0.4f);
		
		goWhite = MyMethod._ObjectInstanceStartRetrun ("Prefabs/WhiteForOpEd", goUIPanel.transform);
		
		TweenAlpha.Begin (goWhite, 2.5f, 0f);
		// The flash starts fading only after 0.5 seconds.
		goWhite.GetComponent<TweenAlpha> ().delay = 0.5f;


		if (gDM.iNowSection < gSEM.iSectionNum) {
			changeCounterLabel ();
		}
		
		goCharaStand.SetActive (true);
		
		
		
		// Section 1 re-centres the face parts and applies the new eye sprite; section 3 resets the
		// face to its default look.
		if (gDM.iNowSection == 1) {
			goMabuta.transform.localPosition = Vector3.zero;
			goMouth.transform.localPosition = Vector3.zero;
			uisEyes.spriteName = "face_eye" + gDM.iPartsNo [gDM.iNowSection];
		} else if (gDM.iNowSection == 3) {
			GCtalkingframemanager.faceDefault ();
		}
		
		
		TweenAlpha.Begin (goBreakEffect, 3f, 0f);
		
		// Curtains start closed at x 0 (from breakEffect) and slide out to ±350, matching the
		// 3-second wait.
		iTween.MoveTo (goCurtainRight, iTween.Hash ("x", 350, "easeType", "linear", "isLocal", true, "time", 3f));
		iTween.MoveTo (goCurtainLeft, iTween.Hash ("x", -350, "easeType", "linear", "isLocal", true, "time", 3f));
		AudioManager.instance._SE_PlayVolume ("curtain", 0.2f);

		yield return new WaitForSeconds (3f);


		if (gDM.iNowSection < gSEM.iSectionNum) {
			callBgAndBGM (true);
		}
		
		Destroy (goBreakEffect);
		goBreakEffect = null;
		Destroy (goCurtainRight);
		goCurtainRight = null;
		Destroy (goCurtainLeft);
		goCurtainLeft = null;
		Destroy (goWhite);
		goWhite = null;
		goSerifFotter.SetActive (true);
		partsMsgShow ();
		goSerifFotterBtn.SetActive (true);
	}
	
	//general production 

	public void finishProduction ()
	{
		
		callItems ();

		callPosCamera ();
		FTM.bTimeAddFlg = true;
		bEyesMoveFlg = false;
		if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg) {
			FTM.bFeverTimeMinusFlg = true;
			FTM.goGuage.SetActive (true);
			FTM.goWaku.SetActive (true);
			AudioManager.instance._BGM_StopALL (false);
			AudioManager.instance._BGM_DestroyALL (false);
			AudioManager.instance._BGM_SetData ("fever", false, fBGMVolume, true);
			AudioManager.instance._BGM_Play ("fever");
			goSettingBtn.SetActive (false);
		} else {
			FTM.showHideFeverBtn (true);
			if (gDM.iNowSection < gSEM.iSectionNum) {
				callBgAndBGM (true);
			}
			goSettingBtn.SetActive (true);
		}

		bTapOKFlg = true;
		GCtalkingframemanager.bVoiceOKFlg = true;
		// The item-tap dialogue is reloaded because event CSVs replaced the loaded table.
		GCtalkingframemanager.loadItemTapCSV ();//  Load TapVariation csv.
		
		if (goCharaStand) {
			bcCharaStand.enabled = true;
		}
		BtnActController.MsButtonFlg = true;
		bEffectFlg = false;
		StartCoroutine ("defaultAnimationStart");
		bMabatakiFlg = true;

		uisTotalCounterText = goTotalCounter.transform.FindChild ("Text").gameObject.GetComponent<UISprite> ();
		if (gDM.iNowSection == gSEM.iSectionNum - 2) {
			uisTotalCounterText.spriteName = "gauge_text2";
		} else {
			uisTotalCounterText.spriteName = "gauge_text";
		}
		
		goTotalCounter.SetActive (true);

		if (gDM.iNowSection >= 2 || gDM.clearFlg == 1) {
			AdsManager.instance.ctrlShowIcon (1, true);
		}
		
		Destroy (goIllust);
		Destroy (goSkipEventBtn);
		goIllust = null;
		goSkipEventBtn = null;
		// Cleared so the next partsMsgShow does not append a second part line.
		LoadCsvName_2 = string.Empty;
	}
	
	/// <summary>
	/// Jumps straight to the end state of an event. It stops the event coroutines by name, destroys
	/// whichever event objects exist, and redraws the parts. For sections other than 6 it shows the
	/// part message with the footer button wired to continueGame; section 6 goes straight to
	/// finishProduction.
	/// </summary>
	private void skipEvent ()
	{
		StopCoroutine ("breakEffect");
		StopCoroutine ("newPartsProduction");
		if (goIllust) {
			Destroy (goIllust);
			goIllust = null;
		}
		if (goAnswerButton) {
			Destroy (goAnswerButton);
			goAnswerButton = null;
		}
		if (goLoading) {
			Destroy (goLoading);
			goLoading = null;
		}
		if (goLoadingMsg) {
			Destroy (goLoadingMsg);
			goLoadingMsg = null;
		}
		if (goBreakEffect) {
			Destroy (goBreakEffect);
			goBreakEffect = null;
		}
		if (goCurtainRight) {
			Destroy (goCurtainRight);
			goCurtainRight = null;
		}
		if (goCurtainLeft) {
			Destroy (goCurtainLeft);
			goCurtainLeft = null;
		}
		if (goWhite) {
			Destroy (goWhite);
			goWhite = null;
		}
		Destroy (goSkipEventBtn);
		goSkipEventBtn = null;
		Destroy (goLoadingAnimation);
		goLoadingAnimation = null;
		uisEyes.enabled = true;
		goChair.SetActive (true);
		GCtalkingframemanager.resetIndex ();
		
		partsShow ();

		goCharaStand.SetActive (true);
		bcCharaStand.enabled = true;
		
		// Same face handling as newPartsProduction, except that every section from 2 up resets the
		// face.
		if (gDM.iNowSection == 1) {
			goMabuta.transform.localPosition = Vector3.zero;
			goMouth.transform.localPosition = Vector3.zero;
		} else if (gDM.iNowSection >= 2) {
			GCtalkingframemanager.faceDefault ();
			
		}
		if (gDM.iNowSection != 6) {
			if (!goSerifFotter) {
				goSerifFotter = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/FooterSerif", goUIPanel.transform);
				goSerifFotterBtn = goSerifFotter.transform.FindChild ("FooterBtn").gameObject;
			} else {
				goSerifFotter.SetActive (true);
			}
			partsMsgShow ();
			
			goSerifFotterBtn.gameObject.GetComponent<AppButtonManager>().functionName = "continueGame";
			goSerifFotterBtn.SetActive (true);
		} else {
			Destroy (goPartsChangePanel);
			goPartsChangePanel = null;
			finishProduction ();
			
			itemAciveChange (true);
			itemAlphaChange (0.3f, 1f);
			
			Destroy (goSerifFotter);
			goSerifFotter = null;
			Resources.UnloadUnusedAssets ();
		}
	}
	
	/// <summary>
	/// Footer button target after a part message: the last section goes on to the ending, and any
	/// other returns to play with the items faded back in.
	/// </summary>
	private void continueGame ()
	{
		Destroy (goSerifFotter);
		goSerifFotter = null;

		if (gDM.iNowSection == gSEM.iSectionNum) {
			endingPlay ();
		} else {
			finishProduction ();
			itemAciveChange (true);
			itemAlphaChange (0.3f, 1f);
		}
	}

	/// <summary>
	/// Marks part iPartsSortNo of slot iPratsNo as collected under the key "GetData_slot_part"
	/// (slot 3, part 7 gives "GetData_3_7"). The collection room and dress-up read these keys. No
	/// Save is done here; callers save afterwards.
	/// </summary>
	private void savePartsGetInfo (int iPratsNo, int iPartsSortNo)
	{//パーツ入手フラグ
		if (PlayerPrefs.GetInt ("GetData_" + iPratsNo + "_" + iPartsSortNo) == 0) {
			PlayerPrefs.SetInt ("GetData_" + iPratsNo + "_" + iPartsSortNo, 1);
		}
	}
	
	/// <summary>
	/// Awards the parts for the section just reached. Each case rolls a weighted part from its CSV,
	/// stores it in gDM and PlayerPrefs and marks it collected. Sections 1 and 3 award two slots,
	/// and section 3 then fixes the personality. Section 7 draws three accessories, and a single
	/// Save at the end writes everything.
	/// </summary>
	public void installingParts ()
	{
		int tempPartsNo = 0;
		switch (gDM.iNowSection) {
			case 1:
			LoadCsvName = "/Event/Parts1";
			GCtalkingframemanager.loadCSV (LoadCsvName);
			tempPartsNo = judgeParts ();
			gDM.iPartsNo [gSEM.iPartsNo1] = tempPartsNo;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo1, tempPartsNo);

			savePartsGetInfo (gSEM.iPartsNo1, tempPartsNo);

			LoadCsvName_2 = "/Event/Parts2";
			GCtalkingframemanager.loadCSV (LoadCsvName_2);
			// Section 1 also grants the skin (slot 2, part 1) and sets iSkinChangeFlg, which
			// changes later face, blink and tap animations. The character's collider is disabled
			// for the event.
			PlayerPrefs.SetInt ("iSkinChangeFlg", 1);
			gDM.iPartsNo [gSEM.iPartsNo2] = 1;
			goCharaStand.GetComponent<BoxCollider> ().enabled = false;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo2, 1);

			savePartsGetInfo (gSEM.iPartsNo2, 1);
			
			break;
			case 2:
			LoadCsvName = "/Event/Parts3";
			GCtalkingframemanager.loadCSV (LoadCsvName);
			tempPartsNo = judgeParts ();
			gDM.iPartsNo [gSEM.iPartsNo3] = tempPartsNo;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo3, tempPartsNo);

			savePartsGetInfo (gSEM.iPartsNo3, tempPartsNo);
			
			break;
			case 3:
			LoadCsvName = "/Event/Parts4";
			GCtalkingframemanager.loadCSV (LoadCsvName);
			tempPartsNo = judgeParts ();
			gDM.iPartsNo [gSEM.iPartsNo4] = tempPartsNo;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo4, tempPartsNo);

			savePartsGetInfo (gSEM.iPartsNo4, tempPartsNo);
			
			LoadCsvName_2 = "/Event/Parts5";
			GCtalkingframemanager.loadCSV (LoadCsvName_2);
			tempPartsNo = judgeParts (LoadCsvName_2);
			gDM.iPartsNo [gSEM.iPartsNo5] = tempPartsNo;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo5, tempPartsNo);

			savePartsGetInfo (gSEM.iPartsNo5, tempPartsNo);
			
			branchPersonality ();
			
			break;
			case 4:
			LoadCsvName = "/Event/Parts6";
			GCtalkingframemanager.loadCSV (LoadCsvName);
			tempPartsNo = judgeParts ();
			gDM.iPartsNo [gSEM.iPartsNo6] = tempPartsNo;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo6, tempPartsNo);

			savePartsGetInfo (gSEM.iPartsNo6, tempPartsNo);
			
			break;
			case 5:
			LoadCsvName = "/Event/Parts7";
			GCtalkingframemanager.loadCSV (LoadCsvName);
			tempPartsNo = judgeParts ();
			gDM.iPartsNo [gSEM.iPartsNo7] = tempPartsNo;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo7, tempPartsNo);

			savePartsGetInfo (gSEM.iPartsNo7, tempPartsNo);
			
			break;
			case 7:
			LoadCsvName = "/Event/Accessory";
			GCtalkingframemanager.loadCSV (LoadCsvName);
			
			// Three draws without replacement. Each pick removes that entry from both the
			// accessory list and its weight list at the same index, and subtracts its weight from
			// iAccessoryPerTotal, so the next draw cannot repeat it and the lists stay aligned.
			for (int i = 0; i < 3; i++) {
				tempPartsNo = judgeAccessory ();
				gDM.iPartsNo [gSEM.iPartsNo8 + i] = gSEM.iAccessoryArray [tempPartsNo];
				PlayerPrefs.SetInt ("iPartsNo" + (gSEM.iPartsNo8 + i), gSEM.iAccessoryArray [tempPartsNo]);

				savePartsGetInfo (gSEM.iPartsNo8, gSEM.iAccessoryArray [tempPartsNo]);
				
				gSEM.iAccessoryArray.RemoveAt (tempPartsNo);
				gSEM.iAccessoryPerTotal -= gSEM.iAccessoryArrayPer [tempPartsNo];
				gSEM.iAccessoryArrayPer.RemoveAt (tempPartsNo);
			}


			break;
		}
		
		PlayerPrefs.Save ();
	}
	
	/// <summary>
	/// パーツ変数の判定
	/// </summary>
	/// <returns>The parts.</returns>
	private int judgeParts (string sCsvName = null)
	{
		// Re-loads the CSV even when the caller has just loaded it, so the table read below always
		// matches sCsvName or LoadCsvName.
		GCtalkingframemanager.loadCSV (sCsvName ?? LoadCsvName);
		int iMaxLen = 0;
		for (int k = 0; k < GCtalkingframemanager.stLoadTextCommonVoice.GetLength (0); k++) {
			iMaxLen += int.Parse (GCtalkingframemanager.stLoadTextCommonVoice [k, 1]);
		}
		
		int[] tmpPartsRNo = new int[iMaxLen];
		int iPos = 0;
		
		for (int k = 0; k < GCtalkingframemanager.stLoadTextCommonVoice.GetLength (0); k++) {
			for (int j = 0; j < int.Parse (GCtalkingframemanager.stLoadTextCommonVoice [k, 1]); j++) {
				tmpPartsRNo [j + iPos] = k + 1;
			}
			iPos += int.Parse (GCtalkingframemanager.stLoadTextCommonVoice [k, 1]);
		}
		
		int i = UnityEngine.Random.Range (0, tmpPartsRNo.Length);
		
		return tmpPartsRNo [i];
	}
	
	/// <summary>
	/// 判定
	/// </summary>
	/// <returns>The accessory.</returns>
	private int judgeAccessory ()
	{
		
		
		int[] iTmpPartsNo = new int[gSEM.iAccessoryPerTotal];
		int iPos = 0;
		for (int j = 1; j < gSEM.iAccessoryArrayPer.Count; j++) {
			for (int i = 0; i < gSEM.iAccessoryArrayPer [j]; i++) {
				iTmpPartsNo [i + iPos] = j;
			}
			iPos += gSEM.iAccessoryArrayPer [j];
		}
		
		int k = UnityEngine.Random.Range (0, iTmpPartsNo.Length);
		
		return iTmpPartsNo [k];
	}
	
	/// <summary>
	/// 性格を判定する
	/// </summary>
	private void branchPersonality ()
	{
		int iItemTapValue1 = 0;
		int iItemTapValue2 = 0;
		int iItemTapValue3 = 0;
		for (int i = 1; i <= gSEM.iMaxItemNum; i++) {
			for (int j = 0; j < gSEM.iSectionNum; j++) {
				if (i == 1) {
					iItemTapValue1 += gDM.iItemTapValue [j, i];
				} else if (i == 3) {
					iItemTapValue2 += gDM.iItemTapValue [j, i];
				} else if (i == 5) {
					iItemTapValue3 += gDM.iItemTapValue [j, i];
				}
			}
		}
		
		if (iItemTapValue1 >= iItemTapValue2 && iItemTapValue1 >= iItemTapValue3) {
			gDM.iPersonality = 1;
		} else if (iItemTapValue2 > iItemTapValue1 && iItemTapValue2 >= iItemTapValue3) {
			gDM.iPersonality = 2;
		} else if (iItemTapValue3 > iItemTapValue1 && iItemTapValue3 > iItemTapValue2) {
			gDM.iPersonality = 3;

		} else {
			gDM.iPersonality = 1;
		}
		
		if (PlayerPrefs.GetInt ("iGetPersonality" + gDM.iPersonality, 0) == 0) {
			PlayerPrefs.SetInt ("iGetPersonality" + gDM.iPersonality, 1);
		}
		
		PlayerPrefs.SetInt ("iPersonality", gDM.iPersonality);
		
		PlayerPrefs.Save ();
	}
	
	
	
	/// <summary>
	/// パーツゲット演出
	/// </summary>
	/// <returns>The section number.</returns>
	private IEnumerator breakEffect (int iTargetNo)
	{

		// Guards against a second event, since itemTap could otherwise start one during the first.
		if (bEffectFlg) {
			yield break;
		}
		
		AdsManager.instance.ctrlShowIcon (1, false);

		if (goCharaStand) {
			bcCharaStand.enabled = false;
			// Works because girlTap is started by string elsewhere.
			StopCoroutine ("girlTap");
		}
		bEffectFlg = true;
		FTM.bTimeAddFlg = false;
		FTM.fCourseTime = 0;
		CM.StopAnimation ();
		
		gDM.iNowSection++;
		
		PlayerPrefs.SetInt ("iNowSection", gDM.iNowSection);
		
		gDM.iTotalTapValue = 0;
		PlayerPrefs.SetInt ("iTotalTapValue", 0);

		if (gDM.iNowSection != 6) {
			installingParts ();
			
			if (gDM.iNowSection == gSEM.iSectionNum) {
				PlayerPrefs.SetInt ("EndingPlay", 1);
			}
		}

		
		bMabatakiFlg = false;
		bEyesMoveFlg = true;
		bTapOKFlg = false;
		GCtalkingframemanager.bVoiceOKFlg = false;
		//フェアリー削除
		if (FTM.goFairy) {
			Destroy (FTM.goFairy);
			FTM.goFairy = null;
			AudioManager.instance._SE_Stop (new string[] { "Fairy1" });
			AudioManager.instance._SE_Destroy (new string[] { "Fairy1" });
			AudioManager.instance._SE_Stop (new string[] { "Fairy2" });
			AudioManager.instance._SE_Destroy (new string[] { "Fairy2" });
			iTweenPath.paths.Clear ();
		}
		
		// Cancels a pending fairy removal so it cannot fire during the event.
		if (FTM.IsInvoking ("delFairy")) {
			FTM.CancelInvoke ("delFairy");
		}
		
		if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg) {
			FTM.bFeverTimeMinusFlg = false;
			FTM.goGuage.SetActive (false);
		}
		FTM.showHideFeverBtn (false);
		if (FTM.goWaku) {
			FTM.goWaku.SetActive (false);
		}
		
		bMabatakiFlg = false;
		StopCoroutine ("WaitForIt");
		StopCoroutine ("moveEyes");
		fBlinkTime = 0;
		
		if (goSettingPanel) {
			closeSettingPanel ();
		}
		GCtalkingframemanager.hideSerif ();
		itemAlphaChange (1f, 0f);
		
		goGuageParent.SetActive (false);
		
		yield return new WaitForSeconds (1f);
		
		goTotalCounter.SetActive (false);

		itemAciveChange (false);

		callCurtain ();
		// The curtains are placed off-screen at ±350 and slide to x 0 to close.
		goCurtainRight.transform.localPosition = new Vector3 (350f, 0, 0);
		goCurtainLeft.transform.localPosition = new Vector3 (-350f, 0, 0);
		
		float fCurtainTime = 1f;
		
		iTween.MoveTo (goCurtainRight, iTween.Hash ("x", 0, "easeType", "linear", "isLocal", true, "time", fCurtainTime));
		iTween.MoveTo (goCurtainLeft, iTween.Hash ("x", 0, "easeType", "linear", "isLocal", true, "time", fCurtainTime));
		AudioManager.instance._SE_PlayVolume ("curtain", 0.2f);

		// From section 2 on, an interstitial is requested behind the closed curtains.
		if (gDM.iNowSection >= 2) {
			AdsManager.instance.ctrlShowInters (true, 9999f);
		}

		yield return new WaitForSeconds (fCurtainTime);

		goCharaStand.SetActive (false);
		
		
		AudioManager.instance._Audio_StopALL ();
		AudioManager.instance._Audio_DestroyALL ();


		Resources.UnloadUnusedAssets ();

		
		// The final section gets BGM5; every other event gets BGM4.
		if (gDM.iNowSection == gSEM.iSectionNum) {
			AudioManager.instance._BGM_SetData ("BGM5", false, fBGMVolume, true);
			AudioManager.instance._BGM_Play ("BGM5");
		} else {
			AudioManager.instance._BGM_SetData ("BGM4", false, fBGMVolume, true);

			AudioManager.instance._BGM_Play ("BGM4");
		}

		goSkipEventBtn = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/SkipEventBtn", goUIPanel.transform);

		// Section 6 shows the Manual prefab instead of a numbered illustration.
		if (gDM.iNowSection != 6) {
			goIllust = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/IllustSection" + gDM.iNowSection, goUIPanel.transform);
		} else {
			goIllust = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/Manual", goUIPanel.transform);
		}
		TweenAlpha.Begin (goIllust, 0.5f, 1f);

		
		goChair.SetActive (false);

		//ゲームボタンの呼出
		if (!goSerifFotter) {
			goSerifFotter = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/FooterSerif", goUIPanel.transform);
			goSerifFotterBtn = goSerifFotter.transform.FindChild ("FooterBtn").gameObject;
			gbmSerifFotter = (GameButtonManager)goSerifFotterBtn.GetComponent ("GameButtonManager");
			goDummyCollider = goSerifFotter.transform.FindChild ("dummyCollider").gameObject;
			//セリフ
			GCtalkingframemanager.goTextField = goSerifFotter.transform.FindChild ("Text").gameObject;
			GCtalkingframemanager.uLbTextField = (GCtalkingframemanager.goTextField != null) ? GCtalkingframemanager.goTextField.GetComponent ("UILabel") as UILabel : null;

		} else {
			goSerifFotter.SetActive (true);
		}
		GCtalkingframemanager.loadEventCSV ();
		
		BtnActController.MsButtonFlg = true;

		GCtalkingframemanager.StartTalkingEvent ();
		Resources.UnloadUnusedAssets ();
	}
	
	/// <summary>
	/// パーツを貼る
	/// </summary>
	/// <param name="iPartsPlace">I parts place.</param>
	public void callParts (int iPartsPlace)
	{
		if (iPartsPlace == 1 && gDM.iPartsNo [gSEM.iPartsNo1] >= 1) {
			uisEyes.spriteName = "face_eye" + gDM.iPartsNo [gSEM.iPartsNo1];
			goEyes.transform.localPosition = Vector3.zero;
			
			if (!bEffectFlg && gDM.iPartsNo [gSEM.iPartsNo1] >= 1) {
				uisEyes.enabled = true;
			}
			
		} else if (iPartsPlace == 2 && gDM.iPartsNo [gSEM.iPartsNo2] >= 1) {
			//体
			if (goCharaStand) {
				Destroy (goCharaStand);
				goCharaStand = null;
			}
			callMainChara ();
			GCtalkingframemanager.faceDefault ();
		} else if (iPartsPlace == 3) {
			if (gDM.iNowSection >= 2 || gDM.bGalleryFlg || gDM.bDressUpFlg) {
				//前髪
				goHairGroup.SetActive (true);
				goHairFrontWidget = goHairGroup.transform.FindChild ("HairFrontWidget").gameObject;
				uisHairFrontWidget = goHairFrontWidget.transform.FindChild ("HairFront").gameObject.GetComponent<UISprite> ();
				// Sprite names are built from the part number: hair 4 gives "Hair4_front" and
				// "Hair4_buck". Hair 1 draws its back part at depth 70 and any other hair at depth
				// 8.
				uisHairFrontWidget.spriteName = "Hair" + gDM.iPartsNo [iPartsPlace] + "_front";
				//後ろ髪
				goHairBuckWidget = goHairGroup.transform.FindChild ("HairBuckWidget").gameObject;
				uisHairBuckWidget = goHairBuckWidget.transform.FindChild ("HairBuck").gameObject.GetComponent<UISprite> ();
				uisHairBuckWidget.spriteName = "Hair" + gDM.iPartsNo [iPartsPlace] + "_buck";
				if (gDM.iPartsNo [iPartsPlace] == 1) {
					uisHairBuckWidget.depth = 70;
				} else {
					uisHairBuckWidget.depth = 8;
				}
				if (goHairOption) {
					goHairOption.SetActive (false);
				}
				// Hair parts 8, 9 and 10 also turn on their matching HairGroup child; any earlier
				// option group is hidden first.
				if (gDM.iPartsNo [gSEM.iPartsNo3] == 8 || gDM.iPartsNo [gSEM.iPartsNo3] == 9 || gDM.iPartsNo [gSEM.iPartsNo3] == 10) {
					goHairOption = goHairGroup.transform.FindChild ("HairGroup" + (gDM.iPartsNo [gSEM.iPartsNo3])).gameObject;
					goHairOption.SetActive (true);
				}
				
				// With the skin on and outside dress-up, the Face2 child is hidden once hair is
				// drawn.
				if (gDM.iPartsNo [gSEM.iPartsNo2] > 0 && !gDM.bDressUpFlg) {
					goFace.transform.FindChild ("Face2").gameObject.SetActive (false);
				}
			}
		} else if (iPartsPlace == 4) {
			if (gDM.iNowSection >= 3 || gDM.bGalleryFlg || gDM.bDressUpFlg) {
				uisHeadDress.spriteName = "headdress" + gDM.iPartsNo [iPartsPlace];
				goHeadDress.SetActive (true);
			}
		} else if (iPartsPlace == 5) {
			if (gDM.iNowSection >= 3 || gDM.bGalleryFlg || gDM.bDressUpFlg) {
				uisSoxLeft.spriteName = "sox" + gDM.iPartsNo [iPartsPlace] + "_left";
				uisSoxRight.spriteName = "sox" + gDM.iPartsNo [iPartsPlace] + "_rite";
				
				goSoxLeft.SetActive (true);
				goSoxRight.SetActive (true);
			}
		} else if (iPartsPlace == 6) {
			if (gDM.iNowSection >= 4 || gDM.bGalleryFlg || gDM.bDressUpFlg) {
				uisTops.spriteName = "tops" + gDM.iPartsNo [iPartsPlace] + "_1";
				goTops.SetActive (true);
				uisTops2.spriteName = "tops" + gDM.iPartsNo [iPartsPlace] + "_2";
				goTops2.SetActive (true);
			}
		} else if (iPartsPlace == 7) {
			if (gDM.iNowSection >= 5 || gDM.bGalleryFlg || gDM.bDressUpFlg) {
				//パンツ
				uisBottoms.spriteName = "botomusu" + gDM.iPartsNo [iPartsPlace];
				
				goBottoms.SetActive (true);
			}
		} else if (iPartsPlace == 8) {
			// Slot 8 draws all three accessories, from slots 8, 9 and 10, and keeps the instances
			// so they can be destroyed later.
			if (gDM.iNowSection >= 7 || gDM.bGalleryFlg || gDM.bDressUpFlg) {
				
				goAccessory1 = callAccessory (iPartsPlace);
				goAccessory2 = callAccessory (iPartsPlace + 1);
				goAccessory3 = callAccessory (iPartsPlace + 2);
			}
		}
	}
	
	/// <summary>
	/// アクセサリを着ける
	/// </summary>
	/// <param name="iAccessoryNo">I accessory no.</param>
	public GameObject callAccessory (int iAccessoryNo)
	{
		GameObject accPrefab;
		if (gDM.iPartsNo [iAccessoryNo] == 11) {//レインボー
			accPrefab = (GameObject)Instantiate (Resources.Load ("Prefabs/GameSecne/Accessory/AccessoryWing"));
			MyMethod.setParrent (ref accPrefab, ref goChest, Vector3.one, new Vector3 (0, 0, 0));
		} else {
			accPrefab = (GameObject)Instantiate (Resources.Load ("Prefabs/GameSecne/Accessory/AccessoryParts"));
			
			switch (gDM.iPartsNo [iAccessoryNo]) {
				case 1://ネックレス
				tmpObjPos = Vector3.zero;
				parentObj = goCharaStand;
				// Accessory 1 hides the right arm and clears bArmChangeFlg, which dressUpChange
				// checks before changing arm sprites.
				uisArmRight.enabled = false;
				bArmChangeFlg = false;
				break;
				case 2://ティアラ
				case 3://バナナ
				case 4://さくらんぼ
				case 5://アボガド
				case 6://パインアップル
				case 7://リンゴ
				case 8://カボチャ
				case 9://メロン
				tmpObjPos = Vector3.zero;
				parentObj = goFace;
				break;
				case 10://花
				case 11://イヨ
				tmpObjPos = Vector3.zero;
				parentObj = goCharaStand;
				break;
				default:
				parentObj = goCharaStand;
				tmpObjPos = Vector3.zero;
				break;
			}
			
			MyMethod.setParrent (ref accPrefab, ref parentObj, Vector3.one, tmpObjPos);
			accPrefab.transform.localRotation = Quaternion.Euler (0, 0, 0);
			// Rotations are zeroed right after attaching, so the accessory is positioned against
			// an unrotated pose.
			widgetRotateReset ();
			
			UISprite uisAccessory = accPrefab.GetComponent<UISprite> ();
			uisAccessory.spriteName = "accessory_" + gDM.iPartsNo [iAccessoryNo];
			if (gDM.iPartsNo [iAccessoryNo] == 2) {
				uisAccessory.depth = 97;
			} else if (gDM.iPartsNo [iAccessoryNo] == 3) {
				uisAccessory.depth = 94;
			} else if (gDM.iPartsNo [iAccessoryNo] == 4 || gDM.iPartsNo [iAccessoryNo] == 5 || gDM.iPartsNo [iAccessoryNo] == 7) {
				uisAccessory.depth = 89;
			} else if (gDM.iPartsNo [iAccessoryNo] == 6) {
				uisAccessory.depth = 88;
			} else if (gDM.iPartsNo [iAccessoryNo] == 8) {
				uisAccessory.depth = 77;
			} else if (gDM.iPartsNo [iAccessoryNo] == 9) {
				uisAccessory.depth = 50;
			} else if (gDM.iPartsNo [iAccessoryNo] == 10) {
				uisAccessory.depth = 100;
			} else if (gDM.iPartsNo [iAccessoryNo] == 11) {
				uisAccessory.depth = 69;
			}
			parentObj = null;
		}
		accPrefab.transform.localRotation = Quaternion.Euler (0, 0, 0);
		return accPrefab;
	}
	
	/// <summary>
	/// Zeroes the rotation of the legs, face and body. The hair widgets are zeroed only when slot 2
	/// holds a part, since those FindChild paths are only looked up in that case.
	/// </summary>
	private void widgetRotateReset ()
	{
		goLegLeftWidget.transform.localRotation = Quaternion.Euler (0, 0, 0);
		goLegRightWidget.transform.localRotation = Quaternion.Euler (0, 0, 0);
		goFace.transform.localRotation = Quaternion.Euler (0, 0, 0);
		goCharaStand.transform.FindChild ("Body-NoAnimation").gameObject.transform.localRotation = Quaternion.Euler (0, 0, 0);
		if (gDM.iPartsNo [gSEM.iPartsNo2] >= 1) {
			goHeadGroup.transform.FindChild ("HairGroup/HairFrontWidget").gameObject.transform.localRotation = Quaternion.Euler (0, 0, 0);
			goHeadGroup.transform.FindChild ("HairGroup/HairBuckWidget").gameObject.transform.localRotation = Quaternion.Euler (0, 0, 0);
		}
	}
	
	/// <summary>
	/// Shows the Yes/No prompt for rerolling a part. Yes calls changePartsExec and No opens the
	/// parts panel, both with the slot number passed through intArgument. The footer stays visible
	/// but cannot be tapped.
	/// </summary>
	private void changeParts (int iPartsPlace = 0)
	{
		callAnswerButton ();
		
		goSerifFotter.SetActive (true);
		goSerifFotterBtn.SetActive (false);
		goDummyCollider = goSerifFotter.transform.FindChild ("dummyCollider").gameObject;
		goDummyCollider.SetActive (false);
		
		GameObject yesObj = goAnswerButton.transform.FindChild ("BtnYes").gameObject;
		yesObj.gameObject.GetComponent<AppButtonManager>().intArgument = iPartsPlace;
		yesObj.gameObject.GetComponent<AppButtonManager>().functionName = "changePartsExec";
		GameObject noObj = goAnswerButton.transform.FindChild ("BtnNo").gameObject;
		noObj.gameObject.GetComponent<AppButtonManager>().intArgument = iPartsPlace;
		noObj.gameObject.GetComponent<AppButtonManager>().functionName = "callPartsChangePanel";
		Destroy (goPartsChangePanel);
		goPartsChangePanel = null;
	}
	
	/// <summary>
	/// Rerolls the part in a slot from that slot's CSV. It recurses until the roll differs from the
	/// current part, so the CSV needs at least two rows with nonzero weight. The new part is saved,
	/// stored in iChangeParts for the section-6 message, marked collected and drawn, and the reveal
	/// event starts.
	/// </summary>
	private void changePartsExec (int iPartsPlace = 0)
	{
		switch (iPartsPlace) {
			case 1:
			LoadCsvName = "/Event/Parts1";//スカート
			break;
			case 3:
			LoadCsvName = "/Event/Parts3";//髪
			break;
			case 4:
			LoadCsvName = "/Event/Parts4";//帽子
			break;
			case 5:
			LoadCsvName = "/Event/Parts5";//ソックス
			break;
			case 6:
			LoadCsvName = "/Event/Parts6";//シャツ
			break;
			case 7:
			LoadCsvName = "/Event/Parts7";//パンツ
			break;
		}
		
		int tmpNo = judgeParts ();
		if (gDM.iPartsNo [iPartsPlace] == tmpNo) {
			changePartsExec (iPartsPlace);
			return;
		}
		
		gDM.iPartsNo [iPartsPlace] = tmpNo;
		PlayerPrefs.SetInt ("iPartsNo" + iPartsPlace, tmpNo);
		PlayerPrefs.SetInt ("iChangeParts", tmpNo);

		savePartsGetInfo (iPartsPlace, tmpNo);
		
		Destroy (goAnswerButton);
		goAnswerButton = null;
		callParts (iPartsPlace);
		
		StartCoroutine ("newPartsProduction");

		// Slot 1 also sets the eye sprite from the new part number.
		if (iPartsPlace == 1) {
			uisEyes.spriteName = "face_eye" + tmpNo;
		}
	}
	
	/// <summary>
	/// Replaces the Yes/No prompt with the parts panel and hides the illustration and footer behind
	/// it.
	/// </summary>
	public void callPartsChangePanel ()
	{
		if (goAnswerButton) {
			Destroy (goAnswerButton);
			goAnswerButton = null;
		}
		
		goPartsChangePanel = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/PartsChangePanel", goUIPanel.transform);
		if (goIllust) {
			goIllust.SetActive (false);
		}
		goSerifFotter.SetActive (false);

	}
	
	/// <summary>
	/// Closes the parts panel and ends the talk. The curtains open over 3 seconds and are destroyed
	/// when the slide ends, with the fields cleared at once. Fever music resumes if fever is
	/// active; otherwise the time-of-day BGM does.
	/// </summary>
	private void delPartsChangePanel ()
	{
		Destroy (goPartsChangePanel);
		goPartsChangePanel = null;
		GCtalkingframemanager.EndTalking ();
		goCharaStand.SetActive (true);

		
		goChair.SetActive (true);
		
		iTween.MoveTo (goCurtainRight, iTween.Hash ("x", 350, "easeType", "linear", "isLocal", true, "time", 3f));
		iTween.MoveTo (goCurtainLeft, iTween.Hash ("x", -350, "easeType", "linear", "isLocal", true, "time", 3f));
		AudioManager.instance._SE_PlayVolume ("curtain", 0.2f);
		Destroy (goCurtainRight, 3f);
		goCurtainRight = null;
		Destroy (goCurtainLeft, 3f);
		goCurtainLeft = null;
		
		if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg) {
			AudioManager.instance._BGM_StopALL (false);
			AudioManager.instance._BGM_DestroyALL (false);
			AudioManager.instance._BGM_SetData ("fever", false, fBGMVolume, true);
			AudioManager.instance._BGM_Play ("fever");
		} else {
			callBgAndBGM (true);
		}
	}

	public void callDummyColliderFull ()
	{
		goDummyColliderFull = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/DummyColliderFull", goUIPanel.transform);
	}
	
	/// <summary>
	/// Opens the web view and a fresh overlay at depth 6000 in place of the old one. The settings
	/// panel is only hidden; delWebView destroys it through closeSettingPanel.
	/// </summary>
	public void callWebView ()
	{
		goWebViewClose = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/WebViewClose", goUIPanel.transform);
		WebViewManager.instance.setShow (webViewURL, 50, 50, 250, 50);
		delOverlay ();
		callOverlay (6000);
		goSettingPanel.SetActive (false);
	}
	
	public void delWebView ()
	{
		closeSettingPanel ();
		Destroy (goWebViewClose);
		goWebViewClose = null;
		Resources.UnloadUnusedAssets ();
		WebViewManager.instance.setHide ();
	}
	
	//*** Setting
	public void callSetting ()
	{
		if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg || bEffectFlg || gDM.iTutorialEndFlg == 0) {
			return;
		}
		// Depth 600 differs from 10, so this also assigns uisOverlay, which callCompRoom later
		// recolours.
		callOverlay (600);
		bTapOKFlg = false;
		
		AdsManager.instance.ctrlShowIcon (1, false);
		
		iSettingShowCnt++;
		if (iSettingShowCnt % 3 == 0) {
			iSettingShowCnt = 0;
			AdsManager.instance.ctrlShowInters (true, 9999f);
		}
		
		GCtalkingframemanager.hideSerif ();
		FTM.delFairy ();
		FTM.bTimeAddFlg = false;
		bTapOKFlg = false;
		goSettingPanel = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/SettingPanel", goUIPanel.transform);
		
		goSoundSettingBtn = goSettingPanel.transform.FindChild ("MngFrameSound/Sound").gameObject;
		uisSoundSettingBtn = goSoundSettingBtn.GetComponent<UISprite> ();
		if (!gDM.bSoundFlg) {
			uisSoundSettingBtn.spriteName = "button_off";
		}

		goGyroSettingBtn = goSettingPanel.transform.FindChild ("MngFrameSound/Gyro").gameObject;
		uisGyroSettingBtn = goGyroSettingBtn.GetComponent<UISprite> ();
		if (!gDM.bGyroFlg) {
			uisGyroSettingBtn.spriteName = "button_off";
		}


		//レビューのボタンのslitch確認
		if (gDM.getReviewFlg () == 1) {
			goReviewBtn = goSettingPanel.transform.FindChild ("Btn/Review").gameObject;
			uisReviewBtn = goReviewBtn.GetComponent<UISprite> ();
			uisReviewBtn.color = new Color (0.2f, 0.2f, 0.2f, 1f);
			
			bcReviewBtn = goReviewBtn.GetComponent<BoxCollider> ();
			bcReviewBtn.enabled = false;
			
			goSettingPanel.transform.FindChild ("Btn/Review/MngFrame2").gameObject.GetComponent<UISprite> ().spriteName = "review2";
		}

		
		// Dress-up stays locked, with its collider off and greyed sprites, until the game has been
		// cleared once.
		if (gDM.clearFlg == 0) {
			goSettingPanel.transform.FindChild ("Btn/DressUp").gameObject.GetComponent<BoxCollider> ().enabled = false;
			goSettingPanel.transform.FindChild ("Btn/DressUp").gameObject.GetComponent<UISprite> ().spriteName = "button_dress_up2";
			goSettingPanel.transform.FindChild ("Btn/DressUp/MngFrame7").gameObject.GetComponent<UISprite> ().spriteName = "setting10";
		}
		
		
		
		//twitterのボタンのslitch確認
		if (!chkTweetDate ()) {
			goSettingPanel.transform.FindChild ("Btn/Twitter/MngFrame").gameObject.GetComponent<UISprite> ().alpha = 0.16f;
		}
		
		FTM.showHideFeverBtn (false);
		itemOnOff (false);
		goCharaStand.SetActive (false);
		goSettingBtn.SetActive (false);
		goTotalCounter.SetActive (false);
		goPosCamera.SetActive (false);
	}
	
	/// <summary>
	/// Shared teardown for the settings panel, also called from breakEffect, callGallery,
	/// callDressUp, delCompRoom, delWebView and delResetPanel. In gallery mode the play UI is left
	/// hidden; otherwise taps, items, timer, fever buttons and the idle animation return. The
	/// panel, overlay and button references are cleared in every case.
	/// </summary>
	public void closeSettingPanel ()
	{
		if (!gDM.bGalleryFlg) {
			if (gDM.iNowSection >= 2 || gDM.clearFlg == 1) {
				AdsManager.instance.ctrlShowIcon (1, true);
			}
		}
		if (!gDM.bGalleryFlg) {
			FTM.bTimeAddFlg = true;
			if (!gDM.bDressUpFlg) {
				AudioManager.instance._SE_Play ("Cancel");
			}
			

			itemOnOff (true);
			goCharaStand.SetActive (true);
			StartCoroutine ("defaultAnimationStart");
			goSettingBtn.SetActive (true);
			FTM.setSuperFeverBtn ();
			FTM.setFeverBtn ();
			FTM.showHideFeverBtn ();
			
			bTapOKFlg = true;
			
			goTotalCounter.SetActive (true);
			goPosCamera.SetActive (true);
		}
		AudioManager.instance._VOICE_Destroy (new string[]{ "System/Setting" });
		BtnActController.MsButtonFlg = true;
		Destroy (goSettingPanel);
		goSettingPanel = null;
		goGyroSettingBtn = null;
		goSoundSettingBtn = null;
		delOverlay ();
		Resources.UnloadUnusedAssets ();
	}
	
	/// <summary>
	/// Items and gauges share one switch, so they are always shown or hidden together.
	/// </summary>
	public void itemOnOff (bool bOnOff)
	{
		goItemParent.SetActive (bOnOff);
		goGuageParent.SetActive (bOnOff);
	}
	
	/// <summary>
	/// Handles a tap on the girl: it is counted as a tap on a random item, and the Move clip
	/// (MoveSkin once the skin is on) plays for 1.5 seconds before the idle animation returns.
	/// </summary>
	public IEnumerator girlTap ()
	{
		if (gDM.iTutorialEndFlg == 0 || !bTapOKFlg || bEndingPlay || bEffectFlg || gDM.bGalleryFlg) {
			yield break;
		}
		randomTap ();
		
		girlTapSE ();
		
		CM.StopAnimation ();
		
		
		if (PlayerPrefs.GetInt ("iSkinChangeFlg", 0) == 0) {
			CM.changeAnimationName ("CharaStand@Move");
		} else {
			CM.changeAnimationName ("CharaStand@MoveSkin");
		}
		
		CM.playAnimation ();
		
		// Cleared before the wait; bGirlMoveFlg is not read elsewhere in this class.
		bGirlMoveFlg = false;
		yield return new WaitForSeconds (1.5f);
		
		CM.StopAnimation ();
		
		StartCoroutine ("defaultAnimationStart");
	}
	
	private void girlTapSE ()
	{
		AudioManager.instance._SE_PlayVolume ("tapGirl", 0.2f);
	}
	
	/// <summary>
	/// Picks which item receives a girl tap from gDM.iRandomTarget; with a single entry that one is
	/// used. An empty list throws at index 0.
	/// </summary>
	public void randomTap ()
	{
		if (gDM.iTutorialEndFlg == 0 || !bTapOKFlg || bEndingPlay) {
			return;
		}
		if (gDM.iRandomTarget.Count >= 2) {
			iRandomNumber = gDM.iRandomTarget [UnityEngine.Random.Range (0, gDM.iRandomTarget.Count)];
		} else {
			iRandomNumber = gDM.iRandomTarget [0];
		}
		// Started by string with one argument, so the item number reaches itemTap as its
		// parameter.
		StartCoroutine ("itemTap", iRandomNumber);
	}
	
	/// <summary>
	/// Advances the tutorial. With iTutorialEnd 5: step 2 only changes the sprite, step 3 shows the
	/// tap cursor, step 4 swaps in the settings cursor bobbing 10 units, and step 5 removes the
	/// tutorial. Step 5 also saves iTutorialEndFlg, shows the share button and starts the timer,
	/// and returns before the sprite line because the panel is gone.
	/// </summary>
	private void tutorialStep ()
	{
		iTutorialStep++;
		if (iTutorialStep >= iTutorialEnd) {
			Destroy (goTutorialCursor);
			goTutorialCursor = null;
			Destroy (goTutorialPanel);
			goTutorialPanel = null;
			
			gDM.iTutorialEndFlg = 1;
			PlayerPrefs.SetInt ("iTutorialEndFlg", 1);
			callPosCamera ();
			
			FTM.bTimeAddFlg = true;
			return;
		} else if (iTutorialStep == iTutorialEnd - 2) {
			goTutorialCursor = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Tutorial/Cursor", goUIPanel.transform);
		} else if (iTutorialStep == iTutorialEnd - 1) {
			Destroy (goTutorialCursor);
			goTutorialCursor = null;
			goTutorialCursor = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Tutorial/CursorSetting", goUIPanel.transform);
			
			iTween.MoveTo (goTutorialCursor,  iTween.Hash ("y", goTutorialCursor.transform.localPosition.y - 10f,
			                                              "easeType", "linear",
			                                              "isLocal", true,
			                                              "time", 2f,
			                                              "looptype", iTween.LoopType.pingPong));
		}
		uisTutorialPanel.spriteName = "Tutorial" + iTutorialStep;
	}
	
	/// <summary>
	/// Shows how many taps the section still needs, clamped at 0, and fills the gauge with taps
	/// divided by quota. With quota 100 and 35 taps the label reads "65" and the fill is 0.35.
	/// </summary>
	private void changeCounterLabel ()
	{
		int iAmount = iItemValue [gDM.iNowSection] - gDM.iTotalTapValue;
		if (iAmount < 0) {
			iAmount = 0;
		}
		uilTotalCounter.text = iAmount + "";
		fTapPer = (float)(gDM.iTotalTapValue) / (float)(iItemValue [gDM.iNowSection]);
		uisTotalCounterGuage.fillAmount = fTapPer;
	}
	
	/// <summary>
	/// Counts one tap on an item. It adds iTapKeisu to the item's section value, the section total
	/// and the all-section total, saving each, then plays the particle, +N label, gauge and shake
	/// effects. If the remaining count reaches 0 the section-clear event starts and taps are
	/// locked; with iTapKeisu 3 and 98 of 100 taps, one more tap gives 101 and clears the section.
	/// Otherwise it talks (tutorial done, section above 0) or advances the tutorial every tenth
	/// tap.
	/// </summary>
	public IEnumerator itemTap (int iTargetNo = 0)
	{
		if (!bTapOKFlg || bEndingPlay || gDM.bGalleryFlg) {
			yield break;
		}
		// A tap cancels any pending blink or eye move and restarts the idle timer.
		bMabatakiFlg = false;
		uisaMabuta.enabled = false;
		fBlinkTime = 0;
		StopCoroutine ("WaitForIt");
		StopCoroutine ("moveEyes");

		gDM.iItemTapValue [gDM.iNowSection, iTargetNo] += gSEM.iTapKeisu;
		
		PlayerPrefs.SetInt ("iItem" + gDM.iNowSection + "_" + iTargetNo + "TapValue", gDM.iItemTapValue [gDM.iNowSection, iTargetNo]);
		
		gDM.iTotalTapValue += gSEM.iTapKeisu;
		
		PlayerPrefs.SetInt ("iTotalTapValue", gDM.iTotalTapValue);
		
		gDM.iTotalTapValueAllSection += gSEM.iTapKeisu;
		
		PlayerPrefs.SetInt ("iTotalTapValueAllSection", gDM.iTotalTapValueAllSection);
		
		PlayerPrefs.Save ();
		
		changeCounterLabel ();

		string serifType = string.Empty;
		if (!bGirlTapFlg) {
			tapSE ();
		}
		serifType = "ItemTap";
		
		//particle
		
		GameObject particles = (GameObject)Instantiate (goTapEffect);
		
		MyMethod.setParrent (ref particles, ref goUIPanel, Vector3.one, Vector3.zero, "Under");
		
		// The particle is placed at the pointer position converted through the main camera, not at
		// the item, so girl taps show it where the girl was touched.
		Vector3 screenToWorldPointPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		particles.transform.position = screenToWorldPointPosition;
		
		
		effectPos = goItemPos [iTargetNo];
		StartCoroutine ("waitForAddTapMob");

		caluGagePer ();
		StartCoroutine ("shakeItem", iTargetNo);
		
		if (iItemValue [gDM.iNowSection] - gDM.iTotalTapValue <= 0) {
			if (goSettingBtn) {
				goSettingBtn.SetActive (false);
			}
			
			if (goPosCamera) {
				goPosCamera.SetActive (false);
			}
			BtnActController.MsButtonFlg = false;
			StartCoroutine ("breakEffect", iTargetNo);
			// Locks further taps right after starting the event, so no more taps reach the
			// finished section.
			bTapOKFlg = false;
		} else if (gDM.iTutorialEndFlg == 1) {
			if (gDM.iNowSection > 0) {
				GCtalkingframemanager.StartTalking (serifType);
			}
		} else if (gDM.iTotalTapValue % 10 == 0 && goTutorialPanel.activeSelf) {
			tutorialStep ();
		}
		bAutoFlg = false;
		
		bGirlTapFlg = false;
		yield return new WaitForSeconds (1f);
		
		
		Destroy (particles);
		particles = null;
		
		fBlinkTime = 0;
	}
	
	/// <summary>
	/// Spawns a "+N" label at effectPos, where N is iTapKeisu, floats it up 100 units over 1
	/// second, then destroys it.
	/// </summary>
	private IEnumerator waitForAddTapMob ()
	{
		GameObject goTmpLabel = (GameObject)Instantiate (goAddMobNo);
		MyMethod.setParrent (ref goTmpLabel, ref goUIPanel, Vector3.one, effectPos, "Under");
		
		goTmpLabel.GetComponent<UILabel> ().text = "+" + gSEM.iTapKeisu.ToString ();
		
		iTween.MoveTo (goTmpLabel,  iTween.Hash ("y", (goTmpLabel.transform.localPosition.y + 100f),
		                                         "easeType", "linear",
		                                         "isLocal", true,
		                                         "time", 1f));
		
		yield return new WaitForSeconds (1f);
		
		Destroy (goTmpLabel);
		goTmpLabel = null;
	}
	
	/// <summary>
	/// Random.Range(-1, 1) on ints returns -1 or 0, and 0 becomes 1, so the shake direction is ±1.
	/// Outside fever the tapped item shakes and snaps back to its saved position after 0.2 seconds;
	/// during fever the whole panel shakes and is reset to the origin.
	/// </summary>
	private IEnumerator shakeItem (int iTargetNo)
	{
		fShakeX = 0.02f;
		fShakeY = 0.01f;
		if (!FTM.bFeverTimeFlg && !FTM.bSuperFeverTimeFlg) {
			iShakeKeisu = UnityEngine.Random.Range (-1, 1);
			
			if (iShakeKeisu == 0) {
				iShakeKeisu = 1;
			}
			
			fShakeX *= iShakeKeisu;
			fShakeY *= iShakeKeisu;
			
			
			iTween.ShakePosition (goItem [iTargetNo], iTween.Hash ("x", fShakeX, "y", fShakeY, "time", 0.1f, "easeType", "linear"));
			yield return new WaitForSeconds (0.2f);
			
			goItem [iTargetNo].transform.localPosition = goItemPos [iTargetNo];
		} else {
			iTween.ShakePosition (goUIPanel, iTween.Hash ("x", fShakeX, "y", fShakeY, "time", 0.1f, "easeType", "linear"));
			yield return new WaitForSeconds (0.2f);
			goUIPanel.transform.localPosition = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Starts the ending once. In normal play it fixes the ending type and records it as
	/// "ED_personality_type" (personality 2, type 3 gives "ED_2_3"), or "ED_4" for type 4, and
	/// increases the clear count. In gallery replay it shows the share button for the ending-share
	/// type instead. The clear flag is saved, idle is stopped, the doll talk starts and the ending
	/// BGM plays.
	/// </summary>
	public void endingPlay ()
	{
		if (bEndingPlay || bEDBranchFlg) {
			return;
		}
		bEndingPlay = true;
		FTM.bTimeAddFlg = false;
		FTM.fCourseTime = 0;
		bMabatakiFlg = false;
		bEyesMoveFlg = true;
		bTapOKFlg = false;
		BtnActController.MsButtonFlg = true;
		
		goEyes.transform.localPosition = Vector3.zero;
		if (goSkipEventBtn) {
			Destroy (goSkipEventBtn);
			goSkipEventBtn = null;
		}
		
		if (!gDM.bGalleryFlg) {
			//結末に応じたエンディングを呼ぶ
			judgeEnding ();
			if (iEndingType != 4) {
				PlayerPrefs.SetInt ("ED_" + gDM.iPersonality + "_" + iEndingType, 1);
			} else {
				PlayerPrefs.SetInt ("ED_" + iEndingType, 1);
			}
			gDM.iClearNum++;
			PlayerPrefs.SetInt ("iClearNum", gDM.iClearNum);
		} else {
			bMabatakiFlg = false;
			bEyesMoveFlg = true;
			bTapOKFlg = false;
			callPosCamera ();
			goPosCamera.gameObject.GetComponent<AppButtonManager>().intArgument = 3;
			goPosCamera.GetComponent<UISprite> ().depth = 5000;
			goPosCamera.transform.FindChild ("Notice").gameObject.SetActive (false);
		}
		
		// Missing accessory instances are rebuilt from the saved slot 8, 9 and 10 numbers, which
		// are written into gDM.iPartsNo at indices iSectionNum to iSectionNum + 2 before being
		// drawn.
		if (iEndingType != 4) {
			if (!goAccessory1) {
				gDM.iPartsNo [gSEM.iSectionNum] = PlayerPrefs.GetInt ("iPartsNo" + gSEM.iPartsNo8);
				goAccessory1 = callAccessory (gSEM.iSectionNum);
			}
			if (!goAccessory2) {
				gDM.iPartsNo [gSEM.iSectionNum + 1] = PlayerPrefs.GetInt ("iPartsNo" + gSEM.iPartsNo9);
				goAccessory2 = callAccessory (gSEM.iSectionNum + 1);
			}
			if (!goAccessory3) {
				gDM.iPartsNo [gSEM.iSectionNum + 2] = PlayerPrefs.GetInt ("iPartsNo" + gSEM.iPartsNo10);
				goAccessory3 = callAccessory (gSEM.iSectionNum + 2);
			}
		} else {
			CM.StopAnimation ();
		}
		
		PlayerPrefs.SetInt ("clearFlg", 1);
		PlayerPrefs.Save ();
		gDM.clearFlg = 1;
		
		FTM.showHideFeverBtn (false);
		FTM.bTimeAddFlg = false;
		
		bMabatakiFlg = false;
		StopCoroutine ("WaitForIt");
		StopCoroutine ("moveEyes");
		fBlinkTime = 0;
		
		// iGameFlg is 0 when Start resumed a pending ending, and then the talk waits 1.5 seconds
		// for the title to fade.
		if (PlayerPrefs.GetInt ("iGameFlg") == 0) {
			Invoke ("endingDollTalk", 1.5f);
		} else {
			endingDollTalk ();
		}
		
		
		EDBGMName = "END" + iEndingType;
		AudioManager.instance._BGM_StopALL (false);
		AudioManager.instance._BGM_DestroyALL (false);
		AudioManager.instance._BGM_SetData (EDBGMName, false, fBGMVolume, true);
		AudioManager.instance._BGM_Play (EDBGMName);
		
	}
	
	/// <summary>
	/// Picks the ending from each item's share of the summed quotas. Personality 1 is judged on
	/// item 1 with items 2 and 5 as side conditions, 2 on item 3 with items 4 and 5, and 3 on item
	/// 5 with items 2 and 4. Happy needs the main share and both side shares at their thresholds,
	/// Normal needs the main share and either side share, Bad needs the main share with one side
	/// share below its limit, and anything else is Normal. Any other personality leaves iEndingType
	/// as it was.
	/// </summary>
	private int judgeEnding ()
	{
		int iTapTotal = 0;
		
		// The denominator sums every entry of iItemValue, not just the first iSectionNum sections.
		for (int i = 0; i < iItemValue.Length; i++) {
			iTapTotal += iItemValue [i];
		}
		
		int iItemTapValue1 = 0;
		int iItemTapValue2 = 0;
		int iItemTapValue3 = 0;
		int iItemTapValue4 = 0;
		int iItemTapValue5 = 0;
		float fTapPer1 = 0;
		float fTapPer2 = 0;
		float fTapPer3 = 0;
		float fTapPer4 = 0;
		float fTapPer5 = 0;
		
		for (int i = 0; i < gSEM.iSectionNum; i++) {
			for (int j = 1; j <= gSEM.iMaxItemNum; j++) {
				if (j == 1) {
					iItemTapValue1 += gDM.iItemTapValue [i, j];
				} else if (j == 2) {
					iItemTapValue2 += gDM.iItemTapValue [i, j];
				} else if (j == 3) {
					iItemTapValue3 += gDM.iItemTapValue [i, j];
				} else if (j == 4) {
					iItemTapValue4 += gDM.iItemTapValue [i, j];
				} else if (j == 5) {
					iItemTapValue5 += gDM.iItemTapValue [i, j];
				}
			}
		}
		
		// Shares are percentages: 30 item-1 taps against a quota total of 120 give 25.
		fTapPer1 = (float)(iItemTapValue1) / (float)(iTapTotal) * 100f;
		fTapPer2 = (float)(iItemTapValue2) / (float)(iTapTotal) * 100f;
		fTapPer3 = (float)(iItemTapValue3) / (float)(iTapTotal) * 100f;
		fTapPer4 = (float)(iItemTapValue4) / (float)(iTapTotal) * 100f;
		fTapPer5 = (float)(iItemTapValue5) / (float)(iTapTotal) * 100f;
		

		
		if (bTestFlg) {
			goTestMsg = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Text", goUIPanel.transform);
			goTestMsg.transform.localPosition = new Vector3 (-20f, 600f, 0);
			
			UILabel uilHappyEDMsg = goTestMsg.transform.FindChild ("Bg").gameObject.GetComponent<UILabel> ();
			uilHappyEDMsg.text = "性格 : " + gDM.iPersonality +
				"  \n怒 :::  " + iItemTapValue1 + "  喜 :::  " + iItemTapValue2 + "  愛 :::  " + iItemTapValue3 +
					"  \n哀 :::  " + iItemTapValue4 + "  楽 :::  " + iItemTapValue5 + "  \n怒割合 :::  " + fTapPer1 + "  喜割合 :::  " +
					fTapPer2 + " \n 愛割合 :::  " + fTapPer3 + "  哀割合 :::  " + fTapPer4 + "  \n楽割合 :::  " + 
					fTapPer5;
		}
		
		
		//第1分岐
		if (gDM.iPersonality == 1) {
			// If, for example, the happy thresholds were 40, 15 and 10, shares 50/20/5 would fail
			// Happy because item 5 is below 10, and would reach Normal if the normal thresholds
			// are met by item 2's 20.
			if (fTapPer1 >= gSEM.iHappyEDThreshold && 
			    fTapPer2 >= gSEM.iHappyEDThresholdSub1 && fTapPer5 >= gSEM.iHappyEDThresholdSub2) {

				iEndingType = 1;//ハッピーエンド
			} else if (fTapPer1 >= gSEM.iNomalEDThreshold && (fTapPer2 >= gSEM.iNomalEDThresholdSub1 || fTapPer5 >= gSEM.iNomalEDThresholdSub2)) {

				iEndingType = 2;//ノーマルエンド
			} else if (fTapPer1 >= gSEM.iBadEDThreshold && fTapPer2 < gSEM.iBadEDThresholdSub) {

				iEndingType = 3;//バットエンド
			} else {

				iEndingType = 2;
			}
			//第２分岐
		} else if (gDM.iPersonality == 2) {
			if (fTapPer3 >= gSEM.iHappyEDThreshold &&
			    fTapPer4 >= gSEM.iHappyEDThresholdSub1 && fTapPer5 >= gSEM.iHappyEDThresholdSub2) {

				iEndingType = 1;
			} else if (fTapPer3 >= gSEM.iNomalEDThreshold && (fTapPer4 >= gSEM.iNomalEDThresholdSub1 || fTapPer5 >= gSEM.iNomalEDThresholdSub2)) {

				iEndingType = 2;
			} else if (fTapPer3 >= gSEM.iBadEDThreshold && fTapPer5 < gSEM.iBadEDThresholdSub) {

				iEndingType = 3;
			} else {

				iEndingType = 2;
			}
			//第３分岐
		} else if (gDM.iPersonality == 3) {
			if (fTapPer5 >= gSEM.iHappyEDThreshold &&
		    fTapPer2 >= gSEM.iHappyEDThresholdSub1 && fTapPer4 >= gSEM.iHappyEDThresholdSub2) {

				iEndingType = 1;
			} else if (fTapPer5 >= gSEM.iNomalEDThreshold && (fTapPer2 >= gSEM.iNomalEDThresholdSub1 || fTapPer4 >= gSEM.iNomalEDThresholdSub2)) {

				iEndingType = 2;
			} else if (fTapPer5 >= gSEM.iBadEDThreshold && fTapPer2 < gSEM.iBadEDThresholdSub) {

				iEndingType = 3;
			} else {

				iEndingType = 2;
			}
		}
		return iEndingType;
	}
	
	private void delTestMsg ()
	{
		Destroy (goTestMsg);
		goTestMsg = null;
	}
	
	
	/// <summary>
	/// Shows the doll's pre-ending line from "/Event/EDDollTalk" + personality. Row 0 gives
	/// optional face sprite suffixes in columns 1–3, the text in column 7 and the voice key in
	/// column 0. The footer is created if needed and its button is pointed at EDFrameTap.
	/// </summary>
	public void endingDollTalk ()
	{
		GCtalkingframemanager.loadCSV ("/Event/EDDollTalk" + gDM.iPersonality);
		if (GCtalkingframemanager.stLoadTextCommonVoice [0, 1].Length > 0) {
			uisMabuta.spriteName = "face_mabuta" + GCtalkingframemanager.stLoadTextCommonVoice [0, 1];
		}
		if (GCtalkingframemanager.stLoadTextCommonVoice [0, 2].Length > 0) {
			uisEyebrows.spriteName = "face_eyebrows" + GCtalkingframemanager.stLoadTextCommonVoice [0, 2];
		}
		if (GCtalkingframemanager.stLoadTextCommonVoice [0, 3].Length > 0) {
			uisMouth.spriteName = "face_mouth" + GCtalkingframemanager.stLoadTextCommonVoice [0, 3];
		}
		
		if (!goSerifFotter) {
			goSerifFotter = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/FooterSerif", goUIPanel.transform);
			goSerifFotterBtn = goSerifFotter.transform.FindChild ("FooterBtn").gameObject;
			//セリフ
			GCtalkingframemanager.goTextField = goSerifFotter.transform.FindChild ("Text").gameObject;
			GCtalkingframemanager.uLbTextField = (GCtalkingframemanager.goTextField != null) ? GCtalkingframemanager.goTextField.GetComponent ("UILabel") as UILabel : null;
		} 
		GCtalkingframemanager.ViewText (GCtalkingframemanager.stLoadTextCommonVoice [0, 7]);
		AudioManager.instance._VOICE_Play ("ItemTap/" + GCtalkingframemanager.stLoadTextCommonVoice [0, 0]);
		goSerifFotter.SetActive (true);
		goSerifFotterBtn.gameObject.GetComponent<AppButtonManager>().functionName = "EDFrameTap";

		GCtalkingframemanager.EndMark = string.Empty;
	}
	
	/// <summary>
	/// Runs the ending scene once: a break effect and white flash, curtains opening over 2.5
	/// seconds, and the ending frame. For types other than 4 the character, background and chair
	/// are doubled in size and slide from y 600 to -340 over 3 seconds. The ending CSV "/ED/ED" +
	/// personality + "_" + type is loaded, and type 4 uses "/ED/ED_4". The first line and optional
	/// voice then play, with the footer button wired to EDTxtFrameTap.
	/// </summary>
	public IEnumerator endingProduction ()
	{
		if (bEDProductionFlg) {
			yield break;
		}
		if (gDM.bGalleryFlg) {
			EDBGMName = "END" + iEndingType;
			AudioManager.instance._BGM_StopALL (false);
			AudioManager.instance._BGM_DestroyALL (false);
			AudioManager.instance._BGM_SetData (EDBGMName, false, fBGMVolume, true);
			AudioManager.instance._BGM_Play (EDBGMName);
		}

		if (goPosCamera) {
			goPosCamera.SetActive (false);
		}

		
		goBreakEffect = (GameObject)Instantiate (Resources.Load ("Prefabs/Common/Effect/BreakEffect"));
		MyMethod.setParrent (ref goBreakEffect, ref goUIPanel, Vector3.one, new Vector3 (0f, 0f, 0f));
		
		AudioManager.instance._SE_PlayVolume ("kaijyo", 0.4f);
		
		whiteAlpha (2f);
		goSerifFotter.SetActive (false);
		bEDProductionFlg = true;
		yield return new WaitForSeconds (1.2f);

		// New curtains are created only when neither half exists, since an earlier event may have
		// left them in place.
		if (!goCurtainRight && !goCurtainLeft) {
			callCurtain ();
		}
		iTween.MoveTo (goCurtainRight, iTween.Hash ("x", 350, "easeType", "linear", "isLocal", true, "time", 2.5f));
		iTween.MoveTo (goCurtainLeft, iTween.Hash ("x", -350, "easeType", "linear", "isLocal", true, "time", 2.5f));
		goEDWaku = MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/EDWaku", goUIPanel.transform);
		
		yield return new WaitForSeconds (2.5f);
		
		Destroy (goBreakEffect);
		goBreakEffect = null;
		if (goWhite) {
			whiteAlpha (2f, 0f, true);
		}
		Destroy (goCurtainRight);
		goCurtainRight = null;
		Destroy (goCurtainLeft);
		goCurtainLeft = null;
		
		if (iEndingType != 4) {
			GCtalkingframemanager.faceDefault ();
			
			goCharaStand.transform.localScale = new Vector3 (2f, 2f, 1f);
			goBg.transform.localScale = new Vector3 (2f, 2f, 1f);
			goChair.transform.localScale = new Vector3 (2f, 2f, 1f);
			
			float fMovePos = 600f;
			
			goCharaStand.transform.localPosition = new Vector3 (0f, fMovePos, 0f);
			vBgPos = goBg.transform.localPosition;
			goBg.transform.localPosition = new Vector3 (0f, fMovePos, 0f);
			vChairPos = goChair.transform.localPosition;
			goChair.transform.localPosition = new Vector3 (0f, fMovePos, 0f);
			GCtalkingframemanager.loadCSV ("/ED/ED" + gDM.iPersonality + "_" + iEndingType);
			GCtalkingframemanager.faceChange (GCtalkingframemanager.stLoadTextCommonVoice, 0);
			
			float fMoveTime = 3f;
			fMovePos = -340f;
			iTween.MoveTo (goCharaStand, iTween.Hash ("y", fMovePos, "easeType", "linear", "isLocal", true, "time", fMoveTime));
			iTween.MoveTo (goBg, iTween.Hash ("y", fMovePos, "easeType", "linear", "isLocal", true, "time", fMoveTime));
			iTween.MoveTo (goChair, iTween.Hash ("y", fMovePos, "easeType", "linear", "isLocal", true, "time", fMoveTime));
			yield return new WaitForSeconds (fMoveTime);
		} else {
			GCtalkingframemanager.loadCSV ("/ED/ED_" + iEndingType);
		}
		goSerifFotter.SetActive (true);
		GCtalkingframemanager.ViewText (GCtalkingframemanager.stLoadTextCommonVoice [0, 7]);
		if (GCtalkingframemanager.stLoadTextCommonVoice [0, 0] != string.Empty) {
			GCtalkingframemanager.bVoiceOKFlg = true;
			GCtalkingframemanager.playVoice ("ED/" + GCtalkingframemanager.stLoadTextCommonVoice [0, 0], 1f);
		}
		goSerifFotterBtn.gameObject.GetComponent<AppButtonManager>().functionName = "EDTxtFrameTap";
		GCtalkingframemanager.EndMark = string.Empty;

		goSerifFotter.SetActive (true);
	}
	
	/// <summary>
	/// Advances the ending after it has been shown. A gallery replay restores the gallery screen,
	/// the normal scale and positions, and the saved parts and personality, then stops. Step 1
	/// shows the ending logo, whose number is personality + 3 × (type − 1); personality 2 with type
	/// 3 gives "ED8_rogo", and type 4 uses "ED10_rogo". Later steps play the credits and clear
	/// EndingPlay, set resetFlg and remove the items.
	/// </summary>
	IEnumerator endingFinish (int iEDStep)
	{
		if (gDM.bGalleryFlg && !bEDBranchFlg) {
			goOverlay.SetActive (true);
			goGallery.SetActive (true);
			goCommonText.SetActive (true);
			goGallery.GetComponent<GalleryScene> ().goBackBtn.SetActive (true);

			goBg.transform.localScale = new Vector3 (1f, 1f, 1f);
			goChair.transform.localScale = new Vector3 (1f, 1f, 1f);
			goBg.transform.localPosition = vBgPos;
			goChair.transform.localPosition = vChairPos;

			for (int i = 1; i <= gDM.iGalleryNum; i++) {
				goGallery.transform.FindChild ("GalleryBtn" + i).gameObject.SetActive (true);
			}
			for (int i = 0; i < gSEM.iTotalPartsKind; i++) {
				gDM.iPartsNo [i] = PlayerPrefs.GetInt ("iPartsNo" + i);
			}
			iEndingType = 0;
			gDM.iPersonality = PlayerPrefs.GetInt ("iPersonality");

			Destroy (goIllust);
			goIllust = null;
			Destroy (goSerifFotter);
			goSerifFotter = null;
			Destroy (goEDWaku);
			goEDWaku = null;
			bEndingPlay = false;
			bEDProductionFlg = false;
			yield break;
		}
		
		if (iEDStep == 1) {
			goSerifFotter.SetActive (false);
			goEDLogo = MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/EDLogo", goUIPanel.transform);
			UISprite uisEDLogo = goEDLogo.transform.FindChild ("EDLogoImg").gameObject.GetComponent<UISprite> ();
			string fileNoName;
			if (iEndingType == 4) {
				fileNoName = "10";
			} else {
				fileNoName = (gDM.iPersonality + 3 * (iEndingType - 1)).ToString ();
			}
			uisEDLogo.spriteName = "ED" + fileNoName + "_rogo";
			yield return new WaitForSeconds (1f);
			// The logo's collider is enabled only after 1 second, so a tap cannot skip it
			// immediately.
			goEDLogo.GetComponent<BoxCollider> ().enabled = true;			
		} else {
			bEndingPlay = false;
			
			Destroy (goEDLogo);
			goEDLogo = null;
			goBreakEffect = (GameObject)Instantiate (Resources.Load ("Prefabs/Common/Effect/BreakEffect"));
			MyMethod.setParrent (ref goBreakEffect, ref goUIPanel, Vector3.one, new Vector3 (0f, 0f, 0f));
			
			AudioManager.instance._SE_PlayVolume ("kaijyo", 0.4f);
			
			whiteAlpha (2f);
			
			// The ending track fades out during the flash, and END4 plays under the credits.
			AudioManager.instance._BGM_EffectStop (EDBGMName);
			
			yield return new WaitForSeconds (2.5f);
			
			
			AudioManager.instance._BGM_Destroy ();
			
			AudioManager.instance._BGM_SetData ("END4", false, fBGMVolume, true);
			AudioManager.instance._BGM_Play ("END4");
			
			goBg.transform.localScale = new Vector3 (1f, 1f, 1f);
			goChair.transform.localScale = new Vector3 (1f, 1f, 1f);
			goBg.transform.localPosition = vBgPos;
			goChair.transform.localPosition = vChairPos;
			
			yield return new WaitForSeconds (1.5f);
			goMusicBox = MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/MusicBox", goUIPanel.transform);
			goCredit = MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/Credit", goUIPanel.transform);

			PlayerPrefs.SetInt ("EndingPlay", 0);
			PlayerPrefs.SetInt ("resetFlg", 1);
			PlayerPrefs.Save ();
			
			if (goItemParent) {
				Destroy (goItemParent);
				goItemParent = null;
			}
			if (goGuageParent) {
				Destroy (goGuageParent);
				goGuageParent = null;
			}
			
			Destroy (goIllust);
			goIllust = null;
			Destroy (goEDWaku);
			goEDWaku = null;
			
			goCharaStand.SetActive (false);
			
			Destroy (goBreakEffect);
			goBreakEffect = null;
			
			whiteAlpha (1f, 0f, true);
			
			yield return new WaitForSeconds (1f);
			Resources.UnloadUnusedAssets ();
		}
	}
	
	///<summary>
	///ポスト画面の呼び出し
	///<summary>
	private void callClearMsg ()
	{
		goSerifFotter.SetActive (true);
		GCtalkingframemanager.ViewText ("恭喜你通关了游戏。");
		GCtalkingframemanager.bVoiceOKFlg = true;
		AudioManager.instance._VOICE_Play ("ED/clear");
		goSerifFotterBtn.gameObject.GetComponent<AppButtonManager>().functionName = "callPostingSelect";
		goMusicBox.GetComponent<BoxCollider> ().enabled = false;
	}
	/// <summary>
	/// Shows an interstitial and puts the character back at normal scale at the origin, then fades
	/// the credits out behind the posting screen.
	/// </summary>
	private void callPostingSelect ()
	{
		AdsManager.instance.ctrlShowInters (true, 9999f);
		goCharaStand.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		goCharaStand.transform.localPosition = new Vector3 (0f, 0f, 0f);
		goCharaStand.SetActive (true);
		goSerifFotter.SetActive (false);
		goPosting = MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/Posting", goUIPanel.transform);
		TweenAlpha.Begin (goMusicBox, 1, 0);
		TweenAlpha.Begin (goCredit, 1, 0);
	}
	///<summary>
	///ギャラリー呼出画面の呼び出し
	///<summary>
	private void callGallerySelect ()
	{
		if (goPosting) {
			Destroy (goPosting);
			goPosting = null;
		}
		goSerifFotter.SetActive (false);
		goEDGalleryButton = MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/EDGalleryButton", goUIPanel.transform);
	}
	
	/// <summary>
	/// Clears the ending UI and shows the reset button and clear message. For every ending except
	/// Happy a hint appears, numbered 3 × (type − 1) + personality; personality 3 with type 2 gives
	/// "hinto_ED6", and type 4 uses "hinto_ED10". The ending flags are cleared so a new ending can
	/// start.
	/// </summary>
	private void callResetButton ()
	{
		if (goCharaStand) {
			Destroy (goCharaStand);
			goCharaStand = null;
		}
		if (goSerifFotter) {
			Destroy (goSerifFotter);
			goSerifFotter = null;
		}
		if (goGallery) {
			Destroy (goGallery);
			goGallery = null;
		}
		if (goEDGalleryButton) {
			Destroy (goEDGalleryButton);
			goEDGalleryButton = null;
		}
		if (goNonSaveBtn) {
			Destroy (goNonSaveBtn);
			goNonSaveBtn = null;
		}
		delCommonText ();
		delOverlay ();
		goClearResetBtn = MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/BtnClearResetWigdet", goUIPanel.transform);
		goClearMsg = MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/ClearMsg", goUIPanel.transform);
		if (iEndingType != 1) {
			goHint = MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/Hint", goUIPanel.transform);
			uisHint = goHint.GetComponent<UISprite> ();
			if (iEndingType == 4) {
				uisHint.spriteName = "hinto_ED10";
			} else {
				uisHint.spriteName = "hinto_ED" + (3 * (iEndingType - 1) + gDM.iPersonality);
			}
		}
		
		bEDBranchFlg = false;
		bEDProductionFlg = false;
	}

	/// <summary>
	/// Tweens every item to the same alpha over fDulation seconds; items 1 to iMaxItemNum must
	/// exist.
	/// </summary>
	public void itemAlphaChange (float fDulation, float fAlpha)
	{
		
		for (int a = 1; a <= gSEM.iMaxItemNum; a++) {
			TweenAlpha.Begin (goItem [a], fDulation, fAlpha);
		}
	}
	
	/// <summary>
	/// Also switches the gauge parent, so items and gauges stay in step.
	/// </summary>
	public void itemAciveChange (bool bActive)
	{
		for (int a = 1; a <= gSEM.iMaxItemNum; a++) {
			goItem [a].SetActive (bActive);
		}
		goGuageParent.SetActive (bActive);
	}
	
	/// <summary>
	/// Flashes a red cover three times with 0.2-second fades, about 1.2 seconds in total. goRed is
	/// checked before each tween in case the cover was destroyed elsewhere during the waits.
	/// </summary>
	IEnumerator playRedBg ()
	{
		goRed = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Red", goUIPanel.transform);
		float flashInterval = 0.2f;
		
		for (int i = 0; i < 3; i++) {
			if (goRed) {
				TweenAlpha.Begin (goRed, flashInterval, 0f);
			}
			yield return new WaitForSeconds (flashInterval);
			if (goRed) {
				TweenAlpha.Begin (goRed, flashInterval, 1f);
			}
			yield return new WaitForSeconds (flashInterval);
		}
		
		Destroy (goRed);
		goRed = null;
	}
	
	/// <summary>
	/// Two-step tutorial message. Step 0 shows Tutorial3 with a settings button whose collider is
	/// off and a cursor. Step 1 removes them, builds the items and enables the button, taps and
	/// timer. Later calls only increase the counter.
	/// </summary>
	private void changeMsg ()
	{
		if (ichangeMsgStep == 0) {
			UISprite uisTutorialPanel = goTutorialPanel.GetComponent<UISprite> ();
			uisTutorialPanel.spriteName = "Tutorial3";
			goSettingBtn = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/BtnSettingWigdet", goUIPanel.transform);
			
			goSettingBtn.GetComponent<BoxCollider> ().enabled = false;
			goCursor = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Tutorial/Cursor", goUIPanel.transform);
			AudioManager.instance._SE_Play ("window");
		} else if (ichangeMsgStep == 1) {
			Destroy (goTutorialPanel);
			goTutorialPanel = null;
			Destroy (goCursor);
			goCursor = null;
			Resources.UnloadUnusedAssets ();
			callItems ();
			AudioManager.instance._SE_Play ("Cancel");
			goSettingBtn.GetComponent<BoxCollider> ().enabled = true;
			FTM.bTimeAddFlg = true;
			bTapOKFlg = true;
		}
		ichangeMsgStep++;
	}

	private void tapSE ()
	{
		AudioManager.instance._SE_PlayVolume ("tap", 0.2f);
	}
	
	/// <summary>
	/// Opens the gallery over a depth-1200 overlay and stops the timer and taps. When reached from
	/// an ending production it also shows the save prompt and the no-save button.
	/// </summary>
	private void callGallery ()
	{
		StopCoroutine ("moveEyes");
		if (GCtalkingframemanager.IsInvoking ("voiceFlgOn")) {
			GCtalkingframemanager.CancelInvoke ("voiceFlgOn");
		}
		if (goEDGalleryButton) {
			Destroy (goEDGalleryButton);
			goEDGalleryButton = null;
		}
		goGallery = MyMethod._ObjectInstanceStartRetrun ("Prefabs/GalleryScene/GalleryBg", goUIPanel.transform);
		closeSettingPanel ();
		callOverlay (1200);
		FTM.bTimeAddFlg = false;
		bTapOKFlg = false;
		if (bEDProductionFlg) {
			callCommonText ("要保存这个@文件吗?");
			goNonSaveBtn = MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/NonSaveBtn", goUIPanel.transform);
		}
	}
	
	/// <summary>
	/// Saves the current outfit into gallery slot iGalleryNo. The parts are reloaded from
	/// PlayerPrefs, the character is rebuilt (not for ending 4), and the whole iPartsNo array is
	/// stored with the personality and ending type. The footer is then pointed at callResetButton.
	/// </summary>
	private void saveGallery (int iGalleryNo)
	{
		//データを保存
		for (int i = 1; i <= gSEM.iTotalPartsKind; i++) {
			gDM.iPartsNo [i] = PlayerPrefs.GetInt ("iPartsNo" + i);
		}
		gDM.iPartsNo [gSEM.iPartsNo9] = PlayerPrefs.GetInt ("iPartsNo" + gSEM.iPartsNo9);
		gDM.iPartsNo [gSEM.iPartsNo10] = PlayerPrefs.GetInt ("iPartsNo" + gSEM.iPartsNo10);
		gDM.iPartsNo [gSEM.iPartsNo11] = PlayerPrefs.GetInt ("iPartsNo" + gSEM.iPartsNo11);
		gDM.iPartsNo [gSEM.iPartsNo12] = PlayerPrefs.GetInt ("iPartsNo" + gSEM.iPartsNo12);
		//メイドちゃんを削除する
		Destroy (goCharaStand);
		goCharaStand = null;
		Destroy (goAccessory1);
		goAccessory1 = null;
		Destroy (goAccessory2);
		goAccessory2 = null;
		Destroy (goAccessory3);
		goAccessory3 = null;
		if (iEndingType != 4) {
			callMainChara ();
			GCtalkingframemanager.faceDefault ();
			for (int i = 1; i <= gSEM.iTotalPartsKind; i++) {
				callParts (i);
			}
		}
		PlayerPrefsX.SetIntArray ("GalleryPartsNo" + iGalleryNo, gDM.iPartsNo);
		PlayerPrefs.SetInt ("GalleryPersonality" + iGalleryNo, gDM.iPersonality);
		PlayerPrefs.SetInt ("GalleryEndindType" + iGalleryNo, iEndingType);

		PlayerPrefs.Save ();
		
		bEDProductionFlg = false;
		delOverlay ();
		delCommonText ();
		GCtalkingframemanager.ViewText ("文件已保存。");
		goSerifFotterBtn.gameObject.GetComponent<AppButtonManager>().functionName = "callResetButton";
		goSerifFotter.SetActive (true);
		
		Destroy (goConfirmGallery);
		goConfirmGallery = null;
		Destroy (goGallery);
		goGallery = null;
		Destroy (goNonSaveBtn);
		goNonSaveBtn = null;
	}
	
	/// <summary>
	/// Previews gallery slot iGalleryNo by replacing gDM.iPartsNo with that slot's stored array and
	/// rebuilding the character. The Yes button receives the slot number so saveGallery writes to
	/// the same slot.
	/// </summary>
	private void saveConfirmGallery (int iGalleryNo)
	{
		goGallery.SetActive (false);
		goNonSaveBtn.SetActive (false);
		goConfirmGallery = MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/EDGalleryConfirm", goUIPanel.transform);
		goConfirmGallery.transform.FindChild ("BtnYes").gameObject.GetComponent<AppButtonManager>().intArgument = iGalleryNo;
		//衣装データのロード
		gDM.iPartsNo = PlayerPrefsX.GetIntArray ("GalleryPartsNo" + iGalleryNo);
		
		Destroy (goCommonText);
		goCommonText = null;
		Destroy (goCharaStand);
		goCharaStand = null;
		Destroy (goAccessory1);
		goAccessory1 = null;
		Destroy (goAccessory2);
		goAccessory2 = null;
		Destroy (goAccessory3);
		goAccessory3 = null;
		
		callMainChara ();
		for (int i = 1; i <= gSEM.iTotalPartsKind; i++) {
			callParts (i);
		}
		
		delOverlay ();
	}
	
	/// <summary>
	/// Cancels the preview by reloading parts 0 to iPartsNum − 1 from PlayerPrefs and bringing back
	/// the gallery, the prompt and the overlay.
	/// </summary>
	private void delConfirmGallery ()
	{
		for (int i = 0; i < gDM.iPartsNum; i++) {
			gDM.iPartsNo [i] = PlayerPrefs.GetInt ("iPartsNo" + i);
		}
		Destroy (goConfirmGallery);
		goConfirmGallery = null;
		goGallery.SetActive (true);
		goNonSaveBtn.SetActive (true);
		callCommonText ("要保存这个@文件吗?");
		callOverlay (1200);
	}
	
	/// <summary>
	/// Opens the collection room. It shows the first page, the clear count, a collected-parts
	/// percentage and an ending percentage. Each collected part adds 1/iTotalPartsNum, so 20 of 50
	/// shows 40%. Endings count the nine "ED_p_t" keys against iEDNum, so 4 of 10 shows 40%.
	/// </summary>
	private void callCompRoom ()
	{
		Destroy (goSettingPanel);
		goSettingPanel = null;
		goGyroSettingBtn = null;
		goSoundSettingBtn = null;
		Resources.UnloadUnusedAssets ();
		FTM.bTimeAddFlg = false;
		bTapOKFlg = false;
		// uisOverlay was assigned when callSetting opened the overlay at depth 600.
		uisOverlay.color = new Color (0f, 0f, 0f, 1f);
		
		goCompRoom = MyMethod._ObjectInstanceStartRetrun ("Prefabs/CompRoom/CompRoom", goUIPanel.transform);
		bgmNext = goCompRoom.transform.FindChild ("Btn/Next").gameObject.GetComponent<GameButtonManager> ();
		bgmNext.intArgument = iCompRoomPage + 1;
		
		bgmBack = goCompRoom.transform.FindChild ("Btn/Back").gameObject.GetComponent<GameButtonManager> ();
		// Back starts at the last page so it wraps around from page 1.
		bgmBack.intArgument = iCompRoomMaxPage;
		
		goPageContent = MyMethod._ObjectInstanceStartRetrun ("Prefabs/CompRoom/PageContent", goCompRoom.transform);
		
		goPartsLeft = goPageContent.transform.FindChild ("PartsLeft").gameObject;
		goPartsRight = goPageContent.transform.FindChild ("PartsRight").gameObject;
		uilPartsRight = goPartsRight.GetComponent<UILabel> ();
		uilPartsLeft = goPartsLeft.GetComponent<UILabel> ();
		
		changePageContent (iCompRoomPage);
		
		
		
		
		
		ullClearNum = goCompRoom.transform.FindChild ("Record/ClearNum/Num").gameObject.GetComponent<UILabel> ();
		ullClearNum.text = gDM.iClearNum + "回";
		
		ullPartsGetPer = goCompRoom.transform.FindChild ("Record/ClothNum/Num").gameObject.GetComponent<UILabel> ();
		float fPartsGetPer = 0;
		for (int a = 1; a < gSEM.iTotalPartsKind; a++) {
			for (int b = 1; b <= gSEM.iPartsNoNum[a]; b++) {				
				if (PlayerPrefs.GetInt ("GetData_" + a + "_" + b) == 1) {
					fPartsGetPer += (1f / gSEM.iTotalPartsNum);

				}	
			}
		}
		// Accessories are counted under slot iTotalPartsKind with numbers 1 to the length of
		// iAccessoryPerTmp.
		for (int c = 1; c <= gSEM.iAccessoryPerTmp.Length; c++) {
			if (PlayerPrefs.GetInt ("GetData_" + gSEM.iTotalPartsKind + "_" + c) == 1) {
				fPartsGetPer += (1f / gSEM.iTotalPartsNum);
			}
		}
		fPartsGetPer *= 100;
		
		ullPartsGetPer.text = Mathf.Round(fPartsGetPer) + "%";
		
		//ED取得率
		int iEDGetNum = 0;
		for (int a = 1; a <= 3; a++) {
			for (int b = 1; b <= 3; b++) {
				if (PlayerPrefs.GetInt ("ED_" + a + "_" + b) == 1) {
					iEDGetNum++;
				}
			}
		}
		ullEDGetPer = goCompRoom.transform.FindChild ("Record/EdPer/Num").gameObject.GetComponent<UILabel> ();
		ullEDGetPer.text = Mathf.Round((float)(iEDGetNum) / (float)(gSEM.iEDNum) * 100).ToString () + "%";
	}
	
	/// <summary>
	/// Switches pages. Leaving the last page, which replaced the page content with the ending list,
	/// rebuilds the normal content first. The buttons wrap: with five pages, Next on page 5 goes to
	/// 1 and Back on page 1 goes to 5.
	/// </summary>
	private void changeCompRoom (int iRoomPage)
	{
		AudioManager.instance._SE_Play ("ok");
		if (iBeforePage == iCompRoomMaxPage) {
			Destroy (goPageContent);
			goPageContent = null;
			goPageContent = MyMethod._ObjectInstanceStartRetrun ("Prefabs/CompRoom/PageContent", goCompRoom.transform);
			
			goPartsLeft = goPageContent.transform.FindChild ("PartsLeft").gameObject;
			goPartsRight = goPageContent.transform.FindChild ("PartsRight").gameObject;
			uilPartsRight = goPartsRight.GetComponent<UILabel> ();
			uilPartsLeft = goPartsLeft.GetComponent<UILabel> ();
		}
		
		iBeforePage = iRoomPage;
		
		//ページ代わる
		changePageContent (iRoomPage);
		
		//ボタン編集
		if (iRoomPage >= iCompRoomMaxPage) {
			bgmNext.intArgument = 1;
		} else {
			bgmNext.intArgument = iRoomPage + 1;
		}
		if (iRoomPage == 1) {
			bgmBack.intArgument = iCompRoomMaxPage;
		} else {
			bgmBack.intArgument = iRoomPage - 1;
		}
	}
	/// <summary>
	/// Fills a page from CSV number page × 2. The left list reads stLoadTextCompRoom1 with
	/// collection slot page × 2 − 1, and the right list reads stLoadTextCompRoom2 with slot page ×
	/// 2; page 2 reads CSV 4 with slots 3 and 4. Row 0 is the heading and rows 1..n are parts.
	/// Uncollected parts show "???????" in dark grey, a rarity of "1" or "2" shows the matching
	/// badge, and rows past n up to 11 are hidden.
	/// </summary>
	private void changePageContent (int iRoomPage)
	{
		int iCsvNo = iRoomPage * 2;
		GCtalkingframemanager.loadCompRoomCSV (iCsvNo);
		int iMaxLen = GCtalkingframemanager.stLoadTextCompRoom1.GetLength (0) - 1;
		iRareNum = 0;
		if (iRoomPage < iCompRoomMaxPage) {
			goPartsRight.SetActive (true);
			uilPartsLeft.text = "✤" + GCtalkingframemanager.stLoadTextCompRoom1 [0, 0] + "✤";

			for (int j = 1; j <= iMaxLen; j++) {
				goPartsChild = goPartsLeft.transform.FindChild ("Parts" + j).gameObject;
				goPartsChild.SetActive (true);
				uilParts = goPartsChild.GetComponent<UILabel> ();
				// Page 4 uses a smaller font than the other part pages.
				if (iRoomPage == 4) {
					uilParts.fontSize = 20;
				} else {
					uilParts.fontSize = 25;
				}
				
				goPartsRare [j] = goPartsChild.transform.FindChild ("Rare").gameObject;
				if (PlayerPrefs.GetInt ("GetData_" + (iCsvNo - 1) + "_" + j) == 0) {
					uilParts.text = "???????";
					uilParts.color = new Color (0.2f, 0.2f, 0.2f, 1f);
					goPartsRare [j].SetActive (false);
				} else {
					uilParts.text = GCtalkingframemanager.stLoadTextCompRoom1 [j, 0];
					uilParts.color = new Color (1f, 1f, 1f, 1f);
					if (GCtalkingframemanager.stLoadTextCompRoom1 [j, 1] == "1" || GCtalkingframemanager.stLoadTextCompRoom1 [j, 1] == "2") {
						uisPartsRare = goPartsRare [j].GetComponent<UISprite> ();
						goPartsRare [j].SetActive (true);
						uisPartsRare.spriteName = "Rare" + GCtalkingframemanager.stLoadTextCompRoom1 [j, 1];
						iRareNum++;
					} else {
						goPartsRare [j].SetActive (false);
					}
				}
				goPartsChild = null;
			}
			for (int j = iMaxLen + 1; j <= 11; j++) {
				goPartsChild = goPartsLeft.transform.FindChild ("Parts" + j).gameObject;
				goPartsChild.SetActive (false);
				goPartsChild = null;
			}
			int iMaxLen2 = GCtalkingframemanager.stLoadTextCompRoom2.GetLength (0) - 1;
			uilPartsRight.text = "✤" + GCtalkingframemanager.stLoadTextCompRoom2 [0, 0] + "✤";
			for (int j = 1; j <= iMaxLen2; j++) {
				goPartsChild = goPageContent.transform.FindChild ("PartsRight/Parts" + j).gameObject;
				goPartsChild.SetActive (true);
				uilParts = goPartsChild.GetComponent<UILabel> ();
				goPartsRare [j] = goPartsChild.transform.FindChild ("Rare").gameObject;
				if (PlayerPrefs.GetInt ("GetData_" + (iCsvNo) + "_" + j) == 0) {
					uilParts.text = "???????";
					uilParts.color = new Color (0.2f, 0.2f, 0.2f, 1f);
					goPartsRare [j].SetActive (false);
				} else {
					uilParts.text = GCtalkingframemanager.stLoadTextCompRoom2 [j, 0];
					uilParts.color = new Color (1f, 1f, 1f, 1f);
					if (GCtalkingframemanager.stLoadTextCompRoom2 [j, 1] == "1" || GCtalkingframemanager.stLoadTextCompRoom2 [j, 1] == "2") {
						uisPartsRare = goPartsRare [j].GetComponent<UISprite> ();
						goPartsRare [j].SetActive (true);
						uisPartsRare.spriteName = "Rare" + GCtalkingframemanager.stLoadTextCompRoom2 [j, 1];
						iRareNum++;
					} else {
						goPartsRare [j].SetActive (false);
					}
				}
				goPartsChild = null;
			}
			for (int j = iMaxLen2 + 1; j <= 11; j++) {
				goPartsChild = goPageContent.transform.FindChild ("PartsRight/Parts" + j).gameObject;
				goPartsChild.SetActive (false);
				goPartsChild = null;
			}
		} else {//エンディング一覧
			
			Destroy (goPageContent);
			goPageContent = null;
			goPageContent = MyMethod._ObjectInstanceStartRetrun ("Prefabs/CompRoom/PageContentED", goCompRoom.transform);
			uilPartsLeft = goPageContent.transform.FindChild ("PartsLeft").gameObject.GetComponent<UILabel> ();
			uilPartsLeft.text = "✤" + GCtalkingframemanager.stLoadTextCompRoom1 [0, 0] + "✤";
			int iPartsNo = 1;
			for (int i = 1; i <= 3; i++) {
				for (int j = 1; j <= 3; j++) {
					goPartsChild = goPageContent.transform.FindChild ("PartsLeft/Parts" + j + "_" + i.ToString ()).gameObject;
					uilParts = goPartsChild.GetComponent<UILabel> ();
					if (i == 1) {
						if (j == 1) {
							iPartsNo = 1;
						} else if (j == 2) {
							iPartsNo = 2;
						} else if (j == 3) {
							iPartsNo = 3;
						}
					} else if (i == 2) {
						if (j == 1) {
							iPartsNo = 4;
						} else if (j == 2) {
							iPartsNo = 5;
						} else if (j == 3) {
							iPartsNo = 6;
						}
					} else if (i == 3) {
						if (j == 1) {
							iPartsNo = 7;
						} else if (j == 2) {
							iPartsNo = 8;
						} else if (j == 3) {
							iPartsNo = 9;
						}
					}
					if (PlayerPrefs.GetInt ("ED_" + j + "_" + i.ToString(), 0) == 1) {
						uilParts.text = GCtalkingframemanager.stLoadTextCompRoom1 [iPartsNo, 0];
						uilParts.color = new Color (1f, 1f, 1f, 1f);
						if (GCtalkingframemanager.stLoadTextCompRoom1 [iPartsNo, 1] == "1" || GCtalkingframemanager.stLoadTextCompRoom1 [iPartsNo, 1] == "2") {
							goPartsRare [iRareNum] = goPartsChild.transform.FindChild ("Rare").gameObject;
							uisPartsRare = goPartsRare [iRareNum].GetComponent<UISprite> ();
							goPartsRare [iRareNum].SetActive (true);
							uisPartsRare.spriteName = "Rare" + GCtalkingframemanager.stLoadTextCompRoom1 [iPartsNo, 1];
							iRareNum++;
						}
					}
				}
				goPartsChild = null;
			}
			for (int j = iMaxLen + 1; j <= 11; j++) {
				goPartsChild = goPartsLeft.transform.FindChild ("Parts" + j).gameObject;
				goPartsChild.SetActive (false);
				goPartsChild = null;
			}
			goPartsRight.SetActive (false);
		}
	}
	
	/// <summary>
	/// Closes the collection room. The tracked rare badges are destroyed, the settings panel and
	/// overlay torn down, the page reset to 1 and the timer restarted.
	/// </summary>
	private void delCompRoom ()
	{
		for (int i = 0; i < iRareNum; i++) {
			if (goPartsRare [i]) {
				Destroy (goPartsRare [i]);
				goPartsRare [i] = null;
			}
		}
		iRareNum = 0;
		closeSettingPanel ();
		delOverlay ();
		Destroy (goPageContent);
		goPageContent = null;
		Destroy (goCompRoom);
		goCompRoom = null;
		Resources.UnloadUnusedAssets ();
		iCompRoomPage = 1;
		FTM.bTimeAddFlg = true;
	}
	

	/// <summary>
	/// ドレスアップ
	/// </summary>
	private void callDressUp ()
	{
		gDM.bDressUpFlg = true;

		gDM.iPartsNo = new int[13];
		gDM.iPartsNo [gSEM.iPartsNo2] = 1;

		bMabatakiFlg = false;
		bArmChangeFlg = true;
		
		Destroy (goCharaStand);
		goCharaStand = null;

		callMainChara ();
		uisEyes.spriteName = "face_eye1";
	
		goPosCamera.gameObject.GetComponent<AppButtonManager>().intArgument = 999;
		goPosCamera.transform.FindChild ("Notice").GetComponent<UISprite> ().depth = 1110;
		
		closeSettingPanel ();
		FTM.bTimeAddFlg = false;
		bTapOKFlg = false;
		FTM.showHideFeverBtn (false);
		itemOnOff (false);
		goSettingBtn.SetActive (false);
		goTotalCounter.SetActive (false);
		AdsManager.instance.ctrlShowIcon (1, false);
		
		if (iDressUpPos [14] > 0) {
			goBg.SetActive (false);
			goBgDressUp = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Bg" + iDressUpPos [14], goUIPanel.transform);
		}
		
		goDressUpPanel = MyMethod._ObjectInstanceStartRetrun ("Prefabs/DressUp/DressUpPanel", goUIPanel.transform);
		goPosCamera.GetComponent<UISprite> ().depth = 1100;
		
		// On the last pass the two slots after iTotalPartsKind are also copied, so the extra
		// accessory selections are in place when callParts draws accessories.
		for (int i = 1; i <= gSEM.iTotalPartsKind; i++) {
			if (iDressUpPos [i] > 0) {
				gDM.iPartsNo [i] = iDressUpPos [i];
			}
			if (i == gSEM.iTotalPartsKind) {
				gDM.iPartsNo [i + 1] = iDressUpPos [i + 1];
				gDM.iPartsNo [i + 2] = iDressUpPos [i + 2];
			}
			callParts (i);
		}
		
		
		// With no remembered slot 1 choice, the first collected slot-1 part is worn by default.
		if (iDressUpPos [1] == 0) {
			for (int i = 1; i <= gSEM.iPartsNoNum [gSEM.iPartsNo1]; i++) {
				if (PlayerPrefs.GetInt ("GetData_" + gSEM.iPartsNo1 + "_" + i) == 1) {
					gDM.iPartsNo [gSEM.iPartsNo1] = i;
					callParts (gSEM.iPartsNo1);
					break;
				}
			}
		}
		
		
		// With no remembered voice, the first unlocked personality supplies the face and the
		// dress-up CSV.
		if (iDressUpPos [15] == 0) {
			bool bBreakFlg = false;
			for (int i = 1; i <= 3; i++) {
				for (int j = 1; j <= 3; j++) {
					if (PlayerPrefs.GetInt ("iGetPersonality" + i, 0) == 1) {
						iDressUpCSVNo = i;
						gDM.iPersonality = i;
						GCtalkingframemanager.faceDefault ();
						bBreakFlg = true;
						break;
					}
				}
				if (bBreakFlg) {
					break;
				}
			}
		}
		GCtalkingframemanager.loadDressUpCSV (iDressUpCSVNo);
		if (iDressUpPos [13] > 0) {
			uisArmLeft.spriteName = "arm" + iDressUpPos [13];
			uisArmRight.spriteName = "arm" + iDressUpPos [13];
		}
		
	}
	/// <summary>
	/// ドレスアップ削除/起動時設定に戻す
	/// </summary>
	private void delDressUp ()
	{
		for (int i = 0; i < gSEM.iTotalPartsKind; i++) {
			gDM.iPartsNo [i] = PlayerPrefs.GetInt ("iPartsNo" + i);
		}
		gDM.iPartsNo [gSEM.iPartsNo8] = 0;
		gDM.iPartsNo [gSEM.iPartsNo9] = 0;
		gDM.iPartsNo [gSEM.iPartsNo10] = 0;
		
		if (goAccessory1) {
			Destroy (goAccessory1);
			goAccessory1 = null;
		}
		if (goAccessory2) {
			Destroy (goAccessory2);
			goAccessory2 = null;
		}
		if (goAccessory3) {
			Destroy (goAccessory3);
			goAccessory3 = null;
		}
		
		Destroy (goCharaStand);
		goCharaStand = null;
		
		callMainChara ();
		
		for (int i = 1; i < gSEM.iTotalPartsKind; i++) {
			callParts (i);
		}
		
		iEndingType = 0;
		gDM.iPersonality = PlayerPrefs.GetInt ("iPersonality");
		bArmChangeFlg = true;
		if (gDM.iPartsNo [gSEM.iPartsNo2] >= 1) {
			GCtalkingframemanager.faceDefault ();
		}
		
		if (gDM.iPartsNo [gSEM.iPartsNo3] >= 1) {
			goFace.transform.FindChild ("Face2").gameObject.SetActive (false);
		}
		
		Destroy (goDressUpPanel);
		goDressUpPanel = null;
		if (goBgDressUp) {
			Destroy (goBgDressUp);
			goBgDressUp = null;
		}
		goBg.SetActive (true);
		Resources.UnloadUnusedAssets ();
		gDM.bDressUpFlg = false;
		callSetting ();
		goPosCamera.GetComponent<UISprite> ().depth = 500;
		goPosCamera.gameObject.GetComponent<AppButtonManager>().intArgument = 1;
		if (chkTweetDate ()) {
			goPosCamera.transform.FindChild ("Notice").gameObject.SetActive (true);
		}
	}
	/// <summary>
	/// ドレスアップ変更
	/// </summary>
	/// <param name="iPartsPlace">I parts place.</param>
	private void dressUpChange (int iPartsPlace)
	{
		if (!bArmChangeFlg && iPartsPlace == 13) {
			return;
		}
		
		// When the normal bg1 is showing and no background was chosen yet, an extra step makes the
		// first press go to background 2.
		if (goBg.GetComponent<UISprite> ().spriteName == "bg1" && iPartsPlace == 14 && iDressUpPos [14] == 0) {
			iDressUpPos [iPartsPlace]++;
		} else if (iPartsPlace == 13 && iDressUpPos [13] == 0) {
			iDressUpPos [13] = 2;
		}
		iDressUpPos [iPartsPlace]++;
		
		if (iPartsPlace <= 7) {
			for (int i = iDressUpPos [iPartsPlace]; i <= gSEM.iPartsNoNum[iPartsPlace]; i++) {
				if (PlayerPrefs.GetInt ("GetData_" + iPartsPlace + "_" + i) == 0) {//パーツ未取得
					iDressUpPos [iPartsPlace]++;
					if (iDressUpPos [iPartsPlace] > gSEM.iPartsNoNum[iPartsPlace]) {
						iDressUpPos [iPartsPlace] = 0;
						break;
					}
				} else {
					break;
				}
			}
			if (iDressUpPos [iPartsPlace] > gSEM.iPartsNoNum[iPartsPlace]) {
				iDressUpPos [iPartsPlace] = 0;
			}
			gDM.iPartsNo [iPartsPlace] = iDressUpPos [iPartsPlace];
			callParts (iPartsPlace);
			Resources.UnloadUnusedAssets ();
		} else if (iPartsPlace >= 8 && iPartsPlace <= 10) {//アクセサリ企画
			if (iDressUpPos [iPartsPlace] >= gSEM.iAccessoryArrayPer.Count) {
				iDressUpPos [iPartsPlace] = 0;
			} else {
				bool bBreakFlg = false;
				for (int i = iDressUpPos [iPartsPlace]; i < gSEM.iAccessoryArrayPer.Count; i++) {
					if (PlayerPrefs.GetInt ("GetData_" + gSEM.iPartsNo8 + "_" + i) == 0) {//パーツ未取得
						iDressUpPos [iPartsPlace]++;
						if (iDressUpPos [iPartsPlace] >= gSEM.iAccessoryArrayPer.Count) {
							iDressUpPos [iPartsPlace] = 0;
							bBreakFlg = true;
							break;
						}
					} else {
						for (int j = 0; j < 3; j++) {
							if (iDressUpPos [iPartsPlace] == gDM.iPartsNo [8] || iDressUpPos [iPartsPlace] == gDM.iPartsNo [9] || iDressUpPos [iPartsPlace] == gDM.iPartsNo [10]) {
								iDressUpPos [iPartsPlace]++;
								
								if (iDressUpPos [iPartsPlace] >= gSEM.iAccessoryArrayPer.Count) {
									iDressUpPos [iPartsPlace] = 0;
								}
								break;
							} else {
								bBreakFlg = true;
								break;
							}
						}
						if (bBreakFlg) {
							break;
						}
					}
				}
			}
			gDM.iPartsNo [iPartsPlace] = iDressUpPos [iPartsPlace];
			
			uisArmRight.enabled = true;
			uisArmLeft.enabled = true;
			bArmChangeFlg = true;
			
			if (iPartsPlace == 8) {
				Destroy (goAccessory1);
				goAccessory1 = null;
				goAccessory1 = callAccessory (iPartsPlace);
			} else if (iPartsPlace == 9) {
				Destroy (goAccessory2);
				goAccessory2 = null;
				goAccessory2 = callAccessory (iPartsPlace);
			} else if (iPartsPlace == 10) {
				Destroy (goAccessory3);
				goAccessory3 = null;
				goAccessory3 = callAccessory (iPartsPlace);
			}
			// Any slot wearing accessory 1 hides both arms and locks arm changes.
			if (gDM.iPartsNo [8] == 1 || gDM.iPartsNo [9] == 1 || gDM.iPartsNo [10] == 1) {
				uisArmRight.enabled = false;
				uisArmLeft.enabled = false;
				bArmChangeFlg = false;
			}
		} else if (iPartsPlace == 11) {
			// Ranges: eyebrows 1–9, mouth 2–10, arm 2–8 and background 1–3, each wrapping to its
			// lowest value.
			if (iDressUpPos [iPartsPlace] > 9) {
				iDressUpPos [iPartsPlace] = 1;
			}
			uisEyebrows.spriteName = "face_eyebrows" + iDressUpPos [iPartsPlace];
		} else if (iPartsPlace == 12) {//口
			if (iDressUpPos [iPartsPlace] > 10 || iDressUpPos [iPartsPlace] < 2) {
				iDressUpPos [iPartsPlace] = 2;
			}
			uisMouth.spriteName = "face_mouth" + iDressUpPos [iPartsPlace];
		} else if (iPartsPlace == 13) {//肘のパ－ツ
			if (iDressUpPos [iPartsPlace] > 8 || iDressUpPos [iPartsPlace] < 2) {
				iDressUpPos [iPartsPlace] = 2;
			}
			uisArmLeft.spriteName = "arm" + iDressUpPos [iPartsPlace];
			uisArmRight.spriteName = "arm" + iDressUpPos [iPartsPlace];
		} else if (iPartsPlace == 14) {//背景
			goBg.SetActive (false);
			if (iDressUpPos [iPartsPlace] > 3) {
				iDressUpPos [iPartsPlace] = 1;
			}
			if (goBgDressUp) {
				Destroy (goBgDressUp);
				goBgDressUp = null;
			}
			goBgDressUp = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Bg" + iDressUpPos [iPartsPlace], goUIPanel.transform);
		} else if (iPartsPlace == 15) {//ボイス
			if (iDressUpPos [iPartsPlace] > 8 || iDressUpPos [iPartsPlace] < 2) {
				iDressUpPos [iPartsPlace] = 1;
			}
			
			if (iDressUpPos [iPartsPlace] == 4) {
				iDressUpCSVNo = 1;
			} else if (iDressUpPos [iPartsPlace] == 1) {
				iDressUpCSVNo = 2;
			} else if (iDressUpPos [iPartsPlace] == 3) {
				iDressUpCSVNo = 3;
			} else if (iDressUpPos [iPartsPlace] == 7 || iDressUpPos [iPartsPlace] == 8) {
				iDressUpCSVNo = 4;
			}
			
			if (iDressUpCSVNo != 4) {
				for (int i = 1; i <= 3; i++) {
					if (PlayerPrefs.GetInt ("iGetPersonality" + iDressUpCSVNo, 0) == 0) {
						iDressUpCSVNo++;
						if (iDressUpCSVNo > 3) {
							iDressUpCSVNo = 1;
						}
						if (iDressUpCSVNo == 1) {
							iDressUpPos [iPartsPlace] = 4;
						} else if (iDressUpCSVNo == 2) {
							iDressUpPos [iPartsPlace] = 1;
						} else if (iDressUpCSVNo == 3) {
							iDressUpPos [iPartsPlace] = 3;
						}
						
					} else {
						break;
					}
				}
			}
			
			gDM.iPersonality = iDressUpCSVNo;
			GCtalkingframemanager.loadDressUpCSV (iDressUpCSVNo);
			
			// The chosen value also sets the blink sprite and animation prefix, so part 4 gives
			// "face_mabuta4".
			uisMabuta.spriteName = "face_mabuta" + iDressUpPos [iPartsPlace];
			uisaMabuta.namePrefix = "face_mabuta" + iDressUpPos [iPartsPlace];
		}
		
		FTM.bTimeAddFlg = false;
		bTapOKFlg = false;
	}
	
	/// <summary>
	/// Flips each child of the dress-up panel between shown and hidden, and sets the panel's tap
	/// handler from the state of the last child flipped.
	/// </summary>
	private void onOffDressUpBtn ()
	{
		string btnClickEvent = string.Empty;
		foreach (Transform child in goDressUpPanel.transform) {
			if (child.gameObject.activeSelf) {
				child.gameObject.SetActive (false);
				btnClickEvent = "onOffDressUpBtn";
			} else {
				child.gameObject.SetActive (true);
				btnClickEvent = "dressUpTap";
			}
		}
		goDressUpPanel.GetComponent<GameButtonManager> ().functionName = btnClickEvent;
	}
	
	public void callCommonText (string showTxt)
	{
		goCommonText = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/CommonText", goUIPanel.transform);
		uilCommonText = goCommonText.transform.FindChild ("Text").gameObject.GetComponent<UILabel> ();
		// '@' in the text becomes a line break, so "A@B" shows on two lines.
		uilCommonText.text = showTxt.Replace ('@', '\n');
	}
	
	public void delCommonText ()
	{
		Destroy (goCommonText);
		goCommonText = null;
	}
	
	/// <summary>
	/// Leaves the gallery. Audio and the gallery are cleared, the play UI and timer come back, the
	/// share button goes back to intArgument 1, and the background, BGM, character and saved parts
	/// are rebuilt.
	/// </summary>
	private void delGallery ()
	{
		AudioManager.instance._SE_StopALL (false);
		AudioManager.instance._SE_DestroyALL (false);
		gDM.bGalleryFlg = false;
		FTM.bTimeAddFlg = true;
		Destroy (goGallery);
		goGallery = null;
		delOverlay ();
		delCommonText ();
		itemOnOff (true);
		goPosCamera.SetActive (true);
		goPosCamera.gameObject.GetComponent<AppButtonManager>().intArgument = 1;
		goPosCamera.GetComponent<UISprite> ().depth = 500;
		if (chkTweetDate ()) {
			goPosCamera.transform.FindChild ("Notice").gameObject.SetActive (true);
		}
		callBgAndBGM (true);
		
		Destroy (goCharaStand);
		goCharaStand = null;
		Resources.UnloadUnusedAssets ();
		callMainChara ();
		for (int i = 1; i <= gSEM.iTotalPartsKind; i++) {
			callParts (i);
		}
		StartCoroutine ("defaultAnimationStart");
		goTotalCounter.SetActive (true);
		goSettingBtn.SetActive (true);
		FTM.showHideFeverBtn (true);
		bTapOKFlg = true;
		if (gDM.iNowSection >= 2 || gDM.clearFlg == 1) {
			AdsManager.instance.ctrlShowIcon (1, true);
		}
	}
	
	/// <summary>
	/// Turning sound off stops and destroys every audio source; turning it back on restarts the
	/// time-of-day BGM through PlayBGM.
	/// </summary>
	private void soundOnOff ()
	{
		AudioManager.instance._SE_Play ("kati");
		if (gDM.bSoundFlg) {
			gDM.bSoundFlg = false;
			uisSoundSettingBtn.spriteName = "button_off";
			
			AudioManager.instance._Audio_StopALL ();
			AudioManager.instance._Audio_DestroyALL ();
			Resources.UnloadUnusedAssets ();
		} else {
			gDM.bSoundFlg = true;
			uisSoundSettingBtn.spriteName = "button_on";
			PlayBGM ();
		}
	}

	/// <summary>
	/// Toggles the GyroControl on the current background along with the button sprite.
	/// </summary>
	private void GyroOnOff ()
	{
		AudioManager.instance._SE_Play ("kati");
		if (gDM.bGyroFlg) {
			gDM.bGyroFlg = false;
			uisGyroSettingBtn.spriteName = "button_off";
			GyroComponent.enabled = false;

		} else {
			gDM.bGyroFlg = true;
			uisGyroSettingBtn.spriteName = "button_on";
			GyroComponent.enabled = true;
		}
	}
	
	/// <summary>
	/// Only works once the share cooldown has passed. It grants one fever, records the share time,
	/// greys out and disables the button, and opens the share URL.
	/// </summary>
	public void callTwitter ()
	{
		if (!chkTweetDate ()) {
			return;
		}
		
		gDM.calucFeverNum (1);
		FTM.setFeverBtn ();
		FTM.showHideFeverBtn (false);
		
		gDM.setTweetTime ();
		
		goTwitterBtn = goSettingPanel.transform.FindChild ("Btn/Twitter").gameObject;
		
		uisTwitterBtn = goTwitterBtn.GetComponent<UISprite> ();
		uisTwitterBtn.color = new Color (0.2f, 0.2f, 0.2f, 1f);
		
		bcTwitterBtn = goTwitterBtn.GetComponent<BoxCollider> ();
		bcTwitterBtn.enabled = false;
		
		AudioManager.instance._SE_Play ("ok");
		Application.OpenURL (gSEM.getTwitterURL ());
	}


	
	/// <summary>
	/// Returns true when sharing is allowed. An empty first field means there has been no share
	/// yet; otherwise the six saved fields (year, month, day, hour, minute, second) are compared
	/// with now. With iTweetIncentiveSpanHour 24, a share 30 hours ago returns true and one 5 hours
	/// ago returns false. A malformed field makes int.Parse throw.
	/// </summary>
	private bool chkTweetDate ()
	{
		if (gDM.sTweetTimeArray [0].Length == 0) {
			return true;
		}
		
		
		DateTime dtTweetTime = new DateTime (int.Parse (gDM.sTweetTimeArray [0]), int.Parse (gDM.sTweetTimeArray [1]), int.Parse (gDM.sTweetTimeArray [2]), int.Parse (gDM.sTweetTimeArray [3]), int.Parse (gDM.sTweetTimeArray [4]), int.Parse (gDM.sTweetTimeArray [5]));
		TimeSpan tsTD = (System.DateTime.Now) - dtTweetTime;
		if (tsTD.TotalHours >= gSEM.iTweetIncentiveSpanHour) {
			if (tsTD.TotalHours <= 0) {
				return false;
			}
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// One-time review reward: it sets the review flag, grants one super fever, greys out the
	/// button and opens the review URL.
	/// </summary>
	public void reviewMove ()
	{
		if (gDM.getReviewFlg () == 1) {
			return;
		}
		gDM.setReviewFlg ();
		gDM.calucSuperFeverNum (1);
		goReviewBtn = goSettingPanel.transform.FindChild ("Btn/Review").gameObject;
		uisReviewBtn = goReviewBtn.GetComponent<UISprite> ();
		uisReviewBtn.color = new Color (0.2f, 0.2f, 0.2f, 1f);
		goSettingPanel.transform.FindChild ("Btn/Review/MngFrame2").gameObject.GetComponent<UISprite> ().spriteName = "review2";
		
		bcReviewBtn = goReviewBtn.GetComponent<BoxCollider> ();
		bcReviewBtn.enabled = false;
		
		AudioManager.instance._SE_Play ("ok");
		Application.OpenURL (gSEM.getReviewURL ());
	}
	

	/// <summary>
	/// Same audio stop and 10-second button lock as Show, without playing a video.
	/// </summary>
	public IEnumerator showVideoAd ()
	{
		AudioManager.instance._Audio_StopALL ();
		AudioManager.instance._Audio_DestroyALL ();
		FTM.buttonColliderOnOff (false);
		yield return new WaitForSeconds (10.0f);
		FTM.buttonColliderOnOff (true);
	}
	
	/// <summary>
	/// 妖精的な処理
	/// </summary>
	private void setVideoRewardFairy ()
	{
		FTM.Invoke ("showAddMsg", 1.0f);
		FTM.delMoviePanel ();
		
		gDM.calucSuperFeverNum (1);
		
		Destroy (FTM.goSuperFeverBtn);
		FTM.goSuperFeverBtn = null;
		FTM.Invoke ("setSuperFeverBtn", 0.25f);
		
		Destroy (FTM.goFeverBtn);
		FTM.goFeverBtn = null;
		FTM.Invoke ("setFeverBtn", 0.25f);
	}
	
	private void resetConfirm ()
	{
		Destroy (goSettingPanel);
		goSettingPanel = null;
		goGyroSettingBtn = null;
		goSoundSettingBtn = null;
		
		delOverlay ();
		Resources.UnloadUnusedAssets ();
		goResetPanel = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/ResetPanel", goUIPanel.transform);
	}
	
	/// <summary>
	/// The Yes collider is disabled first so the reset cannot start twice. The reset runs 2 seconds
	/// after an interstitial is requested.
	/// </summary>
	private IEnumerator callPreDataReset ()
	{
		StopCoroutine ("WaitForIt");
		StopCoroutine ("moveEyes");
		goResetPanel.transform.FindChild ("BtnYes").gameObject.GetComponent<BoxCollider> ().enabled = false;
		AdsManager.instance.ctrlShowInters (true, 9999f);
		yield return new WaitForSeconds (2f);
		
		
		callDataReset ();
	}
	

	/// <summary>
	/// Removes the character, items and gauges, then runs the in-place reset (type 2).
	/// </summary>
	private void callDataReset ()
	{
		//メイドちゃんを削除する
		Destroy (goCharaStand);
		goCharaStand = null;
		if (goItemParent) {
			Destroy (goItemParent);
			goItemParent = null;
		}
		if (goGuageParent) {
			Destroy (goGuageParent);
			goGuageParent = null;
		}
		PlayerPrefs.SetInt ("iDataReset", 0);
		Resources.UnloadUnusedAssets ();
		//初期化
		StartCoroutine ("dataResetPrefs", 2);
		
		uisTotalCounterText.spriteName = "gauge_text";
	}
	
	private void delResetPanel ()
	{
		Destroy (goResetPanel);
		goResetPanel = null;
		closeSettingPanel ();
	}
	
	/// <summary>
	/// Resets one playthrough while keeping the collection, endings, gallery and clear flag. Type 1
	/// then loads the opening scene. Type 2 rebuilds the character, items, settings button and
	/// share button in place, and reapplies the tap multiplier (iTapKeisuClear after a clear,
	/// otherwise 1, times the fever multiplier during fever).
	/// </summary>
	public IEnumerator dataResetPrefs (int iResetType)
	{ //int iResetType 1 → DataReset 2 → finalReset

		if (bTestFlg) {
			iItemValue = gSEM.iItemEnduranceValueTest;
		} else if (gDM.clearFlg == 1) {
			iItemValue = gSEM.iItemEnduranceValueSecond;
		} else {
			iItemValue = gSEM.iItemEnduranceValue;
		}
		AdsManager.instance.ctrlShowIcon (1, false);
		
		//削除
		if (goClearMsg) {
			Destroy (goClearMsg);
			goClearMsg = null;
		}
		
		if (goGalleryMsg) {
			Destroy (goGalleryMsg);
			goGalleryMsg = null;
		}
		if (goResetPanel) {
			Destroy (goResetPanel);
			goResetPanel = null;
		}
		
		if (goED) {
			StartCoroutine ("delEndingObj");
		}
		Destroy (goClearResetBtn);
		goClearResetBtn = null;
		Destroy (goEDLogo);
		goEDLogo = null;
		Destroy (goMusicBox);
		goMusicBox = null;
		Destroy (goCredit);
		goCredit = null;
		if (goHint) {
			Destroy (goHint);
			goHint = null;
		}

		BtnActController.MsButtonFlg = true;
		//値初期化
		//アイテムのタップ値　＆　ランダムアイテムの値
		for (int i = 1; i <= gSEM.iMaxItemNum; i++) {
			
			for (int j = 0; j < gSEM.iSectionNum; j++) {
				PlayerPrefs.SetInt ("iItem" + j + "_" + i + "TapValue", 0);
				gDM.iItemTapValue [j, i] = 0;
			}
			// Item numbers are added to the random-target list on top of whatever it already
			// holds.
			gDM.iRandomTarget.Add (i);
		}
		
		//着用
		for (int i = 1; i <= 9; i++) {
			PlayerPrefs.SetInt ("iPartsNo" + i, 0);
			gDM.iPartsNo [i] = 0;
		}
		
		gSEM.iAccessoryArray = new List<int> ();
		// Refills the accessory pool with numbers 0–12, and the weight list gets a leading 0 so
		// weight index j matches pool index j. Weights {5, 3, 2} become [0, 5, 3, 2] with a total
		// of 10, the size judgeAccessory's array needs.
		for (int i = 0; i < 13; i++) {
			gSEM.iAccessoryArray.Add (i);
		}
		
		gSEM.iAccessoryArrayPer = new List<int> ();
		gSEM.iAccessoryArrayPer.Add (0);
		for (int i = 0; i < gSEM.iAccessoryPerTmp.Length; i++) {
			gSEM.iAccessoryArrayPer.Add (gSEM.iAccessoryPerTmp [i]);
		}
		gSEM.iAccessoryPerTotal = 0;
		for (int i = 1; i < gSEM.iAccessoryArrayPer.Count; i++) {
			gSEM.iAccessoryPerTotal += gSEM.iAccessoryArrayPer [i];
		}
		
		//プレファレス消去
		PlayerPrefs.SetInt ("iGameFlg", 1);
		PlayerPrefs.SetInt ("EndingPlay", 0);
		PlayerPrefs.SetInt ("iTotalTapValue", 0);
		PlayerPrefs.SetInt ("iTotalTapValueAllSection", 0);
		
		PlayerPrefs.SetInt ("iPersonality", 0);
		PlayerPrefs.SetInt ("iNowSection", 0);
		PlayerPrefs.SetInt ("iSkinChangeFlg", 0);
		PlayerPrefs.SetInt ("resetFlg", 0);
		
		gDM.iNowSection = 0;
		gDM.iPersonality = 0;
		gDM.iTotalTapValue = 0;
		
		// The white cover hides the rebuild; it is fully opaque after 0.5 seconds.
		whiteAlpha (0.5f, 1f);
		yield return new WaitForSeconds (0.5f);
		
		AudioManager.instance._Audio_StopALL ();
		AudioManager.instance._Audio_DestroyALL ();
		
		callBgAndBGM (true);
		delOverlay ();
		Resources.UnloadUnusedAssets ();
		
		PlayerPrefs.Save ();
		
		if (iResetType == 1) {
			whiteAlpha (0.5f, 0, true);
			Application.LoadLevel ("OpenningScene");
			yield break;
		}
		if (!goCharaStand) {
			callMainChara ();
		}
		//初期設定へ戻す
		
		callItems ();
		
		itemAciveChange (true);
		itemAlphaChange (0.3f, 1f);

		whiteAlpha (0.5f, 0, true);
		yield return new WaitForSeconds (1.0f);
		
		StartCoroutine ("defaultAnimationStart");
		
		
		
		if (!goSettingBtn) {
			goSettingBtn = MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/BtnSettingWigdet", goUIPanel.transform);
		} else {
			goSettingBtn.SetActive (true);
		}
		goTotalCounter.SetActive (true);
		callPosCamera ();
		
		bEffectFlg = false;
		bTapOKFlg = true;
		bMabatakiFlg = true;
		FTM.bTimeAddFlg = true;
		bEyesMoveFlg = false;
		bArmChangeFlg = true;

		gDM.bDressUpFlg = false;
		
		if (gDM.clearFlg == 1) {
			gSEM.iTapKeisu = gSEM.iTapKeisuClear;
		} else {
			gSEM.iTapKeisu = 1;
		}
		
		if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg) {
			if (FTM.bFeverTimeFlg) {
				gSEM.iTapKeisu = gSEM.iTapKeisu * gSEM.iFeverTimeKeisu;
			} else if (FTM.bSuperFeverTimeFlg) {
				gSEM.iTapKeisu = gSEM.iTapKeisu * gSEM.iSuperFeverTimeKeisu;
			}
			FTM.bFeverTimeMinusFlg = true;
			FTM.goGuage.SetActive (true);
			FTM.goWaku.SetActive (true);
			goSettingBtn.SetActive (false);
			AudioManager.instance._BGM_StopALL (false);
			AudioManager.instance._BGM_DestroyALL (false);
			AudioManager.instance._BGM_SetData ("fever", false, fBGMVolume, true);
			AudioManager.instance._BGM_Play ("fever");
		} else {
			FTM.setSuperFeverBtn ();
			FTM.setFeverBtn ();
			FTM.showHideFeverBtn ();
		}
		if (gDM.iNowSection >= 2 || gDM.clearFlg == 1) {
			AdsManager.instance.ctrlShowIcon (1, true);
		}
	}
	
	/// <summary>
	/// Tears down the character, items, gauges and background; OnDestroy uses it when the scene
	/// closes.
	/// </summary>
	public void DestroyMainChara ()
	{
		if (goItemParent) {
			Destroy (goItemParent);
			goItemParent = null;
		}
		if (goGuageParent) {
			Destroy (goGuageParent);
			goGuageParent = null;
		}
		Destroy (goCharaStand);
		goCharaStand = null;
		
		Destroy (goBg);
		goBg = null;
		
		Resources.UnloadUnusedAssets ();
	}
	
	/// <summary>
	/// Full wipe for development, only when bDebugFlg is set. It clears taps, parts, gallery slots,
	/// collected-part and ending keys, progress, tutorial, review, fever and share records, then
	/// reloads MainScene. Because iOPShowFlg is 0, Awake then redirects to the opening scene.
	/// </summary>
	public void allResetPrefs ()
	{//開発時用
		BtnActController.MsButtonFlg = true;
		bEDProductionFlg = false;
		if (bDebugFlg) {
			for (int i = 1; i <= gSEM.iMaxItemNum; i++) {

				for (int j = 0; j < gSEM.iSectionNum; j++) {
					PlayerPrefs.SetInt ("iItem" + j + "_" + i + "TapValue", 0);
					gDM.iItemTapValue [j, i] = 0;
				}
				gDM.iRandomTarget.Add (i);
			}
			
			for (int i = 1; i <= 9; i++) {
				PlayerPrefs.SetInt ("iPartsNo" + i, 0);
				
			}
			
			// Only gallery slots that hold a saved ending are overwritten with a one-element parts
			// array and zeros.
			for (int i = 1; i <= gDM.iGalleryNum; i++) {
				if (PlayerPrefs.GetInt ("GalleryEndindType" + i, 0) > 0) {
					PlayerPrefsX.SetIntArray ("GalleryPartsNo" + i, new int[1]);
					PlayerPrefs.SetInt ("GalleryPersonality" + i, 0);
					PlayerPrefs.SetInt ("GalleryEndindType" + i, 0);
				}
			}
			
			for (int i = 1; i < gSEM.iTotalPartsKind; i++) {
				Debug.Log ("i :: " + i);
				for (int j = 1; j <= gSEM.iPartsNoNum[i]; j++) {
					Debug.Log ("j :: " + j);
					PlayerPrefs.SetInt ("GetData_" + i + "_" + j, 0);
					
				}
			}
			
			for (int i = 0; i < 3; i++) {
				for (int j = 0; j < gSEM.iAccessoryArray.Count; j++) {
					PlayerPrefs.SetInt ("GetData_" + ( i + gSEM.iTotalPartsKind) + "_" + j, 0);
				}
				
			}
			for (int i = 1; i <= 3; i++) {
				for (int j = 1; j <= 3; j++) {
					PlayerPrefs.SetInt ("ED_" + j + "_" + i, 0);
				}
			}
			PlayerPrefs.SetInt ("GetData_2_1", 0);
			PlayerPrefs.SetInt ("iClearNum", 0);
			PlayerPrefs.SetString ("PartsCompPer", "0");
			PlayerPrefs.SetInt ("EDper", 0);
			PlayerPrefs.SetInt ("ED6", 0);
			iTweenPath.paths.Clear ();
			
			PlayerPrefs.SetInt ("iPersonality", 0);
			PlayerPrefs.SetInt ("iNowSection", 0);
			PlayerPrefs.SetInt ("iOPShowFlg", 0);
			PlayerPrefs.SetInt ("iTotalTapValue", 0);
			PlayerPrefs.SetInt ("iTotalTapValueAllSection", 0);
			PlayerPrefs.SetInt ("iFirstMovieFlg", 0);
			PlayerPrefs.SetInt ("resetFlg", 0);
			PlayerPrefs.SetInt ("clearFlg", 0);
			PlayerPrefs.SetInt ("iTutorialEndFlg", 0);
			PlayerPrefs.SetInt ("iFirstEDFlg", 0);
			PlayerPrefs.SetInt ("iReviewFlg", 0);
			PlayerPrefs.SetInt ("iSuperFeverNum", 0);
			PlayerPrefs.SetInt ("iFeverNum", 0);
			PlayerPrefs.SetInt ("iReviewFlg", 0);
			gDM.sTweetTimeArray = new string[6];
			PlayerPrefsX.SetStringArray ("sTweetTimeArray", gDM.sTweetTimeArray);
			PlayerPrefs.SetInt ("EndingPlay", 0);
			PlayerPrefs.SetInt ("iSkinChangeFlg", 0);
			
			PlayerPrefs.Save ();
			
			Application.LoadLevel ("MainScene");
		}
	}
	
	/// <summary>
	/// ゲーム終了時
	/// </summary>
	void OnApplicationQuit ()
	{
		
	}
	
	/// <summary>
	/// Restores the title flag so the next scene load shows the title again.
	/// </summary>
	void OnDestroy ()
	{
		PlayerPrefs.SetInt ("iTitleShowFlg", 1);
		PlayerPrefs.Save ();
		DestroyMainChara ();
	}
	
	/// <summary>
	/// Hides the UI that should not appear in the screenshot, then WaitSS captures and shares it.
	/// Types are 1 from play (refused during fever), 2 from the posting screen and 3 from an
	/// ending; an open dress-up panel takes priority over the type. If the share cooldown has
	/// passed, one fever is granted and the time recorded.
	/// </summary>
	private void OnShareBtn (int iShareType)//  1:Head 2:Gallery 3:ED
	{ 
		if (goDressUpPanel) {
			goDressUpPanel.SetActive (false);
			goPosCamera.gameObject.GetComponent<AppButtonManager>().intArgument = 999;
		} else if (iShareType == 1) {
			if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg) {
				return;
			}
			FTM.showHideFeverBtn (false);
			FTM.bTimeAddFlg = false;
			if (goSettingPanel) {
				closeSettingPanel ();
			}
			itemOnOff (false);
			goSettingBtn.SetActive (false);
			goTotalCounter.SetActive (false);
			bTapOKFlg = false;
			goPosCamera.SetActive (false);
		} else if (iShareType == 2) {
			Destroy (goPosting);
			goPosting = null;
		} else if (iShareType == 3) {
			goPosCamera.SetActive (false);
			goSerifFotter.SetActive (false);
			if (goIllust) {
				goIllust.SetActive (false);
			}
		}
		
		StartCoroutine ("WaitSS", iShareType);
		
		if (chkTweetDate ()) {
			gDM.calucFeverNum (1);
			gDM.setTweetTime ();
			goPosCamera.transform.FindChild ("Notice").gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Waits 0.1 seconds so the hidden UI is off screen, captures the screen and waits 1.3 seconds.
	/// It then polls the file under persistentDataPath each frame until it has a size, giving up
	/// after about 3 seconds and sharing anyway. Afterwards it restores the UI for the same share
	/// type.
	/// </summary>
	private IEnumerator WaitSS (int iShareType)
	{
		string StrFileName = "Screenshot.png";
		
		yield return new WaitForSeconds (0.1f);
		
		Application.CaptureScreenshot (StrFileName);
		yield return new WaitForSeconds (1.3f);
		long filesize = 0;
		time = 0.0f;
		while (filesize == 0) {
			time += Time.deltaTime;
			if (time > 3.0f) {
				break;
			}
			yield return null;
			System.IO.FileInfo fi = new System.IO.FileInfo (Application.persistentDataPath + "/" + StrFileName);
			
			if (fi.Exists) {
				filesize = fi.Length;
			}
		}
		//ツイート
		SocialConnector.Share (gSEM.getTwitterURL (), " https://share.example/app", Application.persistentDataPath + "/" + StrFileName);
		if (goDressUpPanel) {
			goDressUpPanel.SetActive (true);
		} else if (iShareType == 1) {
			FTM.bTimeAddFlg = true;
			itemOnOff (true);
			goSettingBtn.SetActive (true);
			goTotalCounter.SetActive (true);
			bTapOKFlg = true;
			callPosCamera ();
			FTM.setFeverBtn ();
			FTM.showHideFeverBtn ();
		} else if (iShareType == 2) {
			callGallerySelect ();
		} else if (iShareType == 3) {
			callPosCamera ();
			goSerifFotter.SetActive (true);
			if (goIllust) {
				goIllust.SetActive (true);
			}
		}
	}
	
	/// <summary>
	/// Closes an open web view when the app is paused, which also closes the settings panel.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		if (goWebViewClose && pauseStatus) {
			delWebView ();
		}
	}
	

}
