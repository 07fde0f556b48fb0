/*
 * Holds tunable game constants and builds the accessory drop-weight table when the component
 * wakes. Awake copies the fixed weights into one-based lists and sums them. Start then adds the
 * accessory count to the parts total. Unity runs Awake before Start, so the weight list is ready
 * before any parts counting. The class also records a first-launch date in PlayerPrefs once and
 * returns the Android share and review link strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSettingMng : MonoBehaviour
{



	public string AndroidLineUrl = string.Empty;
	public string AndroidTwitterUrl = string.Empty;
	public string iOSLineUrl = string.Empty;
	public string iOSTwitterUrl = string.Empty;
	public string AndroidReviewUrl = string.Empty;
	public string iOSReviewUrl = string.Empty;




	//アクセサリの全ての出現確率を足したもの
	public int iAccessoryPerTotal;

	//ツイッターで女の子が話す頻度
	public int iTweetIncentiveSpanMinute;

	[System.NonSerialized]
	public List<int> iAccessoryArray = new List<int>();
	[System.NonSerialized]
	public List<int> iAccessoryArrayPer = new List<int>();
	[System.NonSerialized]
	public int[] iAccessoryPerTmp = { 3, 15, 12, 15, 15, 15, 7, 7, 4, 3, 4 };

	[System.NonSerialized]
	public int iEDNum = 9;
	public int iMaxItemNum = 5;
	public int iMaxItemChildNum = 7;

	public int iTapSENum = 1;
	public int iGirlTapSENum = 1;

	//シーン名を管理する
	public int iSectionNum = 7;

	//性格の数
	public int iPersonalityNum = 3;

	//EDのタイプ数
	public int iEDTypeNum = 3;

	//ツイートを取りに行く時間
	public int iTweetIncentiveSpanHour = 4;

	//所持数上限
	public int[] iItemEnduranceValue;

	//所持数上限2ゲット時
	public int[] iItemEnduranceValueSecond;

	//所持数上限テスト時
	public int[] iItemEnduranceValueTest;

	//タップ時、ゲインが上昇する割合
	public int iTapKeisu = 1;
	public int iTapKeisuClear = 2;

	//ハッピーエンド時の変数
	public float iHappyEDThreshold = 50; //合否となる閾値
	public float iHappyEDThresholdSub1 = 10; //1つ足りない場合の閾値
	public float iHappyEDThresholdSub2 = 10; //2つ足りない場合の閾値

	//ノーマルEND時の変数
	public float iNomalEDThreshold = 25; //通常の閾値
	public float iNomalEDThresholdSub1 = 10; //1つ足りない場合の閾値
	public float iNomalEDThresholdSub2 = 10; //2つ足りない場合の閾値


	//バッドEND時の変数
	public float iBadEDThreshold = 30; //通常の閾値
	public float iBadEDThresholdSub = 10; //1つ足りない場合の閾値

	//スーパーバッドEND時の変数
	public float iSuperBadEDThreshold = 50; //通常の閾値
	public float iSuperBadEDThresholdSub = 10; //1つ足りない場合の閾値

	public float fSuperFeverTime;
	public float fFeverTime;

	//フィーバーの増加割合
	public int iSuperFeverTimeKeisu;
	public int iFeverTimeKeisu;

	//妖精の滞在時間(かげかちょう方式)
	public float fFairyTime;

	//妖精が出現するまでの時間
	public float fFairyApperTime;

	//たまごからどれくらいで育つか(かげかちょう方式)
	[System.NonSerialized]
	public float fLegChangeTime = 9;

	public int[] iPartsNoNum;
	//アイテムの総数
	public int iTotalPartsNum;
	//パーツの種類
	public int iTotalPartsKind;

	//パーツの番号
	public int iPartsNo1 = 1;
	public int iPartsNo2 = 2;
	public int iPartsNo3 = 3;
	public int iPartsNo4 = 4;
	public int iPartsNo5 = 5;
	public int iPartsNo6 = 6;
	public int iPartsNo7 = 7;
	public int iPartsNo8 = 8;
	public int iPartsNo9 = 9;
	public int iPartsNo10 = 10;
	public int iPartsNo11 = 11;
	public int iPartsNo12 = 12;

	//足の柄のガチャの排出タイプ
	public int[] iParts1ArrayPer;

	//バッグの柄のガチャの排出タイプ
	public int[] iParts2ArrayPer;

	//服の柄のガチャの排出タイプ
	public int[] iParts3ArrayPer;

	//マフラーの柄のガチャの排出タイプ
	public int[] iParts4ArrayPer;

	//スカートの柄のガチャの排出タイプ
	public int[] iParts5ArrayPer;

	//ニーソの柄のガチャの排出タイプ
	public int[] iParts6ArrayPer;

	//メガネの柄のガチャの排出タイプ
	public int[] iParts7ArrayPer;

	//ヘアアクセの柄のガチャの排出タイプ
	public int[] iParts8ArrayPer;

	//アクセサリの柄のガチャの排出タイプ
	public int[] iParts9ArrayPer;


	//初期化
	void Awake()
	{
		//アクセサリの総数
		for (int i = 0; i <= iAccessoryPerTmp.Length; i++)
		{
			iAccessoryArray.Add(i);
		}

		// This placeholder at index 0 shifts every weight to index 1 and up, so weight and id
		// share the same index in both lists.
		iAccessoryArrayPer.Add(0);

		for (int i = 0; i < iAccessoryPerTmp.Length; i++)
		{
			iAccessoryArrayPer.Add(iAccessoryPerTmp[i]);
		}

		//合計を計算
		for (int i = 1; i < iAccessoryArrayPer.Count; i++)
		{
			iAccessoryPerTotal += iAccessoryArrayPer[i];
		}
	}

	// Use this for initialization
	void Start()
	{
		//パーツの数を数える
		for (int i = 1; i < iTotalPartsKind; i++)
		{
			iTotalPartsNum += iPartsNoNum[i];
		}
		iTotalPartsNum += iAccessoryPerTmp.Length;
	}

	public void gameStartDate()
	{
		// The HasKey guard means the first stored value is never overwritten on later calls.
		if (!PlayerPrefs.HasKey("gameStart"))
		{
			// Year, month and day are joined with no separator or zero padding. A month of 3 and a
			// day of 5 add "35" after the year, so the string length varies.
			string now = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString() + System.DateTime.Now.Day.ToString();

			PlayerPrefs.SetString("gameStart", now);
			PlayerPrefs.Save();
		}
	}

	public string getLineURL()
	{
        return AndroidLineUrl;

	}

	public string getTwitterURL()
	{
        return AndroidTwitterUrl;
	}

	public string getReviewURL()
	{
        return AndroidReviewUrl;
	}


}
