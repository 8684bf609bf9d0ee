/*
 * Runs the scene's fever mode. A course timer counts up to spawn a fairy, and tapping the fairy
 * opens a movie panel. Spending a stored fever or super fever charge starts a timed mode that
 * multiplies the tap coefficient, switches the BGM to "fever" and shows a frame and a draining
 * gauge. Update drives both the fairy timer and the fever countdown, and endFeverTime restores the
 * tap coefficient, the BGM and the fairy timer. State is shared with GameManager, GameSettingMng
 * and GameDataMng, which Awake takes from this same GameObject, so all three must sit beside this
 * component. showFirstMsg and delFairy are scheduled with Invoke by their string names, so
 * renaming them silently breaks those calls.
 */
using UnityEngine;

public class FeverTimeManager : MonoBehaviour
{

    private GameObject goUIPanel;
    [System.NonSerialized]
    public bool bFeverTimeFlg;
    [System.NonSerialized]
    public bool bSuperFeverTimeFlg;
    [System.NonSerialized]
    public bool bTimeAddFlg;
    [System.NonSerialized]
    public bool bFeverTimeMinusFlg;



    [System.NonSerialized]
    public bool bFairyTapFlg;
    /// <summary>
    /// Seconds left in the running fever, set from gSEM.fFeverTime or gSEM.fSuperFeverTime when it
    /// starts and reduced each frame in Update.
    /// </summary>
    private float fFeverRmainTime;
    //妖精との出会いまでの時間
    [System.NonSerialized]
    public float fCourseTime;

    [System.NonSerialized]
    public GameObject goFairy;
    private GameObject goWaku;
    [System.NonSerialized]
    public GameObject goWakuMsg;
    [System.NonSerialized]
    public GameObject goWakuWindow;
    private UISprite uisWakuMsg;

    private iTween itFairy;

    private GameObject goFairyMsg;
    private GameObject goOverlay;
    private GameObject goMoviePanel;
    private GameObject goAddMsg;

    [System.NonSerialized]
    public GameObject goGuage;
    [System.NonSerialized]
    public int iGuageCnt = 1;
    private UISprite uisGuage;

    [System.NonSerialized]
    public GameObject goSuperFeverBtn;
    private GameObject goSuperFeverTxt;
    [System.NonSerialized]
    public UILabel uLbSuperFeverTxt;
    [System.NonSerialized]
    public GameObject goFeverBtn;
    private GameObject goFeverTxt;
    [System.NonSerialized]
    public UILabel uLbFeverTxt;


    private GameManager gameManagerObj;
    private GameSettingMng gSEM;
    private GameDataMng gDM;
    [System.NonSerialized]
    public float fDuration;
    [System.NonSerialized]
    public float fDistance;
    private float fTimePer;
    private float fEyesMoveX;
    private float fEyesMoveY;

    void Awake()
    {

        goUIPanel = GameObject.FindGameObjectWithTag("MainPanel");
        gameManagerObj = this.gameObject.GetComponent<GameManager>();
        gSEM = this.gameObject.GetComponent<GameSettingMng>();
        gDM = this.gameObject.GetComponent<GameDataMng>();

    }
    // Use this for initialization
    void Start()
    {




    }

