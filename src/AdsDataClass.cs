/*
 * Groups the i-mobile interstitial ids and their use flag as one serializable block.
 */
using UnityEngine;

//--広告の設定データ--//
public class AdsDataClass
{
    //インタースティシャル（i-mobile）
    [System.Serializable]
    public class AdsDataWall
    {
        public string ImPublisherId;
        public string ImMediaId;
        public string ImSpotId;
        public bool bUseIm;
    }
}
