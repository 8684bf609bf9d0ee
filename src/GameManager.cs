/*
 * Runs the main tap-game scene. It builds the character and the item objects from prefabs, counts
 * taps against each item's endurance, and plays the crack, break, boss and ending sequences as
 * coroutines on this MonoBehaviour. Awake sizes the item arrays from GameSettingMng and builds the
 * character, then Start launches callTitle, and from then on Update advances the idle, leg, face
 * and last-boss timers every frame. randomTap starts itemTap, which updates GameDataMng and
 * PlayerPrefs, shakes the item and hands off to breakEffect; breakEffect can set the boss flags
 * through chkBossBattle. Shared bool fields such as bTapOKFlg, bNonTapTimeAddFlg, bEffectFlg and
 * bMabatakiFlg decide which of these may run, and many coroutines and Invoke targets are named by
 * string, so renaming a method breaks the callers that name it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MyLibrary;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// TalkingFrameManager on the same GameObject. It is fetched in Awake and again in Start, and
	/// it is used for dialogue lines, voices and the ending text and button objects.
	/// </summary>
	[NonSerialized]
    public TalkingFrameManager GCtalkingframemanager;
    /// <summary>
    /// Inspector switch. When true, Start adds the reset button prefab and allResetPrefs is allowed
    /// to wipe the saved data.
    /// </summary>
    public bool bDebugFlg = false;
    /// <summary>
    /// Set by autoMove just before it calls randomTap, so the itemTap that follows takes its Auto
    /// branch. itemTap clears this flag together with bGirlTapFlg once the tap has been handled.
    /// </summary>
    [NonSerialized]
    public bool bAutoFlg;    
    /// <summary>
    /// While this is true and the tutorial is finished, Update adds to fNonTapTime and
    /// fLegChangeTimeAdd. Taps, menus, break effects and boss phases clear it, so neither idle
    /// action can start during them.
    /// </summary>
    [NonSerialized]
    public bool bNonTapTimeAddFlg;
    /// <summary>
    /// Marks that the current tap came from girlTap, so itemTap chooses the GirlTap line set and
    /// skips the tap sound.
    /// </summary>
    [NonSerialized]
    public bool bGirlTapFlg;
    /// <summary>
    /// Master tap gate, checked by girlTap, randomTap, itemTap and both boss tap handlers. It
    /// starts true and is switched off during the settings panel, the gallery, break effects and
    /// boss intros.
    /// </summary>
    [NonSerialized]
    public bool bTapOKFlg = true;
    /// <summary>
    /// True while one of the break-effect coroutines is running. Each of them returns at once if
    /// the flag is already set, and callSetting will not open the panel while it is set.
    /// </summary>
    [NonSerialized]
    public bool bEffectFlg;
    /// <summary>
    /// Enables the face timer in Update. WaitForIt clears it for the length of its wait and sets it
    /// again at the end, which stops Update from starting a second copy in the meantime.
    /// </summary>
    [NonSerialized]
    public bool bMabatakiFlg;
    /// <summary>
    /// Set while moveEyes runs and while a break effect plays. Update skips the face timer, and
    /// moveEyes returns early, while it is true.
    /// </summary>
    [NonSerialized]
    public bool bEyesMoveFlg;
    /// <summary>
    /// True during the 1.5-second tap pose in girlTap. A second girlTap inside that window still
    /// taps an item through randomTap, but it skips the pose.
    /// </summary>
    [NonSerialized]
    public bool bGirlMoveFlg;
    /// <summary>
    /// True while armLeftAnimation or armRightAnimation runs; girlTap leaves its pose out while
    /// this flag is set.
    /// </summary>
    [NonSerialized]
    public bool bArmAnimeFlg;
    /// <summary>
    /// Seconds since the last accepted tap. Update compares it with gSEM.fAutoMoveTime to trigger
    /// autoMove, and itemTap, girlTap, callSetting and callGallery reset it to 0.
    /// </summary>
    [NonSerialized]
    public float fNonTapTime;
    /// <summary>
    /// Separate idle counter, compared with gSEM.fLegChangeTime in Update to start legAnimation.
    /// legAnimation, autoMove, girlTap and itemTap reset it to 0.
    /// </summary>
    [NonSerialized]
    public float fLegChangeTimeAdd;
    /// <summary>
    /// Number of direct children of each item prefab, read right after the item is instantiated.
    /// The shake and restore loops over goItemChild use it as their upper bound.
    /// </summary>
    [NonSerialized]
    public int[] iItemChildNum;
    /// <summary>
    /// Counts how many times the settings panel has opened; callSetting shows an interstitial on
    /// every third opening and resets the count.
    /// </summary>
    [NonSerialized]
    public int iSettingShowCnt;
    /// <summary>
    /// Endurance for each item index. chkTutorialEnd and dataResetPrefs assign one of gSEM's arrays
    /// to it, which shares that array rather than copying it. The taps an item has left are
    /// iItemValue[i] minus gDM.iItemTapValue[i].
    /// </summary>
    [NonSerialized]
    public int[] iItemValue;

    /// <summary>
    /// Inspector-assigned root. Most prefabs in this class are instantiated under it, and the fever
    /// shake moves it and then puts it back at the origin.
    /// </summary>
    public GameObject goUIPanel;    
    /// <summary>
    /// Overlay created by callOverlay when the gallery opens and removed by delOverlay. endingPlay
    /// hides it, and endingTap and endTrueEnding show it again.
    /// </summary>
    [NonSerialized]
    public GameObject goOverlay;
    [NonSerialized]
    public GameObject goRed;

    //メイン画像
    [NonSerialized]
    public GameObject goCharaStand;
    [NonSerialized]
    public GameObject goHeadGroup;    
    [NonSerialized]
    public GameObject goNeck;
    [NonSerialized]
    public GameObject goChest;
    [NonSerialized]
    public GameObject goBody;
    [NonSerialized]
    public GameObject goEdaWidget;
    //以下左
    [NonSerialized]
    public GameObject goArmLeftWidget;
    [NonSerialized]
    public GameObject goSodeLeft;
    /// <summary>
    /// Rest local position of SodeLeft, saved in callMainChara; girlTap puts the sleeve back here
    /// when its pose ends.
    /// </summary>
    [NonSerialized]
    public Vector3 goSodeLeftPos;
    [NonSerialized]
    public UISprite uisSodeLeft;
    [NonSerialized]
    public UISprite uisArmLeft;
    [NonSerialized]
    public UISpriteAnimation uisaSodeLeft;
    [NonSerialized]
    public TweenRotation trArmLeftWidget;
    //以下右
    [NonSerialized]
    public GameObject goArmRightWidget;
    [NonSerialized]
    public GameObject goSodeRight;
    [NonSerialized]
    public Vector3 goSodeRightPos;
    [NonSerialized]
    public UISprite uisSodeRight;
    [NonSerialized]
    public UISprite uisArmRight;
    [NonSerialized]
    public UISpriteAnimation uisaSodeRight;
    [NonSerialized]
    public TweenRotation trArmRightWidget;

    //袖左手前
    [NonSerialized]
    public GameObject goSodeLeftBack;
    /// <summary>
    /// Rest position of Sode2Left. armLeftAnimation slides that object away and does not bring it
    /// back; girlTap returns it here.
    /// </summary>
    [NonSerialized]
    public Vector3 goSodeLeftBackPos;

    //袖右手前
    [NonSerialized]
    public GameObject goSodeRightBack;
    [NonSerialized]
    public Vector3 goSodeRightBackPos;

    //以下　アイテム用
    [NonSerialized]
    public GameObject goShoulerLeftWidget;
    [NonSerialized]
    public GameObject goArmLock;
    
    //以下　左足右足アニメ付き
    [NonSerialized]
    public GameObject goLegLeftWidget;
    [NonSerialized]
    public UISprite uisLegLeft;
    [NonSerialized]
    public UISpriteAnimation uisaLegLeft;    
    [NonSerialized]
    public GameObject goLegRightWidget;
    [NonSerialized]
    public UISprite uisLegRight;
    [NonSerialized]
    public UISpriteAnimation uisaLegRight;

    //データ保持用ベクター
    [NonSerialized]
    public Vector3 v3HeadGroupPos;
    [NonSerialized]
    public Vector3 v3Body;
    [NonSerialized]
    public Vector3 v3LegLeftWidget;
    [NonSerialized]
    public Vector3 v3LegRightWidget;
    //フェイスグループ
    [NonSerialized]
    public GameObject goFace;        
    [NonSerialized]
    public UISprite uisMabuta;
    [NonSerialized]
    public UISpriteAnimation uisaMabuta;
    [NonSerialized]
    public UISprite uisMouth;
    [NonSerialized]
    public UISprite uisEyebrows;
    [NonSerialized]
    public GameObject goSweat;
    [NonSerialized]
    public GameObject goEyeLeftWidget;
    [NonSerialized]
    public GameObject goEyeRightWidget;
    /// <summary>
    /// Rest positions of the two eye widgets. moveEyes and resetMabataki tween both eyes back to
    /// these after an offset.
    /// </summary>
    [NonSerialized]
    public Vector3 goEyeLeftPos;
    [NonSerialized]
    public Vector3 goEyeRightPos;

    [NonSerialized]
    public GameObject goChestRibbonWidget;
    [NonSerialized]
    public TweenRotation trChestRibbonWidget;

    /// <summary>
    /// Full-screen collider created at the start of callTitle and destroyed when the title fades
    /// out; callDummyColliderFull creates another one.
    /// </summary>
    [NonSerialized]
    public GameObject goDummyColliderFull;
	
	//ホワイト
	[NonSerialized]
    public GameObject goWhite;
	
	//ブラック
	[NonSerialized]
    public UISprite uisBlack;	
	[NonSerialized]
    public GameObject goBlack;
	
    // BG.
    [NonSerialized]
    public GameObject goBg;
    /// <summary>
    /// GyroControl on the current background object. callBgAndBGM replaces it whenever it builds a
    /// new background, and GyroOnOff enables or disables it.
    /// </summary>
    [NonSerialized]
    public GyroControl GyroComponent;
    /// <summary>
    /// Previous background, kept briefly so it can fade over the new one; the field is cleared at
    /// once while the object is destroyed 15.5 seconds later.
    /// </summary>
    [NonSerialized]
    public GameObject goBgBefore;

    // Setting.
    [NonSerialized]
    public GameObject goSettingBtn;
    [NonSerialized]
    public GameObject goResetBtn;
    [NonSerialized]
    public GameObject goClearResetBtn;
    /// <summary>
    /// Non-null while the settings panel is open. Each break-effect coroutine closes the panel
    /// first if this is set.
    /// </summary>
    [NonSerialized]
    public GameObject goSettingPanel;
    [NonSerialized]
    public GameObject goSoundSettingBtn;
    [NonSerialized]
    public UISprite uisSoundSettingBtn;
    [NonSerialized]
    public GameObject goGyroSettingBtn;
    [NonSerialized]
    public UISprite uisGyroSettingBtn;
	
    [NonSerialized]
    public GameObject goReviewBtn;
    [NonSerialized]
    public UISprite uisReviewBtn;
    [NonSerialized]
    public BoxCollider bcReviewBtn;

    [NonSerialized]
    public GameObject goTwitterBtn;
    [NonSerialized]
    public UISprite uisTwitterBtn;
    [NonSerialized]
    public BoxCollider bcTwitterBtn;

    [NonSerialized]
    public GameObject goLineBtn;
    [NonSerialized]
    public UISprite uisLineBtn;
    [NonSerialized]
    public BoxCollider bcLineBtn;
	
    // Title.
    [NonSerialized]
    public GameObject goTitle;
    [NonSerialized]
    public GameObject goLogo;

    // Tutorial.
    [NonSerialized]
    public GameObject goCursor;
    [NonSerialized]
    public GameObject goTutorialPanel;

    // カウンター.
    [NonSerialized]
    public UILabel uilCounter0;
    [NonSerialized]
    public UILabel uilCounter1;
    [NonSerialized]
    public UILabel uilCounter2;
    [NonSerialized]
    public UILabel uilCounter3;
    [NonSerialized]
    public UILabel uilCounter4;
    [NonSerialized]
    public UILabel uilCounter5;

    // アイテム.   
    [NonSerialized]
    public GameObject[] goItem;
    /// <summary>
    /// Has one slot beyond gSEM.iMaxItemNum; that extra slot holds item 1's second fuda object,
    /// Parts3. trFuda uses the same layout.
    /// </summary>
    [NonSerialized]
    public GameObject[] goFuda;
    [NonSerialized]
    public TweenRotation[] trFuda;
    [NonSerialized]
    public Vector3[] goItemPos;
    /// <summary>
    /// Grid indexed [item, child] holding the PartsN children of each item, with their rest
    /// positions in goItemChildPos. The shake routines move these children and then restore them
    /// from the saved positions.
    /// </summary>
    [NonSerialized]
    public GameObject[,] goItemChild;
    [NonSerialized]
    public Vector3[,] goItemChildPos;
    /// <summary>
    /// Counter objects per item, each with a Guage sprite and a Number label. breakEffect destroys
    /// the counter together with its item.
    /// </summary>
    [NonSerialized]
    public GameObject[] goCounter;
    [NonSerialized]
    public GameObject[] goGuage;
    [NonSerialized]
    public UISprite[] uisGuage;
    [NonSerialized]
    public GameObject goItemSholder;
    [NonSerialized]
    public GameObject goCounterMiddleBoss;
    [NonSerialized]
    public GameObject goGuageMiddleBoss;
    [NonSerialized]
    public UISprite uisGuageMiddleBoss;
    [NonSerialized]
    public UILabel uilCounterMiddleBoss;
    /// <summary>
    /// Created in callMainChara and parented to the left arm widget, so it follows that widget's
    /// rotation. girlTap shifts it by (1, -5) and back again.
    /// </summary>
    [NonSerialized]
    public GameObject goUpperObj;//2枚目のアーム

    [NonSerialized]
    public GameObject goBreakEffect;
    [NonSerialized]
    public GameObject goBreakChain;
    [NonSerialized]
    public GameObject goBreakFire;
    /// <summary>
    /// Destroyed and cleared when the gallery opens.
    /// </summary>
    [NonSerialized]
    public AudioSource asCharaVoice;
    /// <summary>
    /// Inspector prefab cloned for every item or boss tap; each clone is destroyed about a second
    /// after it is created.
    /// </summary>
    public GameObject goTapEffect;
    
    // EDコントロール
    [NonSerialized]
    public GameObject[] LoadGameObject;
    [NonSerialized]
    public GameObject goED;   
    [NonSerialized]
    public GameObject goEDWhite;   
    [NonSerialized]
    public GameObject goClearMsg;
    [NonSerialized]
    public GameObject goMask;
    [NonSerialized]
    public GameObject goTrueEDBg;
    [NonSerialized]
    public GameObject goHearts;
    [NonSerialized]
    public GameObject goClearLogo;
    [NonSerialized]
    public GameObject goMabuta;
    [NonSerialized]
    public GameObject goEDChara;
    [NonSerialized]
    public GameObject goEDCharaEye;
    [NonSerialized]
    public UISprite uisEDCharaEye;
    [NonSerialized]
    public GameButtonManager gbmEDChara;
    [NonSerialized]
    public GameObject goEDLogo;
    [NonSerialized]
    public GameObject goEDCharaEye2;
    [NonSerialized]
    public UISprite uisEDCharaEye2;
    [NonSerialized]
    public GameObject goEDCharaImg;
    [NonSerialized]
    public GameObject goEDDummyBg;
    [NonSerialized]
    public GameObject goGallery;
    [NonSerialized]
    public GameObject goGalleryMsg;
    /// <summary>
    /// Set by breakEffectLastBoss when ending iGalleryNum is unlocked for the first time. endingTap
    /// then shows GalleryMsg and clears it; callGallery also clears it.
    /// </summary>
    [NonSerialized]
    public bool bTrueEDApFlg;

    //時間切替用
    [NonSerialized]
    public int nowHour;

    /// <summary>
    /// Sibling manager components, fetched in Awake. gSEM supplies sizes, thresholds and
    /// coefficients, gDM holds the saved progress, and FTM runs the fever state.
    /// </summary>
    [NonSerialized]
    public GameStatusMng gSTM;
    [NonSerialized]
    public GameDataMng gDM;
    [NonSerialized]
    public GameSettingMng gSEM;
    [NonSerialized]
    public FeverTimeManager FTM;
    [NonSerialized]
    public CharaManager CM;

    [NonSerialized]
    public GameObject goMiddleBoss;
    /// <summary>
    /// Spawn position of the middle boss, which shakeItemMIddleBoss restores after each hit;
    /// v3MiddleBossRope does the same for the rope.
    /// </summary>
    [NonSerialized]
    public Vector3 v3MiddleBoss;
    [NonSerialized]
    public GameObject goMiddleBossRope;
    [NonSerialized]
    public Vector3 v3MiddleBossRope;
    [NonSerialized]
    public GameObject goMiddleBossMsg;
    [NonSerialized]
    public GameObject goMiddleBossFuda1;
    [NonSerialized]
    public GameObject goMiddleBossFuda2;
    [NonSerialized]
    public TweenRotation trMiddleBossFuda1;
    [NonSerialized]
    public TweenRotation trMiddleBossFuda2;

    [NonSerialized]
    public GameObject goLastBoss;
    /// <summary>
    /// Spawn position of the last boss, which shakeItemLastBoss restores after each hit.
    /// </summary>
    [NonSerialized]
    public Vector3 v3LastBoss;
    [NonSerialized]
    public GameObject goLastBossMsg;
    [NonSerialized]
    public GameObject goLastBossGuage;
    [NonSerialized]
    public UISprite uisLastBossGuage;
    /// <summary>
    /// Countdown in seconds. startLastBoss sets it from gSEM.iLastBossTime and Update lowers it
    /// each frame; its ratio to that total drives the gauge fill.
    /// </summary>
    private float fLastBossRmainTime;

    [NonSerialized]
    public GameObject goBlackImg;

    private Rect rect1;
    private GameObject goParent;    
    private int iRemainingNo;
    private string sRemainingNo;
    /// <summary>
    /// Item index picked by randomTap and passed to itemTap.
    /// </summary>
    private int iRandomNumber;
    private float fTapPer;

    private float fDelayTime;
    /// <summary>
    /// Shake amplitudes shared by the shake coroutines. Each coroutine resets them to 0.02 and 0.01
    /// before use, and within one call the random sign flips build up from child to child.
    /// </summary>
    private float fShakeX;
    private float fShakeY;
    /// <summary>
    /// Random sign, -1 or 1, applied to the amplitudes for each child that is shaken.
    /// </summary>
    private int iShakeKeisu;
    private float fShakeKeisu;

    /// <summary>
    /// Stops a second endingPlay from starting while one is running. endingTap and step 2 of
    /// endTrueEnding clear it.
    /// </summary>
    private bool bEndingPlay;

    private string sEnduranceValue;
    private string sAfterValue;

    /// <summary>
    /// Step counter for changeMsg: 0 shows the second tutorial message, 1 closes the tutorial, and
    /// later calls only increase it.
    /// </summary>
    private int ichangeMsgStep;

    /// <summary>
    /// How long WaitForIt leaves the Mabuta animation enabled before it rewinds it.
    /// </summary>
    public float fClearBlinkTime = 1f;    
    /// <summary>
    /// Seconds that Update counts in fBlinkTime before it resets the face sprites and starts
    /// moveEyes or WaitForIt; 4 by default.
    /// </summary>
    public float fBlinkWaitTime = 4f;
    /// <summary>
    /// Target for the Sode2 objects during the arm animations: (-30, -300) on the left side and
    /// (30, -300) on the right.
    /// </summary>
    private float fSode2PosX = 30f;
    private float fSode2PosY = -300f;

    /// <summary>
    /// Names of the current background prefab, its BGM and the greeting voice. All three start
    /// empty, so the first callBgAndBGM always selects a set.
    /// </summary>
    private string bgObjName = string.Empty;
    private string bgmName = string.Empty;
    private string voiceName = string.Empty;
    

    //タップ用袖振り位置調整
    Vector3 tapPosSodeLeft = new Vector3(15f,-305f,0f);
    /// <summary>
    /// Sleeve positions used during girlTap's pose; the rest positions are written back when the
    /// pose ends.
    /// </summary>
    Vector3 tapPosSodeRight = new Vector3(-8.5f, -275f, 0f);

    /// <summary>
    /// Inspector positions for the tap particles and break effects of items 1 to 5; item 0 uses the
    /// origin.
    /// </summary>
    public Vector3 Item1Pos;
    public Vector3 Item2Pos;
    public Vector3 Item3Pos;
    public Vector3 Item4Pos;
    public Vector3 Item5Pos;

    /// <summary>
    /// Last effect position chosen by itemTap, breakEffect or a boss tap; breakEffect and the crack
    /// fire are placed here.
    /// </summary>
    [NonSerialized]
    public Vector3 effectPos;

    /// <summary>
    /// Face timer accumulator. Update compares it with fBlinkWaitTime, and taps, WaitForIt and the
    /// break effects reset it to 0.
    /// </summary>
    [NonSerialized]
    public float fBlinkTime;

    /// <summary>
    /// Face cycle started from Update. It clears bMabatakiFlg so Update stops counting, waits a
    /// random 9 to 10 seconds, plays the Mabuta animation for fClearBlinkTime seconds, then rewinds
    /// it and sets the flag again. The target is checked again after the wait because the character
    /// may have been destroyed in the meantime. resetMabataki, endingPlay and the break coroutines
    /// stop this coroutine by name.
    /// </summary>
    IEnumerator WaitForIt(UISpriteAnimation uisaTarget)
    {
        if (!uisaTarget)
        {
            yield break;
        }
        bMabatakiFlg = false;
        fBlinkTime = 0f;
        uisaTarget.enabled = false;
        uisaTarget.ResetToBeginning();
        yield return new WaitForSeconds(UnityEngine.Random.Range(9f, 10f));
        if (!uisaTarget)
        {
            yield break;
        }
        uisaTarget.enabled = true;
        yield return new WaitForSeconds(fClearBlinkTime);
        uisaTarget.enabled = false;
        uisaTarget.ResetToBeginning();
        bMabatakiFlg = true;
    }

    /// <summary>
    /// Enables the Mabuta sprite animation directly, without the waiting and rewinding that
    /// WaitForIt adds.
    /// </summary>
    void Blink()
    {
        uisaMabuta.enabled = true;
    }
    /// <summary>
    /// Per-frame driver for three timers: the idle auto-tap and leg idle (after the tutorial, while
    /// bNonTapTimeAddFlg is set), the face timer, and the last boss countdown.
    /// </summary>
    private void Update()
    {
        if (bNonTapTimeAddFlg && gDM.iTutorialEndFlg == 1)
        {
            fNonTapTime += Time.deltaTime;
            fLegChangeTimeAdd += Time.deltaTime;            
            // The auto-tap check is tested before the leg check. autoMove zeroes fLegChangeTimeAdd
            // but not fNonTapTime; itemTap resets that one once the tap goes through.
            if (fNonTapTime > gSEM.fAutoMoveTime)
            {
                fLegChangeTimeAdd = 0f;
                autoMove();
            }
            else if (fLegChangeTimeAdd > gSEM.fLegChangeTime)
            {
                // legAnimation zeroes fLegChangeTimeAdd before its first yield, so this branch is
                // not taken again on the next frame.
                StartCoroutine("legAnimation");
            }
        }
        //瞬き制御
        if (bMabatakiFlg && !bEyesMoveFlg)
        {
            // Face timer: after fBlinkWaitTime seconds the face sprites return to their first
            // frames, the Sweat object is hidden, and one of two idle actions starts.
            fBlinkTime += Time.deltaTime;
            if (fBlinkWaitTime < fBlinkTime)
            {
                fBlinkTime = 0f;
                uisMabuta.spriteName = "face_mabuta1";
                uisEyebrows.spriteName = "face_eyebrows1";
                uisMouth.spriteName = "face_mouth2";
                goSweat.SetActive(false);
                // With int arguments Random.Range(1, 5) returns 1 to 4, so moveEyes runs with a 1
                // in 4 chance and the blink cycle runs otherwise.
                if (UnityEngine.Random.Range(1, 5) < 2)
                {
                    StartCoroutine("moveEyes");
                }
                else
                {
                    StartCoroutine("WaitForIt", uisaMabuta);
                }
            }
        }

        // Last boss countdown, which runs while the boss is active (flag 9) and its gauge exists.
        // For example, with iLastBossTime 30, after 12 seconds 18 remain and fillAmount is 0.6.
        if (gDM.iLastBossFlg == 9 && goLastBossGuage)
        {
            fLastBossRmainTime -= Time.deltaTime;
            uisLastBossGuage.fillAmount = fLastBossRmainTime / gSEM.iLastBossTime;

            // When time runs out, breakEffectLastBoss sets iLastBossFlg to 1 before its first
            // yield, which ends this branch from the next frame. If bEffectFlg is already set,
            // that coroutine returns at once and this check repeats on the next frame.
            if (fLastBossRmainTime <= 0f)
            {
                BtnActController.MsButtonFlg = false;
                StartCoroutine("breakEffectLastBoss");
                Destroy(goBlackImg);
                goBlackImg = null;
            }
        }
    }   

    /// <summary>
    /// Moves both eyes by one random offset, holds them there, then tweens them back to their saved
    /// rest positions; the guard stops overlapping runs. With ints, Random.Range(-3, 3) gives -3 to
    /// 2, applied equally to x and y: -2 moves both eyes 2 units left and 2 down. The whole run
    /// takes 2 seconds before the flag clears.
    /// </summary>
    private IEnumerator moveEyes()
    {
        if (bEyesMoveFlg)
        {
            yield break;
        }
        bEyesMoveFlg = true;
        float moveValue = UnityEngine.Random.Range(-3, 3);
        iTween.MoveTo(goEyeLeftWidget, iTween.Hash("x", goEyeLeftWidget.transform.localPosition.x + moveValue, "y", goEyeLeftWidget.transform.localPosition.y + moveValue, "time", 0.5f, "easetype", "linear", "isLocal", true));
        iTween.MoveTo(goEyeRightWidget, iTween.Hash("x", goEyeRightWidget.transform.localPosition.x + moveValue, "y", goEyeRightWidget.transform.localPosition.y + moveValue, "time", 0.5f, "easetype", "linear", "isLocal", true));
        yield return new WaitForSeconds(1.2f);
        iTween.MoveTo(goEyeLeftWidget, iTween.Hash("x", goEyeLeftPos.x, "y", goEyeLeftPos.y, "time", 0.5f, "easetype", "linear", "isLocal", true));
        iTween.MoveTo(goEyeRightWidget, iTween.Hash("x", goEyeRightPos.x, "y", goEyeRightPos.y, "time", 0.5f, "easetype", "linear", "isLocal", true));
        yield return new WaitForSeconds(0.8f);        
        bEyesMoveFlg = false;
    }

    /// <summary>
    /// Called at the start of every item and boss tap. It stops the face cycle and any eye
    /// movement, rewinds the animation and tweens the eyes home. bMabatakiFlg stays false, so
    /// Update's face timer stays off until callItems or breakEffect finds item 3 destroyed, or
    /// dataResetPrefs turns it back on.
    /// </summary>
    void resetMabataki()
    {
        bMabatakiFlg = false;        
        uisaMabuta.enabled = false;
        uisaMabuta.ResetToBeginning();
        fBlinkTime = 0f;
        StopCoroutine("WaitForIt");
        StopCoroutine("moveEyes");
        iTween.MoveTo(goEyeLeftWidget, iTween.Hash("x", goEyeLeftPos.x, "y", goEyeLeftPos.y, "time", 0.5f, "easetype", "linear", "isLocal", true));
        iTween.MoveTo(goEyeRightWidget, iTween.Hash("x", goEyeRightPos.x, "y", goEyeRightPos.y, "time", 0.5f, "easetype", "linear", "isLocal", true));
    }
    

    /// <summary>
    /// Instantiates the character prefab under goUIPanel and caches its parts by hierarchy path,
    /// recording the rest positions that are later used to undo tweens and pose offsets. The paths
    /// must match the prefab: a missing child makes FindChild return null and the .gameObject
    /// access then throws. It also creates goUpperObj on the left arm. Awake calls this once, and
    /// dataResetPrefs calls it again if an ending destroyed the character.
    /// </summary>
    public void callMainChara()
    {
        goCharaStand = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/CharaStand", goUIPanel.transform);
        CM = goCharaStand.GetComponent<CharaManager>();        
        
        goLegLeftWidget = goCharaStand.transform.FindChild("LegGroup/LegLeftWidget").gameObject;
        v3LegLeftWidget = goLegLeftWidget.transform.localPosition;
        uisLegLeft = goLegLeftWidget.transform.FindChild("LegLeft").gameObject.GetComponent<UISprite>();
        uisaLegLeft = goLegLeftWidget.transform.FindChild("LegLeft").gameObject.GetComponent<UISpriteAnimation>();
        goLegRightWidget = goCharaStand.transform.FindChild("LegGroup/LegRightWidget").gameObject;
        v3LegRightWidget = goLegRightWidget.transform.localPosition;
        uisLegRight = goLegRightWidget.transform.FindChild("LegRight").gameObject.GetComponent<UISprite>();
        uisaLegRight = goLegRightWidget.transform.FindChild("LegRight").gameObject.GetComponent<UISpriteAnimation>();
        goChest = goCharaStand.transform.FindChild("Body-NoAnimation/Chest").gameObject;
        goEdaWidget = goCharaStand.transform.FindChild("Body-NoAnimation/EdaWidget").gameObject;

        
        goFace = goCharaStand.transform.FindChild("Body-NoAnimation/HeadGroup/FaceGroup").gameObject;                
        uisMabuta = goFace.transform.FindChild("Mabuta").gameObject.GetComponent<UISprite>();        
        uisaMabuta = goFace.transform.FindChild("Mabuta").gameObject.GetComponent<UISpriteAnimation>();
        uisMouth = goFace.transform.FindChild("Mouth").gameObject.GetComponent<UISprite>();
        uisEyebrows = goFace.transform.FindChild("Eyebrows").gameObject.GetComponent<UISprite>();
        goEyeLeftWidget = goFace.transform.FindChild("EyeLeftWidget").gameObject;
        goEyeRightWidget = goFace.transform.FindChild("EyeRightWidget").gameObject;
        goEyeLeftPos = goEyeLeftWidget.transform.localPosition;
        goEyeRightPos = goEyeRightWidget.transform.localPosition;
        goSweat = goFace.transform.FindChild("Sweat").gameObject;

        goHeadGroup = goCharaStand.transform.FindChild("Body-NoAnimation/HeadGroup").gameObject;
        v3HeadGroupPos = goHeadGroup.transform.localPosition;

        goNeck = goCharaStand.transform.FindChild("Body-NoAnimation/Neck").gameObject;
        goBody = goCharaStand.transform.FindChild("Body-NoAnimation").gameObject;
        v3Body = goBody.transform.localPosition;
        
        goArmLeftWidget = goCharaStand.transform.FindChild("Body-NoAnimation/ArmLeftWidget").gameObject;
        trArmLeftWidget = goArmLeftWidget.GetComponent<TweenRotation>();
        goSodeLeft = goArmLeftWidget.transform.FindChild("SodeLeft").gameObject;
        goSodeLeftPos = goSodeLeft.transform.localPosition;
        uisSodeLeft = goSodeLeft.GetComponent<UISprite>();
        uisArmLeft = goArmLeftWidget.transform.FindChild("ArmLeft").gameObject.GetComponent<UISprite>();
        uisaSodeLeft = goSodeLeft.GetComponent<UISpriteAnimation>();

        goSodeLeftBack = goArmLeftWidget.transform.FindChild("Sode2Left").gameObject;
        goSodeLeftBackPos = goSodeLeftBack.transform.localPosition;

        goArmRightWidget = goCharaStand.transform.FindChild("Body-NoAnimation/ArmRightWidget").gameObject;
        trArmRightWidget = goArmRightWidget.GetComponent<TweenRotation>();

        goSodeRight = goArmRightWidget.transform.FindChild("SodeRight").gameObject;
        goSodeRightPos = goSodeRight.transform.localPosition;
        uisSodeRight = goSodeRight.GetComponent<UISprite>();
        uisArmRight = goArmRightWidget.transform.FindChild("ArmRight").gameObject.GetComponent<UISprite>();
        uisaSodeRight = goSodeRight.GetComponent<UISpriteAnimation>();

        goSodeRightBack = goArmRightWidget.transform.FindChild("Sode2Right").gameObject;
        goSodeRightBackPos = goSodeRightBack.transform.localPosition;

        goArmLock = goCharaStand.transform.FindChild("Body-NoAnimation/ArmLock").gameObject;

        goUpperObj = (GameObject)Instantiate(Resources.Load("Prefabs/GameSecne/Item/UpperObj"));
        MyMethod.setParrent(ref goUpperObj, ref goArmLeftWidget,Vector3.one,goUpperObj.transform.localPosition);
    }

    /// <summary>
    /// Tilts both arm widgets to z 3 over one second while Sode2Left slides to (-30, -300), plays
    /// the left sleeve animation, then rotates the arms back and sets their rotation to exactly
    /// zero. The run lasts about 3.5 seconds, and bArmAnimeFlg keeps girlTap's pose off until it
    /// ends. Sode2Left stays at its new position; girlTap moves it back.
    /// </summary>
    public IEnumerator armLeftAnimation()
    {
        bArmAnimeFlg = true;  
        iTween.RotateTo(goArmLeftWidget, iTween.Hash("z", 3, "time", 1f, "isLocal", true, "easeType", "linear"));
        iTween.RotateTo(goArmRightWidget, iTween.Hash("z", 3, "time", 1f, "isLocal", true, "easeType", "linear"));
        iTween.MoveTo(goSodeLeftBack, iTween.Hash("x", fSode2PosX * -1f, "y", fSode2PosY, "time", 1.1f, "easetype", "linear", "isLocal", true, "delay", 0.2f));
        yield return new WaitForSeconds(0.5f);
        uisaSodeLeft.enabled = true;
        yield return new WaitForSeconds(1.5f);
        iTween.RotateTo(goArmLeftWidget, iTween.Hash("z", 0, "time", 1f, "isLocal", true, "easeType", "linear"));
        iTween.RotateTo(goArmRightWidget, iTween.Hash("z", 0, "time", 1f, "isLocal", true, "easeType", "linear"));
        yield return new WaitForSeconds(0.5f);
        uisaSodeLeft.enabled = false;
        yield return new WaitForSeconds(1f);
        goArmLeftWidget.transform.localRotation = Quaternion.Euler(Vector3.zero);
        goArmRightWidget.transform.localRotation = Quaternion.Euler(Vector3.zero);
        bArmAnimeFlg = false;        
    }

    /// <summary>
    /// Mirror of armLeftAnimation: it tilts both arms to z -3, moves Sode2Right to (30, -300) and
    /// plays the right sleeve animation.
    /// </summary>
    public IEnumerator armRightAnimation()
    {
        bArmAnimeFlg = true;  
        iTween.RotateTo(goArmLeftWidget, iTween.Hash("z", -3, "time", 1f, "isLocal", true, "easeType", "linear"));
        iTween.RotateTo(goArmRightWidget, iTween.Hash("z", -3, "time", 1f, "isLocal", true, "easeType", "linear"));
        iTween.MoveTo(goSodeRightBack, iTween.Hash("x", fSode2PosX, "y", fSode2PosY, "time", 1.1f, "easetype", "linear", "isLocal", true, "delay", 0.2f));
        yield return new WaitForSeconds(0.5f);
        uisaSodeRight.enabled = true;
        yield return new WaitForSeconds(1.5f);
        iTween.RotateTo(goArmLeftWidget, iTween.Hash("z", 0, "time", 1f, "isLocal", true, "easeType", "linear"));
        iTween.RotateTo(goArmRightWidget, iTween.Hash("z", 0, "time", 1f, "isLocal", true, "easeType", "linear"));
        yield return new WaitForSeconds(0.5f);
        uisaSodeRight.enabled = false;
        yield return new WaitForSeconds(1f);
        goArmLeftWidget.transform.localRotation = Quaternion.Euler(Vector3.zero);
        goArmRightWidget.transform.localRotation = Quaternion.Euler(Vector3.zero);
        bArmAnimeFlg = false;
        
    }

    /// <summary>
    /// Runs before Start. It fetches the sibling manager components, sizes the item arrays from
    /// gSEM and builds the character, so Start and the title sequence find them ready.
    /// GameSettingMng must be on this GameObject, because its sizes are read here.
    /// </summary>
    void Awake()
    {
        gSTM = gameObject.GetComponent<GameStatusMng>();
        gDM = gameObject.GetComponent<GameDataMng>();
        gSEM = gameObject.GetComponent<GameSettingMng>();        
        FTM = gameObject.GetComponent<FeverTimeManager>();
        GCtalkingframemanager = gameObject.GetComponent<TalkingFrameManager>();
        
        goItem = new GameObject[gSEM.iMaxItemNum];        
        // The + 1 adds slot iMaxItemNum for item 1's second fuda: with iMaxItemNum 6, item slots
        // run 0 to 5 and fuda slots 0 to 6.
        goFuda = new GameObject[gSEM.iMaxItemNum+1];        
        trFuda = new TweenRotation[gSEM.iMaxItemNum+1];
        goItemPos = new Vector3[gSEM.iMaxItemNum];
        goCounter = new GameObject[gSEM.iMaxItemNum];
        goGuage = new GameObject[gSEM.iMaxItemNum];
        uisGuage = new UISprite[gSEM.iMaxItemNum];
        iItemChildNum = new int[gSEM.iMaxItemNum];
        // Both dimensions are padded by one. Child loops go up to iItemChildNum[i] - 1, so no
        // prefab may have more than iMaxItemChildNum + 1 children.
        goItemChild = new GameObject[gSEM.iMaxItemNum + 1, gSEM.iMaxItemChildNum + 1];
        goItemChildPos = new Vector3[gSEM.iMaxItemNum + 1, gSEM.iMaxItemChildNum + 1];
        iItemValue = new int[gSEM.iMaxItemNum];
        
        callMainChara();        

        // Cleared here and set back to true at the end of callTitle and in other resume paths.
        BtnActController.MsButtonFlg = false;
    }
    /// <summary>
    /// Draws an empty GUI text field at rect1 on every GUI pass.
    /// </summary>
    private void OnGUI()
    {
        GUI.TextField(rect1, String.Empty);        
    }

    /// <summary>
    /// Shows the banner, runs a pending post-clear reset, applies the clear tap coefficient, and
    /// starts the title sequence.
    /// </summary>
    public void Start()
    {
        AdsManager.instance.ctrlShowBanner(1, true);

        // breakEffectLastBoss writes resetFlg as 1 and dataResetPrefs sets it back to 0, so a
        // reset still pending from the last session runs here at launch.
        if (PlayerPrefs.GetInt("resetFlg") == 1)
        {
            StartCoroutine("dataResetPrefs");
        }
        if (bDebugFlg)
        {
            goResetBtn = MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/BtnResetWigdet", goUIPanel.transform);
        }
        GCtalkingframemanager = this.GetComponent<TalkingFrameManager>();

        // After a clear, each tap adds gSEM.iTapKeisuClear instead of the base coefficient.
        if (gDM.clearFlg == 1)
        {
            gSEM.iTapKeisu = gSEM.iTapKeisuClear;
        }

        StartCoroutine("callTitle");
    }

    void callOverlay()
    {
        goOverlay = MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/ReadOverlay", goUIPanel.transform);
    }
    void delOverlay()
    {
        Destroy(goOverlay);
        goOverlay = null;
    }

    /// <summary>
    /// Chooses the background, BGM and greeting voice by hour: 6 to 16 gives Bg1, BGM1 and time4;
    /// 17 to 18 gives Bg2, BGM2 and time2; 19 to 5 gives Bg3, BGM3 and time3. Each branch also
    /// needs the current name to differ, so a change is found only when the period changes: at
    /// 17:00 with Bg1 showing, the second branch runs. bBgmChangeFlg restarts the BGM even when the
    /// period has not changed.
    /// </summary>
    public void callBgAndBGM(bool bBgmChangeFlg = false)
    {
        nowHour = System.DateTime.Now.Hour;
        bool change=false;

        if(nowHour >=6 && nowHour < 17 && bgObjName != "Bg1")
        {
            bgObjName = "Bg1";
            bgmName = "BGM1";
            change=true;
            voiceName = "time4";
        }
        else if (nowHour >= 17 && nowHour < 19 && bgObjName != "Bg2")
        {
            bgObjName = "Bg2";
            bgmName = "BGM2";
            change=true;
            voiceName = "time2";
        }
        else if (nowHour >=19 || nowHour < 6 )
        {
            if (bgObjName != "Bg3") {
                bgObjName = "Bg3";
                bgmName = "BGM3";
                change=true;
                voiceName = "time3";
            }
        }     

        // A period change drops the old background, so the block below builds a new one, and it
        // also forces the BGM to restart.
        if (change)
        {
            Destroy (goBg);
            goBg = null;
            bBgmChangeFlg = true;
        }

        if (bBgmChangeFlg)
        {
            AudioManager.instance._BGM_StopALL ();
            AudioManager.instance._BGM_DestroyALL ();
            AudioManager.instance._BGM_SetData (bgmName, false, 0.15f, true);
            AudioManager.instance._BGM_Play (bgmName);
        }            

        // With no background object, one is built. If the name saved in the last session differs,
        // that old background is instantiated on top at depth 2 with its TweenAlpha running and
        // destroyed after 15.5 seconds, while the new one is created beneath it.
        if (!goBg){
            if(gDM.sBgName != bgObjName && gDM.sBgName != string.Empty){
                goBgBefore = MyMethod._ObjectInstanceStartRetrun("Prefabs/" + gDM.sBgName, goUIPanel.transform);
                var bgAlpha = goBgBefore.GetComponent<UISprite>();
                bgAlpha.depth = 2;
                TweenAlpha beforeBgTA = goBgBefore.GetComponent<TweenAlpha>();
                beforeBgTA.enabled = true;
                Destroy(goBgBefore, 15.5f);
                goBgBefore = null;
            }
            goBg = MyMethod._ObjectInstanceStartRetrun("Prefabs/" + bgObjName, goUIPanel.transform);
            GyroComponent = goBg.GetComponent<GyroControl> ();
            // Saved so that the next launch can tell whether the period has changed.
            PlayerPrefs.SetString ("sBgName", bgObjName);
            gDM.sBgName = bgObjName;
		}
		else{
			// Same period: the existing object is reused and shown again, since endingPlay may
			// have hidden it.
			goBg.SetActive(true);
		}
    }

    /// <summary>
    /// Restarts the BGM for the current hour. The branches use the same tests as callBgAndBGM,
    /// including the bgObjName checks, so when the background already matches the hour none of them
    /// runs and bgmName keeps its earlier value: at 10:00 with Bg1 showing, BGM1 is played again.
    /// </summary>
    public void PlayBGM()
    {
        nowHour = System.DateTime.Now.Hour;
        
        if(nowHour >=6 && nowHour < 17 && bgObjName != "Bg1")
        {
            bgmName = "BGM1";
        }
        else if (nowHour >= 17 && nowHour < 19 && bgObjName != "Bg2")
        {
            bgmName = "BGM2";
        }
        else if (nowHour >=19 || nowHour < 6 )
        {
            if (bgObjName != "Bg3") {
                bgmName = "BGM3";
            }
        }   
        
        AudioManager.instance._BGM_StopALL ();
        AudioManager.instance._BGM_DestroyALL ();
        AudioManager.instance._BGM_SetData (bgmName, false, 0.15f, true);
        AudioManager.instance._BGM_Play (bgmName);
    }

    /// <summary>
    /// Title sequence. It builds the background, the blocking collider, the title and the logo,
    /// plays the bell and then Title1 or Title2 (Random.Range(1, 3) gives 1 or 2), fades the title
    /// after 1.5 seconds and destroys it 0.5 seconds later. After the tutorial it plays the hourly
    /// greeting, or the Start voice on the first launch of the day. At the end it enables button
    /// input and, unless the middle boss is active, the idle and fever timers.
    /// </summary>
    IEnumerator callTitle()
    {
        callBgAndBGM(false);
        goDummyColliderFull = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/dummyColliderFull", goUIPanel.transform);
        goTitle = MyMethod._ObjectInstanceStartRetrun("Prefabs/Title/Title", goUIPanel.transform);        
        goLogo = MyMethod._ObjectInstanceStartRetrun("Prefabs/Title/Logo", goUIPanel.transform);
        iTween.ShakePosition(goLogo, iTween.Hash("y", 0.1f, "time", 0.5f, "easeType", "linear", "delay",0.3f));
        // Items, counters and any saved boss are built here, while the title still covers the
        // screen.
        chkTutorialEnd();
        if(gDM.iLastBossFlg == 9)
        {
            FTM.showHideFeverBtn(false);
        }
        yield return new WaitForSeconds(0.8f);
        AudioManager.instance._SE_Play ("suzu");
        yield return new WaitForSeconds(1f);
        AudioManager.instance._SE_StopALL();
        AudioManager.instance._SE_DestroyALL();

        string TitleFile = "Title" + UnityEngine.Random.Range(1,3).ToString();
        GCtalkingframemanager.playVoice("System/" + TitleFile, 0f);
        yield return new WaitForSeconds(1.5f);        
        TweenAlpha.Begin(goTitle, 0.5f, 0f);        
        TweenAlpha.Begin(goLogo, 0.5f, 0f);        
        FTM.setSuperFeverBtn();
        FTM.setFeverBtn();
        yield return new WaitForSeconds(0.5f);
        Destroy(goTitle);
        Destroy(goLogo);
        goTitle = null;
        goLogo = null;
        Destroy(goDummyColliderFull);
        goDummyColliderFull = null;        
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(1.5f);

        AudioManager.instance._VOICE_Destroy(new string[] {"System/"+TitleFile});    

        //チュートリアルが終了していたら時間毎の挨拶入れる
        if(gDM.iTutorialEndFlg == 1)
        {
            // Today as the year followed by a two-digit month and day; it is compared with the
            // stored gameStart value to detect the first launch of the day.
            string thisDay = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00");
            
            if(PlayerPrefs.GetString("gameStart",string.Empty) != thisDay)
            {
                PlayerPrefs.SetString("gameStart" , thisDay);
                PlayerPrefs.Save();            
                //その日最初の起動時はボイスを変更する
                voiceName = "Start";
            }
            GCtalkingframemanager.playVoice("System/" + voiceName, 1f);
            float fVoiceLength = AudioManager.instance._VOICE_ReturnAudioLength("System/" + voiceName);            
            // Waits until the voice finishes, plus 0.5 seconds, before the clip is freed.
            yield return new WaitForSeconds(fVoiceLength+0.5f);

            AudioManager.instance._VOICE_Destroy(new string[] { "System/" + voiceName }); 
        }        

        BtnActController.MsButtonFlg = true;
        // While a middle boss is active the timers stay off, because callItems has already
        // restored that boss.
        if (gDM.iMiddleBossFlg != 9) {
            bNonTapTimeAddFlg = true;
            FTM.bTimeAddFlg = true;
        }        
    }
    /// <summary>
    /// Picks the endurance table (the second set after a clear). Before the tutorial ends it also
    /// builds item 0, its counter and the tutorial panel; after the tutorial it adds the settings
    /// button instead. It always finishes with callItems, which builds items 1 and up.
    /// </summary>
    void chkTutorialEnd()
    {
        if (gDM.clearFlg == 1)
        {
            iItemValue = gSEM.iItemEnduranceValueSecond;
        }
        else
        {
            iItemValue = gSEM.iItemEnduranceValue;
        }
            
        if (gDM.iTutorialEndFlg == 0)
        {
            goItem[0] = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Item/Item0", goUIPanel.transform);            
            iItemChildNum[0] = goItem[0].transform.childCount;
            int i = 0;
            int j = 1;
            // Children are named Parts1 to PartsN. Those from index 1 onward follow looping iTween
            // paths named Hitodama1, Hitodama2 and so on, while child 0 stays put; shakeItem moves
            // only child 0 of item 0 and leaves these path tweens alone.
            for (i = 0; i < iItemChildNum[0]; i++)
            {
                j = i + 1;
                goItemChild[0, i] = goItem[0].transform.FindChild("Parts" + j.ToString()).gameObject;
                if (i >= 1)
                {
                    iTween.MoveTo(goItemChild[0, i], iTween.Hash("path", iTweenPath.GetPath("Hitodama" + i.ToString()),"time", 20, "easetype", "linear", "looptype", iTween.LoopType.pingPong));
                }
                goItemChildPos[0, i] = goItemChild[0, i].transform.localPosition;
            }            
            goCounter[0] = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Counter/Counter0", goUIPanel.transform);
            goGuage[0] = goCounter[0].transform.FindChild("Guage").gameObject;
            uisGuage[0] = goGuage[0].GetComponent<UISprite>();
            goTutorialPanel = (GameObject)Instantiate(Resources.Load("Prefabs/GameSecne/Tutorial/TutorialPanel"));
            MyMethod.setParrent(ref goTutorialPanel, ref goUIPanel, Vector3.one, goTutorialPanel.transform.localPosition);

            getUILabel(ref uilCounter0, goCounter[0]);
            changeLabel(uilCounter0, iItemValue[0], gDM.iItemTapValue[0]);
        }
        else
        {
            goSettingBtn = MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/BtnSettingWigdet", goUIPanel.transform);
        }
        callItems();
    }    

    /// <summary>
    /// Maps an item number to the character part the item is attached to: 1 the right arm, 2 the
    /// right leg, 3 the head group, 4 the left leg, 5 the body. Anything else, such as item 0, goes
    /// on goUIPanel. Because each item is a child of that part, it moves with the character's
    /// animations.
    /// </summary>
    private GameObject setItemParent(int iTargetNo)
    {
        switch (iTargetNo)
        {
            case 1:
                return goArmRightWidget;                
            case 2:
                return goLegRightWidget;                
            case 3:
                return goHeadGroup;                
            case 4:
                return goLegLeftWidget;                
            case 5:
                return goBody;                
            default:
                return goUIPanel;                
        }
    }

    /// <summary>
    /// Builds the missing items from index 1, together with their counters, gauges and fuda
    /// references, from saved state. It removes destroyed items from the random target list, and if
    /// a boss was active when the app closed, it hides the counters and spawns that boss directly.
    /// Existing items and counters are reused, so it can be called again, as changeMsg and
    /// dataResetPrefs do.
    /// </summary>
    public void callItems()
    {        
        for (int i = 0; i < gSEM.iMaxItemNum; i++)
        {
            // iItemBreak values: 0 intact, 9 cracked (past gSEM.fBreakImgPersent), 1 destroyed.
            // Objects are built only for 0 and 9.
            if (gDM.iItemBreak[i] == 0 || gDM.iItemBreak[i] == 9)
            {
                if (i >= 1)
                {
                    if (!goItem[i])
                    {
                        // A restored item never starts with nothing left: with endurance 100 and a
                        // saved tap value of 100, the value becomes 99 and the counter shows 1.
                        if (gDM.iItemTapValue[i] >= iItemValue[i])
                        {
                            gDM.iItemTapValue[i] = iItemValue[i]-1;
                            PlayerPrefs.SetInt("iItem " + i.ToString() + "TapValue",gDM.iItemTapValue[i]);
                            PlayerPrefs.Save();
                        }

                        // goParent is a field so that it can be passed by ref to setParrent; it is
                        // cleared after use.
                        goParent = setItemParent(i);


                        goItem[i] = (GameObject)Instantiate(Resources.Load("Prefabs/GameSecne/Item/Item" + i.ToString()));
                        MyMethod.setParrent(ref goItem[i],ref goParent, Vector3.one, goItem[i].transform.localPosition);
                        goItemPos[i] = goItem[i].transform.localPosition;

                        iItemChildNum[i] = goItem[i].transform.childCount;

                        int iPartsNo = 0;
                        for (int j = 0; j < iItemChildNum[i]; j++)
                        {
                            iPartsNo = j + 1;

                            goItemChild[i, j] = goItem[i].transform.FindChild("Parts" + iPartsNo.ToString()).gameObject;
                            goItemChildPos[i, j] = goItemChild[i, j].transform.localPosition;
                        }                        
                    }                  
                    goParent = null;

                    if(gDM.iTutorialEndFlg == 1)
                    {
                        if (!goCounter[i])
                        {
                            goCounter[i] = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Counter/Counter" + i.ToString(), goUIPanel.transform);
                        }
                        goGuage[i] = goCounter[i].transform.FindChild("Guage").gameObject;
                        uisGuage[i] = goGuage[i].GetComponent<UISprite>();
                        // The gauge shows the share that remains: 30 taps of 120 give fTapPer 0.25
                        // and fillAmount 0.75. A ratio of exactly 1 is drawn full.
                        fTapPer = (float)gDM.iItemTapValue[i] / (float)iItemValue[i];
                        if (fTapPer == 1f)
                        {
                            uisGuage[i].fillAmount = 1f;
                        }
                        else
                        {
                            uisGuage[i].fillAmount = 1f - fTapPer;
                        }

                        switch (i)
                        {
                            case 1:
                                getUILabel(ref uilCounter1, goCounter[i]);
                                changeLabel(uilCounter1, iItemValue[i], gDM.iItemTapValue[i]);
                                goFuda[i] = goItem[i].transform.FindChild("Parts1/Parts2").gameObject;
                                // Item 1 has two fuda objects; the second one is stored in the
                                // extra slot at index iMaxItemNum.
                                goFuda[gSEM.iMaxItemNum] = goItem[i].transform.FindChild("Parts3").gameObject;
                                break;
                            case 2:
                                getUILabel(ref uilCounter2, goCounter[i]);
                                changeLabel(uilCounter2, iItemValue[i], gDM.iItemTapValue[i]);
                                goFuda[i] = goItem[i].transform.FindChild("Parts1/Parts2").gameObject;
                                break;
                            case 3:
                                getUILabel(ref uilCounter3, goCounter[i]);
                                changeLabel(uilCounter3, iItemValue[i], gDM.iItemTapValue[i]);
                                goFuda[i] = goItem[i].transform.FindChild("Parts1").gameObject;
                                break;
                            case 4:
                                getUILabel(ref uilCounter4, goCounter[i]);
                                changeLabel(uilCounter4, iItemValue[i], gDM.iItemTapValue[i]);
                                goFuda[i] = goItem[i].transform.FindChild("Parts1/Parts2").gameObject;
                                break;
                            case 5:
                                getUILabel(ref uilCounter5, goCounter[i]);
                                changeLabel(uilCounter5, iItemValue[i], gDM.iItemTapValue[i]);
                                goFuda[i] = goItem[i].transform.FindChild("Parts3").gameObject;
                                break;
                            default:
                                break;
                        }

                        //壊されている場合は札が存在しない
                        if (i != 3)
                        {
                            // Item 3 has no fuda entry. A cracked item (9) lost its fuda when it
                            // cracked, so the fuda is hidden again after a rebuild; an intact item
                            // gets its TweenRotation for shakeItem.
                            if (gDM.iItemBreak[i] == 9)
                            {
                                goFuda[i].SetActive(false);
                            }
                            else
                            {
                                trFuda[i] = goFuda[i].GetComponent<TweenRotation>();
                                if (i == 1)
                                {
                                    trFuda[gSEM.iMaxItemNum] = goFuda[gSEM.iMaxItemNum].GetComponent<TweenRotation>();
                                }
                            }
                        }
                    }
                }
            }
            else if (gDM.iItemBreak[i] == 1)
            {                
                // A destroyed item 3 turns Update's face timer on.
                if (i == 3)
                {
                    bMabatakiFlg = true;
                }

                // The loop runs backward so that RemoveAt does not skip entries. It removes every
                // copy of i, so randomTap can no longer pick a destroyed item.
                for (int j = gDM.iRandomTarget.Count - 1; j >= 0; j--)
                {
                    if (gDM.iRandomTarget[j] == i)
                    {
                        gDM.iRandomTarget.RemoveAt(j);
                    }
                }
            }
        }

        //ボス発生中であればカウンターを消してボスを再表示する
        if (gDM.iLastBossFlg == 9 || gDM.iMiddleBossFlg == 9)
        {
            // Resume path for a boss saved as active (flag 9). Dialogue, timers, taps, the fever
            // button, the settings button and every counter are switched off, and then the boss is
            // spawned without its intro.
            GCtalkingframemanager.hideSerif();
            FTM.bTimeAddFlg = false;
            bNonTapTimeAddFlg = false;
            bTapOKFlg = false;
            FTM.showHideFeverBtn(false);
            goSettingBtn.SetActive(false);
            for (int i = 0; i < gSEM.iMaxItemNum; i++)
            {
                if (goCounter[i])
                {
                    goCounter[i].SetActive(false);
                }
            }            

            if (gDM.iLastBossFlg == 9)
            {
                goLastBoss = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/LastBoss/LastBoss", goUIPanel.transform);
                v3LastBoss = goLastBoss.transform.localPosition;
                AudioManager.instance._BGM_StopALL();
                AudioManager.instance._BGM_DestroyALL();
                AudioManager.instance._BGM_SetData("lastBossBGM", false, 0.15f, true);
                AudioManager.instance._BGM_Play("lastBossBGM");                
                // A resumed last boss starts its tap count from zero, and startLastBoss restarts
                // the countdown from the full time.
                gDM.iLastBossTapValue = 0;
                PlayerPrefs.SetInt("iLastBossTapValue", gDM.iLastBossTapValue);
                PlayerPrefs.Save();                
                startLastBoss();
            }
            else if (gDM.iMiddleBossFlg == 9)
            {
                AudioManager.instance._BGM_StopALL();
                AudioManager.instance._BGM_DestroyALL();
                AudioManager.instance._BGM_SetData("MiddleBossBGM", false, 0.15f, true);
                AudioManager.instance._BGM_Play("MiddleBossBGM");

                goMiddleBossRope = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/MiddleBoss/MiddleBossRope", goUIPanel.transform);
                v3MiddleBossRope = goMiddleBossRope.transform.localPosition;
                goMiddleBoss = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/MiddleBoss/MiddleBoss", goUIPanel.transform);
                v3MiddleBoss = goMiddleBoss.transform.localPosition;
                goMiddleBossFuda1 = goMiddleBoss.transform.FindChild("Parts6").gameObject;
                trMiddleBossFuda1 = goMiddleBossFuda1.GetComponent<TweenRotation>();
                goMiddleBossFuda2 = goMiddleBoss.transform.FindChild("Parts7").gameObject;
                trMiddleBossFuda2 = goMiddleBossFuda2.GetComponent<TweenRotation>();
                startMiddleBoss();
            }


        }
    }

    /// <summary>
    /// Sets uilCounter, through ref, to the UILabel on the counter's Number child.
    /// </summary>
    private void getUILabel(ref UILabel uilCounter,GameObject goTarget)
    {
        uilCounter = goTarget.transform.FindChild("Number").gameObject.GetComponent<UILabel>();
    }

    /// <summary>
    /// Shows endurance minus taps, without clamping: 50 and 12 show 38.
    /// </summary>
    private void changeLabel(UILabel uilCounter,int iEnduranceValue,int iTapValue)
    {
        iRemainingNo = 0;
        iRemainingNo = iEnduranceValue - iTapValue;
        sRemainingNo = iRemainingNo.ToString();
        uilCounter.text = sRemainingNo;
    }

	/// <summary>
	/// Creates the Prefabs/Black overlay on first use and tweens its alpha to fChangeAlpha over
	/// fChangeTime seconds. With bDestroyFlg the object is destroyed after that time and the field
	/// is cleared at once, so the next call builds a new overlay even while the old one is still
	/// fading.
	/// </summary>
	public void blackAlpha(float fChangeTime=1f,float fChangeAlpha = 1f,bool bDestroyFlg = false)
	{
		if (!goBlack)
		{
			goBlack = MyMethod._ObjectInstanceStartRetrun("Prefabs/Black", goUIPanel.transform);
		}
        TweenAlpha.Begin(goBlack, fChangeTime, fChangeAlpha);
        if (bDestroyFlg)
		{
            Destroy(goBlack, fChangeTime);
			goBlack = null;
            Resources.UnloadUnusedAssets();
        }
	}

	/// <summary>
	/// Same pattern as blackAlpha for the Prefabs/White overlay, without the asset unload.
	/// </summary>
	public void whiteAlpha(float fChangeTime=1f,float fChangeAlpha = 1f,bool bDestroyFlg = false)
	{
		if (!goWhite)
		{
			goWhite = MyMethod._ObjectInstanceStartRetrun("Prefabs/White", goUIPanel.transform);
		}
		TweenAlpha.Begin(goWhite, fChangeTime, fChangeAlpha);
		if (bDestroyFlg)
		{
			Destroy(goWhite,fChangeTime);
			goWhite = null;
		}
	}

	/// <summary>
	/// True when ED1 to ED(iGalleryNum - 1) are all unlocked in PlayerPrefs; ending iGalleryNum
	/// itself is not checked. With iGalleryNum 6 it checks ED1 to ED5, and with 1 or less the loop
	/// is empty and it returns true.
	/// </summary>
	public bool galleryCompChk()
	{
		for (int i = 1; i < gDM.iGalleryNum; i++)
		{
            if (PlayerPrefs.GetInt("ED"+i.ToString()) == 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True only when every item, item 0 included, has iItemBreak 1; a cracked item (9) counts as
	/// not done.
	/// </summary>
	public bool breakCompChk()
	{
		for (int i = 0; i < gSEM.iMaxItemNum; i++)
		{
            if (gDM.iItemBreak[i] != 1)
			{
				return false;
			}
		}
		return true;
	}

    /// <summary>
    /// Adds another full-screen blocking collider and keeps it in goDummyColliderFull.
    /// </summary>
    public void callDummyColliderFull()
    {
        goDummyColliderFull = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/DummyColliderFull", goUIPanel.transform);
    }
    /// <summary>
    /// Opens the settings panel unless a fever or a break effect is running. It pauses timers and
    /// taps, shows ad placements, greys out and disables buttons that are already used up, and
    /// hides the character, items, fever button and settings button; closeSettingPanel undoes these
    /// steps.
    /// </summary>
    public void callSetting()
    {
        if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg || bEffectFlg)
        {
            return;
        }
        bTapOKFlg = false;

        AdsManager.instance.ctrlShowIcon(1, true);
        // Every third opening shows an interstitial: the count goes 1, 2, 3, and at 3 it is reset
        // to 0 and the ad call is made.
        iSettingShowCnt++;
        if (iSettingShowCnt % 3 == 0)
        {
            iSettingShowCnt = 0;
            AdsManager.instance.ctrlShowInters(true, 9999f);
        }

        GCtalkingframemanager.hideSerif();
        fNonTapTime = 0f;
        FTM.delFairy();
        FTM.bTimeAddFlg = false;
        bNonTapTimeAddFlg = false;
        bTapOKFlg = false;
        goSettingPanel = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/SettingPanel", goUIPanel.transform);

        goSoundSettingBtn = goSettingPanel.transform.FindChild("Btn/Sound").gameObject;
        uisSoundSettingBtn = goSoundSettingBtn.GetComponent<UISprite>();
        if (!gDM.bSoundFlg)
        {
            uisSoundSettingBtn.spriteName = "button_off";
        }
        goGyroSettingBtn = goSettingPanel.transform.FindChild("Btn/Gyro").gameObject;
        uisGyroSettingBtn = goGyroSettingBtn.GetComponent<UISprite>();
        if (!gDM.bGyroFlg)
        {
            uisGyroSettingBtn.spriteName = "button_off";
        }

        if (gDM.getReviewFlg() == 1)
        {
            goReviewBtn = goSettingPanel.transform.FindChild("Btn/Review").gameObject;
            uisReviewBtn = goReviewBtn.GetComponent<UISprite>();
            uisReviewBtn.color = new Color(0.2f, 0.2f, 0.2f, 1f);
             bcReviewBtn = goReviewBtn.GetComponent<BoxCollider>();
            bcReviewBtn.enabled = false;
        }

        // chkTweetDate is false when the stored date is today, so this button stays disabled for
        // the rest of the day; the Line button below follows the same rule.
        if (!chkTweetDate())
        {
            goTwitterBtn = goSettingPanel.transform.FindChild("Btn/Twitter").gameObject;
            uisTwitterBtn = goTwitterBtn.GetComponent<UISprite>();
            uisTwitterBtn.color = new Color(0.2f, 0.2f, 0.2f, 1f);
            bcTwitterBtn = goTwitterBtn.GetComponent<BoxCollider>();
            bcTwitterBtn.enabled = false;
        }
       
        if (!chkLineDate())
        {
            goLineBtn = goSettingPanel.transform.FindChild("Btn/Line").gameObject;
            uisLineBtn = goLineBtn.GetComponent<UISprite>();
            uisLineBtn.color = new Color(0.2f, 0.2f, 0.2f, 1f);
            bcLineBtn = goLineBtn.GetComponent<BoxCollider>();
            bcLineBtn.enabled = false;
        }
               
        FTM.showHideFeverBtn(false);
        itemOnOff(false);
        goCharaStand.SetActive(false);
        goUpperObj.SetActive(false);
        goSettingBtn.SetActive(false);
    }

    /// <summary>
    /// Always destroys the panel, frees the setting voice and turns button input back on. The scene
    /// itself is restored only when gDM.bGalleryFlg is false; delGallery does its own restore.
    /// </summary>
    public void closeSettingPanel()
    {
        AdsManager.instance.ctrlShowIcon(1, false);
        if (!gDM.bGalleryFlg)
        {
            bNonTapTimeAddFlg = true;
            FTM.bTimeAddFlg = true;

            AudioManager.instance._SE_Play("Cancel");
            itemOnOff(true);
            goCharaStand.SetActive(true);
            goUpperObj.SetActive(true);
            goSettingBtn.SetActive(true);
            FTM.showHideFeverBtn(true);
            bTapOKFlg = true;
        }
        AudioManager.instance._VOICE_Destroy(new string[] { "System/Setting" });

        BtnActController.MsButtonFlg = true;
        Destroy(goSettingPanel);
        goSettingPanel = null;
        goGyroSettingBtn = null;
        goSoundSettingBtn = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Stops both leg animations and any pending Invoke of the two leg toggles, then puts both legs
    /// back on their first sprites. The name checks avoid assigning a sprite that is already set.
    /// </summary>
    public void changeLegSprite()
    {
        uisaLegLeft.enabled = false;
        uisaLegRight.enabled = false;
        
        if (IsInvoking("rightLegAnimationOnOff"))
        {
            CancelInvoke("rightLegAnimationOnOff");
        }
        if (IsInvoking("leftLegAnimationOnOff"))
        {
            CancelInvoke("leftLegAnimationOnOff");
        }


        if (uisLegRight.spriteName != "leg_rite1_1")
        {            
            uisLegRight.spriteName = "leg_rite1_1";
        }

        if (uisLegLeft.spriteName != "leg_left1_1")
        {            
            uisLegLeft.spriteName = "leg_left1_1";
        }

    }

    /// <summary>
    /// Shows or hides items 1 and up that still exist (flag 0 or 9), together with their counters;
    /// destroyed items have no objects and are skipped.
    /// </summary>
    public void itemOnOff(bool bOnOff)
    {
        for (int i = 0; i < gSEM.iMaxItemNum; i++)
        {
            if (gDM.iItemBreak[i] == 0 || gDM.iItemBreak[i] == 9)
            {
                if (i >= 1)
                {
                    goItem[i].SetActive(bOnOff);
                    goCounter[i].SetActive(bOnOff);
                }
            }
        }
    }

    /// <summary>
    /// Idle auto-tap, called from Update. Each leg whose item is destroyed (2 on the right, 4 on
    /// the left) starts a random walk animation, prefix 2 or 3 because Random.Range(2, 4) returns 2
    /// or 3. bAutoFlg makes the itemTap started by randomTap use its Auto branch.
    /// </summary>
    public void autoMove()
    {
        // Stops a running leg idle, which would otherwise disable the animations started below
        // when its 2-second wait ends.
        StopCoroutine("legAnimation");

        if (gDM.iItemBreak[2] == 1)
        {
            uisaLegRight.namePrefix="leg_rite" + UnityEngine.Random.Range(2, 4).ToString();
            uisaLegRight.enabled = true;
        }
        if (gDM.iItemBreak[4] == 1)
        {
            uisaLegLeft.namePrefix = "leg_left" + UnityEngine.Random.Range(2, 4).ToString();
            uisaLegLeft.enabled = true;
        }

        bAutoFlg = true;
        randomTap();
    }
    /// <summary>
    /// 女性キャラタップ時処理
    /// </summary>
    public IEnumerator girlTap()
    {
        // Tapping the character also taps a random item through randomTap. The pose below runs
        // only when no pose or arm animation is active. It lasts 1.5 seconds, and then each offset
        // is undone: goEdaWidget moves by (+5, -13) and back, and goUpperObj by (+1, -5) and back.
        if (gDM.iTutorialEndFlg == 0 || !bTapOKFlg)
        {
            yield break;
        }
        bGirlTapFlg = true;
        randomTap();
        girlTapSE();

        //移動中とアニメーション中はきかない
        if (!bGirlMoveFlg && !bArmAnimeFlg)
        {
            fNonTapTime = 0f;
            bNonTapTimeAddFlg = false;
            bGirlMoveFlg = true;
            StopCoroutine("armLeftAnimation");
            StopCoroutine("armRightAnimation");
            fLegChangeTimeAdd = 0f;
            // Stops the character's auto animation and plays the move clip.
            CM.autoAnimationStop();
            CM.AnimeName = "CharaStand@Move";
            CM.playAnimation();

            uisArmLeft.spriteName = "arm_left_2";
            uisArmRight.spriteName = "arm_rite_2";
            uisSodeLeft.spriteName = "sode_left1_2";

            goSodeLeft.transform.localPosition = tapPosSodeLeft;
            goSodeRight.transform.localPosition = tapPosSodeRight;

            goEdaWidget.transform.localPosition = new Vector3(goEdaWidget.transform.localPosition.x + 5f, goEdaWidget.transform.localPosition.y - 13f, 0f);
            goUpperObj.transform.localPosition = new Vector3(goUpperObj.transform.localPosition.x + 1f, goUpperObj.transform.localPosition.y - 5f, 0f);

            // A leg animates only once the item on that leg (2 on the right, 4 on the left) is
            // destroyed.
            if (gDM.iItemBreak[2] == 1)
            {
                uisaLegRight.ResetToBeginning();
                uisaLegRight.namePrefix = "leg_rite2";
                uisaLegRight.enabled = true;
            }
            if (gDM.iItemBreak[4] == 1)
            {
                uisaLegLeft.ResetToBeginning();
                uisaLegLeft.namePrefix = "leg_left2";
                uisaLegLeft.enabled = true;
            }
        }
        else
        {
            yield break;
        }
        yield return new WaitForSeconds(1.5f);
        // The Sode2 objects are put back here after the arm animations moved them.
        goSodeLeftBack.transform.localPosition = goSodeLeftBackPos;
        goSodeRightBack.transform.localPosition = goSodeRightBackPos;
        uisaLegLeft.enabled = false;
        uisaLegRight.enabled = false;

        uisLegRight.spriteName = "leg_rite1_1";
        uisLegLeft.spriteName = "leg_left1_1";

        goEdaWidget.transform.localPosition = new Vector3(goEdaWidget.transform.localPosition.x - 5f, goEdaWidget.transform.localPosition.y + 13f, 0f);
        goUpperObj.transform.localPosition = new Vector3(goUpperObj.transform.localPosition.x - 1f, goUpperObj.transform.localPosition.y + 5f, 0f);

        uisArmLeft.spriteName = "arm_left_1";
        uisArmRight.spriteName = "arm_rite_1";

        goSodeLeft.transform.localPosition = new Vector3(goSodeLeft.transform.localPosition.x - 5f, goSodeLeft.transform.localPosition.y+20f, 0f);
        goSodeRight.transform.localPosition= new Vector3(goSodeRight.transform.localPosition.x + 5f, goSodeRight.transform.localPosition.y+3f, 0f);
      
        bGirlMoveFlg = false;

        uisaSodeLeft.ResetToBeginning();
        uisaSodeLeft.enabled = false;
        goSodeLeft.transform.localPosition = goSodeLeftPos;
        uisSodeLeft.spriteName = "sode_left1_1";

        uisaSodeRight.ResetToBeginning();
        uisaSodeRight.enabled = false;
        goSodeRight.transform.localPosition = goSodeRightPos;
        uisSodeRight.spriteName = "sode_rite1_1";
    }

    /// <summary>
    /// Plays tapGirl1 to tapGirlN at volume 0.2, where N is gSEM.iGirlTapSENum; the int upper bound
    /// of Random.Range is exclusive, hence the + 1.
    /// </summary>
    private void girlTapSE()
    {
        int iBtnSENo = 0;
        //キャラタップ音
        iBtnSENo = UnityEngine.Random.Range(1, gSEM.iGirlTapSENum + 1);
        AudioManager.instance._SE_PlayVolume("tapGirl" + iBtnSENo.ToString(),0.2f);           
    }

    /// <summary>
    /// Starts itemTap on a random entry of gDM.iRandomTarget, the list of items that can still be
    /// tapped. Nothing happens before the tutorial ends, while taps are off, or during a boss. The
    /// list must hold at least one entry; with exactly one, that entry is used directly.
    /// </summary>
    public void randomTap()
    {
        if (gDM.iTutorialEndFlg == 0 || !bTapOKFlg || gDM.iMiddleBossFlg == 9 || gDM.iLastBossFlg == 9)
        {
            return;
        }
        // With entries {2, 5}, Random.Range(0, 2) picks index 0 or 1, so item 2 or item 5.
        if(gDM.iRandomTarget.Count >= 2)
		{
            iRandomNumber = gDM.iRandomTarget[UnityEngine.Random.Range(0, gDM.iRandomTarget.Count)];
        }
		else
		{
            iRandomNumber = gDM.iRandomTarget[0];
        }
        StartCoroutine("itemTap", iRandomNumber);        
    }

    /// <summary>
    /// Leg idle, started from Update. Each leg whose item is destroyed plays one of three random
    /// walk prefixes (Random.Range(1, 4) gives 1 to 3) for 2 seconds, then both legs stop and the
    /// character's hair clip is scheduled 2 seconds later.
    /// </summary>
    private IEnumerator legAnimation()
    {
        fLegChangeTimeAdd = 0f;
        if (gDM.iItemBreak[2] == 1)
        {
            uisaLegRight.namePrefix = "leg_rite" + UnityEngine.Random.Range(1, 4).ToString();
            uisaLegRight.enabled = true;
            
        }
        if (gDM.iItemBreak[4] == 1)
        {
            uisaLegLeft.namePrefix = "leg_left" + UnityEngine.Random.Range(1, 4).ToString();
            uisaLegLeft.enabled = true;
            
        }
        yield return new WaitForSeconds(2f);
        uisaLegRight.ResetToBeginning();
        uisaLegRight.enabled = false;
        uisaLegLeft.ResetToBeginning();
        uisaLegLeft.enabled = false;

        CM.AnimeName = "CharaStand@Hair";
        CM.Invoke("playAnimation", 2f);
    }
    /// <summary>
    /// Toggles the left leg animation; turning it off also rewinds it and shows the first leg
    /// sprite. It is referred to by name, and changeLegSprite cancels pending Invokes of it.
    /// </summary>
    private void leftLegAnimationOnOff()
    {
        if (uisaLegLeft.enabled)
        {
        uisaLegLeft.enabled = false;
        uisaLegLeft.ResetToBeginning();
        uisLegLeft.spriteName = "leg_left1_1";
        }
        else
        {
            uisaLegLeft.enabled = true;
        }
        
    }
    /// <summary>
    /// Right-leg version of leftLegAnimationOnOff.
    /// </summary>
    private void rightLegAnimationOnOff()
    {
        if (uisaLegRight.enabled)
        {
            uisaLegRight.enabled = false;
            uisaLegRight.ResetToBeginning();
            uisLegRight.spriteName = "leg_rite1_1";
        }
        else
        {
            uisaLegRight.enabled = true;
        }

    }

    /// <summary>
    /// アイテムタップ時処理
    /// </summary>
    /// <param name="iTargetNo">タップ対象のアイテム番号</param>
    /// <returns></returns>
    public IEnumerator itemTap(int iTargetNo = 0)
    {                
        // Guards: before the tutorial ends only item 0 can be tapped, taps must be allowed, and an
        // item with nothing left is ignored, so a tap that arrives during its break effect does
        // nothing.
        if((gDM.iTutorialEndFlg == 0 && iTargetNo != 0) || !bTapOKFlg || iItemValue[iTargetNo] - gDM.iItemTapValue[iTargetNo] <= 0){
            yield break;
        }
        resetMabataki();
        fLegChangeTimeAdd = 0f;
        
        // The tap value grows by gSEM.iTapKeisu, which can be greater than 1 after a clear or
        // during a fever, so it can pass the endurance; changeLabelForTap clamps the shown number
        // at 0.
        gDM.iItemTapValue[iTargetNo]+=gSEM.iTapKeisu;
        // This key has a space after iItem, and callItems and dataResetPrefs write it with the
        // same spelling; the Break key below has no space.
        PlayerPrefs.SetInt("iItem " + iTargetNo.ToString() + "TapValue", gDM.iItemTapValue[iTargetNo]);
        PlayerPrefs.Save();
        fTapPer = (float)gDM.iItemTapValue[iTargetNo] / (float)iItemValue[iTargetNo];

        fNonTapTime = 0f;
        bNonTapTimeAddFlg = false;

        string serifType = string.Empty;
        // The line set and side effects depend on where the tap came from. Auto, from autoMove,
        // plays a sound, waits 1.5 seconds and runs the character's auto animation for 15 seconds.
        // GirlTap only cancels a pending autoMove Invoke. A plain tap plays a tap sound and picks
        // Rare or ItemTap.
        if(bAutoFlg)
        {
            AudioManager.instance._SE_PlayVolume("jari", 0.3f);
            serifType = "Auto";
            yield return new WaitForSeconds(1.5f);
            CM.StartCoroutine("autoAnimationStart", iTargetNo);            
            CM.Invoke("autoAnimationStop", 15f);
            tapSE();
        }
        else if(bGirlTapFlg)
        {
            if (IsInvoking("autoMove"))
            {
                CancelInvoke("autoMove");
            }            
                serifType = "GirlTap";
        }
        else
        {
            tapSE();
            if (IsInvoking("autoMove"))
            {
                CancelInvoke("autoMove");
            }

            //以下3.4.5.が解除された場合はレアセリフ
            if (gDM.iItemBreak[3] == 1 && gDM.iItemBreak[4] == 1 && gDM.iItemBreak[5] == 1 && gDM.iItemTapValue[iTargetNo] % 5 == 0)
            {
                // Rare needs items 3, 4 and 5 all destroyed and a tap value that is a multiple of
                // 5: 35 gives Rare and 36 gives ItemTap. With a coefficient above 1, some
                // multiples are stepped over.
                serifType = "Rare";
            }
            else
            {
                serifType = "ItemTap";
            }
        }
        
        GameObject particles = (GameObject)Instantiate(goTapEffect);
        MyMethod.setParrent(ref particles, ref goUIPanel,Vector3.one, Vector3.zero, "Under");
        // Gauge update, for example 45 taps of 60 leave fillAmount 0.25.
        uisGuage[iTargetNo].fillAmount = 1f - fTapPer;

        switch (iTargetNo)
        {
            case 0:
                changeLabelForTap(uilCounter0, iItemValue[iTargetNo], gDM.iItemTapValue[iTargetNo]);
                effectPos = new Vector3(0f, 0f, 0f);
                break;
            case 1:
                changeLabelForTap(uilCounter1, iItemValue[iTargetNo], gDM.iItemTapValue[iTargetNo]);
                effectPos = Item1Pos;
                break;
            case 2:
                changeLabelForTap(uilCounter2, iItemValue[iTargetNo], gDM.iItemTapValue[iTargetNo]);
                effectPos = Item2Pos;
                break;
            case 3:
                changeLabelForTap(uilCounter3, iItemValue[iTargetNo], gDM.iItemTapValue[iTargetNo]);
                effectPos = Item3Pos;
                break;
            case 4:
                changeLabelForTap(uilCounter4, iItemValue[iTargetNo], gDM.iItemTapValue[iTargetNo]);
                effectPos = Item4Pos;
                break;
            case 5:
                changeLabelForTap(uilCounter5, iItemValue[iTargetNo], gDM.iItemTapValue[iTargetNo]);
                effectPos = Item5Pos;
                break;
            default:
                break;
        }
        particles.transform.localPosition = effectPos;
        StartCoroutine("shakeItem", iTargetNo);
        
        
        // The item is used up: it is marked destroyed and saved, taps and button input are
        // blocked, breakEffect starts and the item is removed from the random list. breakEffect
        // returns at once if another break effect is already running.
        if (iItemValue[iTargetNo] - gDM.iItemTapValue[iTargetNo] <= 0)
        {
            BtnActController.MsButtonFlg = false;
            gDM.iItemBreak[iTargetNo] = 1;
            PlayerPrefs.SetInt("iItem" + iTargetNo.ToString() + "Break", 1);
            PlayerPrefs.Save();
            StartCoroutine("breakEffect", iTargetNo);
            bTapOKFlg = false;

            for (int i = gDM.iRandomTarget.Count - 1; i >= 0; i--)
            {
                if (gDM.iRandomTarget[i] == iTargetNo)
                {
                    gDM.iRandomTarget.RemoveAt(i);
                }
            }
        }
        //fTapPerが閾値を超え、かつタップで壊されている場合は割れた画像に置き換え
        else if (fTapPer >= gSEM.fBreakImgPersent && gDM.iItemBreak[iTargetNo] == 0)
        {
            // The first time gSEM.fBreakImgPersent is reached (flag 0) the item is marked cracked
            // (9). After the tutorial, items 1, 2, 4 and 5 lose their fuda and show fire for 2
            // seconds, with a second fire at (186, 264) for item 1's second fuda. Item 0 instead
            // fades and is swapped for its _Break prefab, and item 3 only gets the flag.
            gDM.iItemBreak[iTargetNo] = 9;
            PlayerPrefs.SetInt("iItem" + iTargetNo.ToString() + "Break", 9);

            if (gDM.iTutorialEndFlg == 1 && iTargetNo != 3 && iTargetNo != 0)
            {
                // Removes the fire of an earlier crack, so goBreakFire tracks only one.
                if (goBreakFire)
                {
                    Destroy(goBreakFire);
                    goBreakFire = null;
                }

                goBreakFire = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Item/Break/BreakFire", goUIPanel.transform,Vector3.one,effectPos);
                AudioManager.instance._SE_Play("Fire");
                goFuda[iTargetNo].SetActive(false);
                GameObject goBreakFireRight = null;
                if (iTargetNo == 1)
                {
                    goFuda[gSEM.iMaxItemNum].SetActive(false);
                    goBreakFireRight = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Item/Break/BreakFire", goUIPanel.transform, Vector3.one, new Vector3(186f,264f,0f));
                }
                yield return new WaitForSeconds(1f);

                if (goBreakFire)
                {
                    TweenAlpha.Begin(goBreakFire, 1f, 0f);
                }
                if (goBreakFireRight)
                {
                    TweenAlpha.Begin(goBreakFireRight, 1f, 0f);
                }
                
                yield return new WaitForSeconds(1f);

                Destroy(goBreakFire);
                goBreakFire = null;
                Destroy(goBreakFireRight);
                goBreakFireRight = null;                    

                bNonTapTimeAddFlg = true;

                // bNonTapTimeAddFlg is set back only once the fire has finished, so the idle
                // timers stay off while it plays.
                GCtalkingframemanager.StartTalking("ItemTapChangeImg");
            }
            else if (iTargetNo == 0)
            {
                TweenAlpha.Begin(goItem[iTargetNo], 0.5f, 0f);
                yield return new WaitForSeconds(0.5f);
                Destroy(goItem[iTargetNo]);
                goItem[iTargetNo] = null;

                // The PartsN children of the broken prefab replace the old entries in goItemChild,
                // so shakeItem moves the new object.
                goParent = setItemParent(iTargetNo);
                goItem[iTargetNo] = (GameObject)Instantiate(Resources.Load("Prefabs/GameSecne/Item/Break/Item" + iTargetNo.ToString() + "_Break"));
                MyMethod.setParrent(ref goItem[iTargetNo], ref goParent, Vector3.one, goItem[iTargetNo].transform.localPosition);

                iItemChildNum[iTargetNo] = goItem[iTargetNo].transform.childCount;

                int iPartsNo = 0;
                for (int i = 0; i < iItemChildNum[iTargetNo]; i++)
                {
                    iPartsNo = i + 1;

                    goItemChild[iTargetNo, i] = goItem[iTargetNo].transform.FindChild("Parts" + iPartsNo.ToString()).gameObject;
                    
                    goItemChildPos[iTargetNo, i] = goItemChild[iTargetNo, i].transform.localPosition;
                }
            }
        }
        else
        {

            // Ordinary tap after the tutorial: the idle timer resumes and the character speaks,
            // using the fever lines while a fever is running.
            if (gDM.iTutorialEndFlg == 1)
            {
                bNonTapTimeAddFlg = true;
                
                //ボイスに制限がかかっていない時のみ
                if (GCtalkingframemanager.bVoiceOKFlg)
                {
                    if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg)
                    {
                        GCtalkingframemanager.StartTalking("FeverTime");
                    }
                    else
                    {
                        GCtalkingframemanager.StartTalking(serifType);
                    }
                }
            }
            else if (fTapPer > 0.1f && goTutorialPanel.activeSelf)
            {                
                // In the tutorial the instruction panel hides once more than 10% is used: with
                // endurance 20, the third tap gives 0.15.
                goTutorialPanel.SetActive(false);
            }
        }
        bAutoFlg = false;
        bGirlTapFlg = false;

        // Cleanup one second later: the particles are removed, the face timer restarts its count,
        // the leg animations stop, and the character returns to the hair clip 2 seconds
        // afterwards.
        yield return new WaitForSeconds(1f);
        Destroy(particles);
        particles = null;
        fBlinkTime = 0f;

        if (gDM.iItemBreak[2] == 1)
        {
            uisaLegRight.ResetToBeginning();
            uisaLegRight.enabled = false;
        }
        if (gDM.iItemBreak[4] == 1)
        {
            uisaLegLeft.ResetToBeginning();
            uisaLegLeft.enabled = false;
        }
        CM.StopAnimation();
        CM.AnimeName = "CharaStand@Hair";
        CM.Invoke("playAnimation", 2f);
    }

    /// <summary>
    /// Shakes the children of the tapped item for 0.2 seconds and then restores their saved
    /// positions. Outside a fever only the target moves; during a fever every remaining item from 1
    /// up and the whole panel shake. With ints, Random.Range(-1, 1) gives -1 or 0, and 0 is changed
    /// to 1. The sign multiplies the running amplitude, so two -1 draws in a row make it positive
    /// again.
    /// </summary>
    private IEnumerator shakeItem(int iTargetNo)
    {
        fShakeX = 0.02f;
        fShakeY = 0.01f;
        if (!FTM.bFeverTimeFlg && !FTM.bSuperFeverTimeFlg)
        {
            for (int i = 0; i < iItemChildNum[iTargetNo]; i++)
            {
                // For item 0 only child 0 shakes, because its other children run looping path
                // tweens.
                if (iTargetNo > 0 || (iTargetNo == 0 && i == 0))
                {
                    //-1 or 1かける数値決定
                    iShakeKeisu = UnityEngine.Random.Range(-1, 1);
                    if (iShakeKeisu == 0)
                    {
                        iShakeKeisu = 1;
                    }

                    fShakeX = fShakeX * iShakeKeisu;
                    fShakeY = fShakeY * iShakeKeisu;
                    iTween.ShakePosition(goItemChild[iTargetNo, i], iTween.Hash("x", fShakeX, "y", fShakeY, "time", 0.1f, "easeType", "linear"));
                }
            }

            // Only intact items (flag 0) other than 0 and 3 have a fuda TweenRotation to run; item
            // 1 also runs its second one.
            if (gDM.iItemBreak[iTargetNo] == 0 && iTargetNo != 3 && iTargetNo != 0)
            {
                trFuda[iTargetNo].enabled = true;
                //1番は札が2つあるので二つ目も揺らす
                if (iTargetNo == 1)
                {
                    trFuda[gSEM.iMaxItemNum].enabled = true;
                }
            }
                 
            yield return new WaitForSeconds(0.2f);            
            for (int i = 0; i < iItemChildNum[iTargetNo]; i++)
            {
                if (iTargetNo > 0 || (iTargetNo == 0 && i == 0))
                {
                    goItemChild[iTargetNo, i].transform.localPosition = goItemChildPos[iTargetNo, i];
                }
            }
                                                
            if (gDM.iItemBreak[iTargetNo] == 0 && iTargetNo != 3 && iTargetNo != 0)
            {
                trFuda[iTargetNo].enabled = false;
                //1番は札が2つあるので二つ目もリセット
                if (iTargetNo == 1)
                {                    
                    trFuda[gSEM.iMaxItemNum].enabled = false;
                }
            }
        }
        else
        {
            // The fever shake loop starts at 1, so item 0 is not shaken here, although the restore
            // loop below starts at 0.
            for (int i = 1; i < gSEM.iMaxItemNum; i++)
            {
                if (gDM.iItemBreak[i] != 1)
                {
                    for (int j = 0; j < iItemChildNum[i]; j++)
                    {
                        //-1 or 1かける数値決定
                        iShakeKeisu = UnityEngine.Random.Range(-1, 1);
                        if (iShakeKeisu == 0)
                        {
                            iShakeKeisu = 1;
                        }

                        fShakeX = fShakeX * iShakeKeisu;
                        fShakeY = fShakeY * iShakeKeisu;

                        iTween.ShakePosition(goItemChild[i, j], iTween.Hash("x", fShakeX, "y", fShakeY, "time", 0.1f, "easeType", "linear"));

                        // In the fever branch the fuda rotate only when the tapped item is not
                        // item 0.
                        if (gDM.iItemBreak[i] == 0 && i != 3 && iTargetNo != 0)
                        {
                            trFuda[i].enabled = true;
                        }
                    }
                }
            }

            iTween.ShakePosition(goUIPanel, iTween.Hash("x", fShakeX, "y", fShakeY, "time", 0.1f, "easeType", "linear"));

            yield return new WaitForSeconds(0.2f);            
            for (int i = 0; i < gSEM.iMaxItemNum; i++)
            {
                if (gDM.iItemBreak[i] != 1)
                {
                    for (int j = 0; j < iItemChildNum[i]; j++)
                    {
                        iTween.Stop(goItemChild[i, j]);
                        goItemChild[i, j].transform.localPosition = goItemChildPos[i, j];

                        if (gDM.iItemBreak[i] == 0 && i != 3 && iTargetNo != 0)
                        {
                            trFuda[i].enabled = false;
                        }

                    }
                }

            }
            // The panel shake is undone by setting the panel back to the origin.
            goUIPanel.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Starts ending iTargetNo. It stops the timers and the face cycle, removes the character (or
    /// only hides it when the ending is played from the gallery), hides the scene, and covers it
    /// with a white layer and a mask. After one second, iGalleryNum plays the true ending; any
    /// other number plays END&lt;n&gt; music and the ED&lt;n&gt; prefab, fades the white layer and
    /// hands the text to EDTalk.
    /// </summary>
    private IEnumerator endingPlay(int iTargetNo)
    {
        if (bEndingPlay)
        {
            yield break;
        }
        bEndingPlay = true;

        FTM.showHideFeverBtn(false);        
        FTM.bTimeAddFlg = false;
        bNonTapTimeAddFlg = false;
        bMabatakiFlg = false;

        //瞬きやってる場合止める
        StopCoroutine("WaitForIt");
        StopCoroutine("moveEyes");
        fBlinkTime = 0f;

        // From the gallery the character is kept for the return; otherwise it is destroyed, and
        // dataResetPrefs rebuilds it later.
        if (!gDM.bGalleryFlg)
        {           
            Destroy(goCharaStand);
            goCharaStand = null;
            Destroy(goItemSholder);
            goItemSholder = null;
            Destroy(goUpperObj);
            goUpperObj = null;
            Resources.UnloadUnusedAssets();
        }
        else
        {
            goCharaStand.SetActive(false);
            goUpperObj.SetActive(false);

        }
        //ギャラリーからのプレイの場合はoverlayが二重に出来る
        if (goOverlay)
        {
            goOverlay.SetActive(false);
        }
        goBg.SetActive(false);
        itemOnOff(false);
        goSettingBtn.SetActive(false);
        goEDWhite = MyMethod._ObjectInstanceStartRetrun("Prefabs/WhiteForOpEd", goUIPanel.transform);
        goMask = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/EDMask", goUIPanel.transform);
        yield return new WaitForSeconds(1f);
        if (iTargetNo == gDM.iGalleryNum)
        {
            StartCoroutine("playTrueEnd");
        }
        else
        {
            AudioManager.instance._BGM_StopALL();
            AudioManager.instance._BGM_DestroyALL();
            AudioManager.instance._BGM_SetData("END" + iTargetNo.ToString(), false, 0.15f, true);
            AudioManager.instance._BGM_Play("END" + iTargetNo.ToString());
            goED = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/ED" + iTargetNo.ToString(), goUIPanel.transform);
            TweenAlpha.Begin(goEDWhite, 1f, 0f);
            yield return new WaitForSeconds(1f);


            GCtalkingframemanager.StartCoroutine("EDTalk", iTargetNo);
        }
    }

    /// <summary>
    /// True ending: TRUE music, a copy of Bg1 at depth 15000 as a backdrop, the TrueED character
    /// with its eye and image parts, and EDTalk with iGalleryNum. The ending button stays hidden
    /// and button input stays blocked until 1.5 seconds after the talk starts.
    /// </summary>
    private IEnumerator playTrueEnd()
    {
        AudioManager.instance._BGM_StopALL();
        AudioManager.instance._BGM_DestroyALL();
        AudioManager.instance._BGM_SetData("TRUE", false, 0.15f, true);
        AudioManager.instance._BGM_Play("TRUE");

        goEDDummyBg = MyMethod._ObjectInstanceStartRetrun("Prefabs/Bg1", goUIPanel.transform);
        var uisEDDummyBg = goEDDummyBg.GetComponent<UISprite>();
        uisEDDummyBg.depth = 15000;
        
        BtnActController.MsButtonFlg = false;
        yield return new WaitForSeconds(1f);

        TweenAlpha.Begin(goEDWhite, 1f, 0f);
        yield return new WaitForSeconds(1f);
        goEDChara = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/TrueED", goUIPanel.transform);
        gbmEDChara = goEDChara.GetComponent<GameButtonManager>();
        goEDCharaEye = goEDChara.transform.FindChild("Eyes").gameObject;
        uisEDCharaEye = goEDCharaEye.GetComponent<UISprite>();
        goEDCharaEye2 = goEDChara.transform.FindChild("Eyes2").gameObject;
        uisEDCharaEye2 = goEDCharaEye2.GetComponent<UISprite>();
        goEDCharaImg = goEDChara.transform.FindChild("Img").gameObject;
        
        GCtalkingframemanager.StartCoroutine("EDTalk", gDM.iGalleryNum);        
        GCtalkingframemanager.goEDBtn.SetActive(false);

        yield return new WaitForSeconds(1.5f);        
        BtnActController.MsButtonFlg = true;        
        GCtalkingframemanager.goEDBtn.SetActive(true);
    }

    /// <summary>
    /// Removes a regular ending: voice, text, button and white layer go at once, then goED and
    /// goMask fade over one second and are destroyed. It does nothing unless both exist.
    /// </summary>
    private IEnumerator delEndingObj()
    {
        if (goED && goMask)
        {
            AudioManager.instance._VOICE_DestroyALL();
            Destroy(GCtalkingframemanager.goSerifED);
            GCtalkingframemanager.goSerifED = null;
            Destroy(GCtalkingframemanager.goEDBtn);
            GCtalkingframemanager.goEDBtn = null;
            Destroy(goEDWhite);
            goEDWhite = null;
            TweenAlpha.Begin(goED, 1f, 0f);
            TweenAlpha.Begin(goMask, 1f, 0f);
            yield return new WaitForSeconds(1f);
            Destroy(goED);
            goED = null;
            Destroy(goMask);
            goMask = null;
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Handles leaving an ending. From the gallery it removes the ending objects and restores the
    /// background, BGM and overlay. Otherwise it shows an interstitial, waits until the voice ends
    /// plus 0.5 seconds, then shows the clear logo, plays the clear voice and adds the reset
    /// button. In both cases it clears bEndingPlay; after a first-time play the ED objects remain
    /// until dataResetPrefs removes them.
    /// </summary>
    private IEnumerator endingTap(int iTargetNo)
    {
        if (gDM.bGalleryFlg)
        {
            StartCoroutine("delEndingObj");
        }
        //初回プレイ時はクリアメッセージを表示する
        if (!gDM.bGalleryFlg)
        {
            AdsManager.instance.ctrlShowInters(true, 9999f);
            
            if (GCtalkingframemanager.goSerifED)
            {
                Destroy(GCtalkingframemanager.goEDBtn);
                GCtalkingframemanager.goEDBtn = null;
                Destroy(GCtalkingframemanager.goSerifED);
                GCtalkingframemanager.goSerifED = null;
            }
            BtnActController.MsButtonFlg = false;
            yield return new WaitForSeconds(GCtalkingframemanager.fVoiceLength + 0.5f);
            goClearLogo = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/ClearLogo", goUIPanel.transform);
            yield return new WaitForSeconds(0.7f);

            GCtalkingframemanager.bVoiceOKFlg = true;
            GCtalkingframemanager.playVoice("ED/clear", 1f);

            BtnActController.MsButtonFlg = true;
            goClearResetBtn = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/BtnClearResetWigdet", goUIPanel.transform);

            // iFirstEDFlg makes ClearMsg appear only on the first clear; after that, GalleryMsg
            // appears instead when the final ending has just been unlocked.
            if (PlayerPrefs.GetInt("iFirstEDFlg") == 0)
            {
                goClearMsg = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/ClearMsg", goUIPanel.transform);
                PlayerPrefs.SetInt("iFirstEDFlg", 1);
                PlayerPrefs.Save();
            }
            else if (bTrueEDApFlg)
            {
                goGalleryMsg = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/GalleryMsg", goUIPanel.transform);
                bTrueEDApFlg = false;
            }
        }
        //ギャラリーからのプレイの場合は背景等を再び表示
        else
        {
            goBg.SetActive(true);
            PlayBGM();
            goOverlay.SetActive(true);
        }
        

        bEndingPlay = false;
    }

    /// <summary>
    /// Two-step exit from the true ending. Step 1 removes the text, shows hearts for 2 seconds and
    /// the ED6Logo, and rewires gbmEDChara so that its next call passes 2 to this method. Step 2
    /// restores the scene, fades and removes the ending objects, plays the hourly BGM and shows the
    /// character again when not in the gallery.
    /// </summary>
    private IEnumerator endTrueEnding(int iStep)
    {
        if (iStep == 1)
        {
            AudioManager.instance._VOICE_DestroyALL();
            Destroy(GCtalkingframemanager.goSerifED);
            GCtalkingframemanager.goSerifED = null;
            Destroy(GCtalkingframemanager.goEDBtn);
            GCtalkingframemanager.goEDBtn = null;
            Destroy(goMabuta);
            goMabuta = null;

            goHearts = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/Hearts", goUIPanel.transform);
            Destroy(goHearts, 2f);
            goHearts = null;

            goEDLogo = MyMethod._ObjectInstanceStartRetrun("Prefabs/ED/ED6Logo", goUIPanel.transform);
            gbmEDChara.intArgument = 2;
            gbmEDChara.functionName = "endTrueEnding";
        }
        else if (iStep == 2)
        {
            goOverlay.SetActive(true);
            goBg.SetActive(true);
            goSettingBtn.SetActive(true);            
            // Shows again the items that are still intact or cracked, from index 1, together with
            // their counters.
            for (int i = 0; i < gSEM.iMaxItemNum; i++)
            {
                if (gDM.iItemBreak[i] == 0 || gDM.iItemBreak[i] == 9)
                {
                    if (i >= 1)
                    {
                        goItem[i].SetActive(true);
                        goCounter[i].SetActive(true);
                    }
                }                
            }            
            Destroy(goEDWhite);
            goEDWhite = null;
            Destroy(goEDChara);
            goEDChara = null;
            Destroy(goEDDummyBg);
            goEDDummyBg = null;            
            // Clears every iTween path; breakEffect does the same when it removes the fairy.
            iTweenPath.paths.Clear();
            Destroy(goTrueEDBg);
            goTrueEDBg = null;
            TweenAlpha.Begin(goMask, 1f, 0f);
            TweenAlpha.Begin(goEDLogo, 1f, 0f);
            yield return new WaitForSeconds(1f);
            Destroy(goEDLogo);
            goEDLogo = null;
            Destroy(goMask);
            goMask = null;
            Destroy(goHearts);
            goHearts = null;

            Resources.UnloadUnusedAssets();
            PlayBGM();
            //ギャラリーからではない場合はキャラ等を再び表示する
            if (!gDM.bGalleryFlg)
            {
                goCharaStand.SetActive(true);
                FTM.showHideFeverBtn(true);
                goUpperObj.SetActive(true);
            }
            bEndingPlay = false;
        }
    }

    /// <summary>
    /// Like changeLabel but clamped at 0, since a coefficient above 1 can overshoot: endurance 50
    /// and tap value 52 show 0.
    /// </summary>
    private void changeLabelForTap(UILabel uilCounter, int iEnduranceValue, int iTapValue)
    {
        iRemainingNo = 0;
        iRemainingNo = iEnduranceValue - iTapValue;
        
        //マイナスの数値になった場合は０に修正
        if (iRemainingNo < 0)
        {
            iRemainingNo = 0;
        }
        sRemainingNo = iRemainingNo.ToString();

        sEnduranceValue = iEnduranceValue.ToString();
        sAfterValue = sRemainingNo.Substring(sRemainingNo.Length - 1, 1);
        uilCounter.text = sRemainingNo;        
    }

    /// <summary>
    /// Destroy sequence for an item. It stops the fairy, the fire, the fever display, the settings
    /// panel and the dialogue, sets the boss flags, then plays the break effect, the chain and the
    /// white flash (about 4.5 seconds) before destroying the item and its counter. After the
    /// tutorial item it shows the tutorial end panel. Otherwise it resumes timers and fever, speaks
    /// ItemBreak, and starts a boss intro if chkBossBattle set a flag.
    /// </summary>
    private IEnumerator breakEffect(int iTargetNo)
    {
        if (bEffectFlg)
        {
            yield break;
        }

        bEyesMoveFlg = true;
        bTapOKFlg = false;
        GCtalkingframemanager.bVoiceOKFlg = false;

        if (FTM.goFairy)
        {
            Destroy(FTM.goFairy);
            FTM.goFairy = null;
            AudioManager.instance._SE_Stop(new string[] { "Fairy" });
            AudioManager.instance._SE_Destroy(new string[] { "Fairy" });
            AudioManager.instance._SE_Stop(new string[] { "fly1" });
            AudioManager.instance._SE_Destroy(new string[] { "fly1" });
            iTweenPath.paths.Clear();

        }
        if (goBreakFire)
        {
            Destroy(goBreakFire);
            goBreakFire = null;
        }

        if (FTM.IsInvoking("delFairy"))
        {
            FTM.CancelInvoke("delFairy");
        }
        
        FTM.bTimeAddFlg = false;

        if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg)
        {
            FTM.bFeverTimeMinusFlg = false;
            FTM.goGuage.SetActive(false);
        }
        FTM.showHideFeverBtn(false);
        bNonTapTimeAddFlg = false;
        bEffectFlg = true;

        if (FTM.goWakuMsg && FTM.goWakuWindow)
        {
            FTM.goWakuMsg.SetActive(false);
            FTM.goWakuWindow.SetActive(false);
        }
        bMabatakiFlg = false;
        //瞬きやってる場合止める
        StopCoroutine("WaitForIt");
        StopCoroutine("moveEyes");
        fBlinkTime = 0f;
        
        if (goSettingPanel)
        {
            closeSettingPanel();
        }
        GCtalkingframemanager.hideSerif();
        

        switch (iTargetNo)
        {
            case 0:
                effectPos = new Vector3(0f, 0f, 0f);                
                break;
            case 1:
                effectPos = Item1Pos;                
                break;
            case 2:
                effectPos = Item2Pos;               
                break;
            case 3:
                effectPos = Item3Pos;                
                break;
            case 4:
                effectPos = Item4Pos;               
                break;
            case 5:
                effectPos = Item5Pos;                
                break;
            default:
                break;
        }

        //初回プレイかどうかで処理分け
        if (gDM.iTutorialEndFlg == 0)
        {
            // The tutorial result is saved to PlayerPrefs first; gDM's in-memory fields change
            // only after the effect, further down.
            PlayerPrefs.SetInt("iTutorialEndFlg", 1);
            PlayerPrefs.SetInt("iItem0Break", 1);
            PlayerPrefs.Save();
        }
        else
        {
            // Sets gDM's boss flags now; they are acted on once the effect ends.
            chkBossBattle(iTargetNo);            
        }

        goBreakEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Common/Effect/BreakEffect"));
        MyMethod.setParrent(ref goBreakEffect, ref goUIPanel,Vector3.one,effectPos);
        AudioManager.instance._SE_Play ("kaijyo");
        yield return new WaitForSeconds(1.5f);
        goBreakChain = MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/Effect/BreakChain", goUIPanel.transform,Vector3.one,effectPos);
        AudioManager.instance._SE_PlayVolume ("syakin",0.2f);
        goWhite = MyMethod._ObjectInstanceStartRetrun("Prefabs/White", goUIPanel.transform);
        TweenAlpha.Begin(goWhite, 1f, 1f);
        yield return new WaitForSeconds(1f);

        TweenAlpha.Begin(goBreakChain, 1f, 0f);
        yield return new WaitForSeconds(1f);

        TweenAlpha.Begin(goBreakEffect, 1f, 0f);
        yield return new WaitForSeconds(1f);

        
        TweenAlpha.Begin(goWhite, 2f, 0f);
        // The item and its counter are destroyed while the white layer is at full alpha, before it
        // fades over the next 2 seconds.
        Destroy(goItem[iTargetNo]);
        goItem[iTargetNo] = null;
        Destroy(goCounter[iTargetNo]);
        goCounter[iTargetNo] = null;
        
        Destroy(goBreakChain, 1f);
        goBreakChain = null;        
        Destroy(goWhite, 2f);
        goWhite = null;
        Destroy(goBreakEffect, 1f);
        goBreakEffect = null;

        Resources.UnloadUnusedAssets();

        //初回プレイのみ
        if (gDM.iTutorialEndFlg == 0)
        {
            // gDM is updated only now, and the TutorialEndPanel replaces the old tutorial panel.
            gDM.iItemBreak[0] = 1;
            gDM.iTutorialEndFlg = 1;

            Destroy(goTutorialPanel);
            goTutorialPanel = null;

            Resources.UnloadUnusedAssets();

            goTutorialPanel = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Tutorial/TutorialEndPanel", goUIPanel.transform,Vector3.one,new Vector3(0f,-100f,0f));
            AudioManager.instance._SE_Play ("window");
        }
        else
        {
            FTM.bTimeAddFlg = true;
            bNonTapTimeAddFlg = true;

            bEyesMoveFlg = false;

            if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg)
            {
                FTM.bFeverTimeMinusFlg = true;
                FTM.goGuage.SetActive(true);
                FTM.goWakuMsg.SetActive(true);                
                FTM.goWakuWindow.SetActive(true);
            }
            GCtalkingframemanager.StartTalking("ItemBreak");
            bTapOKFlg = true;
            // Destroying item 3 turns the face timer on.
            if (iTargetNo == 3)
            {
                bMabatakiFlg = true;
                fBlinkTime = 0f;
            }
            FTM.showHideFeverBtn(true);

            // The last boss is started first if both flags are 9.
            if(gDM.iLastBossFlg == 9)
            {
                StartCoroutine("lastBossApper");
            }
            else if (gDM.iMiddleBossFlg == 9)
            {
                StartCoroutine("middleBossApper");
            }

        }
        
        // Refreshes the background and music in case the hour changed during play.
        callBgAndBGM(false);        
        BtnActController.MsButtonFlg = true;
        bEffectFlg = false;
        GCtalkingframemanager.bVoiceOKFlg = true;
    }

    /// <summary>
    /// ブレイク数が中ボス数に達したら中ボスフラグON
	/// ラストボス数に達したらラストボスフラグON
    /// </summary>
    /// <param name="iTargetNo"></param>
    private void chkBossBattle(int iTargetNo)
    {
        // Counts destroyed items from index 1 (item 0 is excluded) and stops at the first
        // threshold met. With iMiddleBossNum 2, iLastBossNum 4 and items 1, 2 and 4 destroyed, the
        // count reaches 2 at item 2 and sets the middle flag if it is 0. If the middle flag is not
        // 0, counting goes on to 3 and no flag is set. The last flag also saves iTargetNo as
        // iLastTarget, the ending used if the last boss is beaten.
        int iBreakNum = 0;
        //2番から
        for (int i = 1; i < gSEM.iMaxItemNum; i++)
        {
            if (gDM.iItemBreak[i] == 1)
            {
                iBreakNum++;
                if (iBreakNum == gSEM.iLastBossNum)
                {
                    //ラストボスフラグ９のため、アプリ終了時に9のボスがいたら起動時ラストボスを強制で見せる
                    gDM.iLastBossFlg = 9;
                    PlayerPrefs.SetInt("iLastTarget", iTargetNo);
                    PlayerPrefs.SetInt("iLastBossFlg", 9);

                    PlayerPrefs.Save();
                    break;
                }

                //中ボスフラグ９
                else if (iBreakNum == gSEM.iMiddleBossNum && gDM.iMiddleBossFlg == 0)
                {
                    gDM.iMiddleBossFlg = 9;
                    PlayerPrefs.SetInt("iMiddleBossFlg", 9);
                    PlayerPrefs.Save();
                    break;
                }               
            }
        }
    }

    /// <summary>
    /// Middle boss intro. It pauses the fever display and counters, blocks taps and timers, sets
    /// other face sprites and stops all audio. After 1.5 seconds come the alert and red flashes;
    /// 1.5 seconds later the rope; 1 second later the boss with its Parts6 and Parts7 fuda; and
    /// after 4 more seconds the BGM and message.
    /// </summary>
    private IEnumerator middleBossApper()
    {
        if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg)
        {
            FTM.bFeverTimeMinusFlg = false;
            FTM.goGuage.SetActive(false);

            if (FTM.goWakuMsg && FTM.goWakuWindow)
            {
                FTM.goWakuMsg.SetActive(false);
                FTM.goWakuWindow.SetActive(false);
            }
        }
        for (int i = 0; i < gSEM.iMaxItemNum; i++)
        {
            if (goCounter[i])
            {
                goCounter[i].SetActive(false);
            }
        }
	
        GCtalkingframemanager.hideSerif();
        FTM.bTimeAddFlg = false;
        bNonTapTimeAddFlg = false;
        bTapOKFlg = false;

        FTM.showHideFeverBtn(false);
        goSettingBtn.SetActive(false);
        uisMabuta.spriteName = "face_mabuta2";
        uisEyebrows.spriteName = "face_eyebrows4";
        uisMouth.spriteName = "face_mouth5";

        AudioManager.instance._Audio_StopALL();
        AudioManager.instance._Audio_DestroyALL();

        yield return new WaitForSeconds(1.5f);
        AudioManager.instance._SE_Play("alert");
        StartCoroutine("playRedBg");
        yield return new WaitForSeconds(1.5f);
        AudioManager.instance._SE_Play("MiddleBoss");
        goMiddleBossRope = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/MiddleBoss/MiddleBossRope", goUIPanel.transform);
        v3MiddleBossRope = goMiddleBossRope.transform.localPosition;
        yield return new WaitForSeconds(1f);
        goMiddleBoss = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/MiddleBoss/MiddleBoss", goUIPanel.transform);
        v3MiddleBoss = goMiddleBoss.transform.localPosition;
        goMiddleBossFuda1 = goMiddleBoss.transform.FindChild("Parts6").gameObject;
        trMiddleBossFuda1 = goMiddleBossFuda1.GetComponent<TweenRotation>();
        goMiddleBossFuda2 = goMiddleBoss.transform.FindChild("Parts7").gameObject;
        trMiddleBossFuda2 = goMiddleBossFuda2.GetComponent<TweenRotation>();
        yield return new WaitForSeconds(4f);

        AudioManager.instance._BGM_SetData("MiddleBossBGM", false, 0.15f, true);
        AudioManager.instance._BGM_Play("MiddleBossBGM");
        goMiddleBossMsg = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/MiddleBoss/MiddleBossMsg", goUIPanel.transform);
    }

    /// <summary>
    /// Starts middle boss play: it removes the message, allows taps, builds the boss counter from
    /// the saved tap value, and brings back the fever display. callItems calls it when resuming.
    /// </summary>
    private void startMiddleBoss()
    {
        Destroy(goMiddleBossMsg);
        goMiddleBossMsg = null;
        bTapOKFlg = true;
        goCounterMiddleBoss = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/MiddleBoss/CounterMiddleBoss", goUIPanel.transform);
        getUILabel(ref uilCounterMiddleBoss, goCounterMiddleBoss);
        changeLabel(uilCounterMiddleBoss, gSEM.iMiddleBossEnduranceValue, gDM.iMiddleBossTapValue);
        goGuageMiddleBoss = goCounterMiddleBoss.transform.FindChild("Guage").gameObject;
        uisGuageMiddleBoss = goGuageMiddleBoss.GetComponent<UISprite>();
        if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg)
        {
            FTM.bFeverTimeMinusFlg = true;
            FTM.goGuage.SetActive(true);
            if (FTM.goWakuMsg && FTM.goWakuWindow)
            {
                FTM.goWakuMsg.SetActive(true);
                FTM.goWakuWindow.SetActive(true);
            }
        }
        FTM.showHideFeverBtn(true);
    }

    /// <summary>
    /// Each tap adds iTapKeisu, saves, updates the gauge and counter, and shakes the boss. When
    /// nothing is left the flag becomes 1 and breakEffectMIddleBoss runs. With endurance 200 and
    /// tap value 150, fillAmount is 0.25 and the counter shows 50.
    /// </summary>
    private void middleBossTap()
    {
        if (!bTapOKFlg)
        {
            return;
        }
        resetMabataki();        
        tapSE();
        effectPos = new Vector3(0f, -25f, 0f);
        gDM.iMiddleBossTapValue+=gSEM.iTapKeisu;
        PlayerPrefs.SetInt("iMiddleBossTapValue", gDM.iMiddleBossTapValue);
        PlayerPrefs.Save();
        fTapPer = (float)gDM.iMiddleBossTapValue / (float)gSEM.iMiddleBossEnduranceValue;

        GameObject particles = (GameObject)Instantiate(goTapEffect);
        MyMethod.setParrent(ref particles, ref goUIPanel, Vector3.one, Vector3.zero, "Under");
        particles.transform.localPosition = effectPos;
        //中ボス与ダメージ
        uisGuageMiddleBoss.fillAmount = 1f - fTapPer;
        
        changeLabelForTap(uilCounterMiddleBoss, gSEM.iMiddleBossEnduranceValue, gDM.iMiddleBossTapValue);
        StartCoroutine("shakeItemMIddleBoss");
        

        if (gSEM.iMiddleBossEnduranceValue - gDM.iMiddleBossTapValue <= 0)
        {
            BtnActController.MsButtonFlg = false;
            gDM.iMiddleBossFlg = 1;
            PlayerPrefs.SetInt("iMiddleBossFlg", 1);
            PlayerPrefs.Save();
            StartCoroutine("breakEffectMIddleBoss");
            bTapOKFlg = false;
        }
        else if (GCtalkingframemanager.bVoiceOKFlg)
        {
            GCtalkingframemanager.StartTalking("MiddleBoss");
        }

        Destroy(particles, 1f);
        particles = null;
    }

    /// <summary>
    /// Shakes the boss, rope and both fuda for 0.1 seconds, then after 0.2 seconds puts them back
    /// at their spawn positions and zero rotation.
    /// </summary>
    private IEnumerator shakeItemMIddleBoss()
    {
        fShakeX = 0.02f;
        fShakeY = 0.01f;        
        iTween.ShakePosition(goMiddleBoss, iTween.Hash("x", fShakeX, "y", fShakeY, "time", 0.1f, "easeType", "linear"));
        iTween.ShakePosition(goMiddleBossRope, iTween.Hash("x", fShakeX, "y", fShakeY, "time", 0.1f, "easeType", "linear"));
        
        iTween.ShakePosition(goMiddleBossFuda1, iTween.Hash( "z", (fShakeY), "time", 0.1f, "easeType", "linear"));
        iTween.ShakePosition(goMiddleBossFuda2, iTween.Hash( "z", (fShakeY), "time", 0.1f, "easeType", "linear"));
        
        yield return new WaitForSeconds(0.2f);
        goMiddleBoss.transform.localPosition = v3MiddleBoss;
        goMiddleBossRope.transform.localPosition = v3MiddleBossRope;
		goMiddleBossFuda1.transform.eulerAngles = Vector3.zero;
		goMiddleBossFuda2.transform.eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Same effect timing as breakEffect, about 4.5 seconds, but it removes the boss and the rope.
    /// It then resumes normal play: BGM for the hour, taps, timers, the fever display, the settings
    /// button and every remaining counter.
    /// </summary>
    private IEnumerator breakEffectMIddleBoss()
    {
        if (bEffectFlg)
        {
            yield break;
        }
        

        bEyesMoveFlg = true;
        bTapOKFlg = false;
        Destroy(goCounterMiddleBoss);
        goCounterMiddleBoss = null;
        
        FTM.bTimeAddFlg = false;

        if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg)
        {
            FTM.bFeverTimeMinusFlg = false;
            FTM.goGuage.SetActive(false);
        }
        
        FTM.showHideFeverBtn(false);
        bNonTapTimeAddFlg = false;
        bEffectFlg = true;

        if (FTM.goWakuMsg && FTM.goWakuWindow)
        {
            FTM.goWakuMsg.SetActive(false);
            FTM.goWakuWindow.SetActive(false);
        }
        bMabatakiFlg = false;
        //瞬きやってる場合止める
        StopCoroutine("WaitForIt");
        StopCoroutine("moveEyes");
        fBlinkTime = 0f;

        if (goSettingPanel)
        {
            closeSettingPanel();
        }
        GCtalkingframemanager.hideSerif();

        effectPos = new Vector3(0f, 0f, 0f);


        goBreakEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Common/Effect/BreakEffect"));
        MyMethod.setParrent(ref goBreakEffect, ref goUIPanel, Vector3.one, effectPos);
        AudioManager.instance._SE_Play("kaijyo");
        yield return new WaitForSeconds(1.5f);
        goBreakChain = MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/Effect/BreakChain", goUIPanel.transform, Vector3.one, effectPos);
        AudioManager.instance._SE_PlayVolume("syakin", 0.2f);
        goWhite = MyMethod._ObjectInstanceStartRetrun("Prefabs/White", goUIPanel.transform);
        TweenAlpha.Begin(goWhite, 1f, 1f);
        yield return new WaitForSeconds(1f);

        TweenAlpha.Begin(goBreakChain, 1f, 0f);
        yield return new WaitForSeconds(1f);

        TweenAlpha.Begin(goBreakEffect, 1f, 0f);
        yield return new WaitForSeconds(1f);

        TweenAlpha.Begin(goWhite, 2f, 0f);
        Destroy(goMiddleBoss);
        goMiddleBoss = null;
        Destroy(goMiddleBossRope);
        goMiddleBossRope = null;

        Destroy(goBreakChain, 1f);
        goBreakChain = null;
        Destroy(goWhite, 2f);
        goWhite = null;
        Destroy(goBreakEffect, 1f);
        goBreakEffect = null;

        Resources.UnloadUnusedAssets();

        GCtalkingframemanager.StartTalking("ItemBreak");

        PlayBGM();

        BtnActController.MsButtonFlg = true;
        bEffectFlg = false;

        bTapOKFlg = true;
        
        FTM.bTimeAddFlg = true;
        bNonTapTimeAddFlg = true;
        FTM.showHideFeverBtn(true);
        goSettingBtn.SetActive(true);

        if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg)
        {
            FTM.bFeverTimeMinusFlg = true;
            FTM.goGuage.SetActive(true);
            if (FTM.goWakuMsg && FTM.goWakuWindow)
            {
                FTM.goWakuMsg.SetActive(true);
                FTM.goWakuWindow.SetActive(true);
            }
        }

        for (int i = 0; i < gSEM.iMaxItemNum; i++)
        {
            if (goCounter[i])
            {
                goCounter[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Last boss intro, with the same steps as middleBossApper: the LastBoss prefab appears 3
    /// seconds in, and its BGM and message start 1 second later.
    /// </summary>
    private IEnumerator lastBossApper()
    {
        if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg)
        {
            FTM.bFeverTimeMinusFlg = false;
            FTM.goGuage.SetActive(false);

            if (FTM.goWakuMsg && FTM.goWakuWindow)
            {
                FTM.goWakuMsg.SetActive(false);
                FTM.goWakuWindow.SetActive(false);
            }
        }

        GCtalkingframemanager.hideSerif();        
        FTM.bTimeAddFlg = false;
        bNonTapTimeAddFlg = false;
        bTapOKFlg = false;

        
        FTM.showHideFeverBtn(false);
        goSettingBtn.SetActive(false);
        uisMabuta.spriteName = "face_mabuta2";
        uisEyebrows.spriteName = "face_eyebrows4";
        uisMouth.spriteName = "face_mouth5";

        AudioManager.instance._Audio_StopALL();
        AudioManager.instance._Audio_DestroyALL();

        yield return new WaitForSeconds(1.5f);
        AudioManager.instance._SE_Play("alert");
        StartCoroutine("playRedBg");
        yield return new WaitForSeconds(1.5f);
        AudioManager.instance._SE_Play("lastBoss");
        goLastBoss = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/LastBoss/LastBoss", goUIPanel.transform);

        v3LastBoss = goLastBoss.transform.localPosition;        
        yield return new WaitForSeconds(1f);
        AudioManager.instance._BGM_SetData("lastBossBGM", false, 0.15f, true);
        AudioManager.instance._BGM_Play("lastBossBGM");
        goLastBossMsg = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/LastBoss/LastBossMsg", goUIPanel.transform);
    }

    /// <summary>
    /// Begins the timed phase. The countdown starts from gSEM.iLastBossTime, and Update ends the
    /// phase when it reaches 0; the fever button stays hidden for the whole phase.
    /// </summary>
    private void startLastBoss()
    {
        Destroy(goLastBossMsg);
        goLastBossMsg = null;
        bTapOKFlg = true;
        goLastBossGuage = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/LastBoss/LastBossGuage", goUIPanel.transform);
        uisLastBossGuage = goLastBossGuage.transform.FindChild("TimeGuage").gameObject.GetComponent<UISprite>();
        fLastBossRmainTime = gSEM.iLastBossTime;
        goBlackImg = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/LastBoss/BlackImg", goUIPanel.transform);
        if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg)
        {
            FTM.bFeverTimeMinusFlg = true;
            FTM.goGuage.SetActive(true);
            if (FTM.goWakuMsg && FTM.goWakuWindow)
            {
                FTM.goWakuMsg.SetActive(true);
                FTM.goWakuWindow.SetActive(true);
            }
        }
        FTM.showHideFeverBtn(false);
    }

    /// <summary>
    /// Taps only add to iLastBossTapValue. The fight ends when the countdown runs out, and
    /// breakEffectLastBoss then compares the total with iLastBossEnduranceValue. The particle is
    /// placed at the pointer's world position.
    /// </summary>
    private void lastBossTap()
    {
        if (!bTapOKFlg)
        {
            return;
        }
        tapSE();
        
        resetMabataki();
        effectPos = new Vector3(0f, -25f, 0f);
        gDM.iLastBossTapValue+=gSEM.iTapKeisu;
        PlayerPrefs.SetInt("iLastBossTapValue", gDM.iLastBossTapValue);
        PlayerPrefs.Save();
        fTapPer = (float)gDM.iLastBossTapValue / (float)gSEM.iLastBossEnduranceValue;

        GameObject particles = (GameObject)Instantiate(goTapEffect);
        MyMethod.setParrent(ref particles, ref goUIPanel, Vector3.one, Vector3.zero, "Under");
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        particles.transform.position = pos; 
        
        StartCoroutine("shakeItemLastBoss");

        //受付開始していたら喋らせる
        if (GCtalkingframemanager.bVoiceOKFlg)
        {
            GCtalkingframemanager.StartTalking("LastBoss");
        }
        Destroy(particles, 1f);
        particles = null;
    }

    /// <summary>
    /// Shakes the boss and the panel for 0.1 seconds, then puts the boss back at its spawn
    /// position.
    /// </summary>
    private IEnumerator shakeItemLastBoss()
    {
        fShakeX = 0.02f;
        fShakeY = 0.01f;
        iTween.ShakePosition(goLastBoss, iTween.Hash("x", fShakeX, "y", fShakeY, "time", 0.1f, "easeType", "linear"));
        iTween.ShakePosition(goUIPanel, iTween.Hash("x", fShakeX, "y", fShakeY, "time", 0.1f, "easeType", "linear"));
        yield return new WaitForSeconds(0.1f);
        goLastBoss.transform.localPosition = v3LastBoss;
    }

    /// <summary>
    /// Ends the last boss. Flag 1 is saved before the first yield, which stops Update's countdown
    /// branch. After the effect (about 7.5 seconds) it picks the ending: the saved iLastTarget when
    /// taps reached iLastBossEnduranceValue, otherwise gSEM.iBadEndNo. It unlocks that ending,
    /// marks the game cleared, schedules the reset for the next launch and starts endingPlay.
    /// </summary>
    private IEnumerator breakEffectLastBoss()
    {
        if (bEffectFlg)
        {
            yield break;
        }

        gDM.iLastBossFlg = 1;
        PlayerPrefs.SetInt("iLastBossFlg", 1);
        PlayerPrefs.Save();
        

        bEyesMoveFlg = true;
        bTapOKFlg = false;
        

        FTM.bTimeAddFlg = false;

        if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg)
        {
            FTM.bFeverTimeMinusFlg = false;
            FTM.goGuage.SetActive(false);
        }

        FTM.showHideFeverBtn(false);
        bNonTapTimeAddFlg = false;
        bEffectFlg = true;

        if (FTM.goWakuMsg && FTM.goWakuWindow)
        {
            FTM.goWakuMsg.SetActive(false);
            FTM.goWakuWindow.SetActive(false);
        }
        bMabatakiFlg = false;
        //瞬きやってる場合止める
        StopCoroutine("WaitForIt");
        StopCoroutine("moveEyes");
        fBlinkTime = 0f;

        if (goSettingPanel)
        {
            closeSettingPanel();
        }
        GCtalkingframemanager.hideSerif();

        effectPos = new Vector3(0f, 0f, 0f);

        goBreakEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Common/Effect/BreakEffect"));
        MyMethod.setParrent(ref goBreakEffect, ref goUIPanel, Vector3.one, effectPos);
        AudioManager.instance._SE_Play("kaijyo");
        yield return new WaitForSeconds(1.5f);
        goBreakChain = MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/Effect/BreakChain", goUIPanel.transform, Vector3.one, effectPos);
        AudioManager.instance._SE_PlayVolume("syakin", 0.2f);
        goWhite = MyMethod._ObjectInstanceStartRetrun("Prefabs/White", goUIPanel.transform);
        TweenAlpha.Begin(goWhite, 1f, 1f);
        yield return new WaitForSeconds(1f);

        TweenAlpha.Begin(goBreakChain, 1f, 0f);
        yield return new WaitForSeconds(1f);

        TweenAlpha.Begin(goBreakEffect, 1f, 0f);
        yield return new WaitForSeconds(4f);

        TweenAlpha.Begin(goWhite, 1f, 0f);
        Destroy(goLastBoss);
        goLastBoss = null;
        Destroy(goLastBossGuage);
        goLastBossGuage = null;    
        
        Destroy(goBreakChain, 1f);
        goBreakChain = null;
        Destroy(goWhite, 1f);
        goWhite = null;
        Destroy(goBreakEffect, 1f);
        goBreakEffect = null;

        Resources.UnloadUnusedAssets();

        bEffectFlg = false;

        int iLastTarget = 0;
        //最終ボスを割った場合は番号を取りにいく
        if (gSEM.iLastBossEnduranceValue - gDM.iLastBossTapValue <= 0)
        {
            iLastTarget = PlayerPrefs.GetInt("iLastTarget");
        }
        else
        {
            iLastTarget = gSEM.iBadEndNo;
        }
        PlayerPrefs.SetInt("ED" + iLastTarget.ToString(), 1);
        PlayerPrefs.SetInt("clearFlg", 1);
        PlayerPrefs.SetInt("resetFlg", 1);
        gDM.clearFlg = 1;
        
        PlayerPrefs.Save();
        StartCoroutine("endingPlay", iLastTarget);

        // From here on taps use the clear coefficient, as Start also sets on later launches.
        gSEM.iTapKeisu = gSEM.iTapKeisuClear;

        BtnActController.MsButtonFlg = true;

        // When every other ending is unlocked and ending iGalleryNum is not yet, it is unlocked
        // here and bTrueEDApFlg is raised for endingTap.
        if (galleryCompChk() && PlayerPrefs.GetInt("ED" + gDM.iGalleryNum.ToString())==0)
        {
            PlayerPrefs.SetInt("ED" + gDM.iGalleryNum.ToString(), 1);
            PlayerPrefs.Save();
            //トゥルーエンド解放のメッセージを出すフラグ
            bTrueEDApFlg = true;
        }
    }

    /// <summary>
    /// Red flash: three cycles of fading out and back in, 0.2 seconds each, 1.2 seconds in all,
    /// then the object is removed. The checks skip the tween when the object is already gone.
    /// </summary>
    private IEnumerator playRedBg()
    {
        goRed = MyMethod._ObjectInstanceStartRetrun("Prefabs/Red", goUIPanel.transform);
        float flashInterval = 0.2f;
        for( int i = 0; i < 3 ; i++)
        {
            if (goRed)
            {
                TweenAlpha.Begin(goRed, flashInterval, 0f);
            }
            yield return new WaitForSeconds(flashInterval);
            if (goRed)
            {
                TweenAlpha.Begin(goRed, flashInterval, 1f);
            }
            yield return new WaitForSeconds(flashInterval);
        }
        Destroy(goRed);
        goRed = null;
        
    }

    /// <summary>
    /// Tutorial steps, one per call. Step 0 swaps the panel sprite and adds a settings button with
    /// its collider disabled, plus a cursor. Step 1 removes both, builds the items, enables the
    /// button and starts taps and timers.
    /// </summary>
    private void changeMsg()
    {        
        if (ichangeMsgStep == 0)
        {
            UISprite TutorialSprite = goTutorialPanel.GetComponent<UISprite>();
            TutorialSprite.spriteName = "Tutorial3";
            goSettingBtn = MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/BtnSettingWigdet", goUIPanel.transform);
            goSettingBtn.GetComponent<BoxCollider>().enabled = false;
            goCursor = MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/Tutorial/Cursor", goUIPanel.transform);
            AudioManager.instance._SE_Play("window");

        }
        else if (ichangeMsgStep == 1)
        {            
            Destroy(goTutorialPanel);
            goTutorialPanel = null;
            Destroy(goCursor);
            goCursor = null;
            Resources.UnloadUnusedAssets();
            callItems();
            AudioManager.instance._SE_Play("Cancel");
            goSettingBtn.GetComponent<BoxCollider>().enabled = true;
            FTM.bTimeAddFlg = true;
            bNonTapTimeAddFlg = true;
            bTapOKFlg = true;
        }
        ichangeMsgStep++;
    }

    /// <summary>
    /// Plays tap1 to tapN at volume 0.2, where N is gSEM.iTapSENum; with 3 it picks tap1 to tap3.
    /// </summary>
    private void tapSE()
    {
        int iBtnSENo = 0;
        iBtnSENo = UnityEngine.Random.Range(1, gSEM.iTapSENum + 1);
        AudioManager.instance._SE_PlayVolume("tap"+iBtnSENo.ToString(),0.2f); 
    }

    /// <summary>
    /// Opens the gallery. It cancels a pending voiceFlgOn Invoke, drops the character voice source,
    /// adds the gallery background, closes the settings panel, adds the overlay, and stops taps and
    /// timers until delGallery runs.
    /// </summary>
    private void callGallery()
    {
        if (GCtalkingframemanager.IsInvoking("voiceFlgOn"))
        {
            GCtalkingframemanager.CancelInvoke("voiceFlgOn");
        }

        Destroy(asCharaVoice);
        asCharaVoice = null;
        Resources.UnloadUnusedAssets();
        goGallery = MyMethod._ObjectInstanceStartRetrun("Prefabs/GalleryScene/GalleryBg", goUIPanel.transform);
        closeSettingPanel();
        callOverlay();
        bTrueEDApFlg = false;
        FTM.bTimeAddFlg = false;
        fNonTapTime = 0f;
        bNonTapTimeAddFlg = false;
        bTapOKFlg = false;
        
    }
    /// <summary>
    /// Closes the gallery: stops sound effects, removes the gallery and overlay, and shows the
    /// items, character, settings button and fever button again with taps allowed.
    /// </summary>
    private void delGallery()
    {
        AudioManager.instance._SE_StopALL();
        AudioManager.instance._SE_DestroyALL();
        FTM.bTimeAddFlg = true;
        AudioManager.instance._VOICE_Destroy(new string[] { "System/Gallery" });
        Destroy(goGallery);
        goGallery = null;
        delOverlay();
        Resources.UnloadUnusedAssets();
        itemOnOff(true);
        goCharaStand.SetActive(true);
        goSettingBtn.SetActive(true);
        FTM.showHideFeverBtn(true);
        bTapOKFlg = true;
        goUpperObj.SetActive(true);
    }

    /// <summary>
    /// Turning sound off stops and frees all audio; turning it on restarts the hourly BGM. Only
    /// gDM.bSoundFlg and the button sprite change here.
    /// </summary>
    private void soundOnOff()
    {
        AudioManager.instance._SE_Play("kati");
        if (gDM.bSoundFlg)
        {
            gDM.bSoundFlg = false;
            uisSoundSettingBtn.spriteName = "button_off";
            AudioManager.instance._Audio_StopALL();
            AudioManager.instance._Audio_DestroyALL();
            Resources.UnloadUnusedAssets();
            
        }
        else
        {
            gDM.bSoundFlg = true;
            uisSoundSettingBtn.spriteName = "button_on";            
            PlayBGM();
        }
    }

    /// <summary>
    /// Toggles gDM.bGyroFlg and the GyroControl on the current background.
    /// </summary>
    private void GyroOnOff()
    {
        AudioManager.instance._SE_Play("kati");
        if (gDM.bGyroFlg)
        {
            gDM.bGyroFlg = false;
            uisGyroSettingBtn.spriteName = "button_off";
            GyroComponent.enabled = false;
        }
        else
        {
            gDM.bGyroFlg = true;
            uisGyroSettingBtn.spriteName = "button_on";
            GyroComponent.enabled = true;
        }
    }

    /// <summary>
    /// Allowed once per day. It adds one fever through gDM, refreshes and hides the fever button,
    /// stores today as the share date, greys out the button and opens gSEM's Line URL.
    /// </summary>
    public void callLine()
    {
        if (!chkLineDate())
        {
            return;
        }        
        gDM.calucFeverNum(1);
        FTM.setFeverBtn();
        FTM.showHideFeverBtn(false);
        
        gDM.setLineTime();
        goLineBtn = goSettingPanel.transform.FindChild("Btn/Line").gameObject;
        uisLineBtn = goLineBtn.GetComponent<UISprite>();
        uisLineBtn.color = new Color(0.2f, 0.2f, 0.2f, 1f);
        bcLineBtn = goLineBtn.GetComponent<BoxCollider>();
        bcLineBtn.enabled = false;

        AudioManager.instance._SE_Play("ok");
        Application.OpenURL(gSEM.getLineURL());
    }

    /// <summary>
    /// True when no share date is stored or when it differs from today's string of year, two-digit
    /// month and two-digit day.
    /// </summary>
    private bool chkLineDate()
    {
        string sLineTime = gDM.getLineTime();

        if(sLineTime == string.Empty)
        {
            return true;
        }

        string sThisDay = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00");

        if (sLineTime == sThisDay)
        {            
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same once-per-day rule and reward as callLine, using the tweet date and gSEM's Twitter URL.
    /// </summary>
    public void callTwitter()
    {
        if (!chkTweetDate())
        {
            return;
        }
        gDM.calucFeverNum(1);
        FTM.setFeverBtn();
        FTM.showHideFeverBtn(false);
        
        gDM.setTweetTime();
        goTwitterBtn = goSettingPanel.transform.FindChild("Btn/Twitter").gameObject;
        uisTwitterBtn = goTwitterBtn.GetComponent<UISprite>();
        uisTwitterBtn.color = new Color(0.2f, 0.2f, 0.2f, 1f);
        bcTwitterBtn = goTwitterBtn.GetComponent<BoxCollider>();
        bcTwitterBtn.enabled = false;
        AudioManager.instance._SE_Play("ok");
        Application.OpenURL(gSEM.getTwitterURL());
    }

    /// <summary>
    /// Same date test as chkLineDate, using the stored tweet date.
    /// </summary>
    private bool chkTweetDate()
    {
        string sTweetTime = gDM.getTweetTime();

        if(sTweetTime == string.Empty)
        {
            return true;
        }

        string sThisDay = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00");

        if (sTweetTime == sThisDay)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// One-time action: once gDM's flag is 1 it returns. Otherwise it sets the flag, adds one super
    /// fever, greys out the button and opens the URL from gSEM.
    /// </summary>
    public void reviewMove()
    {
        if(gDM.getReviewFlg() == 1)
        {
            return;
        }
        gDM.setReviewFlg();        
        gDM.calucSuperFeverNum(1);
        FTM.setSuperFeverBtn();

        goReviewBtn = goSettingPanel.transform.FindChild("Btn/Review").gameObject;
        uisReviewBtn = goReviewBtn.GetComponent<UISprite>();
        uisReviewBtn.color = new Color(0.2f, 0.2f, 0.2f, 1f);
        bcReviewBtn = goReviewBtn.GetComponent<BoxCollider>();
        bcReviewBtn.enabled = false;
        AudioManager.instance._SE_Play("ok");
        Application.OpenURL(gSEM.getReviewURL());
    }

    /// <summary>
    /// Stops and frees all audio before asking AdsManager for video iVideoNo.
    /// </summary>
    public void showVideoAd(int iVideoNo)
    {        
        AudioManager.instance._Audio_StopALL();
        AudioManager.instance._Audio_DestroyALL();
        AdsManager.instance.ctrlShowVideo(iVideoNo);
    }

    /// <summary>
    /// Starts a new round after a clear. It removes the ending and clear objects, zeroes taps and
    /// break flags for items 1 and up (item 0 stays destroyed), clears boss progress and resetFlg,
    /// and rebuilds the character if needed and the items with the second endurance table, all
    /// behind a white fade. Start runs it when resetFlg is 1.
    /// </summary>
    public IEnumerator dataResetPrefs()
    {
        if (goClearMsg)
        {
            Destroy(goClearMsg);
            goClearMsg = null;
        }
        if (goGalleryMsg)
        {
            Destroy(goGalleryMsg);
            goGalleryMsg = null;
        }
        if (goED)
        {
            StartCoroutine("delEndingObj");
        }
        Destroy(goClearResetBtn);
        goClearResetBtn = null;
        Destroy(goClearLogo);
        goClearLogo = null;


        PlayerPrefs.SetInt("iLastBossTapValue", 0);
        
        PlayerPrefs.SetInt("iMiddleBossTapValue", 0);

        BtnActController.MsButtonFlg = true;
        // The list is cleared and refilled with 1 to iMaxItemNum - 1, so each item appears in it
        // exactly once.
        gDM.iRandomTarget.Clear();
        for (int i = 1; i < gSEM.iMaxItemNum; i++)
        {
            PlayerPrefs.SetInt("iItem" + i.ToString() + "Break", 0);
            PlayerPrefs.SetInt("iItem " + i.ToString() + "TapValue", 0);
            gDM.iItemBreak[i] = 0;
            gDM.iItemTapValue[i] = 0;
            gDM.iRandomTarget.Add(i);
        }

        // Fades to white over 0.5 seconds, removes the ending, and rebuilds everything before
        // fading back over another 0.5 seconds.
        whiteAlpha(0.5f,1f);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("delEndingObj");
        yield return new WaitForSeconds(1.5f);
        AudioManager.instance._Audio_StopALL();
        AudioManager.instance._Audio_DestroyALL();
        callBgAndBGM(true);
        delOverlay();
        Resources.UnloadUnusedAssets();

        gDM.iLastBossTapValue = 0;
        gDM.iMiddleBossTapValue = 0;
        gDM.iMiddleBossFlg = 0;
        gDM.iLastBossFlg = 0;

        PlayerPrefs.SetInt("iMiddleBossFlg", 0);
        PlayerPrefs.SetInt("iLastBossFlg", 0);
        
        PlayerPrefs.SetInt("resetFlg", 0);
        
        PlayerPrefs.Save();

        if (!goCharaStand)
        {
            callMainChara();
        }
        
        iItemValue = gSEM.iItemEnduranceValueSecond;
        callItems();

        whiteAlpha(0.5f, 0f, true);
        yield return new WaitForSeconds(1f);

        goSettingBtn.SetActive(true);
        bTapOKFlg = true;
        bMabatakiFlg = true;
        FTM.bTimeAddFlg = true;
        bNonTapTimeAddFlg = true;
        bEyesMoveFlg = false;
        // Resuming a fever multiplies the current coefficient: iTapKeisu 2 with iFeverTimeKeisu 3
        // gives 6.
        if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg)
        {
            if (FTM.bFeverTimeFlg)
            {
                gSEM.iTapKeisu = gSEM.iTapKeisu * gSEM.iFeverTimeKeisu;
            }
            else if (FTM.bSuperFeverTimeFlg)
            {
                gSEM.iTapKeisu = gSEM.iTapKeisu * gSEM.iSuperFeverTimeKeisu;
            }
            FTM.bFeverTimeMinusFlg = true;
            FTM.goGuage.SetActive(true);
            FTM.goWakuMsg.SetActive(true);
            FTM.goWakuWindow.SetActive(true);
        }
        else
        {
            FTM.showHideFeverBtn(true);
        }        
    }

    //広告表示時にクラッシュ防止のため
    public void DestroyMainChara()
    {
        // Destroys items, counters, the character, goItemSholder, goUpperObj and the background,
        // and clears their fields; callItems builds null item slots again.
        for (int i = 0; i < gSEM.iMaxItemNum; i++)
        {
            if (goItem[i])
            {
                Destroy(goItem[i]);
                goItem[i] = null;
            }
            if (goCounter[i])
            {
                Destroy(goCounter[i]);
                goCounter[i] = null;
            }
        }
        Destroy(goCharaStand);
        goCharaStand = null;
        Destroy(goItemSholder);
        goItemSholder = null;
        Destroy(goUpperObj);
        goUpperObj = null;
        Destroy(goBg);
        goBg = null;
        Resources.UnloadUnusedAssets();
    }

    //デバッグ用
    public void allResetPrefs()
    {
        // Debug reset, which does its work only when bDebugFlg is set: it zeroes the saved
        // progress and settings keys and reloads MainScene. BtnActController.MsButtonFlg is set
        // true even without the flag.
        BtnActController.MsButtonFlg = true;
        if (bDebugFlg)
        {
            Debug.Log("allResetPrefs!!!!!!!!!!!!");
            for (int i = 0; i < gSEM.iMaxItemNum; i++)
            {
                PlayerPrefs.SetInt("iItem" + i.ToString() + "Break", 0);
                PlayerPrefs.SetInt("iItem " + i.ToString() + "TapValue", 0);
                PlayerPrefs.SetInt("ED" + i.ToString(), 0);
                gDM.iRandomTarget.Add(i);

            }
            gDM.iMiddleBossFlg = 0;
            PlayerPrefs.SetInt("iOmikujiFrist", 0);
            PlayerPrefs.SetInt("iMiddleBossFlg", 0);
            PlayerPrefs.SetInt("iLastBossFlg", 0);
            PlayerPrefs.SetInt("iLastBossTapValue", 0);
            PlayerPrefs.SetInt("iMiddleBossTapValue", 0);
            PlayerPrefs.Save();

            PlayerPrefs.SetInt("ED6", 0);
            iTweenPath.paths.Clear();
            PlayerPrefs.SetInt("iFirstMovieFlg", 0);
            PlayerPrefs.SetInt("resetFlg", 0);
            PlayerPrefs.SetInt("clearFlg", 0);

            PlayerPrefs.SetInt("iTutorialEndFlg", 0);


            PlayerPrefs.SetInt("iFirstEDFlg", 0);
            
            PlayerPrefs.SetInt("iReviewFlg", 0);

            PlayerPrefs.SetInt("iSuperFeverNum", 0);
            PlayerPrefs.SetInt("iFeverNum", 0);

            PlayerPrefs.SetInt("iReviewFlg", 0);
            PlayerPrefs.SetString("sLineTime", string.Empty);
            PlayerPrefs.SetString("sTweetTime", string.Empty);

            PlayerPrefs.Save();

            Application.LoadLevel("MainScene");
        }
    }

    /// <summary>
    /// Tears down the scene objects through DestroyMainChara when the application quits.
    /// </summary>
    void OnApplicationQuit()
    {
        DestroyMainChara();
    }
}
