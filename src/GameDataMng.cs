/*
 * Holds saved progress and settings. Awake copies each value from PlayerPrefs into public fields
 * and sizes the per-item arrays from GameSettingMng.iMaxItemNum, so GameSettingMng must be on the
 * same GameObject. Fever charge changes are saved at once, and the tweet, LINE and omikuji getters
 * and setters read and write PlayerPrefs directly as eight-digit date strings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameDataMng : MonoBehaviour
{
    public GameObject goResetBtn;
    private UISprite uisResetBtn;
    private bool resetFlg;

    private GameStatusMng gsMng;
    private GameSettingMng gSEM;

    [System.NonSerialized]
    public int iGalleryNum = 6;
    [System.NonSerialized]
    public int clearFlg;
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
    public int iTutorialEndFlg;
    [System.NonSerialized]
    public int iFirstMovieFlg;
    [System.NonSerialized]
    public bool bGalleryCompFlg;
    [System.NonSerialized]
    public int iOmikujiFrist;
    [System.NonSerialized]
    public int iMiddleBossFlg;
    [System.NonSerialized]
    public int iLastBossFlg;



    [System.NonSerialized]
    public int iSuperFeverNum;
    [System.NonSerialized]
    public int iFeverNum;

    [System.NonSerialized]
    public string sTweetTime;
    [System.NonSerialized]
    public string sLineTime;
    [System.NonSerialized]
    public string sMovieTime;
    [System.NonSerialized]
    public string sOmikujiTime;


    [System.NonSerialized]
    public string sBgName = string.Empty;
    [System.NonSerialized]
    public bool bSoundFlg = true;
    [System.NonSerialized]
    public bool bGyroFlg = true;


    [System.NonSerialized]
    public int[] iItemTapValue;
    [System.NonSerialized]
    public int[] iItemBreak;
    /// <summary>
    /// Awake fills this with the item indexes 0 to iMaxItemNum - 1.
    /// </summary>
    [System.NonSerialized]
    public List<int> iRandomTarget = new List<int>();

    //ボスのタップ数---
    [System.NonSerialized]
    public int iMiddleBossTapValue;
    [System.NonSerialized]
    public int iLastBossTapValue;



    void Awake()
    {
        gSEM = this.gameObject.GetComponent<GameSettingMng>();
        iItemTapValue = new int[gSEM.iMaxItemNum];
        iItemBreak = new int[gSEM.iMaxItemNum];


        // Keys that were never saved leave the field's declared default in place, such as 0 for
        // counts and empty for sBgName.
        readSaveData("clearFlg", ref clearFlg);
        readSaveData("iTutorialEndFlg", ref iTutorialEndFlg);
        readSaveData("sTweetTime", ref sTweetTime);
        readSaveData("sLineTime", ref sLineTime);
        readSaveData("sMovieTime", ref sMovieTime);
        readSaveData("sOmikujiTime", ref sOmikujiTime);
        readSaveData("iSuperFeverNum", ref iSuperFeverNum);
        readSaveData("iFeverNum", ref iFeverNum);
        readSaveData("iOmikujiFrist", ref iOmikujiFrist);
        readSaveData("iMiddleBossFlg", ref iMiddleBossFlg);
        readSaveData("iLastBossFlg", ref iLastBossFlg);
        readSaveData("sBgName",ref sBgName);





        for (int i = 0; i < gSEM.iMaxItemNum; i++)
        {

            readSaveData("iItem" + i + "Break", ref iItemBreak[i]);
            // The tap-value key has a space after "iItem", as in "iItem 0TapValue", while the
            // break key has none, as in "iItem0Break"; any writer must match these exact forms.
            readSaveData("iItem " + i + "TapValue", ref iItemTapValue[i]);
            iRandomTarget.Add(i);

        }

        readSaveData("iMiddleBossTapValue", ref iMiddleBossTapValue);
        readSaveData("iLastBossTapValue", ref iLastBossTapValue);
    }

    //--リセットボタンを切り替える--//
    public void changeResetFlg()
    {
        // Each call swaps between the cancel and plus sprites and flips resetFlg to match.
        uisResetBtn = goResetBtn.GetComponent<UISprite>();
        if (!resetFlg)
        {
            uisResetBtn.spriteName = "Button_ZoomCancel";
            resetFlg = true;
        }
        else
        {
            uisResetBtn.spriteName = "Button_Plus";
            resetFlg = false;
        }

    }

    private void readSaveData(string sPpKey, ref string sObj)
    {
        if (PlayerPrefs.HasKey(sPpKey))
        {
            sObj = PlayerPrefs.GetString(sPpKey);
        }
    }
    private void readSaveData(string sPpKey, ref int iObj)
    {
        if (PlayerPrefs.HasKey(sPpKey))
        {
            iObj = PlayerPrefs.GetInt(sPpKey);
        }
    }

    void OnApplicationPause(bool isPause)
    {




        if (isPause)
        {

        }
        else
        {

        }


    }



    //--フィーバー追加--//
    public void calucSuperFeverNum(int calucNum)
    {
        // There is no clamping: passing -1 at zero stores -1, so callers check the count before
        // spending.
        iSuperFeverNum += calucNum;
        PlayerPrefs.SetInt("iSuperFeverNum", iSuperFeverNum);
        PlayerPrefs.Save();
    }
    public void calucFeverNum(int calucNum)
    {
        iFeverNum += calucNum;
        PlayerPrefs.SetInt("iFeverNum", iFeverNum);
        PlayerPrefs.Save();
    }






    //--レビュー済み判定--//
    public int getReviewFlg()
    {
        // Returns 0 until setReviewFlg has stored 1.
        return PlayerPrefs.GetInt("iReviewFlg", 0);
    }
    //--レビュー済み設定--//
    public void setReviewFlg()
    {
        PlayerPrefs.SetInt("iReviewFlg", 1);
        PlayerPrefs.Save();
    }

    //--ツイートタイムの取得--//
    public string getTweetTime()
    {
        return PlayerPrefs.GetString("sTweetTime");
    }
    public void setTweetTime()
    {
        string myDatetimeStr_year = System.DateTime.Now.Year.ToString();
        string myDatetimeStr_month = System.DateTime.Now.Month.ToString("00");
        string myDatetimeStr_day = System.DateTime.Now.Day.ToString("00");

        // Month and day are padded to two digits, so month 3 and day 7 become "03" and "07". With
        // a four-digit year the string is eight characters long, and strings compare in date
        // order.
        string strTimeData = myDatetimeStr_year + myDatetimeStr_month + myDatetimeStr_day;

        // Only PlayerPrefs is updated; the sTweetTime field keeps the value loaded in Awake. The
        // same holds for the LINE and omikuji setters below.
        PlayerPrefs.SetString("sTweetTime", strTimeData);
        PlayerPrefs.Save();
    }




    //--ラインタイムの取得--//
    public string getLineTime()
    {
        return PlayerPrefs.GetString("sLineTime");
    }
    public void setLineTime()
    {
        string myDatetimeStr_year = System.DateTime.Now.Year.ToString();
        string myDatetimeStr_month = System.DateTime.Now.Month.ToString("00");
        string myDatetimeStr_day = System.DateTime.Now.Day.ToString("00");

        string strTimeData = myDatetimeStr_year + myDatetimeStr_month + myDatetimeStr_day;

        PlayerPrefs.SetString("sLineTime", strTimeData);
        PlayerPrefs.Save();
    }







    //--おみくじタイムの取得--//
    public string getOmikujiTime()
    {
        return PlayerPrefs.GetString("sOmikujiTime");
    }
    public void setOmikujiTime()
    {
        string myDatetimeStr_year = System.DateTime.Now.Year.ToString();
        string myDatetimeStr_month = System.DateTime.Now.Month.ToString("00");
        string myDatetimeStr_day = System.DateTime.Now.Day.ToString("00");

        string strTimeData = myDatetimeStr_year + myDatetimeStr_month + myDatetimeStr_day;

        PlayerPrefs.SetString("sOmikujiTime", strTimeData);
        PlayerPrefs.Save();
    }

}
