using UnityEngine;


/**************************
概　要：ゲーム内の設定を管理する
注意点：
**************************/
public class GameSettingMng : MonoBehaviour {

    // ====== インスペクターオブジェクト ======
    public int [] iItemEnduranceValue = null;           // アイテムの残機（難易度）
    public int iMiddleBossEnduranceValue = 0;           // アイテムの残機（中ボスの残機）
    public int iLastBossEnduranceValue = 0;             // アイテムの残機（ラスボスの残機）
    public int iLastBossTime = 0;                       // ラスボスが出現するまでの時間
    public int [] iItemEnduranceValueSecond = null;     // アイテムの残機２周目（難易度）
    public int iMiddleBossEnduranceValueSecond = 0;     // アイテムの残機２周目（中ボスの残機）
    public int iLastBossEnduranceValueSecond = 0;       // アイテムの残機２周目（ラスボスの残機）
    public int iLastBossTimeSecond = 0;                 // ラスボスが出現するまでの時間２周目
    public float fAutoMoveTime = 0f;                    // 自動収集する時間
    public float fSuperFeverTime = 0f;                  // スーパーフィーバータイム
    public float fFeverTime = 0f;                       // フィーバータイム
    public int iSuperFeverTimeKeisu = 0;                // スーパーフィーバーにかかる係数
    public int iFeverTimeKeisu = 0;                     // フィーバータイムにかかる係数
    public float fFairyTime = 0f;                       // 妖精が出現する時間
    public float fFairyApperTime = 0f;                  // （演出用）妖精が出現しているときの時間
    public int iEDNum = 6;                              // EDの数
    public int iMaxItemNum = 6;                         // アイテムの最大数
    public int iMaxItemChildNum = 7;                    // アイテムの子供の最大数
    public int iTapSENum = 4;                           // タップ時の効果音の数
    public int iGirlTapSENum = 6;                       // 女の子タップ時の効果音の数
    public string AndroidLineUrl = string.Empty;        // Android版Lineの友達追加URL
    public string AndroidTwitterUrl = string.Empty;     // Android版TwitterのURL
    public string iOSLineUrl = string.Empty;            // iOS版Lineの類似
    public string iOSTwitterUrl = string.Empty;         // iOS版 Twitter
    public string AndroidReviewUrl = string.Empty;      // Android版のレビューURL
    public string iOSReviewUrl = string.Empty;          // iOS版のレビューURL
    public float fBreakImgPersent = 0.8f;                // 画像がブレイクされる率
    public int iTapKeisu = 1;                           // 通常のゲーム時のタップを減らす係数
    public int iTapKeisuClear = 2;                      // クリアから減らす時の係数

    // ===================================================
    // ====== プロパティ ======
    // ===================================================
    // ドラえもん動く時間
    [System.NonSerialized]
    public float fLegChangeTime = 9.0f;
    // 中ボスの数
    [System.NonSerialized]
    public int iMiddleBossNum = 3;
    // ラスボスの数
    [System.NonSerialized]
    public int iLastBossNum = 5;
    // BadEndの数
    [System.NonSerialized]
    public int iBadEndNo = 5;

    // ===================================================
    // ===================================================
    // ===================================================
    void Awake()
    {

    }

    /**
    * ゲーム開始日を記録した時間をPlayerPrefレコードに格納する
    */
    public void gameStartDate()
    {
        if (!PlayerPrefs.HasKey("gameStart"))
        {
            string strDay = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString("00") + System.DateTime.Now.Day.ToString("00");
            PlayerPrefs.SetString("gameStart", strDay);
            PlayerPrefs.Save();
        }
	}
	
	
	// ====================================================
	/**
	* Line応援アカウントの追加URLを返却
	*/
	public string getLineURL() {
#if UNITY_IPHONE
		return iOSLineUrl;
#else
		return AndroidLineUrl;
#endif
	}
	
	/**
	* Twitterアカウントの追加URLを返却
	*/
	public string getTwitterURL() {
#if UNITY_IPHONE
		return iOSTwitterUrl;
#else
		return AndroidTwitterUrl;
#endif
	}
	
	/**
	* Reviewページを開くURLを返却
	*/
	public string getReviewURL() {
#if UNITY_IPHONE
		return iOSReviewUrl;
#else
		return AndroidReviewUrl;
#endif
	}
	// ====================================================

}