    // Update is called once per frame
    void Update()
    {


        // The fairy timer only advances while it is armed, no fairy exists, no fever of either
        // kind runs and the tutorial is finished.
        if (bTimeAddFlg && !goFairy && !bFeverTimeFlg && !bSuperFeverTimeFlg && gDM.iTutorialEndFlg == 1)
        {
            fCourseTime += Time.deltaTime;
            if (fCourseTime >= gSEM.fFairyTime)
            {
                callFairy();
                // Disarming here keeps the timer stopped until delFairy, delMoviePanel or
                // endFeverTime arms it again.
                bTimeAddFlg = false;
                fCourseTime = 0;
            }
        }


        if (bFeverTimeFlg || bSuperFeverTimeFlg)
        {
            // Counting down only happens while bFeverTimeMinusFlg is true, which startFeverTime
            // sets and endFeverTime clears.
            if (bFeverTimeMinusFlg)
            {
                fFeverRmainTime -= Time.deltaTime;
                if (iGuageCnt == 3)
                {
                    iGuageCnt = 0;
                    if (bFeverTimeFlg)
                    {
                        // Fill is the remaining fraction: for example, a 10-second fever with 2.5
                        // seconds left draws 0.25.
                        uisGuage.fillAmount = fFeverRmainTime / gSEM.fFeverTime;
                    }
                    else
                    {
                        uisGuage.fillAmount = fFeverRmainTime / gSEM.fSuperFeverTime;
                    }
                }
                else
                {
                    iGuageCnt += 1;
                }


                // Using <= ends the fever even when a long frame pushes the remaining time below
                // zero.
                if (fFeverRmainTime <= 0)
                {
                    endFeverTime();
                }

            }
        }

    }


    //妖精生成
    void callFairy()
    {
        // Two fairy effects start here, and Fairy2 loops until delFairy stops and destroys it.
        goFairy = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/Fairy", goUIPanel.transform);
        AudioManager.instance._SE_PlayVolume("Fairy1", 0.4f, false);
        AudioManager.instance._SE_PlayVolume("Fairy2", 0.4f, true);

        gameManagerObj.fLegChangeTimeAdd = 0;
        if (goFairy.transform.localPosition.x > 0)
        {
            fEyesMoveX = 2;
        }
        else
        {
            fEyesMoveX = -2;
        }
        if (goFairy.transform.localPosition.y > 0)
        {
            fEyesMoveY = 2;
        }
        else
        {
            fEyesMoveY = -2;
        }


        // On the very first fairy, the explanation is shown after 1.5 s instead of scheduling the
        // departure; delFairyMsg schedules delFairy once the explanation is closed.
        if (PlayerPrefs.GetInt("iFirstMovieFlg") == 0)
        {
            Invoke("showFirstMsg", 1.5f);

        }
        else
        {
            Invoke("delFairy", gSEM.fFairyApperTime);
        }

        // Switches GameManager's face sprites and sweat to a reaction expression and resets its
        // blink timer.
        gameManagerObj.uisMabuta.spriteName = "face_mabuta2";
        gameManagerObj.uisEyebrows.spriteName = "face_eyebrows4";
        gameManagerObj.uisMouth.spriteName = "face_mouth5";
        gameManagerObj.goSweat.SetActive(true);
        gameManagerObj.fBlinkTime = 0;

        //妖精の呪文
        gameManagerObj.GCtalkingframemanager.voiceFlgOn();
        gameManagerObj.GCtalkingframemanager.playVoice("System/Fairy", 1);


    }
    //妖精消去
    public void delFairy()
    {
        // Re-arms the fairy timer unless a movie panel is open or the gallery is showing;
        // delMoviePanel re-arms it in the first case.
        if (!goMoviePanel && !gDM.bGalleryFlg)
        {
            bTimeAddFlg = true;
        }

        // The null check makes repeated calls harmless, for example a pending Invoke after a tap
        // has already removed the fairy.
        if (goFairy)
        {
            AudioManager.instance._SE_Stop("Fairy1");
            AudioManager.instance._SE_Destroy("Fairy1");
            AudioManager.instance._SE_Stop("Fairy2");
            AudioManager.instance._SE_Destroy("Fairy2");


            iTweenPath.paths.Clear();
            // Removes the fairy at once when the gallery or settings panel is open or it was
            // tapped; otherwise it flies off toward local point (500, -200).
            if (gDM.bGalleryFlg || gameManagerObj.goSettingPanel || bFairyTapFlg)
            {
                bFairyTapFlg = false;

                Destroy(goFairy);
                goFairy = null;

                iTweenPath.paths.Clear();

            }
            else
            {
                Vector3 goSpDestination = goFairy.transform.parent.TransformPoint(new Vector3(500, -200, 0));
                fDistance = Vector3.Distance(goFairy.transform.position, goSpDestination);
                // Tween time is 0.8 times the world-space distance, and the Destroy delay of 1.2
                // times that lets the flight finish before removal.
                fDuration = fDistance * 0.8f;
                iTween.MoveTo(goFairy, iTween.Hash("x", 500, "y", -200, "time", fDuration, "easetype", "linear", "isLocal", true));
                Destroy(goFairy, (fDuration * 1.2f));
                // Clearing the reference right away lets Update restart the course timer while the
                // fairy is still flying off.
                goFairy = null;
            }
        }

    }
    //初回出会い説明
    private void showFirstMsg()
    {
        //妖精が先に消えていたら説明は次の妖精で
        if (!goFairy)
        {
            return;
        }
        // Pauses GameManager's non-tap time while the explanation is shown, and the saved flag
        // makes it appear only once.
        gameManagerObj.bNonTapTimeAddFlg = false;
        PlayerPrefs.SetInt("iFirstMovieFlg", 1);
        PlayerPrefs.Save();

        goFairyMsg = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/FairyMsg", goUIPanel.transform);
        // Freezes the fairy by disabling its iTween component, which assumes the fairy carries one
        // at this point; delFairyMsg re-enables it.
        itFairy = goFairy.GetComponent<iTween>();
        itFairy.enabled = false;

        goOverlay = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/Common/ReadOverlay", goUIPanel.transform);
    }
    //初回出会い説明消去
    private void delFairyMsg()
    {
        // Reverses showFirstMsg, and only afterwards starts the normal countdown to the fairy's
        // departure.
        Destroy(goFairyMsg);
        goFairyMsg = null;

        Destroy(goOverlay);
        goOverlay = null;
        Resources.UnloadUnusedAssets();

        itFairy.enabled = true;

        gameManagerObj.bNonTapTimeAddFlg = true;
        Invoke("delFairy", gSEM.fFairyApperTime);
    }



