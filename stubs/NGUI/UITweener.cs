// Stand-in for NGUI's UITweener: the base of the tweens, advancing a factor from 0 to 1 while enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Style style = Style.Once;
    public float duration = 1f;

    float mTime;

    protected void Update()
    {
        mTime += RealTime.deltaTime;
        if (style == Style.Once && (duration <= 0f || mTime >= duration))
        {
            Sample(1f);
            enabled = false;
            return;
        }
        float cycles = duration > 0f ? mTime / duration : 0f;
        if (style == Style.Loop)
        {
            Sample(cycles % 1f);
        }
        else if (style == Style.PingPong)
        {
            float p = cycles % 2f;
            Sample(p <= 1f ? p : 2f - p);
        }
        else
        {
            Sample(cycles);
        }
    }

    public void ResetToBeginning()
    {
        mTime = 0f;
        Sample(0f);
    }

    public void PlayForward()
    {
        enabled = true;
    }

    // Restarts from the beginning without sampling (for Begin, which set the start value itself).
    protected void Restart()
    {
        mTime = 0f;
        enabled = true;
    }

    protected abstract void Sample(float factor);
}
