/*
 * Turns spoken-line CSVs into string grids in Awake. When asked to speak, it picks a row, sets the
 * face sprites from that row, plays the voice through AudioManager, and shows the text in a
 * speech-bubble prefab that hides itself on a timer. bVoiceOKFlg stops one voice from starting
 * over another until voiceFlgOn runs through Invoke. Ending dialogue goes one row per EDTalk call,
 * using iEDTextIndex. The true ending also brings in setTrueEDChara and edCharaEyeChange. ViewText
 * writes to uLbTextField, so a bubble and its label must exist first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

/**************************
概　要：ドラえもんの喋りとかを整理する
注意点：
**************************/
public class TalkingFrameManager : MonoBehaviour {

	// ====== 参照設定用 ======
	protected GameManager gameManagerObj = null;
	
	// ====== 共通設定用 ======
	// Face WindowのDefolt用Prefabオブジェクト
	[System.NonSerialized]
	public GameObject goFaceDefalut1 = null;
	// Face Window内のUISprite参照
	[System.NonSerialized]
	public UISprite uisFaceDefalut1 = null;
	// 喋りウインドウのプレハブオブジェクト
	[System.NonSerialized]
	public GameObject goSerif = null;
	// SerifWindowのGameButtonManager
	[System.NonSerialized]
	public GameButtonManager gbmSerif = null;
	// SerifWindow 内のUISprite参照
	[System.NonSerialized]
	public UISprite uisSerif = null;
	/// <summary>
	/// This is a separate bubble for ending dialogue. EDTalk creates it at y -88, and it is kept
	/// apart from goSerif.
	/// </summary>
	[System.NonSerialized]
	public GameObject goSerifED = null;

	// Send BttonのGameObjectの参照
	[System.NonSerialized]
	public GameObject goEDBtn = null;
	// GameButtonManagerの参照
	[System.NonSerialized]
	public GameButtonManager gbmEDBtn = null;

		// ====== 参照設定用 ======
	private string sTmpFileName = null;
	private bool bCommonTalkFlg = false;

	// ====== csvファイルデータ格納用 ======
	// 自動話しかける用ファイル
	[SerializeField]
    TextAsset csvFileAutoVoice = null;
	// 女の子タップ時のセリフを格納したファイル
	[SerializeField]
    TextAsset csvFileGirlTapVoice = null;
	// アイテムタップ時のセリフを格納したファイル
	[SerializeField]
    TextAsset csvFileItemTapVoice = null;
	// アイテム画像変更時のセリフを格納したファイル
	[SerializeField]
	TextAsset csvFileItemImgChangeVoice = null;
	// アイテム崩壊時のセリフを格納したファイル
	[SerializeField]
	TextAsset csvFileItemBreakVoice = null;
	// フィーバータイム時に読み込むセリフを格納しているCSVファイル
	[SerializeField]
	TextAsset csvFileFeverTimeVoice = null;
    // もう少しで宝物が出るゾーンで喋るドラえもんのファイル
    [SerializeField]
    TextAsset csvFileLittleMoreVoice = null;
	// ED用セリフファイル
	[SerializeField]
	TextAsset csvEDVoice = null;
	// 時間経過の喋りファイル
	[SerializeField]
	TextAsset csvHourVoice = null;
	/// <summary>
	/// These hold the rare-zone, middle-boss and last-boss lines. Like the others, each is parsed
	/// in Awake only when assigned.
	/// </summary>
	[SerializeField]
	TextAsset csvRareVoice = null;
	[SerializeField]
	TextAsset csvMiddleBossVoice = null;
	[SerializeField]
	TextAsset csvLastBossVoice = null;



	// 話し終えるまでの時間
	[SerializeField]
	public float fVoiceLength = 0f;

	// 　喋りの音声ファイル名配列
	// 自動話しかけ
	public string[,] stLoadTextAutoVoice = null;
	// 女の子タップ
	public string[,] stLoadTextGirlTapVoice = null;
	// アイテムタップ
	public string[,] stLoadTextItemTapVoice = null;
	// アイテム画像変更
	public string[,] stLoadTextItemImgChangeVoice = null;
	// アイテム崩壊
	public string[,] stLoadTextItemBreakVoice = null;
	// フィーバータイム
	public string[,] stLoadTextFeverTimeVoice = null;
    // もう少ししたら、宝ゾーンになりますよセリフ
    public string[,] stLoadTextLittleMoreVoice = null;

