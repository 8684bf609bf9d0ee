/*
 * Extends NGUI's sprite animation with an explicit play switch. Update advances frames only while
 * mAnimationPlay is set, and _AnimationStart, _AnimationPause and _AnimationEnd toggle it.
 * _AnimationEnd can stop at once, or let the current cycle reach its wrap and stop there.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class NGUISpriteAnimation : UISpriteAnimation
{
    /// <summary>
    /// Defaults to false, so nothing plays until _AnimationStart runs or AwakePlay is set.
    /// </summary>
    [HideInInspector][SerializeField] bool mAnimationPlay = false;
    /// <summary>
    /// アニメーション終了フラグ.
    /// </summary>
    private bool mAnimationEndFlg;

    /// <summary>
    /// Awake再生フラグ.
    /// </summary>
    public bool AwakePlay
    {
        get { return mAnimationPlay; }
        set { mAnimationPlay = value; }
    }

    /// <summary>
    /// Start処理.
    /// </summary>
    protected override void Start()
    {
        mSnap = false;
        mAnimationEndFlg = false;
        RebuildSpriteList();
    }

    protected override void Update()
    {
        if (mAnimationPlay && mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0f)
        {
            // Real time is used, so playback ignores time scale, and at most one frame advances
            // per Update. For example, at 10 fps rate is 0.1, and an accumulated 0.25 s advances
            // one frame and leaves 0.15 s for the next Update.
            mDelta += RealTime.deltaTime;
            float rate = 1f / mFPS;

            if (rate < mDelta)
            {
                mDelta = (rate > 0f) ? mDelta - rate : 0f;

                if (++mIndex >= mSpriteNames.Count)
                {
                    mIndex = 0;
                    // With loop off, mActive goes false and the last sprite stays shown, because
                    // the assignment below is skipped.
                    mActive = loop;
                    // 1回再生か指定しアニメーション終了の場合
                    if (mAnimationEndFlg)
                    {
                        // アニメーション再生しない
                        mAnimationPlay = false;
                        mAnimationEndFlg = false;
                    }
                }

                if (mActive)
                {
                    mSprite.spriteName = mSpriteNames[mIndex];
                    if (mSnap) mSprite.MakePixelPerfect();
                }
            }
        }
    }

    /// <summary>
    /// アニメーション再生開始.
    /// Start関数で一回は再生しておく必要がある.
    /// </summary>
    /// <param name="NamePrefix">シーケンス名.</param>
    /// <param name="InitAnimationFlg">再生初期化を行うかどうか.</param>
    public void _AnimationStart(string NamePrefix = "", bool InitAnimationFlg = true)
    {
        // An empty prefix keeps the current sequence; a pending end request is not cleared here.
        if (NamePrefix.Length != 0)
        {
            mPrefix = NamePrefix;
            RebuildSpriteList();
        }

        if (InitAnimationFlg)
        {
            ResetToBeginning();
        }

        mAnimationPlay = true;
    }

    /// <summary>
    /// アニメーション一時停止.
    /// </summary>
    public void _AnimationPause()
    { 
        mAnimationPlay = false;
        
    }

    /// <summary>
    /// アニメーション再生終了.
    /// </summary>
    /// <param name="StopType">停止時再生位置.</param>
    public void _AnimationEnd(bool StopType = false)
    { 
        if (StopType)
        {
            mAnimationPlay = false;
            ResetToBeginning();
        }
        else
        {
            mAnimationEndFlg = true;
        }
    }

}
