/*
 * Builds the scenes in code. Register hands the two build methods to the player loop under their
 * level names, and each one runs when its level loads. The main scene makes a tagged camera, the
 * MainPanel object that command paths start from, an AudioManager and the GameManager object. The
 * GameManager's scripts receive all their inspector values before that object is switched on.
 */
using UnityEngine;

// The scenes as the Unity editor would hold them: their objects, the scripts on them and the values
// set in the inspector.
public static class Scenes
{
	// The development build's switch (GameManager.bDebugFlg): the reset button and allResetPrefs.
	public static bool bDebugFlg;

	public static void Register ()
	{
		PlayerLoop.AddScene ("MainScene", BuildMainScene);
		PlayerLoop.AddScene ("OpenningScene", BuildOpenningScene);
	}

	static void BuildMainScene ()
	{
		GameObject goCamera = new GameObject ("Main Camera");
		goCamera.tag = "MainCamera";
		goCamera.AddComponent<Camera> ();
		GameObject goUIPanel = new GameObject ("UIPanel");
		goUIPanel.tag = "MainPanel";
		goUIPanel.transform.localScale = Vector3.one * (2f / 1136f); // as NGUI's UIRoot scales a screen 1136 high
		new GameObject ("AudioManager").AddComponent<AudioManager> ();

		GameObject goGameManager = new GameObject ("GameManager");
		goGameManager.tag = "GameManager";
		// Kept inactive while its scripts are added, so that AddComponent awakens none of them.
		// SetActive(true) below then awakens them all together, after every component exists and
		// every field here, such as bDebugFlg and goUIPanel, is set.
		goGameManager.SetActive (false);
		GameSettingMng gSEM = goGameManager.AddComponent<GameSettingMng> ();
		gSEM.AndroidTwitterUrl = "https://share.example/tweet";
		gSEM.AndroidLineUrl = "https://share.example/line";
		gSEM.AndroidReviewUrl = "https://store.example/review";
		gSEM.iItemEnduranceValue = new int[] { 50, 20, 20, 20, 20, 20, 20 };
		gSEM.iItemEnduranceValueSecond = new int[] { 50, 20, 20, 20, 20, 20, 20 };
		gSEM.iItemEnduranceValueTest = new int[] { 5, 5, 5, 5, 5, 5, 5 };
		gSEM.fSuperFeverTime = 20f;
		gSEM.fFeverTime = 10f;
		gSEM.iSuperFeverTimeKeisu = 5;
		gSEM.iFeverTimeKeisu = 3;
		gSEM.fFairyTime = 30f;
		gSEM.fFairyApperTime = 10f;
		gSEM.iTotalPartsKind = 8;
		// Has eight entries, the same count as iTotalPartsKind.
		gSEM.iPartsNoNum = new int[] { 0, 4, 1, 10, 4, 4, 4, 4 };
		goGameManager.AddComponent<GameStatusMng> ();
		GameManager gameManager = goGameManager.AddComponent<GameManager> ();
		// Copies the static flag, which Program sets from --debug before Player.Start builds this
		// scene.
		gameManager.bDebugFlg = bDebugFlg;
		gameManager.webViewURL = "https://news.example/doll";
		gameManager.goUIPanel = goUIPanel;
		gameManager.goTapEffect = (GameObject)Resources.Load ("Prefabs/GameSecne/TapEffect");
		gameManager.goAddMobNo = (GameObject)Resources.Load ("Prefabs/GameSecne/AddMobNo");
		goGameManager.AddComponent<GameDataMng> ();
		goGameManager.AddComponent<FeverTimeManager> ();
		goGameManager.AddComponent<TalkingFrameManager> ();
		goGameManager.SetActive (true);
	}

	static void BuildOpenningScene ()
	{
		new GameObject ("Openning").AddComponent<OpenningManager> ();
	}
}
