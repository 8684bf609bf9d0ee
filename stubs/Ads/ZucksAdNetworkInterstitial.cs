// Stand-in for the Zucks Ad Network interstitial SDK: loads an ad when it starts and reports its events once each.
using System.Collections.Generic;
using UnityEngine;

public class ZucksAdNetworkInterstitial : MonoBehaviour
{
    const int Loaded = 0;

    readonly Queue<int> events = new Queue<int>();
    bool loaded;

    protected void Start()
    {
        loaded = true;
        events.Enqueue(Loaded);
    }

    // The next pending event, or -1 when none is pending.
    public int InterstitialCallback()
    {
        return events.Count > 0 ? events.Dequeue() : -1;
    }

    public void HideInterstitial()
    {
        if (loaded)
        {
            loaded = false;
            Host.Log.WriteLine("Ads: Zucks interstitial closed");
        }
    }
}
