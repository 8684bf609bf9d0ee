/*
 * Persists across scenes, polls InterstitialCallback on every OnGUI call, and closes any shown
 * interstitial when destroyed; negative results are skipped and results 0, 1 and 2 have empty
 * cases.
 */
using UnityEngine;

//インタースティシャル表示した画面
public class ZucksAdStartShowInterstitial : ZucksAdNetworkInterstitial
{

    private int callback_value;

    void Awake()
    {
        DontDestroyOnLoad(this);//シーンまたいで存在させる
    }

    void OnGUI()
    {
        callback_value = InterstitialCallback();
        if (callback_value >= 0)
        {
            switch (callback_value)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
            }
        }
    }

    void OnDestroy()
    {
        HideInterstitial();//表示中ならば閉じる
    }
}
