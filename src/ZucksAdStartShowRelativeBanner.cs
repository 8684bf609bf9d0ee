using UnityEngine;

//相対座標：右寄せしたいときとか
//おみくじのみ　カテゴリがバナー

//Androidでバナーサイズを変えても右寄せなどができない

//バナー付け外し
public class ZucksAdStartShowRelativeBanner : ZucksAdNetworkBanner
{

    void Awake()
    {
        DontDestroyOnLoad(this);//シーンまたいで存在させる
    }

    /// <summary>
    /// Nothing here shows the banner; it is only hidden on destroy.
    /// </summary>
    void Start()
    {
    }
    void OnDestroy()
    {
        Hide();
    }

}
