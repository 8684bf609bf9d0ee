using UnityEngine;

/// <summary>
/// Plain data for one ad slot; the rate fields set each network's share of placements.
/// </summary>
public class WWWAdsData
{
    public string adType;       //adType	"common" or "common_random" 的なもの。AdsManager.cs 内で設定したAdun.Type
    public int number;          //number	アドマルチメディア用のID
    public double switchTime;   //switchTime チェンジ秒数  アドマル表示レートバラバラ対応
    public int rateNend;//ネンドの設置比率
    public int rateZucks;//ザックスの設置比率
    public int rateUnity;  //Unityの設置比率 
    public int rateIm;  //くまモバの設置比率 
    public int rateAP;   // アドパークの設置比率
    public int frequency;
    public double interval; 

    public string wallAdn;
}
