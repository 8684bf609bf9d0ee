// The start's scenes: built in code as Unity would load them from the scene files, and registered by name.
using System.Reflection;
using UnityEngine;

/// <summary>
/// Maps each scene name to the method that builds that scene; both "Title" and "MainScene" map to
/// buildTitle, so loading either gives the same game scene.
/// </summary>
public static class Scenes
{
	// 起動オプション
	public static bool bDebugFlg;

	/// <summary>
	/// Must run before Host.LoadScene, because buildTitle reads bDebugFlg when it sets up
	/// GameManager.
	/// </summary>
	public static void Register(bool bDebug)
	{
		bDebugFlg = bDebug;
		Host.RegisterScene("Load", buildLoad);
		Host.RegisterScene("Title", buildTitle);
		Host.RegisterScene("MainScene", buildTitle);
	}

	// 最初のシーン：Load、サウンド、広告（シーンをまたいで残る）
	static void buildLoad()
	{
		// Nothing is built after this for Load; the Load component itself decides when to move on
		// to the next scene.
		new GameObject("Load").AddComponent<Load>();
		new GameObject("AudioManager").AddComponent<AudioManager>();

		GameObject goAds = new GameObject("AdsManager");
		// In Unity, components on an inactive object get no Awake until the object is activated,
		// so AdsManager and the wall stay asleep until SetActive(true) below, after the wall's ids
		// are written.
		goAds.SetActive(false);
		goAds.AddComponent<AdsManager>();
		AdsManagerWall wall = goAds.AddComponent<AdsManagerWall>();
		wall.C_AdsDataWall.ImPublisherId = "placeholder-publisher";
		wall.C_AdsDataWall.ImMediaId = "placeholder-media";
		wall.C_AdsDataWall.ImSpotId = "placeholder-spot";
		goAds.AddComponent<VideoReward>();
		goAds.AddComponent<ZucksAdStartShowInterstitial>();
		goAds.SetActive(true);
	}

	// ゲームシーン：カメラ、UI Root、GameManager
	static void buildTitle()
	{
		GameObject goCamera = new GameObject("Main Camera");
		goCamera.tag = "MainCamera";
		goCamera.AddComponent<MainCameraScalable>();

		GameObject goRoot = new GameObject("UI Root");
		// Same order as the ads object: NGUI_PanelScalable gets its fields before the root is
		// activated and it first runs.
		goRoot.SetActive(false);
		UIRoot uiRoot = goRoot.AddComponent<UIRoot>();
		uiRoot.minimumHeight = 960;
		uiRoot.maximumHeight = 1136;
		// NGUIがシーンに書くUI Rootの縮尺：画面の高さ1136pxがカメラの2ユニット
		goRoot.transform.localScale = Vector3.one * (2f / uiRoot.maximumHeight);
		// 画面合わせで動くパネルと、その中のゲームのパネル（ゲームの揺れは中を0,0に戻す）
		GameObject goFitPanel = child(goRoot, "FitPanel", Vector3.zero);
		// The tag is how other code can find this panel; its parent FitPanel is the one the screen
		// fit moves.
		GameObject goMainPanel = child(goFitPanel, "MainPanel", Vector3.zero);
		goMainPanel.tag = "MainPanel";
		// These positions are in UI Root pixels: with the root's scale of 2/1136, 528 px is about
		// 0.93 camera units above centre, near the top edge at 568 px.
		GameObject goHeaderBar = child(goRoot, "HeaderBar", new Vector3(0f, 528f, 0f));
		GameObject goFooterBar = child(goRoot, "FooterBar", new Vector3(0f, -528f, 0f));
		// tfMainPanel is given FitPanel, not MainPanel, so the fit moves the outer panel and the
		// game's own moves of MainPanel stay inside it.
		NGUI_PanelScalable panelScalable = goRoot.AddComponent<NGUI_PanelScalable>();
		panelScalable.C_UIRoot = uiRoot;
		panelScalable.tfMainPanel = goFitPanel.transform;
		panelScalable.tfHeaderBar = goHeaderBar.transform;
		panelScalable.tfFooterBar = goFooterBar.transform;
		goRoot.SetActive(true);

		GameObject goGameManager = new GameObject("GameManager");
		goGameManager.tag = "GameManager";
		// Kept inactive until every manager is added and configured, so no Awake or Start sees
		// unset fields.
		goGameManager.SetActive(false);
		goGameManager.AddComponent<GameStatusMng>();
		setting(goGameManager.AddComponent<GameSettingMng>());
		goGameManager.AddComponent<GameDataMng>();
		goGameManager.AddComponent<FeverTimeManager>();
		TalkingFrameManager talking = goGameManager.AddComponent<TalkingFrameManager>();
		// Each call fills one private TextAsset field on TalkingFrameManager from the CSV folder
		// in Resources.
		csv(talking, "csvFileAutoVoice", "Auto");
		csv(talking, "csvFileGirlTapVoice", "GirlTap");
		csv(talking, "csvFileItemTapVoice", "ItemTap");
		csv(talking, "csvFileItemImgChangeVoice", "ItemImgChange");
		csv(talking, "csvFileItemBreakVoice", "ItemBreak");
		csv(talking, "csvFileFeverTimeVoice", "FeverTime");
		csv(talking, "csvRareVoice", "Rare");
		csv(talking, "csvMiddleBossVoice", "MiddleBoss");
		csv(talking, "csvLastBossVoice", "LastBoss");
		csv(talking, "csvEDVoice", "ED");
		goGameManager.AddComponent<OmikujiManager>();
		GameManager gameManager = goGameManager.AddComponent<GameManager>();
		// MainPanel is the parent that other code, such as OmikujiManager, instantiates its
		// prefabs under.
		gameManager.goUIPanel = goMainPanel;
		// Resources.Load gives null when the prefab is missing, and the as-cast leaves goTapEffect
		// null.
		gameManager.goTapEffect = Resources.Load("Prefabs/Common/Effect/TapEffect") as GameObject;
		gameManager.Item1Pos = new Vector3(-150f, 264f, 0f);
		gameManager.Item2Pos = new Vector3(90f, -330f, 0f);
		gameManager.Item3Pos = new Vector3(0f, 330f, 0f);
		gameManager.Item4Pos = new Vector3(-90f, -330f, 0f);
		gameManager.Item5Pos = new Vector3(0f, 40f, 0f);
		gameManager.bDebugFlg = bDebugFlg;
		goGameManager.SetActive(true);
	}

