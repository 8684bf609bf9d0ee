/*
 * Grants the reward after a video ad finishes. setVideoRewardUnity finds the GameManager-tagged
 * object and, by zone name, either shows the omikuji or runs the fever reward. The fever reward
 * adds one super-fever count, removes the movie panel and rebuilds both fever buttons through
 * delayed Invoke calls on FeverTimeManager.
 */
using UnityEngine;
using System.Collections.Generic;

//動画視聴終了後の報酬

//AdsManager	3.	AdsManagerWall	.ZucksAd(フルスクリーンもバナーも)	動画視聴終了にゲーム側へ通知	→	GameManager	(FeverTimeManager	報酬付与)
//AdsManager	4.	GameManager	.ZucksAd			　　押されたゾーン　	->feverTimeManagerObj

public class VideoReward : MonoBehaviour
{

    private GameManager gameManagerObj;
    private FeverTimeManager feverTimeManagerObj;
    private GameDataMng gDM;
    private OmikujiManager OmikujiMng;

    private static Dictionary<string, int> dk;//存在アドネットワィクオブジェクトメモリー

    public void setVideoRewardUnity(string strUseZoneName = null)
    {
        Debug.Log("strUseZoneName => " + strUseZoneName);
        gameManagerObj = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        // The first case label ends in a space, so only that exact string matches it; null and
        // every other name reach default, which gives the same fever reward.
        switch (strUseZoneName)
        {
            case "feverTime ":
                setVideoRewardFairy();
                break;
            case "omikuji":
                OmikujiMng = gameManagerObj.GetComponent<OmikujiManager>();
                OmikujiMng.showOmikuji();
                break;
            default:
                setVideoRewardFairy();
                break;
        }
    }
    void APWebDataReward(string APresponseText)
    {

    }

    void setVideoRewardFairy()
    {
        Debug.Log("Video Reward Success");
        feverTimeManagerObj = gameManagerObj.GetComponent<FeverTimeManager>();
        gDM = gameManagerObj.GetComponent<GameDataMng>();
        feverTimeManagerObj.Invoke("showAddMsg", 1f);
        feverTimeManagerObj.delMoviePanel();
        gDM.calucSuperFeverNum(1);
        //スーパーボタンをつくりなおし
        Destroy(feverTimeManagerObj.goSuperFeverBtn);
        feverTimeManagerObj.goSuperFeverBtn = null;
        //少し前につくらないと
        feverTimeManagerObj.Invoke("setSuperFeverBtn", 0.25f);

        //通常ボタンのつくりなおし
        Destroy(feverTimeManagerObj.goFeverBtn);
        feverTimeManagerObj.goFeverBtn = null;
        feverTimeManagerObj.Invoke("setFeverBtn", 0.25f);
    }

}