    //妖精タップ
    private void tapFairy()
    {
        // Taps are ignored before the first explanation has been seen, while a movie panel is
        // open, or once a tap has registered.
        if (PlayerPrefs.GetInt("iFirstMovieFlg") == 0 || goMoviePanel || bFairyTapFlg)
        {
            return;
        }

        AudioManager.instance._SE_Play("clap02", false);
        // goMoviePanel and bFairyTapFlg are set before delFairy runs, so delFairy destroys the
        // fairy at once and leaves the course timer disarmed.
        goMoviePanel = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/MoviePanel", goUIPanel.transform);

        bFairyTapFlg = true;
        delFairy();
        showHideFeverBtn(false);



    }
    //動画パネル消去
    public void delMoviePanel()
    {
        Destroy(goMoviePanel);
        goMoviePanel = null;
        Resources.UnloadUnusedAssets();

        // Undoes tapFairy's effects: it re-arms the fairy timer, shows the fever buttons, stops
        // the clap effect and returns to GameManager's BGM.
        bTimeAddFlg = true;
        showHideFeverBtn(true);
        AudioManager.instance._SE_Stop("clap02");
        AudioManager.instance._SE_Destroy("clap02");
        BtnActController.MsButtonFlg = true;

        gameManagerObj.bTapOKFlg = true;

        gameManagerObj.PlayBGM();
    }
    //妖精時間追加メッセージ
    public void showAddMsg()
    {
        goAddMsg = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/AddMsg", goUIPanel.transform);
        // The message removes itself after 1.5 s; delAddMsg removes it earlier.
        Destroy(goAddMsg, 1.5f);
    }
    //妖精時間追加メッセージ消
    public void delAddMsg()
    {
        Destroy(goAddMsg);
        goAddMsg = null;
        Resources.UnloadUnusedAssets();
    }