	// ED用セリフ配列
	public string[,] stLoadTextEDVoice = null;
	
	// 時間経過の喋り配列
	public string[,] stLoadTextHourVoice = null;

	// レア度ゾーンの喋り
	public string[,] stLoadTextRareVoice = null;
	// 中ボス出現時の喋り
	public string[,] stLoadTextMiddleBossVoice = null;
	// 中ボスが出てる時の喋り
	public string[,] stLoadTextLastBossVoice = null;

	

	// Talkingウインドウのテキスト用オブジェクト格納用
	public GameObject goTextField = null;
	// Talking Window用のテキストラベルスクリプト参照用
    [System.NonSerialized]
    public UILabel uLbTextField = null;

	// タップ時とかに、TextIndexを更新するよ
	private int TempTextIndexAutoVoice = 0;
	/// <summary>
	/// setTmpTextIndex stores these, but ReturnTextIndex reads back only the AutoVoice one.
	/// </summary>
	private int TempTextIndexGirlTapVoice = 0;
	private int TempTextIndexItemTapVoice = 0;

	// UI上に喋りが表示中かのフラグオブジェクト
	private bool boTalkFlg = false;

	// ED時の目の切り替え中フラグ
	private bool isEyeChangeing = false;
	private bool isMouthChangeing = false;
	private UIAtlas HintAtlas = null;
	private int iHintTxtIndex = 0;
	private GameObject goHintImg = null;
	private string sEndStr = null;
	// プロパティ

    [System.NonSerialized]
    public bool bVoiceOKFlg = true;

	/// <summary>
	/// StartTalking sets this to true and EndTalking sets it to false.
	/// </summary>
	public bool SetGetTalkFlg
	{
		get
		{
			return boTalkFlg;
		}
		set
		{
			boTalkFlg = value;
		}
	}

	// TextAssetで読み込んだクラスのインスタンス化
	[System.Serializable]
	public class ClassCharaSetting
	{
		/// <summary>
		/// This is a resource folder prefix, kept next to the character name.
		/// </summary>
		public string ResPath = "Prefabs/Chara/"; // ローカルパス格納用
		public string CharaName; // キャラの名前
		// ゲームオブジェクト格納用
		[System.NonSerialized]
		public GameObject goObject;
		// 位置変更用フラグ
		[System.NonSerialized]
		public string TempPostion = "NoStand"; // デフォルト

