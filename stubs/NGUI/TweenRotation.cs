// Stand-in for NGUI's TweenRotation: turns its object's local rotation between two Euler angles.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localRotation = Quaternion.Euler(from + (to - from) * factor);
    }
}
