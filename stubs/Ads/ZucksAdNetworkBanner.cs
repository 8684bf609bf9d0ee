// Stand-in for the Zucks Ad Network banner SDK: shows and hides a banner, printing what it does.
using UnityEngine;

public class ZucksAdNetworkBanner : MonoBehaviour
{
    bool shown;

    public void Show()
    {
        if (!shown)
        {
            shown = true;
            Host.Log.WriteLine("Ads: banner shown (" + GetType().Name + ")");
        }
    }

    public void Hide()
    {
        if (shown)
        {
            shown = false;
            Host.Log.WriteLine("Ads: banner hidden (" + GetType().Name + ")");
        }
    }
}
