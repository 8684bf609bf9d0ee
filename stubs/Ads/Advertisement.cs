// Stand-in for Unity Ads' video ads: a video "plays" for 3 seconds of game time, then reports Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        const float Length = 3f;

        // A video covers the whole screen while it plays.
        public static bool isShowing
        {
            get { return Host.Roots.Exists(go => go.GetComponent<VideoAdPlayer>() != null); }
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Host.Log.WriteLine("Ads: video " + zoneId + " playing");
            GameObject go = new GameObject("VideoAd");
            Object.DontDestroyOnLoad(go);
            VideoAdPlayer player = go.AddComponent<VideoAdPlayer>();
            player.zoneId = zoneId;
            player.options = options;
            player.endTime = Time.time + Length;
        }
    }

    // Counts the video's length in game time, then reports it watched to the end and removes itself.
    class VideoAdPlayer : MonoBehaviour
    {
        public string zoneId;
        public ShowOptions options;
        public float endTime;

        void Update()
        {
            if (Time.time < endTime)
            {
                return;
            }
            Host.Log.WriteLine("Ads: video " + zoneId + " finished");
            Destroy(gameObject);
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(ShowResult.Finished);
            }
        }
    }
}
