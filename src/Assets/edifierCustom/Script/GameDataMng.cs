/*
 * Loads saved progress and settings from PlayerPrefs into public fields when the component wakes,
 * and writes some of them back as they change. Awake first sizes the arrays from the
 * GameSettingMng on the same GameObject, then fills each field through readSaveData, which keeps
 * the field's initial value when its key is absent. The fever, review and tweet-time setters call
 * PlayerPrefs.Save straight away. Separately, changeResetFlg toggles a reset button's sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameDataMng : MonoBehaviour {
    public GameObject goResetBtn;
    UISprite uisResetBtn;
    bool resetFlg;
	
    GameStatusMng gsMng;
    GameSettingMng gSEM;

    //ゲーム起動後ずっと保持するデータ
    //パーツNoを格納する
    [System.NonSerialized]
    public int[] iPartsNo;

    [System.NonSerialized]
    public int iPartsNum = 6;

    [System.NonSerialized]
    public int iGalleryNum = 10;

    //永続フラグ
    [System.NonSerialized]
    public int clearFlg;
    [System.NonSerialized]
    public int iClearNum;

    [System.NonSerialized]
    public int iEd1Flg;
    [System.NonSerialized]
    public int iEd2Flg;
    [System.NonSerialized]
    public int iEd3Flg;
    [System.NonSerialized]
    public int iEd4Flg;
    [System.NonSerialized]
    public int iEd5Flg;

    [System.NonSerialized]
    public bool bGalleryFlg;
    [System.NonSerialized]
    public bool bDressUpFlg;

    [System.NonSerialized]
    public int iTutorialEndFlg;

    [System.NonSerialized]
    public int iFirstMovieFlg;

    [System.NonSerialized]
    public bool bGalleryCompFlg;

    [System.NonSerialized]
    public int iOPShowFlg;

    [System.NonSerialized]
    public int iPersonality;

    [System.NonSerialized]
    public int iSuperFeverNum;
    [System.NonSerialized]
    public int iFeverNum;

    //プレゼントシステム
    [System.NonSerialized]
    public string[] sTweetTimeArray;

    //起動時のテキスト
    [System.NonSerialized]
    public string sMovieTime;

    [System.NonSerialized]
    public int[,] iItemTapValue;
    [System.NonSerialized]
    public int[] iItemBreak;

    [System.NonSerialized]
    public int iTotalTapValue;
    [System.NonSerialized]
    public int iTotalTapValueAllSection;
    [System.NonSerialized]
    public int iNowSection;

    [System.NonSerialized]
    public string sBgName = "";

    [System.NonSerialized]
    public bool bSoundFlg = true;
    [System.NonSerialized]
    public bool bGyroFlg = true;

    [System.NonSerialized]
    public List<int> iRandomTarget = new List<int>();


    void Awake () {
        gSEM = gameObject.GetComponent<GameSettingMng>();

        // The second dimension is iMaxItemNum + 1 because item numbers run from 1, leaving column
        // 0 unused; with 3 sections and 5 items this is a 3x6 array.
        iItemTapValue = new int[gSEM.iSectionNum, gSEM.iMaxItemNum + 1];

        iItemBreak = new int[gSEM.iMaxItemNum + 1];

        // The parts loop below reads iTotalPartsKind entries, so that count must be at most 13 or
        // it throws.
        iPartsNo = new int[13];

        sTweetTimeArray = new string[6];

        readSaveData("iPersonality", ref iPersonality);

        // When the stored resetFlg is 1, a coroutine named dataResetPrefs is started on
        // GameManager with 99 before the remaining keys are read.
        if (PlayerPrefs.GetInt("resetFlg") == 1) {
            gameObject.GetComponent<GameManager>().StartCoroutine("dataResetPrefs", 99);
        }

        readSaveData("clearFlg", ref clearFlg);

        readSaveData("iClearNum", ref iClearNum);

        readSaveData("iTutorialEndFlg", ref iTutorialEndFlg);

        getTweetTime();

        readSaveData("sMovieTime", ref sMovieTime);

        readSaveData("iSuperFeverNum", ref iSuperFeverNum);
        
        readSaveData("iFeverNum", ref iFeverNum);

        readSaveData("sBgName", ref sBgName);

        readSaveData("iOPShowFlg", ref iOPShowFlg);

        readSaveData("iPersonality", ref iPersonality);

        // Each key embeds section then item, so 3 sections and 5 items read iItem0_1TapValue
        // through iItem2_5TapValue. The loop also adds each item number to iRandomTarget, giving
        // [1..5].
        for (int i = 1; i <= gSEM.iMaxItemNum; i++) {
            for (int j = 0; j < gSEM.iSectionNum; j++) {
                readSaveData("iItem" + j + "_" + i + "TapValue", ref iItemTapValue[j, i]);
            }

            iRandomTarget.Add(i);
        }

        for (int i = 0; i < gSEM.iTotalPartsKind; i++) {
            readSaveData("iPartsNo" + i, ref iPartsNo[i]);
        }

        readSaveData("iTotalTapValue", ref iTotalTapValue);


        readSaveData("iTotalTapValueAllSection", ref iTotalTapValueAllSection);



        readSaveData("iNowSection", ref iNowSection);



        if (iTutorialEndFlg == 1 && iNowSection == 0) {
        }

    }

    /// <summary>
    /// The UISprite is fetched on every call, so goResetBtn must be assigned before this runs. Each
    /// call flips resetFlg and swaps the sprite to match.
    /// </summary>
    public void changeResetFlg() {
        uisResetBtn = goResetBtn.GetComponent<UISprite>();

        if (resetFlg == false) {
            uisResetBtn.spriteName = "Button_ZoomCancel";
            resetFlg = true;
        }
        else {
            uisResetBtn.spriteName = "Button_Plus";
            resetFlg = false;
        }
    }


    /// <summary>
    /// The field is only overwritten when the key exists, so initial values such as sBgName "" act
    /// as defaults.
    /// </summary>
    void readSaveData(string sPpKey, ref string sObj) {
        if(PlayerPrefs.HasKey(sPpKey)) {
            sObj = PlayerPrefs.GetString(sPpKey);
        }
    }

    void readSaveData(string sPpKey, ref int iObj) {
        if(PlayerPrefs.HasKey(sPpKey)) {
            iObj = PlayerPrefs.GetInt(sPpKey);
        }
    }

    void OnApplicationPause (bool isPause) {
        if (isPause){

        }
    }

    /// <summary>
    /// スーパーフィーバー回数カウント
    /// 現在、ズーム時のみ対応
    /// </summary>
    /// <param name="calucNum">Caluc number.</param>
    public void calucSuperFeverNum(int calucNum) {
        // The count is saved on every call, and a negative calucNum lowers it.
        iSuperFeverNum += calucNum;
        PlayerPrefs.SetInt("iSuperFeverNum", iSuperFeverNum);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// フィーバー回数カウント
    /// 現在、ズーム時のみ対応
    /// <param name="calucNum">Caluc number.</param>
    /// </summary>
    public void calucFeverNum(int calucNum) {
        iFeverNum += calucNum;
        PlayerPrefs.SetInt("iFeverNum", iFeverNum);
        PlayerPrefs.Save();
    }

    public int getReviewFlg() {
        // Returns 0 until setReviewFlg has stored 1.
        return PlayerPrefs.GetInt("iReviewFlg", 0);
    }
    public void setReviewFlg() {
        PlayerPrefs.SetInt("iReviewFlg", 1);
        PlayerPrefs.Save();
    }

    public void getTweetTime() {
        // Replaces the whole array, passing "" and 6 as the default value and length.
        sTweetTimeArray = PlayerPrefsX.GetStringArray("sTweetTimeArray", "", 6);
    }

    /// <summary>
    /// Splits local time into six unpadded strings, so 9:05:07 becomes "9", "5", "7". This writes
    /// into sTweetTimeArray in place, so it needs the six-element array set up by Awake or
    /// getTweetTime.
    /// </summary>
    public void setTweetTime() {
        System.DateTime dtNow = System.DateTime.Now;
        sTweetTimeArray[0] = dtNow.Year.ToString();
        sTweetTimeArray[1] = dtNow.Month.ToString();
        sTweetTimeArray[2] = dtNow.Day.ToString();
        sTweetTimeArray[3] = dtNow.Hour.ToString();
        sTweetTimeArray[4] = dtNow.Minute.ToString();
        sTweetTimeArray[5] = dtNow.Second.ToString();

        PlayerPrefsX.SetStringArray("sTweetTimeArray", sTweetTimeArray);
        PlayerPrefs.Save();
    }
}
