// Stand-in for the NGUI toolkit: UISpriteAnimation, which flips its sprite through the atlas sprites
// named namePrefix.. at framesPerSecond. A placeholder atlas holds UIAtlas.PlaceholderFrames frames per
// prefix. With the project's mEndCallBack: at the end of a non-looping run the animation disables itself
// and calls it.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public delegate void EndCallBack();

    /// <summary>Called once when a non-looping run ends.</summary>
    public EndCallBack mEndCallBack;

    int mFPS = 30;
    string mPrefix = string.Empty;
    bool mLoop = true;
    UISprite mSprite;
    float mDelta = 0f;
    int mIndex = 0;
    bool mActive = true;
    List<string> mSpriteNames = new List<string>();

    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

    public string namePrefix
    {
        get { return mPrefix; }
        set { if (mPrefix != value) { mPrefix = value ?? string.Empty; RebuildSpriteList(); } }
    }

    public bool loop { get { return mLoop; } set { mLoop = value; } }

    /// <summary>The sprite this animation drives (NGUI requires one on the same object).</summary>
    public UISprite targetSprite
    {
        get
        {
            if (mSprite == null) mSprite = GetComponent<UISprite>();
            if (mSprite == null) mSprite = gameObject.AddComponent<UISprite>();
            return mSprite;
        }
    }

    void Start()
    {
        RebuildSpriteList();
    }

    void Update()
    {
        if (mActive && mSpriteNames.Count > 1 && mFPS > 0)
        {
            mDelta += Time.deltaTime;
            float rate = 1f / mFPS;
            while (mActive && rate < mDelta)
            {
                mDelta -= rate;
                if (++mIndex >= mSpriteNames.Count)
                {
                    mIndex = 0;
                    mActive = mLoop;
                }
                if (mActive)
                {
                    targetSprite.spriteName = mSpriteNames[mIndex];
                    targetSprite.MakePixelPerfect();
                }
                else
                {
                    enabled = false;
                    EndCallBack cb = mEndCallBack;
                    if (cb != null) cb();
                }
            }
        }
    }

    void RebuildSpriteList()
    {
        mSpriteNames.Clear();
        UIAtlas atlas = targetSprite.atlas;
        if (atlas != null && mPrefix.Length > 0) mSpriteNames.AddRange(atlas.GetListOfSprites(mPrefix));
    }

    /// <summary>Starts again from the first frame.</summary>
    public void Reset()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        if (mSpriteNames.Count > 0)
        {
            targetSprite.spriteName = mSpriteNames[mIndex];
            targetSprite.MakePixelPerfect();
        }
    }
}
