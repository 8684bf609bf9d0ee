/*
 * Moves the NGUI panels once, in Awake. When the UIRoot's maximum height is taller than the
 * screen, the main panel moves up by half the difference, the header moves down by the full
 * difference, and the footer moves down by a fixed 13 units.
 */
using UnityEngine;


/**************************
概　要：ゲームの解像度調整
注意点：
**************************/
// NGUIのパネルスケーリング用のスクリプト
// UIRootを再設定しても、うまく行かず起動時のみ反映されているので、スマートでないす。

public class NGUI_PanelScalable : MonoBehaviour
{
    /// <summary>
    /// These fields hold the screen height, the UIRoot's height limits and the offset taken from
    /// them.
    /// </summary>
    float Screen_Hight;
    float Max_Hight;
    float Min_Hight;
    float Set_Hight;
    /// <summary>
    /// The UIRoot and the three transforms must be assigned in the inspector, because Awake uses
    /// them without any null checks.
    /// </summary>
    public UIRoot C_UIRoot;
    public Transform tfMainPanel;
    public Transform tfHeaderBar;
    public Transform tfFooterBar;

    // カメラが動作するRect幅
    public int manualWidth = 960;
    public int manualHeight = 1136;

    /// <summary>
    /// This runs only once, so changes to the screen or the UIRoot later on are not applied.
    /// </summary>
    void Awake()
    {

        Screen_Hight = Screen.height;
        Max_Hight = C_UIRoot.maximumHeight;
        Min_Hight = C_UIRoot.minimumHeight;

        // Scaleの計算
        // 横の解像度で高さのScaleを掛けてあげる
        // 960x640が基準に

        // 640 / 480 = 4:3 の計算
        // 960 / 1136 = n:9の計算
        float checkValue = (float)(960 * manualWidth) / (float)(640 * manualHeight);

        // 9:16の計算
        float tagetAppScale = 9.0f / 16.0f;

        // 計算結果の大きい方を1で割って、もう片方にかけてあげると5:9の倍率を出してくれる
        // 960 / 960 = 1
        // 4 / 3 がして 960 / 1136
        // 0.5633803
        float GetPlatformAspectScale = 0.5633803f;
        // 小さい方をはねて（除算して）もう一方にかける
        float AspectScale = 0f;
        if (GetPlatformAspectScale > 1f)
        {
            // 割る項目的に、アスペクト比が大きい方に作られている（Androidとか）の場合
            AspectScale = 1f / GetPlatformAspectScale;
        }
        else
        {
            // 逆に立ち上げているときは、こっち分岐になりますよ。
            AspectScale = GetPlatformAspectScale / 1f;
        }


        // For example, with a maximum of 1136 and a screen of 960, the difference is 176. The main
        // panel goes to y = 88, and the header moves down 176.
        if (Max_Hight > Screen_Hight)
        {
            Set_Hight = Max_Hight - Screen_Hight;

            tfMainPanel.localPosition = new Vector3(0, Set_Hight / 2, 0);
            tfHeaderBar.localPosition = new Vector3(0, tfHeaderBar.localPosition.y - Set_Hight, 0);
            // The footer's shift is fixed at 13 and does not depend on the height difference.
            tfFooterBar.localPosition = new Vector3(0, tfFooterBar.localPosition.y - 13, 0);

        }

    }
}
