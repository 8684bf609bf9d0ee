// Stand-in for NGUI's UISprite: a widget showing the named sprite of its atlas, filled by fillAmount.
using System;
using UnityEngine;

public class UISprite : UIWidget
{
    public string spriteName = "";
    public UIAtlas atlas;
    public float fillAmount = 1f;

    // The blank atlas has no pixel sizes, so only the position is snapped to whole pixels.
    public void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3((float)Math.Round(pos.x), (float)Math.Round(pos.y), (float)Math.Round(pos.z));
    }
}
