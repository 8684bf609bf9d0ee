// Stand-in for NGUI's UISpriteAnimation: steps its UISprite through the atlas sprites named with a prefix.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Start collects the matching sprite names; each Update adds real frame time and shows one more
/// frame per 1/fps seconds. After the last name it goes back to index 0, and keeps going only if
/// loop is set. With fewer than two names, or an fps of zero or less, nothing plays.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = "";
    [SerializeField] protected bool mLoop = true;
    [SerializeField] protected bool mSnap = true;

    protected UISprite mSprite;
    protected float mDelta = 0f;
    protected int mIndex = 0;
    protected bool mActive = true;
    protected List<string> mSpriteNames = new List<string>();

    public int framesPerSecond
    {
        get { return mFPS; }
        set { mFPS = value; }
    }

    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            if (mPrefix != value)
            {
                mPrefix = value;
                RebuildSpriteList();
            }
        }
    }

    public bool loop
    {
        get { return mLoop; }
        set { mLoop = value; }
    }

    protected virtual void Start()
    {
        RebuildSpriteList();
    }

    protected virtual void Update()
    {
        if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0)
        {
            return;
        }
        mDelta += RealTime.deltaTime;
        float rate = 1f / mFPS;
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= mSpriteNames.Count)
            {
                mIndex = 0;
                mActive = mLoop;
            }
            if (mActive)
            {
                ShowFrame();
            }
        }
    }

    // The sprite's atlas names that start with the prefix, in name order (frame_1, frame_2, ...).
    public void RebuildSpriteList()
    {
        if (mSprite == null)
        {
            mSprite = GetComponent<UISprite>();
        }
        mSpriteNames.Clear();
        if (mSprite != null && mSprite.atlas != null)
        {
            foreach (string name in mSprite.atlas.spriteNames)
            {
                if (name.StartsWith(mPrefix, StringComparison.Ordinal))
                {
                    mSpriteNames.Add(name);
                }
            }
            mSpriteNames.Sort(StringComparer.Ordinal);
        }
    }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        if (mSprite == null)
        {
            RebuildSpriteList();
        }
        if (mSprite != null && mSpriteNames.Count > 0)
        {
            ShowFrame();
        }
    }

    void ShowFrame()
    {
        mSprite.spriteName = mSpriteNames[mIndex];
        if (mSnap)
        {
            mSprite.MakePixelPerfect();
        }
    }
}
