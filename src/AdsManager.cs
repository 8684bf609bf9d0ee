/*
 * Lives on the ads object, keeps itself in a static instance and survives scene loads. Banners and
 * the icon are shown or hidden by adding or destroying their components on this object.
 * Interstitials go to AdsManagerWall on the same object. Videos go through Advertisement.Show, and
 * a video watched to the end hands its zone to VideoReward.
 */
using UnityEngine;
using UnityEngine.Advertisements;

//--広告の表示管理（バナー、アイコン、インタースティシャル、動画）--//
//AdsManagerWall、VideoReward、ZucksAdStartShowInterstitial と同じオブジェクトに付ける
public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);//シーンまたいで存在させる
    }

    //--バナー付け外し（表示は Start、非表示は OnDestroy で）no：バナー番号（バナーは１つ）--//
    public void ctrlShowBanner(int no, bool show)
    {
        ZucksAdStartShowBanner banner = GetComponent<ZucksAdStartShowBanner>();
        if (show && !banner)
        {
            gameObject.AddComponent<ZucksAdStartShowBanner>();
        }
        else if (!show && banner)
        {
            // Destroying the component triggers its OnDestroy, which takes the banner down.
            Destroy(banner);
        }
    }

    //--アイコン（右寄せバナー）付け外し no：アイコン番号（アイコンは１つ）--//
    public void ctrlShowIcon(int no, bool show)
    {
        ZucksAdStartShowRelativeBanner icon = GetComponent<ZucksAdStartShowRelativeBanner>();
        if (show && !icon)
        {
            // Show is called straight after adding, unlike the banner, which shows itself.
            gameObject.AddComponent<ZucksAdStartShowRelativeBanner>().Show();
        }
        else if (!show && icon)
        {
            Destroy(icon);
        }
    }

    //--インタースティシャル表示 f：表示しておく時間（呼び出し側は 9999f＝閉じるまで。使わない）--//
    public void ctrlShowInters(bool show, float f)
    {
        if (show)
        {
            GetComponent<AdsManagerWall>().setShow();
        }
    }

    //--動画広告 最後まで見たら報酬（2：おみくじ、それ以外：妖精タイム）--//
    public void ctrlShowVideo(int no)
    {
        string zone = (no == 2) ? "omikuji" : "feverTime ";
        ShowOptions options = new ShowOptions();
        options.resultCallback = (ShowResult result) =>
        {
            // Skipped or Failed results give no reward.
            if (result == ShowResult.Finished)
            {
                GetComponent<VideoReward>().setVideoRewardUnity(zone);
            }
        };
        Advertisement.Show(zone, options);
    }
}
