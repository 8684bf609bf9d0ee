// Stand-in for NGUI's TweenScale: scales its object between two local scales.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}