	// インスペクターで設定されていたゲームの設定値
	static void setting(GameSettingMng gSEM)
	{
		// Each "Second" value doubles the first set, except index 0: 30 becomes 60, 40 becomes 80
		// and 60 becomes 120, while the first item stays at 20.
		gSEM.iItemEnduranceValue = new int[] { 20, 30, 30, 30, 30, 30 };
		gSEM.iMiddleBossEnduranceValue = 40;
		gSEM.iLastBossEnduranceValue = 60;
		gSEM.iLastBossTime = 30;
		gSEM.iItemEnduranceValueSecond = new int[] { 20, 60, 60, 60, 60, 60 };
		gSEM.iMiddleBossEnduranceValueSecond = 80;
		gSEM.iLastBossEnduranceValueSecond = 120;
		gSEM.iLastBossTimeSecond = 30;
		gSEM.fAutoMoveTime = 20f;
		gSEM.fSuperFeverTime = 20f;
		gSEM.fFeverTime = 15f;
		gSEM.iSuperFeverTimeKeisu = 5;
		gSEM.iFeverTimeKeisu = 3;
		gSEM.fFairyTime = 45f;
		gSEM.fFairyApperTime = 20f;
		gSEM.AndroidLineUrl = "https://line.me/R/ti/p/@fuuin_girl";
		gSEM.AndroidTwitterUrl = "https://twitter.com/intent/tweet?text=fuuin_girl";
		gSEM.iOSLineUrl = gSEM.AndroidLineUrl;
		gSEM.iOSTwitterUrl = gSEM.AndroidTwitterUrl;
		gSEM.AndroidReviewUrl = "https://play.google.com/store/apps/details?id=fuuin.girl";
		gSEM.iOSReviewUrl = gSEM.AndroidReviewUrl;
	}

	static GameObject child(GameObject goParent, string name, Vector3 pos)
	{
		GameObject go = new GameObject(name);
		// Parent is set first, so the position that follows is relative to that parent.
		go.transform.parent = goParent.transform;
		go.transform.localPosition = pos;
		return go;
	}

	// シーンファイルが持っていた [SerializeField] の値
	static void csv(TalkingFrameManager talking, string field, string file)
	{
		// GetField returns null for a name that is not a non-public instance field, and the
		// SetValue call then throws NullReferenceException; a missing CSV leaves the field null.
		typeof(TalkingFrameManager).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(talking, Resources.Load("CSV/" + file) as TextAsset);
	}
}