		// GameObject破棄
		public void goObjectDelete()
		{
			// The reference is set to null so later checks see no object. Then Unity is asked to
			// free assets that nothing references.
			Destroy(goObject);
			goObject = null;
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// The shared bubble is destroyed along with this component.
	/// </summary>
	void OnDestroy()
	{
		Destroy(goSerif);
		goSerif = null;
	}

	// Use this for initialization
	void Awake()
	{
		// GameManager must be on the same GameObject. Face sprites, the sound setting, the UI
		// panel and the ending images are all reached through it.
		gameManagerObj = this.gameObject.GetComponent<GameManager>();

        // CSVファイルを文字列配列化
        
		if (null != csvFileAutoVoice)
		{
			// Each CSV is parsed only if it was assigned. An unassigned one leaves its array null,
			// so the matching StartTalking type needs it set.
			stLoadTextAutoVoice = CSVLoad(csvFileAutoVoice);
		}
		if (null != csvFileGirlTapVoice)
		{
			stLoadTextGirlTapVoice = CSVLoad(csvFileGirlTapVoice);
		}
		if (null != csvFileItemTapVoice)
		{
			stLoadTextItemTapVoice = CSVLoad(csvFileItemTapVoice);
		}
		if (null != csvFileItemImgChangeVoice)
		{
			stLoadTextItemImgChangeVoice = CSVLoad(csvFileItemImgChangeVoice);
		}
		if (null != csvFileItemBreakVoice)
		{
			stLoadTextItemBreakVoice = CSVLoad(csvFileItemBreakVoice);
		}
		if (null != csvFileFeverTimeVoice)
		{
			stLoadTextFeverTimeVoice = CSVLoad(csvFileFeverTimeVoice);
		}
        if (null != csvFileLittleMoreVoice)
        {
            stLoadTextLittleMoreVoice = CSVLoad(csvFileLittleMoreVoice);
        }
		if (null != csvEDVoice)
		{
			stLoadTextEDVoice = CSVLoad(csvEDVoice);
		}
		if (null != csvHourVoice)
		{
			stLoadTextHourVoice = CSVLoad(csvHourVoice);
		}
		if (null != csvRareVoice)
		{
			stLoadTextRareVoice = CSVLoad(csvRareVoice);
		}
		if (null != csvMiddleBossVoice)
		{
			stLoadTextMiddleBossVoice = CSVLoad(csvMiddleBossVoice);
		}
		if (null != csvLastBossVoice)
		{
			stLoadTextLastBossVoice = CSVLoad(csvLastBossVoice);
		}

		InitVariableSet();
	}


	// Use this for initialization
	void Start() {
		
    }

    // 音声を再生する
    // 引数：voiceFileName（ファイル名）,fDelayPlusTime（再生時間 + 追加したい時間）
    public void playVoice(string voiceFileName, float fDelayPlusTime = 1f)
    {
        // While the flag is false, new calls do nothing. It is turned back on by voiceFlgOn after
        // the clip length plus fDelayPlusTime. For example, a 2 s clip with 3f turns it back on
        // after 5 s.
        if (bVoiceOKFlg)
        {
            bVoiceOKFlg = false;
            // With sound off, the clip is not played, but its length is still read and the reset
            // is still scheduled. The gate's timing stays the same.
            if (gameManagerObj.gDM.bSoundFlg)
            {
                AudioManager.instance._VOICE_Play(voiceFileName, false, true);
            }
            
            fVoiceLength = AudioManager.instance._VOICE_ReturnAudioLength(voiceFileName);            
            // Invokeキャンセル
            if (IsInvoking("voiceFlgOn"))
            {
                // Cancelling first leaves only one reset pending, timed from the newest clip.
                CancelInvoke("voiceFlgOn");
            }
            // 音声の再生時間を取得して、そこに数値を足してあげた時間後に実行
            Invoke("voiceFlgOn", fVoiceLength + fDelayPlusTime);
            
        }
    }

    // Invokeで実行するぜ
    public void voiceFlgOn()
    {
        // Every voice source is destroyed before the gate opens. Calling this directly cuts off
        // the current voice so that a new one can start.
        AudioManager.instance._VOICE_DestroyALL();
        Resources.UnloadUnusedAssets();
        bVoiceOKFlg = true;
    }

	#region "Talking Window を開く際の処理"
	// 振り分けと、処理の実行
    public void StartTalking(string voiceType) {
		// Each case reads its row's columns: column 0 is the clip number, columns 1 to 3 are the
		// eyelid, eyebrow and mouth suffixes, column 4 is the sweat flag, and column 5 is the
		// text.
		SetGetTalkFlg = true;
		// テキストインデックスを記憶するための変数
		int TextIndex = 0;
		// テキストを格納
		string text = string.Empty;
		// 処理を待機させるための変数
		float fWaitTime = 0f;
		// 再生する音声を待たせておく時間
		float fSoundLength = 0.5f;
		// voiceファイル名を記憶するための変数
		string stVoice = string.Empty;
		
        // A voiceType that matches no case leaves the text and the clip name empty, but the bubble
        // and timers still run.
        switch (voiceType)
		{
			case "Auto":
				// The integer Random.Range leaves out the upper bound, so any row from 0 to
				// count-1 can be picked.
				TextIndex = Random.Range(0, stLoadTextAutoVoice.GetLength(0));
				text = stLoadTextAutoVoice[TextIndex, 5];
				stVoice = "Auto/AutoVoice" + stLoadTextAutoVoice[TextIndex, 0];
				faceChange(stLoadTextAutoVoice, TextIndex);
				break;
			case "GirlTap":
				TextIndex = Random.Range(0, stLoadTextGirlTapVoice.GetLength(0));
				text = stLoadTextGirlTapVoice[TextIndex, 5];
				stVoice = "GirlTap/GirlTapVoice" + stLoadTextGirlTapVoice[TextIndex, 0];
				faceChange(stLoadTextGirlTapVoice, TextIndex);
				fSoundLength = 1f;
				break;
			case "ItemTap":
				TextIndex = Random.Range(0, stLoadTextItemTapVoice.GetLength(0));
				text = stLoadTextItemTapVoice[TextIndex, 5];
				stVoice = "ItemTap/ItemTapVoice" + stLoadTextItemTapVoice[TextIndex, 0];
				faceChange(stLoadTextItemTapVoice, TextIndex);
				fSoundLength = 1f;
				break;
			case "ItemTapChangeImg":
				TextIndex = Random.Range(0, stLoadTextItemImgChangeVoice.GetLength(0));
				// Calling voiceFlgOn first stops any voice that is playing and reopens the gate,
				// so this line always gets through.
				voiceFlgOn();
				text = stLoadTextItemImgChangeVoice[TextIndex, 5];
				stVoice = "ItemTap/ItemChangeImg" + stLoadTextItemImgChangeVoice[TextIndex, 0];
				faceChange(stLoadTextItemImgChangeVoice, TextIndex);
				break;
			case "ItemBreak":
				TextIndex = Random.Range(0, stLoadTextItemBreakVoice.GetLength(0));
				voiceFlgOn();
				text = stLoadTextItemBreakVoice[TextIndex, 5];
				stVoice = "ItemTap/ItemBreak" + stLoadTextItemBreakVoice[TextIndex, 0];
				fSoundLength = 0.5f;
				faceChange(stLoadTextItemBreakVoice, TextIndex);
				// The later value is the one that counts. The bubble stays 3 s past the clip
				// length.
				fSoundLength = 3f;
				break;
			case "FeverTime":
				// This gives 0, 1 or 2. For 0 and 1, that number is used as the row of the fever
				// CSV, so it needs at least two rows. For 2, a random item-tap line is used
				// instead.
				int iRandomSelectFlg = Random.Range(0, 3);
				if (iRandomSelectFlg < 2)
				{
					TextIndex = iRandomSelectFlg;
					text = stLoadTextFeverTimeVoice[TextIndex, 5];
					stVoice = "ItemTap/FeverTime" + stLoadTextFeverTimeVoice[TextIndex, 0];
					faceChange(stLoadTextFeverTimeVoice, TextIndex);
				}
				else
				{
					TextIndex = Random.Range(0, stLoadTextItemTapVoice.GetLength(0));
					text = stLoadTextItemTapVoice[TextIndex, 5];
					stVoice = "ItemTap/ItemTapVoice" + stLoadTextItemTapVoice[TextIndex, 0];
					faceChange(stLoadTextItemTapVoice, TextIndex);

				}
				break;
            case "Rare":
                TextIndex = Random.Range(0, stLoadTextRareVoice.GetLength(0));
                text = stLoadTextRareVoice[TextIndex, 5];
                stVoice = "ItemTap/Rare" + stLoadTextRareVoice[TextIndex, 0];
                faceChange(stLoadTextRareVoice, TextIndex);
                break;
			case "LastBoss":
				TextIndex = Random.Range(0, stLoadTextLastBossVoice.GetLength(0));
				text = stLoadTextLastBossVoice[TextIndex, 5];
				// The boss cases build their clip name from the ItemTapVoice prefix plus the boss
				// CSV's own column 0.
				stVoice = "ItemTap/ItemTapVoice" + stLoadTextLastBossVoice[TextIndex, 0];
				faceChange(stLoadTextLastBossVoice, TextIndex);
				fSoundLength = 1f;
				break;

			case "MiddleBoss":
				TextIndex = Random.Range(0, stLoadTextMiddleBossVoice.GetLength(0));
				text = stLoadTextMiddleBossVoice[TextIndex, 5];
				stVoice = "ItemTap/ItemTapVoice" + stLoadTextMiddleBossVoice[TextIndex, 0];
				faceChange(stLoadTextMiddleBossVoice, TextIndex);
				fSoundLength = 1f;
				break;
		}
		// If the gate is closed, the voice does not play, but the text below is still shown.
		playVoice(stVoice, 3f);
		// The hide timer below uses this length, which is read again here and does not depend on
		// whether the clip played.
		fWaitTime = AudioManager.instance._VOICE_ReturnAudioLength(stVoice);

        // オブジェクトをインスタンス化のちゃちゃちゃ
        if (!goSerif)
        {
            // オブジェクトをインスタンス化のちゃちゃちゃ
            goSerif = MyLibrary.MyMethod._ObjectInstanceStartRetrun(
                "Prefabs/GameSecne/Serif",
                gameManagerObj.goUIPanel.transform
            );
        }
        else
        {
            // An existing bubble is shown again rather than created a second time.
            goSerif.SetActive(true);
        }		

		// Textのオブジェクト
		goTextField = goSerif.transform.FindChild("Text").gameObject;
		// The label is looked up again on every call, so uLbTextField always points at the current
		// bubble.
		uLbTextField = null != goTextField ? goTextField.GetComponent("UILabel") as UILabel : null;
		// 喋りを反映する
		ViewText(text);

		CancelInvoke("hideSerif");
		// Cancelling first means a quick second call restarts the hide timer. For example, with a
		// 2 s GirlTap clip the bubble hides at 3 s, while the voice gate reopens at 5 s.
		Invoke("hideSerif", fWaitTime + fSoundLength);
	}
	#endregion

	#region "五条を変化させる"
	public void faceChange(string[,] stLoadArray, int TextIndex)
	{
		// Each sprite name is a fixed prefix plus the row's suffix, for example "face_mouth" +
		// "3".
		gameManagerObj.uisMabuta.spriteName = "face_mabuta" + stLoadArray[TextIndex, 1];
		gameManagerObj.uisEyebrows.spriteName = "face_eyebrows" + stLoadArray[TextIndex, 2];
		gameManagerObj.uisMouth.spriteName = "face_mouth" + stLoadArray[TextIndex, 3];

		// Only the exact string "1" shows the sweat object. Any other value hides it.
		if (stLoadArray[TextIndex, 4] == "1")
		{
            gameManagerObj.goSweat.SetActive(true); 
		} else {
			gameManagerObj.goSweat.SetActive(false);
		}
	}
	#endregion

    #region "Serifを非表示にする"
    public void hideSerif()
    {
        // EndTalking may have destroyed the bubble, so it is checked first. The blink flag is set
        // either way.
        if(goSerif)
        {
            goSerif.SetActive(false);
        }
        gameManagerObj.bMabatakiFlg = true;
    }
    #endregion

	#region "Serifを呼び出す"
	/// <summary>
	/// This is the only shown method that sets uisSerif, and it does so only when it creates the
	/// bubble.
	/// </summary>
	protected void callSerif(string loadPrefab)
	{
		// 非アクティブになっていると、オブジェクト丸ごと参照ができない
		if (!goSerif)
		{
			// オブジェクトをインスタンス化のちゃちゃちゃ
	        goSerif = MyLibrary.MyMethod._ObjectInstanceStartRetrun(
	            "Prefabs/GameSecne/Serif",
	            gameManagerObj.goUIPanel.transform
	        );

			// 話しかけ用のフレームの参照を取得
			uisSerif = (UISprite)goSerif.GetComponent("UISprite");
		} else {
			// アクティブになっていると、オブジェクトの参照が共有されるのでアクティブに。
			goSerif.SetActive(true);
		}
	}
	#endregion

	#region "Serif内の進捗
	public void baseSerifProgress()
	{
	}
	
	#endregion
	#region "ED用の喋り"
	/// <summary>
	/// This is a coroutine that handles at most one dialogue row per call. ED rows use column 0 for
	/// the ending number, column 1 for the line index, column 2 for the text, column 3 for the
	/// "END" marker and column 4 for the eye suffix. iEDNo is given to the button only when the
	/// bubble is first created.
	/// </summary>
	public IEnumerator EDTalk(int iEDNo)
	{
		// 非アクティブになっていると、オブジェクト丸ごと参照ができない
		if (!goSerifED)
		{
			// オブジェクトをインスタンス化のちゃちゃちゃ
            goSerifED = MyLibrary.MyMethod._ObjectInstanceStartRetrun(
				"Prefabs/GameSecne/Serif",
				gameManagerObj.goUIPanel.transform,
				Vector3.one,
				new Vector3(0f, -88, 0f)
			);
			// 話しかけ用のフレームの参照を取得
			gbmSerif = goSerifED.GetComponent<GameButtonManager>();
			// Clearing the bubble's function name means tapping the bubble does nothing. Only
			// EDBtn moves the dialogue on.
			gbmSerif.functionName = string.Empty;

			goTextField = goSerifED.transform.FindChild("Text").gameObject;
			// 喋りを反映する
			uLbTextField = null != goTextField ? goTextField.GetComponent("UILabel") as UILabel : null;

			// 話すときだけ、会話進行のボタンを押下できるように
			goEDBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun(
				"Prefabs/ED/EDBtn",
				goSerifED.transform
			);
			// The button is reached through gbmEDBtn, which the END handling below changes.
			gbmEDBtn = goEDBtn.GetComponent<GameButtonManager>();

			gbmEDBtn.intArgument = iEDNo;
		}
		else
		{
			goSerifED.SetActive(true);
		}

		// This looks for the row whose ending number and line index both match. If there is none,
		// nothing happens and the index does not advance.
		for (int i = 0; i < stLoadTextEDVoice.GetLength(0); i++)
		{
			if (stLoadTextEDVoice[i, 0] == iEDNo.ToString() && stLoadTextEDVoice[i, 1] == iEDTextIndex.ToString())
			{
				// The ending numbered gSEM.iEDNum gets its text from setTrueEDChara instead of
				// ViewText.
				if(iEDNo == gameManagerObj.gSEM.iEDNum) {
					
					// キャラクターチェンジ					
					StartCoroutine("setTrueEDChara",int.Parse(stLoadTextEDVoice[i, 1]) );
					
					
					if(int.Parse(stLoadTextEDVoice[i, 1]) == 4) {
						yield return new WaitForSeconds(2);
					}

				} else {
					// 喋りを反映する
					ViewText(stLoadTextEDVoice[i, 2]);
				}
				// Invokeキャンセル
				if (IsInvoking("voiceFlgOn"))
				{
					CancelInvoke("voiceFlgOn");
				}			
				
				// Cutting the previous voice and reopening the gate makes sure the ending clip
				// below is played.
				voiceFlgOn();
				// Clip names look like "ED3_2", and the gate reopens fDelayTime (1 s) after the
				// clip ends.
				playVoice("ED/ED" + iEDNo.ToString() + "_" + iEDTextIndex.ToString(), fDelayTime);
				iEDTextIndex++;
				
				// If the "END" row is the last row of the whole CSV, the button is switched to
				// endTrueEnding with argument 1. Otherwise it is switched to endingTap. Both
				// counters go back to their starting values for the next run.
				if (stLoadTextEDVoice[i, 3] == "END")
				{
					if (i == stLoadTextEDVoice.GetLength(0) - 1)
					{
						// Trueエンディング終了
						gbmEDBtn.functionName = "endTrueEnding";
						gbmEDBtn.intArgument = 1;
						// This puts the true-ending row pointer back to its starting row.
						iTrueEndIndex = 44;
						
					}
					else
					{
						// ここでエンディングに戻るよ
						gbmEDBtn.functionName = "endingTap";
					}
					iEDTextIndex = 1;
				}
				
				yield break;
			}
		}
	}
	
	// TrueEND表示に変える！
	private IEnumerator setTrueEDChara(int iSerifNo) {
		switch(iSerifNo) {
		case 4:
			
			ViewText();
			goSerifED.SetActive(false);
			BtnActController.MsButtonFlg = false;
		
			gameManagerObj.goEDCharaImg.SetActive(true);
			gameManagerObj.goEDCharaEye.SetActive(true);
		
			TweenAlpha.Begin(gameManagerObj.goEDCharaImg, 1, 1);
		
			TweenAlpha.Begin(gameManagerObj.goEDCharaEye, 1, 1);
			
			
			yield return new WaitForSeconds(1);

			BtnActController.MsButtonFlg = true;
			
			
			yield return new WaitForSeconds(1);
			goSerifED.SetActive(true);
			
			
			break;
		}

		// True-ending text is read from the row iTrueEndIndex, not from a line-index match, so the
		// rows are used in order starting from that pointer.
		ViewText(stLoadTextEDVoice[iTrueEndIndex, 2]);
		
		// 五条EDの場合は、目を開かす
		if (iSerifNo >= 5)
		{
			// 目を開かせる
			StartCoroutine("edCharaEyeChange", iTrueEndIndex);
		}
		// The pointer moves on one row for each call, whichever line was passed in.
		iTrueEndIndex++;
	}
	// 五条目を開けさせる
	private IEnumerator edCharaEyeChange(int iTargetNo)
	{

		// A call made while a change is already running returns at once and leaves the button flag
		// alone.
		if (isEyeChangeing) {
			yield break;
		}
		BtnActController.MsButtonFlg = false;
		
		// The eye is switched only when column 4 is not "0" and differs from the row above. This
		// reads row iTargetNo-1, so iTargetNo must be at least 1.
		if (stLoadTextEDVoice[iTargetNo, 4] != "0" && stLoadTextEDVoice[iTargetNo, 4] != stLoadTextEDVoice[iTargetNo - 1, 4])
		{
			isEyeChangeing = true;
			
			// The two eye images take turns. The visible one fades out over 0.5 s while the other
			// gets the new sprite and fades in, and the old one is switched off after 1 s.
			if (gameManagerObj.goEDCharaEye.activeSelf)
			{
				// 切り替える前のものを非アクティブに
				TweenAlpha.Begin(gameManagerObj.goEDCharaEye, 0.5f, 0f);


				// 新規に作成したやつを起こすよ
				gameManagerObj.uisEDCharaEye2.spriteName = "ED6_face" + stLoadTextEDVoice[iTargetNo, 4];
				if(gameManagerObj.goEDCharaEye2 != null) {
					gameManagerObj.goEDCharaEye2.SetActive(true);
				}

				TweenAlpha.Begin(gameManagerObj.goEDCharaEye2, 0.5f, 1f );
				
				
				
				
				yield return new WaitForSeconds(1f);
				if(gameManagerObj.goEDCharaEye != null) {
					gameManagerObj.goEDCharaEye.SetActive(false);
				}
				
				
			}
			else if (gameManagerObj.goEDCharaEye2.activeSelf)
			{
				
				TweenAlpha.Begin(gameManagerObj.goEDCharaEye2, 0.5f, 0f);

				gameManagerObj.uisEDCharaEye.spriteName = "ED6_face" + stLoadTextEDVoice[iTargetNo, 4];
				if(gameManagerObj.goEDCharaEye != null) {
					gameManagerObj.goEDCharaEye.SetActive(true);
				}
				
				TweenAlpha.Begin(gameManagerObj.goEDCharaEye, 0.5f, 1f);
				

				
				yield return new WaitForSeconds(1f);
				if(gameManagerObj.goEDCharaEye2 != null) {
					gameManagerObj.goEDCharaEye2.SetActive(false);
				}
				
				
			}
			isEyeChangeing = false;
		}
		// The buttons are turned back on whether or not the eye changed.
		BtnActController.MsButtonFlg = true;
	}
	#endregion

	#region "Texのインスタンス作成->破棄"
    // テキスト非アクティブの効果音を鳴らす！
	public void EndTalking()
	{
        // The cancel sound is played at half volume.
        AudioManager.instance._SE_PlayVolume("cancel", 0.5f);
		SetGetTalkFlg = false;
		// The label is cleared before the bubble is destroyed, so uLbTextField must still point at
		// a live label here.
		ViewText();

		// The bubble is destroyed rather than hidden, so the next StartTalking creates a new one.
		Destroy(goSerif);
		goSerif = null;
		tmpTextType = string.Empty;
		Resources.UnloadUnusedAssets();
	}
	#endregion

	#region "いろいろな文字列"
	/// <summary>
	/// Each '@' in the text becomes a line break. For example, "Hi@there" is shown on two lines.
	/// </summary>
	public void ViewText(string Text) {
		// 後に置き換える判定の文字を決める
		string ReplaceWord = "@";
		// パターンの文字を取得する
		char Pattern = ReplaceWord[0];
		// 判定の文字を改行に置き換える
		Text = Text.Replace(Pattern, '\n');
		// 変換した文字をUILabelの文字列として代入する
		uLbTextField.text = Text;

	}
	public void ViewText()
	{
		uLbTextField.text = string.Empty;
	}
	#endregion

	#region "いろいろな振り分けなど"
	public void FrameTap() {
		string sResult = string.Empty;

		if (sResult == "End")
		{
			EndTalking();
		}
		else
		{
			AudioManager.instance._SE_Play("Button");
		}
	}
	#endregion

	#region　"TmpTextIndexを変えるよ"
	/// <summary>
	/// A fileType that matches no case is ignored.
	/// </summary>
	public void setTmpTextIndex(int iTextIndex, string fileType)
	{
		switch (fileType)
		{

			case "AutoVoice":
				TempTextIndexAutoVoice = iTextIndex;
				break;
			case "GirlTapVoice":
				TempTextIndexGirlTapVoice = iTextIndex;
				break;

			case "ItemTapVoice":
				TempTextIndexItemTapVoice = iTextIndex;
				break;
		}
	}

	/// <summary>
	/// This returns only the AutoVoice index.
	/// </summary>
	public int ReturnTextIndex
	{
		get
		{
			return TempTextIndexAutoVoice;
		}
	}
	#endregion

	#region "Staticクラスのものを、プロパティに代入するよ"
	private void InitGetComponent()
	{
		// コンポーネントを取得しているんぜ
        uLbTextField = null != goTextField ? goTextField.GetComponent("UILabel") as UILabel : null;
		
		// 外部からも参照できるようにしておく
		if (null != uLbTextField)
		{
			// The label is limited to 5 lines, and only when a UILabel was found.
			uLbTextField.maxLineCount = 5;
		}
	}
	#endregion

	// それぞれの変数を判定するメソッドをつくる
	#region "それぞれの変数を判定するメソッドをつくる"
	void InitVariableSet()
	{
	}
	#endregion

	#region "破棄する"
	public void destroyTalkObj()
	{
	}
	#endregion

	/// <summary>
	/// EndTalking clears this.
	/// </summary>
	private string tmpTextType = string.Empty;
	/// <summary>
	/// This is the current line number within an ending. It starts at 1, goes up by one for each
	/// EDTalk row, and goes back to 1 at an "END" row.
	/// </summary>
	private int iEDTextIndex = 1;
	// EDの喋りが変わるまでに待つ時間
	private float fDelayTime = 1f;
	// EDのテキストを記憶するボタンのこと〜〜
	private int iTrueEndIndex = 44;

	#region "ファイルの読み取り"
	private string[,] CSVLoad(TextAsset csvtext)
    {
        // The TextAsset must not be null, because .text is read directly.
        string[,] csvDat = SplitCsvGrid(csvtext.text);
        return csvDat;
    }

	/// <summary>
	/// The text is split on '\n', and the column count comes from the first line only, because the
	/// loop breaks after one pass. The grid is (lines-1) by (width-1), so the last piece after the
	/// final newline and the last field of each row are not stored. For example, a 7-field first
	/// line keeps columns 0 to 5, which are the ones StartTalking reads.
	/// </summary>
	private string[,] SplitCsvGrid(string csvText)
	{
        // 一列ずつ行済み
		string[] lines = csvText.Split("\n"[0]);

		// 行頭のカラム数を調べて初期化
		int width = 0;
		for (int i = 0; i < lines.Length; i++)
		{
			// カンマ区切りで取得
			string[] row = SplitCsvLine(lines[i]);
			// どっちか大きい方の数値を、widthに入れる
			width = Mathf.Max(width, row.Length);
			// これもこれ１こで問題ねー
			break;
		}

		//可変長CSVを格納する二次元配列を生成
		string[,] grid = new string[lines.Length - 1, width - 1];
		
		//Gridの文字列配列に文字列を入れていくぜ

		//横の行（各セグメント番地）を処理
		for (int i = 0; i < lines.Length - 1; i++)
		{
			// カンマ区切りで取得
			string[] row_in_line = SplitCsvLine(lines[i]);
			
			// 列を処理
			for (int j = 0; j < row_in_line.Length - 1; j++)
			{
				grid[i, j] = row_in_line[j];
				// A doubled quote "" inside a field becomes a single quote.
				grid[i, j] = grid[i, j].Replace("\"\"", "\"");
			}
		}
		
		
		// Cells that were never filled stay null.
		return grid;
	}
	
	
	// CSVライブラリ的な安定。C#の。改行・カンマ区切り等完全対応
    private string[] SplitCsvLine(string line)
    {
		// 1行をカンマで区切る
		return (from Match m in Regex.Matches(line, "(((?<x>(?=[,\\r\\n]+))|\"(?<x>([^\"]|\"\")+)\"|(?<x>[^,\\r\\n]+)),?)"

		// Splitのように、区切り終わったものを配列にして返す
			, RegexOptions.ExplicitCapture)
			select m.Groups[1].Value).ToArray();
			
    }
	
	#endregion
}
