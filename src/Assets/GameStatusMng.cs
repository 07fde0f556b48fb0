/*
 * Keeps screen and effect state in static flags that any script can read or change, and stores
 * tutorial progress, first-enemy and opening flags in PlayerPrefs.
 */
using UnityEngine;

public class GameStatusMng : MonoBehaviour
{
	//ゲームの本編が始まったかどうか
	public static bool bMainPlayFlg = false;
	//ショップがアクティブかどうか
	public static bool bShopActiveFlg = false;
	//ステイタス画面がアクティブかどうか
	public static bool bStatusActiveFlg = false;
	//演出中かどうかフラグ
	public static bool bEffectNowFlg = false;
	//新アイテム発見の際のフラグ;
	public static bool bNewItemFlg = false;
	//StoryManagerがアクティブかどうか
	public static bool bStoryActiveFlg = false;
	//チュートリアルが終わったか
	public static bool bTutorialDoneFlg = false;

	public bool GSMNGPause()
	{
		// A missing key reads as 0, so a fresh install counts as paused until tutorial step 8 is
		// stored.
		if ((PlayerPrefs.GetInt("Tutorial") <= 7) || !PlayerPrefs.HasKey("Tutorial"))
		{
			return true;
		}
		return false;
	}

	public void setPPTutorial(int tutoNo = 0)
	{
		// Only steps 1 to 8 are written and saved. Any other value returns early without touching
		// the stored step.
		switch (tutoNo)
		{
			case 1:
				PlayerPrefs.SetInt("Tutorial", 1);
				break;
			case 2:
				PlayerPrefs.SetInt("Tutorial", 2);
				break;
			case 3:
				PlayerPrefs.SetInt("Tutorial", 3);
				break;
			case 4:
				PlayerPrefs.SetInt("Tutorial", 4);
				break;
			case 5:
				PlayerPrefs.SetInt("Tutorial", 5);
				break;
			case 6:
				PlayerPrefs.SetInt("Tutorial", 6);
				break;
			case 7:
				PlayerPrefs.SetInt("Tutorial", 7);
				break;
			case 8:
				PlayerPrefs.SetInt("Tutorial", 8);
				break;
			default:
				return;
		}
		PlayerPrefs.Save();
	}

	public void setFirstEnemy()
	{
		// Save is not called here, so the value relies on a later PlayerPrefs.Save or a normal app
		// exit to persist.
		PlayerPrefs.SetInt("FirstEnemy", 1);
	}

	public int getPPTutorial()
	{
		return PlayerPrefs.GetInt("Tutorial");
	}

	public bool getFirstEnemy()
	{
		// The default of 0 makes a missing key read as false.
		if (PlayerPrefs.GetInt("FirstEnemy", 0) == 1)
		{
			return true;
		}
		return false;
	}

	public void changeEffectFlg(bool Flg)
	{
		//演出中フラグOn
		bEffectNowFlg = Flg;
	}

	public void finishOP()
	{
		PlayerPrefs.SetInt("OpFinish", 1);
	}

	public void newItemFlgOn()
	{
		bNewItemFlg = true;
	}


}
