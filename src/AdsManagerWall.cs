/*
 * Keeps one i-mobile full-screen ad spot alive across scenes. Start registers and loads the spot
 * from C_AdsDataWall, and setShow or setDispersion later display it. Showing depends on bUseIm,
 * which only Start sets, so a show request made before Start runs does nothing.
 */
using UnityEngine;

// インタースティシャル広告（IAB)などの管理
public class AdsManagerWall : MonoBehaviour
{


    private GameObject goTmp;
    public int iWakkTargetNumInspector;//iWakkTargetNumスクリプトで割り振り振り忘れた時に。


    public AdsDataClass.AdsDataWall C_AdsDataWall = new AdsDataClass.AdsDataWall();



    void Awake()
    {
        DontDestroyOnLoad(this);//シーンまたいで存在させる
    }



    // Use this for initialization
    void Start()
    {
        // All three IDs must be non-null; if any is null, nothing is registered and bUseIm is left
        // as it was.
        if (!(C_AdsDataWall.ImPublisherId == null || C_AdsDataWall.ImMediaId == null || C_AdsDataWall.ImSpotId == null))
        {
            C_AdsDataWall.bUseIm = true;
            IMobileSdkAdsUnityPlugin.registerFullScreen(C_AdsDataWall.ImPublisherId, C_AdsDataWall.ImMediaId, C_AdsDataWall.ImSpotId);
            IMobileSdkAdsUnityPlugin.start(C_AdsDataWall.ImSpotId);//インタースティシャルの読み込み SpotIdはimobileのスポット管理で参照
        }
    }


    public void setShow()
    {
        showIm();
    }
    void showIm()
    {
        if (C_AdsDataWall.bUseIm)
        {
            IMobileSdkAdsUnityPlugin.show(C_AdsDataWall.ImSpotId);//インタースティシャルの表示
        }
    }

    void setDispersion(int iTarget)
    {
        showIm();
    }
}