    //スーパーフィーバータイム
    public void setSuperFeverBtn()
    {
        // Creates the button the first time a charge exists, and afterwards only refreshes its
        // count label. When the count is zero and the button exists, the label keeps its old text
        // and startFeverTime destroys the button.
        if (!goSuperFeverBtn && gDM.iSuperFeverNum > 0)
        {
            goSuperFeverBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/SuperFeverBtn", goUIPanel.transform);
            goSuperFeverTxt = goSuperFeverBtn.transform.FindChild("Text1").gameObject;
            uLbSuperFeverTxt = goSuperFeverTxt.GetComponent<UILabel>();
            uLbSuperFeverTxt.text = gDM.iSuperFeverNum.ToString();

        }
        else if (gDM.iSuperFeverNum > 0)
        {
            uLbSuperFeverTxt.text = gDM.iSuperFeverNum.ToString();
        }
    }
    //フィーバータイム
    public void setFeverBtn()
    {
        if (!goFeverBtn && gDM.iFeverNum > 0)
        {
            goFeverBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/FeverBtn", goUIPanel.transform);
            goFeverTxt = goFeverBtn.transform.FindChild("Text1").gameObject;
            uLbFeverTxt = goFeverTxt.GetComponent<UILabel>();
            uLbFeverTxt.text = gDM.iFeverNum.ToString();

        }
        else if (gDM.iFeverNum > 0)
        {
            uLbFeverTxt.text = gDM.iFeverNum.ToString();
        }
    }
    //フィーバーボタン表示非表示
    public void showHideFeverBtn(bool bShowFlg)
    {
        // Each button is checked first because either may not exist or may have been destroyed
        // when its charges ran out.
        if (goSuperFeverBtn)
        {
            goSuperFeverBtn.SetActive(bShowFlg);
        }
        if (goFeverBtn)
        {
            goFeverBtn.SetActive(bShowFlg);
        }
    }
    //ゲージ呼び出し
    private void callGuage()
    {
        goGuage = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/TimeGuageText", goUIPanel.transform);
        // Caches the gauge sprite that Update redraws; this assumes the prefab has a child named
        // "TimeGuage".
        uisGuage = goGuage.transform.FindChild("TimeGuage").gameObject.GetComponent<UISprite>();
    }
    //ゲージ削除
    private void delGuage()
    {
        Destroy(goGuage);
        goGuage = null;
    }


    //フィーバー開始
    private void startFeverTime(int iTimeKind)
    {
        // Refuses while either fever is running or before the tutorial ends. iTimeKind 1 starts a
        // super fever and 2 starts a normal fever.
        if (bFeverTimeFlg || bSuperFeverTimeFlg ||gDM.iTutorialEndFlg == 0)
        {
            return;
        }

        gameManagerObj.bTapOKFlg = true;

        if (iTimeKind == 1)
        {
            gameManagerObj.GCtalkingframemanager.voiceFlgOn();
            gameManagerObj.GCtalkingframemanager.playVoice("System/FeverStart2", 1f);

            // Spends one stored charge, which calucSuperFeverNum saves at once.
            gDM.calucSuperFeverNum(-1);
            setSuperFeverBtn();

            bSuperFeverTimeFlg = true;
            // Multiplies the current coefficient rather than a base value: for example, a
            // coefficient of 2 and a factor of 3 give 6. endFeverTime resets it instead of
            // dividing.
            gSEM.iTapKeisu = gSEM.iTapKeisu * gSEM.iSuperFeverTimeKeisu;
            fFeverRmainTime = gSEM.fSuperFeverTime;

            if (gDM.iSuperFeverNum <= 0)
            {
                Destroy(goSuperFeverBtn);
                goSuperFeverBtn = null;
                Resources.UnloadUnusedAssets();
            }


        }
        else if (iTimeKind == 2)
        {
            gameManagerObj.GCtalkingframemanager.voiceFlgOn();
            gameManagerObj.GCtalkingframemanager.playVoice("System/FeverStart1", 1f);

            gDM.calucFeverNum(-1);
            setFeverBtn();

            bFeverTimeFlg = true;
            gSEM.iTapKeisu = gSEM.iTapKeisu * gSEM.iFeverTimeKeisu;
            fFeverRmainTime = gSEM.fFeverTime;

            if (gDM.iFeverNum <= 0)
            {
                Destroy(goFeverBtn);
                goFeverBtn = null;
                Resources.UnloadUnusedAssets();
            }
        }

        callGuage();


        AudioManager.instance._BGM_StopALL(false);
        AudioManager.instance._BGM_DestroyALL(false);

        //フィーバー
        AudioManager.instance._BGM_SetData("fever", false, 0.15f, true);
        AudioManager.instance._BGM_Play("fever");





        // Stops the fairy timer during the fever. Update's flag checks also keep it from
        // advancing.
        bTimeAddFlg = false;
        fCourseTime = 0;
        bFeverTimeMinusFlg = true;

        // Must run after the fever flag is set: a normal fever switches the frame message to
        // "fever3", while a super fever keeps the prefab's sprite.
        callFeverWaku();

        // A fairy on screen is removed at once. A still-pending delFairy Invoke then only arms
        // bTimeAddFlg, which Update ignores while a fever runs.
        if (goFairy)
        {
            Destroy(goFairy);
            goFairy = null;

            iTweenPath.paths.Clear();

            Resources.UnloadUnusedAssets();

        }

        showHideFeverBtn(false);
        gameManagerObj.goSettingBtn.SetActive(false);


    }

