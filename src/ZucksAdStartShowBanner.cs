using UnityEngine;

//SDKの描画CLASSを使用する時
//カテゴリがバナー
//メインメニュー、ポップアップ部分で

//Androidでバナーサイズを変えても右寄せなどができない

//バナー付け外し
public class ZucksAdStartShowBanner : ZucksAdNetworkBanner
{

    /// <summary>
    /// The banner is shown on start and hidden on destroy, so it lives exactly as long as this
    /// object.
    /// </summary>
    void Start()
    {
        Show();
    }
    void OnDestroy()
    {
        Hide();
    }
}
