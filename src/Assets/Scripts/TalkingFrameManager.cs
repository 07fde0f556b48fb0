/*
 * Runs a character's spoken lines: it parses CSV text assets from Resources into string grids,
 * then plays a row's voice, shows its text in a speech-bubble label and swaps face, arm, sweat and
 * tear sprites held by the GameManager on the same GameObject. Random item-tap and dress-up lines
 * go through StartTalking and dressUpTap. Scripted events and endings advance one row per tap
 * through FrameTap, EDFrameTap and EDTxtFrameTap; each keeps a row cursor and reads an end marker
 * from the row. playVoice and voiceFlgOn share bVoiceOKFlg as a lock so a new voice cannot start
 * while one is scheduled, and the tap handlers reopen it to cut in. A load method must fill a grid
 * before any method that reads that grid runs.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class TalkingFrameManager : MonoBehaviour
{

    //各オブジェクト参照
    protected GameManager gameManagerObj;
	[System.NonSerialized] public GameObject goFaceDefalut1;
	[System.NonSerialized] public UISprite uisFaceDefalut1;
	[System.NonSerialized] public GameObject goSerif;
	[System.NonSerialized] public GameButtonManager gbmSerif;
	[System.NonSerialized] public UISprite uisSerif;
	[System.NonSerialized] public GameObject goSerifED;
	[System.NonSerialized] public GameObject goEDBtn;
	[System.NonSerialized] public GameButtonManager gbmEDBtn;
    [System.NonSerialized] public AppButtonManager APM;

    //=====================================
    //共通変数定義
    private string sTmpFileName;
    private bool bCommonTalkFlg;
    /// <summary>
    /// Voice lock, true while a new voice may start. playVoice clears it and schedules voiceFlgOn
    /// to set it again; the tap handlers set it to true themselves so their row's voice can cut in.
    /// </summary>
    [System.NonSerialized] public bool bVoiceOKFlg = true;
    /// <summary>
    /// Row cursor into stLoadTextEventVoice for FrameTap and into stLoadTextCommonVoice for
    /// EDFrameTap. StartTalkingEvent shows row 0 of the event grid itself, so taps start at row 1.
    /// </summary>
    private int iStartIndex = 1;
    private string tmpTextType = string.Empty;
    private float fDelayTime = 1.0f;
    /// <summary>
    /// Copied from each row's end column by the tap handlers. When it reads "End", the next
    /// FrameTap or EDTxtFrameTap closes the sequence instead of reading another row.
    /// </summary>
    [System.NonSerialized] public string EndMark = string.Empty;
    /// <summary>
    /// Separate row cursor used only by EDTxtFrameTap; it starts at 1 and goes back to 1 when the
    /// sequence ends.
    /// </summary>
    private int iEDTextIndex = 1;
    private bool isEyeChangeing;
    private bool isMouthChangeing;
    private string sEndStr;
    
    //CSV各ファイルのテキストアセットを格納
    [System.NonSerialized] public TextAsset csvFileItemTapVoice;
    [System.NonSerialized] public TextAsset csvEDVoice;
    [System.NonSerialized] public TextAsset csvEventVoice;
    [System.NonSerialized] public TextAsset csvCommonVoice;
    [System.NonSerialized] public TextAsset csvItem;
    [System.NonSerialized] public TextAsset csvCompRoom1;
    [System.NonSerialized] public TextAsset csvCompRoom2;
    [System.NonSerialized] public TextAsset csvDressUps;

    /// <summary>
    /// Set in the Inspector; when present it is parsed once in Awake into stLoadTextOPVoice.
    /// </summary>
    [SerializeField]
    TextAsset csvOPVoice;

    /// <summary>
    /// Length in seconds of the voice last passed to playVoice, as reported by AudioManager.
    /// </summary>
    [System.NonSerialized] public float fVoiceLength;
    //=====================================================================================
    //キャラクターセット格納クラス
    [System.Serializable]
    public class ClassCharaSetting
    {
        public string CharaName;
        public string ResPath = "Prefabs/Chara/";
		[System.NonSerialized]public GameObject goObject;
        [System.NonSerialized]public String TempPostion = "NoStand";

        public void goObjectDelete()
        {
            // Destroying the instance and dropping the reference lets Resources.UnloadUnusedAssets
            // free what only that instance used.
            GameObject.Destroy(goObject);
            goObject = null;
            Resources.UnloadUnusedAssets();
        }
    }

    //=============================
    //  TextAssetのCSV読込格納
    //=============================
    //TextAssetを格納する
    public string[,] stLoadTextItemTapVoice;
    public string[,] stLoadTextEDVoice;
    public string[,] stLoadTextEventVoice;
    public string[,] stLoadTextOPVoice;
    public string[,] stLoadTextCommonVoice;
    public string[,] stLoadTextItem;
    public string[,] stLoadTextCompRoom1;
    public string[,] stLoadTextCompRoom2;
    public string[,] stLoadTextDressUp;
  
    //=============================================
    //文字表示枠から、UILabelを取得するものは消去しない

    //UILabelを管理する
    [System.NonSerialized] public GameObject goTextField;
    [System.NonSerialized] public UILabel uLbTextField;

    /// <summary>
    /// Stored by setTmpTextIndex and read back through ReturnTextIndex.
    /// </summary>
    int TempTextIndexItemTapVoice;
    /// <summary>
    /// Set by StartOp.
    /// </summary>
    int TempTextIndex;

    bool boTalkFlg;
    /// <summary>
    /// Raised when talking starts and cleared in EndTalking.
    /// </summary>
    public bool SetGetTalkFlg
    {
        get { return boTalkFlg; }
        set { boTalkFlg = value; }
    }

    /// <summary>
    /// The bubble is parented to the GameManager's UI panel, so it is destroyed here along with
    /// this component.
    /// </summary>
    private void OnDestroy()
    {
        Destroy(this.goSerif);
        this.goSerif = null;
    }

    //=====================================================================================
    // Use this for initialization
    void Awake()
    {
        // The GameManager must sit on the same GameObject. Start checks for it, but the other
        // methods use it without a null check.
        gameManagerObj = this.gameObject.GetComponent<GameManager>();

        // The opening CSV is optional; without it stLoadTextOPVoice stays null.
        if (null != csvOPVoice)
        {
            this.stLoadTextOPVoice = CSVLoad(csvOPVoice);
        }
        
        InitVariableSet();
    }

    void Start()
    {
        if (gameManagerObj)
        {
            // Item-tap lines are loaded at start only after the tutorial and only for sections 1
            // to iSectionNum - 1. In any other section the grid stays unset until loadItemTapCSV
            // is called.
            if (gameManagerObj.gDM.iTutorialEndFlg == 1 && gameManagerObj.gDM.iNowSection > 0 && gameManagerObj.gDM.iNowSection < gameManagerObj.gSEM.iSectionNum)
            {
                this.loadItemTapCSV();
            }
        }
    }

    public void loadItemTapCSV()
    {
        // 事前にcsvFileItemTapVoice経由でリソース開放させる必要がある。
        Resources.UnloadAsset(csvFileItemTapVoice);
        csvFileItemTapVoice = null;
        // Sections up to 2 use one file per section for every personality, e.g. section 2 loads
        // CSV/ItemTap0_2. The section just before the last reuses the previous section's file:
        // with iSectionNum 8, section 7 and personality 2 load CSV/ItemTap2_6. Any other section
        // loads its own file, e.g. CSV/ItemTap2_4.
        if (2 >= gameManagerObj.gDM.iNowSection)
        {
            csvFileItemTapVoice = Resources.Load("CSV/ItemTap0_" + gameManagerObj.gDM.iNowSection.ToString()) as TextAsset;
        }
        else if (gameManagerObj.gDM.iNowSection == gameManagerObj.gSEM.iSectionNum - 1)
        {
            csvFileItemTapVoice = Resources.Load("CSV/ItemTap" + gameManagerObj.gDM.iPersonality.ToString() + "_" + (gameManagerObj.gDM.iNowSection - 1).ToString()) as TextAsset;
        }
        else
        {
            csvFileItemTapVoice = Resources.Load("CSV/ItemTap" + gameManagerObj.gDM.iPersonality.ToString() + "_" + gameManagerObj.gDM.iNowSection.ToString()) as TextAsset;
        }
        this.stLoadTextItemTapVoice = CSVLoad(csvFileItemTapVoice);
    }

    public void loadEventCSV()
    {
        // 事前にcsvEventVoice経由でリソース開放させる必要がある。
        Resources.UnloadAsset(this.csvEventVoice);
        this.csvEventVoice = null;
        string tmpStr = string.Empty;

        // Sections 3 to 6 have one event file per personality, e.g. section 4 with personality 2
        // loads CSV/Event/Event4_2. Other sections load CSV/Event/Event plus the section number.
        if (gameManagerObj.gDM.iNowSection >= 3 && gameManagerObj.gDM.iNowSection <= 6)
        {
            tmpStr = ("CSV/Event/Event" + gameManagerObj.gDM.iNowSection.ToString() + "_" + gameManagerObj.gDM.iPersonality.ToString());
        }
        else
        {
            tmpStr = ("CSV/Event/Event" + gameManagerObj.gDM.iNowSection.ToString());
        }
        this.csvEventVoice = Resources.Load(tmpStr) as TextAsset;
        this.stLoadTextEventVoice = CSVLoad(csvEventVoice);
    }

    // csvをロードする
    public void loadCSV(string fileName)
    {
        //共通のCSV
        // 事前にcsvCommonVoice経由でリソース開放させる必要がある。
        Resources.UnloadAsset(this.csvCommonVoice);
        this.csvCommonVoice = null;
        // The name is appended directly to "CSV", so it must bring its own leading separator:
        // "/ED1" loads CSV/ED1. The result fills stLoadTextCommonVoice, which the ending taps,
        // commonTextChange and the part-change coroutines read.
        this.csvCommonVoice = Resources.Load("CSV" + fileName) as TextAsset;
        this.stLoadTextCommonVoice = CSVLoad(csvCommonVoice);
    }
    public void loadItemCSV(int iItemNo)
    {
        // 事前にcsvItem経由でリソース開放させる必要がある。
        Resources.UnloadAsset(this.csvItem);
        this.csvItem = null;
        // Item files are numbered by item, e.g. 5 loads CSV/Item/Item5.
        this.csvItem = Resources.Load("CSV/Item/Item" + iItemNo.ToString()) as TextAsset;
        this.stLoadTextItem = CSVLoad(csvItem);
    }
    public void loadDressUpCSV(int iCSVNo)
    {
        // 事前にcsvDressUps経由でリソース開放させる必要がある。
        Resources.UnloadAsset(this.csvDressUps);
        this.csvDressUps = null;
        this.csvDressUps = Resources.Load("CSV/DressUp/DressUp" + iCSVNo.ToString()) as TextAsset;
        this.stLoadTextDressUp = CSVLoad(csvDressUps);
    }

    public void dressUpTap()
    {
        // A grid with no rows makes the tap do nothing.
        if (stLoadTextDressUp.GetLength(0) <= 0)
        {
            return;
        }
        // Random.Range with int bounds excludes the maximum, so any row from 0 to count - 1 can be
        // chosen.
        int tmpRandomNum = UnityEngine.Random.Range(0, stLoadTextDressUp.GetLength(0));
        // Column 0 holds the voice file under ItemTap/; the extra second keeps the lock closed
        // after the clip ends.
        playVoice("ItemTap/" + stLoadTextDressUp[tmpRandomNum, 0],1f);
    }

    public void loadCompRoomCSV(int iMaxPageParts)
    {
        // 事前にcsvCompRoom1経由でリソース開放させる必要がある。
        Resources.UnloadAsset(this.csvCompRoom1);
        this.csvCompRoom1 = null;
        // A page count of n loads Item(n - 1) into the first grid and, below 10, Item(n) into the
        // second. 4 loads Item3 and Item4; 10 loads only Item9 and leaves stLoadTextCompRoom2
        // holding whatever it held before.
        this.csvCompRoom1 = Resources.Load("CSV/Item/Item" + (iMaxPageParts - 1).ToString()) as TextAsset;
        this.stLoadTextCompRoom1 = CSVLoad(csvCompRoom1);
        //最終ページのときは2つめのCSVを読み込まない
        if (iMaxPageParts < 10)
        {
            // 事前にcsvCompRoom2経由でリソース開放させる必要がある。
            Resources.UnloadAsset(this.csvCompRoom2);
            this.csvCompRoom2 = null;
            this.csvCompRoom2 = Resources.Load("CSV/Item/Item" + iMaxPageParts.ToString()) as TextAsset;
            this.stLoadTextCompRoom2 = CSVLoad(csvCompRoom2);
        }
    }

    public void commonTextChange(int iTextIndex)
    {
        // Column 0 of the common grid is used as text here, while EDFrameTap and EDTxtFrameTap
        // read the same column as a voice file name.
        ViewText(stLoadTextCommonVoice[iTextIndex,0]);
    }

    public void StartOp(int TextIndex)
    {
        // Only records the index and raises the talk flag; nothing is shown or played here.
        TempTextIndex = TextIndex;
        SetGetTalkFlg = true;
    }

    public void playVoice(string voiceFileName, float fDelayPlusTime=1.0f)
    {
        // While the lock is closed the request is dropped, not queued.
        if (this.bVoiceOKFlg)
        {
            this.bVoiceOKFlg = false;
        
            // With sound off the clip is not played, but its length is still read, so the lock
            // timing stays the same.
            if (gameManagerObj.gDM.bSoundFlg == true)
            {
                AudioManager.instance._VOICE_Play(voiceFileName,false,true);
            }
            this.fVoiceLength = AudioManager.instance._VOICE_ReturnAudioLength(voiceFileName);
            // An earlier pending unlock is cancelled so only the newest timer reopens the lock. A
            // 2.5 s clip with fDelayPlusTime 3 reopens it after 5.5 s.
            if (IsInvoking("voiceFlgOn"))
            {
                CancelInvoke("voiceFlgOn");
            }
            Invoke("voiceFlgOn", this.fVoiceLength + fDelayPlusTime);
        }
    }

    public void voiceFlgOn()
    {
        // Runs when the lock timer ends. All voice sources are destroyed and freed assets unloaded
        // before new voices are allowed.
        AudioManager.instance._VOICE_DestroyALL(false);
        Resources.UnloadUnusedAssets();
        this.bVoiceOKFlg = true;
    }

    public void StartTalking(string voiceType)
    {
        // A tap while the lock is closed does nothing at all, including showing the bubble.
        if (this.bVoiceOKFlg == false)
        {
            return;
        }
        SetGetTalkFlg = true;
        int iNumText = 0;
        
        string strSerifText = string.Empty;
        float SerifTimeCount = 0.0f;
        float fCalcCount; //計算用秒数格納
        fCalcCount = 1.0f;

        string strVoiceFile = string.Empty;

        
        // Item-tap rows hold the voice file in column 0, the face parts read by faceChange in
        // columns 1 to 6, and the line of text in column 7.
        iNumText = UnityEngine.Random.Range(0, stLoadTextItemTapVoice.GetLength(0));
        strSerifText = stLoadTextItemTapVoice[iNumText, 7];
		strVoiceFile = ("ItemTap/" + stLoadTextItemTapVoice[iNumText, 0]);
        
        if (PlayerPrefs.GetInt("iSkinChangeFlg", 0) == 1)
        {
            faceChange(stLoadTextItemTapVoice, iNumText);
        }

        // The 3 s extra keeps the lock closed for two seconds after the bubble hides at clip
        // length + 1 s, so a tap right after the bubble closes is ignored.
        playVoice("ItemTap/" + stLoadTextItemTapVoice[iNumText, 0],3f);
        SerifTimeCount = AudioManager.instance._VOICE_ReturnAudioLength(strVoiceFile);
        // Unity objects compare as false when missing or destroyed. The bubble is created only
        // when neither it nor its text field exists; otherwise the existing bubble is shown again.
        if (false == goTextField && false == goSerif)
        {
            goSerif = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Serif", gameManagerObj.goUIPanel.transform);
        }
        else
        {
            goSerif.SetActive(true);
        }
        // The label is looked up on every call so it follows a newly created bubble.
        goTextField = goSerif.transform.FindChild("Text").gameObject;
        uLbTextField = (null != goTextField) ? goTextField.GetComponent("UILabel") as UILabel : null;
        ViewText(strSerifText);

        // hideSerif, and faceDefault when skins change, run one second after the clip length; the
        // length is read even when sound is off.
        Invoke("hideSerif", SerifTimeCount + fCalcCount);
        if (PlayerPrefs.GetInt("iSkinChangeFlg", 0) == 1)
        {
            Invoke("faceDefault", SerifTimeCount + fCalcCount);
        }
    }

    public void StartTalkingEvent(){
		// Clears any end marker left by an earlier event, shows row 0, and points the cursor at
		// row 1 for the first FrameTap.
		EndMark = string.Empty;
        ViewText(stLoadTextEventVoice[0, 0]);
        iStartIndex = 1;
    }

    //立ち絵変更
    public void faceChange(string[,] stLoadArray, int TextIndex)
    {
        // Columns 1 to 3 give the eyelid, eyebrow and mouth sprites by suffix, e.g. 4 in column 3
        // selects face_mouth4.
        gameManagerObj.uisMabuta.spriteName = "face_mabuta" + stLoadArray[TextIndex, 1];
        gameManagerObj.uisEyebrows.spriteName = "face_eyebrows" + stLoadArray[TextIndex, 2];
        gameManagerObj.uisMouth.spriteName = "face_mouth" + stLoadArray[TextIndex, 3];
        // Column 4 set to "1" fades sweat in over 0.5 s. Any other value fades it out but leaves
        // the object active.
        if (stLoadArray[TextIndex, 4] == "1")
        {
            gameManagerObj.goSweat.SetActive(true);
            TweenAlpha.Begin(gameManagerObj.goSweat,0.5f,1.0f);
        }
        else
        {
            TweenAlpha.Begin(gameManagerObj.goSweat, 0.5f, 0.0f);
        }


        // Column 5 is a tear sprite number, and "0" fades the tears out.
        if (stLoadArray[TextIndex, 5] != "0")
        {
            gameManagerObj.goTear.SetActive(true);
            gameManagerObj.uisTear.spriteName = "face_tear" + stLoadArray[TextIndex, 5];
            TweenAlpha.Begin(gameManagerObj.goTear, 0.5f, 1.0f);
        }
        else
        {
            TweenAlpha.Begin(gameManagerObj.goTear, 0.5f, 0.0f);
        }

        // Column 6 changes the arm only when the GameManager allows arm changes.
        if (gameManagerObj.bArmChangeFlg == true)
        {
            gameManagerObj.uisArmRight.spriteName = "arm" + stLoadArray[TextIndex, 6];
        }
    }

    //立ち絵デフォルトに戻す処理
    public void faceDefault()
    {
        // Personalities 1 and 3 have their own default face, and every other value falls to
        // default. The eyelid default is also written to uisaMabuta.namePrefix, so both hold the
        // same name.
        switch (gameManagerObj.gDM.iPersonality)
        {
            case 1:
                gameManagerObj.uisMabuta.spriteName = gameManagerObj.defaultMabuta1;
                gameManagerObj.uisaMabuta.namePrefix = gameManagerObj.defaultMabuta1;
                gameManagerObj.uisMouth.spriteName = "face_mouth9";
                gameManagerObj.uisEyebrows.spriteName = "face_eyebrows3";
                if (gameManagerObj.bArmChangeFlg == true)
                {
                    gameManagerObj.uisArmRight.spriteName = "arm2";
                }
                break;
            default:
                gameManagerObj.uisMabuta.spriteName = gameManagerObj.defaultMabuta2;
                gameManagerObj.uisaMabuta.namePrefix = gameManagerObj.defaultMabuta2;
                gameManagerObj.uisMouth.spriteName = "face_mouth1";
                gameManagerObj.uisEyebrows.spriteName = "face_eyebrows1";
                if (gameManagerObj.bArmChangeFlg == true)
                {
                    gameManagerObj.uisArmRight.spriteName = "arm2";
                }
                break;
            case 3:
                gameManagerObj.uisMabuta.spriteName = gameManagerObj.defaultMabuta3;
                gameManagerObj.uisaMabuta.namePrefix = gameManagerObj.defaultMabuta3;
                gameManagerObj.uisMouth.spriteName = "face_mouth1";
                gameManagerObj.uisEyebrows.spriteName = "face_eyebrows5";
                if (gameManagerObj.bArmChangeFlg == true)
                {
                    gameManagerObj.uisArmRight.spriteName = "arm2";
                }
                break;
        }
        // Only sweat is faded out here; tears keep whatever faceChange left them at.
        if(gameManagerObj.goSweat)
        {
            TweenAlpha.Begin(gameManagerObj.goSweat, 0.5f, 0.0f);
        }
    }

    //=====================================================================================
    //  外枠発言時、SE再生＋セリフが閉じるタイミング
    //=====================================================================================
    //TalkFrameもbgも両方OFFする
    public void hideSerif()
    {
		if(false != goSerif){
                goSerif.SetActive(false);
        }
        // bMabatakiFlg on the GameManager is set whenever this runs, even when no bubble exists.
        gameManagerObj.bMabatakiFlg = true;
    }


    protected void callSerif(string loadPrefab)
    {
		if (false == goSerif)
		{
			// Creates the bubble only when it is missing and caches its sprite; otherwise the
			// existing bubble is shown again.
			goSerif = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Serif", gameManagerObj.goUIPanel.transform);
			uisSerif = (UISprite)goSerif.GetComponent("UISprite");
		}
		else
		{
			goSerif.SetActive(true);
		}
    }
	

	public void baseSerifProgress(){
		//base用フッターが存在しなければ生成する
		if (false == gameManagerObj.goSerifFotter)
		{
			// The footer is built once, and its button, button manager and dummy collider are
			// cached on the GameManager; later calls only show it again.
			gameManagerObj.goSerifFotter = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FooterSerif", gameManagerObj.goUIPanel.transform);
			gameManagerObj.goSerifFotterBtn = gameManagerObj.goSerifFotter.transform.FindChild("FooterBtn").gameObject;
			gameManagerObj.gbmSerifFotter = (GameButtonManager)gameManagerObj.goSerifFotterBtn.GetComponent("GameButtonManager");
			gameManagerObj.goDummyCollider = gameManagerObj.goSerifFotter.transform.FindChild("dummyCollider").gameObject;
		}else{
			gameManagerObj.goSerifFotter.SetActive(true);
		}
		
		// intArgument grows by one on every call, whether the footer was just created or reused.
		gameManagerObj.gbmSerifFotter.intArgument += 1;
		callSerif("Serif");
	}

    public void EndTalking()
    {
		AudioManager.instance._SE_PlayVolume("cancel",0.5f,false);
		SetGetTalkFlg = false;
		ViewText();
		tmpTextType = string.Empty;
        // The cursor drops to 0 here. The last section moves it back to 1 before the ending, and
        // FrameTap sets it to 1 after this returns.
        iStartIndex = 0;

		Resources.UnloadUnusedAssets();
		// The last section plays the ending. Any other section closes the event: default face when
		// skins change, footer destroyed, item taps re-enabled and item alpha changed.
		if (gameManagerObj.gDM.iNowSection == gameManagerObj.gSEM.iSectionNum)
        {
            ++iStartIndex;
			gameManagerObj.endingPlay();
		}else{
			gameManagerObj.finishProduction();
        
			//立ち絵デフォルトに戻す処理
            if (PlayerPrefs.GetInt("iSkinChangeFlg", 0) == 1)
            {
                faceDefault();
            }
            //フッター消去＆演出終了
            Destroy(gameManagerObj.goSerifFotter);
            gameManagerObj.goSerifFotter = null;
            
            //アイテムタップを再び有効に
			gameManagerObj.itemAciveChange(true);
            
			gameManagerObj.itemAlphaChange(0.5f, 1.0f);
		}
		
	}
	
    public void ViewText(string Text)
    {
        // '@' in CSV text marks a line break, so "Hi@there" shows on two lines; a null text throws
        // here.
        Text = Text.Replace('@', '\n');
        uLbTextField.text = Text;

    }

    public void ViewText()
    {
        uLbTextField.text = string.Empty;
    }

	public void FrameTap(){

        // An End set by the previous row closes the event on this tap, so the row marked End stays
        // on screen until the player taps once more.
        if ("End" == EndMark)
        {
            EndTalking();
            iStartIndex = 1;
        }else{
			// Event rows hold 0 text, 1 shake, 2 voice, 3 illustration to create, 4 illustration
			// fade-out, 5 answer buttons, 6 end marker, 7 to 9 eyelid, eyebrow and mouth, and 12
			// arm.
			AudioManager.instance._SE_Play("ok", false);
			
            // ストーリーごとのテキスト表示処理
            if (stLoadTextEventVoice[iStartIndex, 0].Length > 0)
            {
                // An empty text cell keeps the previous line on screen.
                ViewText(stLoadTextEventVoice[iStartIndex, 0]);
            }
            //最終タップで次のシーンに移行する
            if (iStartIndex == 4 && gameManagerObj.gDM.iNowSection == 6)
            {
                // Row 4 of section 6 also opens the parts change panel, hides the illustration and
                // footer, and removes the skip button.
                gameManagerObj.callPartsChangePanel();
                if (null != gameManagerObj.goIllust)
                {
                    gameManagerObj.goIllust.SetActive(false);
                }
                gameManagerObj.goSerifFotter.SetActive(false);
                Destroy(gameManagerObj.goSkipEventBtn);
                gameManagerObj.goSkipEventBtn = null;
            }

			//シェイク発動
			if (stLoadTextEventVoice[iStartIndex, 1] == "1")
			{
				// Shakes the footer sideways by 0.04.
				iTween.ShakePosition(gameManagerObj.goSerifFotter,iTween.Hash("x", 0.04));
			}

                if (stLoadTextEventVoice[iStartIndex, 2] != string.Empty)
                {
                    // The lock is opened so this row's voice always starts, after the previous
                    // row's voice is stopped. Row 0 is shown without its voice, so stopping begins
                    // at row 2.
                    bVoiceOKFlg = true;
                    if (iStartIndex >= 2)
                    {
                        AudioManager.instance._VOICE_Stop("ItemTap/" + stLoadTextEventVoice[iStartIndex - 1, 2]);
                    }

                    playVoice("ItemTap/" + stLoadTextEventVoice[iStartIndex, 2],1f);
                }

                if (stLoadTextEventVoice[iStartIndex, 3] == "manual")
                {
                    // Only "manual" and "visit" create an illustration. It fades in over 0.5 s and
                    // stays in goIllust for later rows.
                    gameManagerObj.goIllust = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/Event/Manual", gameManagerObj.goUIPanel.transform);
                    TweenAlpha.Begin(gameManagerObj.goIllust, 0.5f, 1.0f);
                }
                else if (stLoadTextEventVoice[iStartIndex, 3] == "visit")
                {
                    gameManagerObj.goIllust = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/Event/Visit", gameManagerObj.goUIPanel.transform);
                    TweenAlpha.Begin(gameManagerObj.goIllust, 0.5f, 1.0f);
                }

                if (stLoadTextEventVoice[iStartIndex, 4] == "1" && null != gameManagerObj.goIllust)
                {
                    // The reference is cleared at once while the object fades and is destroyed 1.5
                    // s later, so a following row can create a new illustration.
                    TweenAlpha.Begin(gameManagerObj.goIllust, 0.5f, 0.0f);
                    Destroy(gameManagerObj.goIllust, 1.5f);
                    gameManagerObj.goIllust = null;
                }


                if (stLoadTextEventVoice[iStartIndex, 5] == "1")
                {
                    // A question row shows the answer buttons and hides the footer button, so the
                    // dialogue waits for an answer instead of a tap.
                    gameManagerObj.callAnswerButton();
                    //Manual非表示
                    if (null != gameManagerObj.goIllust)
                    {
                        gameManagerObj.goIllust.SetActive(false);
                    }
                    gameManagerObj.goSerifFotterBtn.SetActive(false);
                }
                else if (!(iStartIndex == 3 && gameManagerObj.gDM.iNowSection == 6))
                {
                    // Other rows pause the footer button for 0.6 s through WaitForScene; row 3 of
                    // section 6 skips this pause.
                    StartCoroutine(WaitForScene());
                }

				EndMark = stLoadTextEventVoice[iStartIndex, 6];
				
            //デフォルトの立ち絵から変更
            if (stLoadTextEventVoice[iStartIndex, 7].Length > 0 && stLoadTextEventVoice[iStartIndex, 7] != "0")
            {
				// Face columns change a part only when non-empty and not "0"; otherwise the part
				// keeps its current sprite.
				gameManagerObj.uisMabuta.spriteName = ("face_mabuta" + stLoadTextEventVoice[iStartIndex, 7]);
            }
            if (stLoadTextEventVoice[iStartIndex, 8].Length > 0 && stLoadTextEventVoice[iStartIndex, 8] != "0")
            {
				gameManagerObj.uisEyebrows.spriteName = ("face_eyebrows" + stLoadTextEventVoice[iStartIndex, 8]);
            }
            if (stLoadTextEventVoice[iStartIndex, 9].Length > 0 && stLoadTextEventVoice[iStartIndex, 9] != "0")
            {
				gameManagerObj.uisMouth.spriteName = ("face_mouth" + stLoadTextEventVoice[iStartIndex, 9]);
            }
            if (stLoadTextEventVoice[iStartIndex, 12].Length > 0 && stLoadTextEventVoice[iStartIndex, 12] != "0")
            {
                gameManagerObj.uisArmRight.spriteName = ("arm" + stLoadTextEventVoice[iStartIndex, 12]);
            }
            iStartIndex++;
        }
		
	}
	
	
    public void resetIndex()
    {
        iStartIndex = 1;
    }
	
	public IEnumerator EDFrameTap()
	{
        // The body runs only when the enumerator is iterated, e.g. by StartCoroutine. It never
        // waits, so a whole tap is handled in its first step.
        if ("End" == EndMark)
        {
            gameManagerObj.StartCoroutine("endingProduction");
            iStartIndex = 1;
            yield break;
        }
        // オーディオ一時停止

		AudioManager.instance._SE_Play("ok",false);
	    if (iStartIndex >= 1)
	    {
	        // Any voice still playing is stopped before this row's voice.
	        AudioManager.instance._VOICE_StopALL(false);
	    }

        if (stLoadTextCommonVoice[iStartIndex, 0].Length > 0 && stLoadTextCommonVoice[iStartIndex, 0] != "0")
        {
            // The lock is opened so this row's voice starts, but only when the cell is neither
            // empty nor "0".
            bVoiceOKFlg = true;
            playVoice("ItemTap/" + stLoadTextCommonVoice[iStartIndex, 0]);
        }
        if (stLoadTextCommonVoice[iStartIndex, 1].Length > 0)
        {
            // The part changes run as named coroutines so each can cross-fade over 0.5 s without
            // holding up this tap.
            StartCoroutine("changeMabuta", iStartIndex);
        }
        if (stLoadTextCommonVoice[iStartIndex, 2].Length > 0)
        {
            StartCoroutine("changeEyebrows", iStartIndex);
        }
        if (stLoadTextCommonVoice[iStartIndex, 3].Length > 0)
        {
            StartCoroutine("changeMouth", iStartIndex);
        }
        if (stLoadTextCommonVoice[iStartIndex, 4] == "1")
        {
			gameManagerObj.goSweat.SetActive(true);
            TweenAlpha.Begin(gameManagerObj.goSweat,0.5f,1.0f);
        }
        else
        {
            TweenAlpha.Begin(gameManagerObj.goSweat, 0.5f, 0.0f);
        }


        if (stLoadTextCommonVoice[iStartIndex, 5] != "0")
        {
            gameManagerObj.goTear.SetActive(true);
            gameManagerObj.uisTear.spriteName = "face_tear" + stLoadTextCommonVoice[iStartIndex, 5];
            TweenAlpha.Begin(gameManagerObj.goTear, 0.5f, 1.0f);
        }
        else
        {
            TweenAlpha.Begin(gameManagerObj.goTear, 0.5f, 0.0f);
        }

        if (stLoadTextCommonVoice[iStartIndex, 6].Length > 0)
        {
            StartCoroutine("changeArm", iStartIndex);
        }
        if (stLoadTextCommonVoice[iStartIndex, 7].Length > 0)
        {
            ViewText(stLoadTextCommonVoice[iStartIndex, 7]);
        }

        if (stLoadTextCommonVoice[iStartIndex, 8] == "shoes"){
            // "shoes" replaces any current illustration with the Pumps prefab.
            Destroy(gameManagerObj.goIllust);
            gameManagerObj.goIllust = null;
            gameManagerObj.goIllust = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/Pumps", gameManagerObj.goUIPanel.transform);
        }
        if (stLoadTextCommonVoice[iStartIndex, 9] == "1" && null != gameManagerObj.goIllust)
        {
            // The illustration is only faded out here; it is neither destroyed nor cleared.
            TweenAlpha.Begin(gameManagerObj.goIllust, 0.5f, 0.0f);
		}


		//シェイク発動
		if (stLoadTextCommonVoice[iStartIndex, 10] == "1")
		{
			iTween.ShakePosition(gameManagerObj.goSerifFotter,iTween.Hash("x", 0.04));
		}

		StartCoroutine(WaitForScene());




        // A row marked End starts endingProduction at once and resets the cursor, so no extra tap
        // is needed. The entry check fires if this runs again while the marker still reads End.
        EndMark = stLoadTextCommonVoice[iStartIndex, 11];
        if ("End" == EndMark)
        {
            gameManagerObj.StartCoroutine("endingProduction");
            iStartIndex = 1;
            yield break;
        }

        iStartIndex++;
  

	}

    #region changeMabuta
    /// <summary>
    /// Each face part has two overlapping layers. The active one fades out over 0.5 s while the
    /// other takes the new sprite and fades in, then the old layer is deactivated. With neither
    /// layer active nothing changes, and the eyelids change even when the row repeats the previous
    /// value.
    /// </summary>
    public IEnumerator changeMabuta(int iIndex)
    {
        if (gameManagerObj.goMabuta.activeSelf && stLoadTextCommonVoice[iIndex, 1].Length > 0)
        {
            TweenAlpha.Begin(gameManagerObj.goMabuta, 0.5f, 0.0f);
            if (null != gameManagerObj.goMabuta2)
            {
                gameManagerObj.uisMabuta2.spriteName = "face_mabuta" + stLoadTextCommonVoice[iIndex, 1];
                gameManagerObj.goMabuta2.SetActive(true);
                TweenAlpha.Begin(gameManagerObj.goMabuta2, 0.5f, 1.0f);
            }
            yield return new WaitForSeconds(0.5f);
            gameManagerObj.goMabuta.SetActive(false);
        }
        else if (gameManagerObj.goMabuta2.activeSelf && stLoadTextCommonVoice[iIndex, 1].Length > 0)
        {
            TweenAlpha.Begin(gameManagerObj.goMabuta2, 0.5f, 0.0f);
            if (null != gameManagerObj.goMabuta)
            {
                gameManagerObj.uisMabuta.spriteName = "face_mabuta" + stLoadTextCommonVoice[iIndex, 1];
                gameManagerObj.goMabuta.SetActive(true);
                TweenAlpha.Begin(gameManagerObj.goMabuta, 0.5f, 1.0f);
            }
            yield return new WaitForSeconds(0.5f);
            gameManagerObj.goMabuta2.SetActive(false);
        }

    }
    #endregion

    #region changeEyebrows
    public IEnumerator changeEyebrows(int iIndex)
    {
        //まぶた変化後は、次のアニメ変化なし、という場合は
        if (stLoadTextCommonVoice[iIndex, 2] == stLoadTextCommonVoice[iIndex - 1, 2])
        {
            // Rows that repeat the previous row's eyebrow leave it untouched. This reads row
            // iIndex - 1, so iIndex must be at least 1.
            yield break;
        }
        if (gameManagerObj.goEyebrows.activeSelf && stLoadTextCommonVoice[iIndex, 2].Length > 0)
        {
            TweenAlpha.Begin(gameManagerObj.goEyebrows, 0.5f, 0.0f);
            if (null != gameManagerObj.goEyebrows2)
            {
                gameManagerObj.uisEyebrows2.spriteName = "face_eyebrows" + stLoadTextCommonVoice[iIndex, 2];
                gameManagerObj.goEyebrows2.SetActive(true);
                // Eyebrows fade in to alpha 0.7, not to 1 like the other parts.
                TweenAlpha.Begin(gameManagerObj.goEyebrows2, 0.5f, 0.7f);
            }
            yield return new WaitForSeconds(0.5f);
            gameManagerObj.goEyebrows.SetActive(false);
        }
        else if (gameManagerObj.goEyebrows2.activeSelf && stLoadTextCommonVoice[iIndex, 2].Length > 0)
        {
            TweenAlpha.Begin(gameManagerObj.goEyebrows2, 0.5f, 0.0f);
            if (null != gameManagerObj.goEyebrows)
            {
                gameManagerObj.uisEyebrows.spriteName = "face_eyebrows" + stLoadTextCommonVoice[iIndex, 2];
                gameManagerObj.goEyebrows.SetActive(true);
                TweenAlpha.Begin(gameManagerObj.goEyebrows, 0.5f, 0.7f);
            }
            yield return new WaitForSeconds(0.5f);
            gameManagerObj.goEyebrows2.SetActive(false);
        }
    }
    #endregion

    #region changeMouth
    public IEnumerator changeMouth(int iIndex)
    {
        if (stLoadTextCommonVoice[iIndex, 3] == stLoadTextCommonVoice[iIndex - 1, 3])
        {
            // A mouth value equal to the previous row's is skipped, which also needs iIndex of at
            // least 1.
            yield break;
        }
        if (gameManagerObj.goMouth.activeSelf && stLoadTextCommonVoice[iIndex, 3].Length > 0)
        {
            TweenAlpha.Begin(gameManagerObj.goMouth, 0.5f, 0.0f);
            if (null != gameManagerObj.goMouth2)
            {
                gameManagerObj.uisMouth2.spriteName = "face_mouth" + stLoadTextCommonVoice[iIndex, 3];
                gameManagerObj.goMouth2.SetActive(true);
                TweenAlpha.Begin(gameManagerObj.goMouth2, 0.5f, 1.0f);
            }
            yield return new WaitForSeconds(0.5f);
            gameManagerObj.goMouth.SetActive(false);
        }
        else if (gameManagerObj.goMouth2.activeSelf && stLoadTextCommonVoice[iIndex, 3].Length > 0)
        {
            TweenAlpha.Begin(gameManagerObj.goMouth2, 0.5f, 0.0f);
            if (null != gameManagerObj.goMouth)
            {
                gameManagerObj.uisMouth.spriteName = "face_mouth" + stLoadTextCommonVoice[iIndex, 3];
                gameManagerObj.goMouth.SetActive(true);
                TweenAlpha.Begin(gameManagerObj.goMouth, 0.5f, 1.0f);
            }
            yield return new WaitForSeconds(0.5f);
            gameManagerObj.goMouth2.SetActive(false);
        }
    }
    #endregion

    #region changeArm
    public IEnumerator changeArm(int iIndex)
    {
        if (stLoadTextCommonVoice[iIndex, 6] == stLoadTextCommonVoice[iIndex - 1, 6] || gameManagerObj.bArmChangeFlg==false)
        {
            // Skipped when the arm value repeats the previous row or when arm changes are off.
            yield break;
        }

        if (gameManagerObj.goArmLeftWidget.activeSelf && stLoadTextCommonVoice[iIndex, 6].Length > 0)
        {
            TweenAlpha.Begin(gameManagerObj.goArmLeftWidget, 0.5f, 0.0f);
            // The two arm widgets alternate: when the left one is shown the new sprite goes on the
            // right widget, and the other way round.
            gameManagerObj.uisArmRight.spriteName = "arm"+stLoadTextCommonVoice[iIndex, 6];
            gameManagerObj.goArmRightWidget.SetActive(true);
            TweenAlpha.Begin(gameManagerObj.goArmRightWidget, 0.5f, 1.0f);
            yield return new WaitForSeconds(0.5f);
            gameManagerObj.goArmLeftWidget.SetActive(false);
        }
        else if (gameManagerObj.goArmRightWidget.activeSelf && stLoadTextCommonVoice[iIndex, 6].Length > 0)
        {
            TweenAlpha.Begin(gameManagerObj.goArmRightWidget, 0.5f, 0.0f);
            gameManagerObj.uisArmLeft.spriteName = "arm" + stLoadTextCommonVoice[iIndex, 6];
            gameManagerObj.goArmLeftWidget.SetActive(true);
            TweenAlpha.Begin(gameManagerObj.goArmLeftWidget, 0.5f, 1.0f);
            yield return new WaitForSeconds(0.5f);
            gameManagerObj.goArmRightWidget.SetActive(false);
        }

    }
    #endregion

    public void EDTxtFrameTap()
    {
        if ("End" == EndMark)
        {
            // On End the GameManager's endingFinish coroutine starts with argument 1, and the
            // voice of the last row read, one row behind the cursor, is stopped under ED/.
            gameManagerObj.StartCoroutine("endingFinish",1);
            AudioManager.instance._VOICE_Stop("ED/" + stLoadTextCommonVoice[iEDTextIndex - 1, 0]);
            iEDTextIndex = 1;
            return;
        }
        // Rows here hold 0 voice under ED/, 4 sweat, 5 tear, 7 text and 8 end marker; the part
        // coroutines read their usual columns 1 to 3 and 6.
        AudioManager.instance._SE_Play("ok", false);
        
        if (stLoadTextCommonVoice[iEDTextIndex, 7].Length > 0)
        {
            ViewText(stLoadTextCommonVoice[iEDTextIndex, 7]);
        }
        if (iEDTextIndex >= 1)
        {
            AudioManager.instance._VOICE_StopALL(false);
        }
        if(stLoadTextCommonVoice[iEDTextIndex, 0]!=string.Empty){
            bVoiceOKFlg = true;
            playVoice("ED/" + stLoadTextCommonVoice[iEDTextIndex, 0]);
        }

        // Ending type 4 leaves the face as it is.
        if (gameManagerObj.iEndingType != 4)
        {
            // All four changes start on every tap, and each coroutine checks its own cell to
            // decide whether to act.
            StartCoroutine("changeMabuta", iEDTextIndex);
            StartCoroutine("changeEyebrows", iEDTextIndex);
            StartCoroutine("changeMouth", iEDTextIndex);
            StartCoroutine("changeArm", iEDTextIndex);
            if (stLoadTextCommonVoice[iEDTextIndex, 4] == "1")
            {
                gameManagerObj.goSweat.SetActive(true);
                TweenAlpha.Begin(gameManagerObj.goSweat, 0.5f, 1.0f);
            }
            else
            {
                TweenAlpha.Begin(gameManagerObj.goSweat, 0.5f, 0.0f);
            }


            if (stLoadTextCommonVoice[iEDTextIndex, 5] != "0")
            {
                gameManagerObj.goTear.SetActive(true);
                gameManagerObj.uisTear.spriteName = "face_tear" + stLoadTextCommonVoice[iEDTextIndex, 5];
                TweenAlpha.Begin(gameManagerObj.goTear, 0.5f, 1.0f);
            }
            else
            {
                TweenAlpha.Begin(gameManagerObj.goTear, 0.5f, 0.0f);
            }
        }
        StartCoroutine(WaitForScene());

        // Column 8 holds the end marker in this layout, not column 11 as in EDFrameTap.
        EndMark = stLoadTextCommonVoice[iEDTextIndex, 8];

        iEDTextIndex++;

    }
    private IEnumerator WaitForScene()
    {
        // Blocks taps for 0.6 s by hiding the footer button and shows the text field halfway
        // through; goTextField must already be set.
        gameManagerObj.goSerifFotterBtn.SetActive(false);

        yield return new WaitForSeconds(0.3f);
        goTextField.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        gameManagerObj.goSerifFotterBtn.SetActive(true);

    }

    public void setTmpTextIndex(int iTextIndex, string fileType)
    {

        // Only "ItemTapVoice" stores the index; any other type is ignored.
        switch (fileType)
        {
            case "ItemTapVoice":
                TempTextIndexItemTapVoice = iTextIndex;
                break;


        }


    }

    public int ReturnTextIndex
    {
        get { return TempTextIndexItemTapVoice; }
    }


    private void InitGetComponent()
    {

        // Labelクラス 取得
		uLbTextField = (null != goTextField) ? goTextField.GetComponent("UILabel") as UILabel : null;

        // 枠制限
        if (null != uLbTextField)
        {
            // Caps the label at five lines when the text field has a label.
            uLbTextField.maxLineCount = 5;
        }

    }

    private void InitVariableSet()
    {
    }


    public void destroyTalkObj()
    {
    }

    private string[,] CSVLoad(TextAsset csvtext)
    {
        // Throws when csvtext is null, e.g. when Resources.Load found no file.
        return SplitCsvGrid(csvtext.text);
    }

    // CSVファイルをパースする関数
    private string[,] SplitCsvGrid(string csvText)
    {
        // Only '\n' separates lines, so a file with \r\n endings leaves a '\r' at the end of each
        // line.
        string[] lines = csvText.Split("\n"[0]);

        int tmpRow = 0;
        // The loop stops after the first line, so the column count comes from the first line
        // alone.
        foreach (String line in lines)
        {
            string[] row_values = SplitCsvLine(line);
            tmpRow = Mathf.Max(tmpRow, row_values.Length);
            break;
        }

        // 内容格納用の2次元配列を作成
        string[,] tmpArray = new string[lines.Length - 1, tmpRow - 1];

        // 配列のサイズだけループを回して内容を作る
        for (int j = 0; j < lines.Length - 1; j++)
        {
            // The grid drops the last line and the last field. "a,b\r\n1,2\r\n" splits into three
            // lines, and the first gives a, b and an empty field from the '\r', so the grid is 2
            // rows by 2 columns holding a,b and 1,2. A later line with more fields than the first
            // throws; one with fewer leaves null cells.
            string[] row_values = SplitCsvLine(lines[j]);
            for (int i = 0; i < row_values.Length - 1; i++)
            {
                tmpArray[j, i] = row_values[i];
                // A doubled quote inside a field becomes a single quote.
                tmpArray[j, i] = tmpArray[j, i].Replace("\"\"", "\"");
            }
        }
        // 内容を格納した2次元配列を戻り値にする
        return tmpArray;
    }

    // CSVの1行をパースする関数
    private string[] SplitCsvLine(string line)
    {
        // Each match is one field: an empty field before a comma or line break, a quoted field
        // that may hold commas and doubled quotes, or a plain run of other characters. With
        // ExplicitCapture only the named group x captures, so Groups[1] is the field without its
        // quotes.
        return (from Match m in Regex.Matches(line,
        @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)", RegexOptions.ExplicitCapture)
                select m.Groups[1].Value).ToArray();
    }

}