    //フィーバー終了
    public void endFeverTime()
    {
        AudioManager.instance._BGM_StopALL(false);
        AudioManager.instance._BGM_DestroyALL(false);
        // The last-boss BGM takes precedence over the middle-boss BGM, and GameManager's normal
        // BGM plays when neither flag matches.
        if (gDM.iLastBossFlg == 9)
        {
            //ラスボスBGM
            AudioManager.instance._BGM_SetData("lastBossBGM", false, 0.15f, true);
            AudioManager.instance._BGM_Play("lastBossBGM");
        }
        else if (gDM.iMiddleBossFlg == 9)
        {
            //中ボスBGM
            AudioManager.instance._BGM_SetData("MiddleBossBGM", false, 0.15f, true);
            AudioManager.instance._BGM_Play("MiddleBossBGM");
        }
        else
        {
            gameManagerObj.PlayBGM();
        }
        
        // Resets the coefficient to 1, then raises it to iTapKeisuClear if any ending key ED1
        // through ED iGalleryNum holds 1; the loop stops at the first such key.
        gSEM.iTapKeisu = 1;

        for (int i = 1; i <= gDM.iGalleryNum; i++)
        {
            if (PlayerPrefs.GetInt("ED" + i) == 1)
            {
                gSEM.iTapKeisu = gSEM.iTapKeisuClear;
                break;
            }
        }


        bFeverTimeFlg = false;
        bSuperFeverTimeFlg = false;

        delFeverWaku();
        showHideFeverBtn(true);

        delGuage();
        

        bFeverTimeMinusFlg = false;
        gameManagerObj.goSettingBtn.SetActive(true);

        // Re-arms the fairy timer; fCourseTime was already set to zero when the fever started.
        bTimeAddFlg = true;
    }

    //枠
    private void callFeverWaku()
    {
        goWaku = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/FeverTime/Waku", goUIPanel.transform);
        goWakuMsg = goWaku.transform.FindChild("Msg").gameObject;
        goWakuWindow = goWaku.transform.FindChild("Window").gameObject;

        // Only the normal fever swaps the message sprite; the super fever uses the prefab's
        // sprite.
        if (bFeverTimeFlg)
        {
            uisWakuMsg = goWakuMsg.GetComponent<UISprite>();
            uisWakuMsg.spriteName = "fever3";
        }

    }
    //枠削除
    private void delFeverWaku()
    {
        Destroy(goWaku);
        goWaku = null;
        Resources.UnloadUnusedAssets();
    }

    //スーパーフィーバータイム中
    public bool isSuperFeverTime()
    {
        // Within this class at most one fever flag is true, because startFeverTime sets only one
        // and refuses while either is set.
        return bSuperFeverTimeFlg;
    }
    //フィーバータイム中
    public bool isFeverTime()
    {
        return bFeverTimeFlg;
    }


}
