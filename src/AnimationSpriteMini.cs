/*
 * Steps a single UI sprite through a list of sprite names from Update. Each entry of fSpriteTime
 * is read as a rate, so a frame lasts 1 / fSpriteTime seconds. The animation runs only while
 * StartFlg is set, more than one name is listed and the current rate is above zero.
 */
using UnityEngine;
using System.Collections;

public class AnimationSpriteMini : MonoBehaviour
{
    [SerializeField] private UISprite uisObj;
    [SerializeField] private string [] sSpriteName;
    [SerializeField] private float[] fSpriteTime;

    private float mDelta = 0;

    [SerializeField] private bool StartFlg = true;
    [SerializeField] private bool LoopFlg = true;

    private int AnIndex = 0;

    void Awake()
    {
    }

    void Start()
    {
        SpriteAnime_Start();
    }


    protected virtual void Update()
    {
        // A rate of zero or less on the current frame holds the animation on that frame.
        if ( StartFlg && sSpriteName.Length > 1 && Application.isPlaying && fSpriteTime[AnIndex] > 0.0f)
        {
            mDelta += RealTime.deltaTime;

            // For example, a rate of 4 makes the frame last 0.25 seconds.
            float fFrameTime = 1.0f / fSpriteTime[AnIndex];

            if (fFrameTime < mDelta)
            {
                // The overshoot carries over. With mDelta at 0.3 and a frame of 0.25, 0.05 counts
                // toward the next frame, so timing does not drift.
                mDelta = fFrameTime > 0f ? mDelta - fFrameTime : 0f;

                // On wrapping, a non-looping animation clears StartFlg. The check below then skips
                // showing frame 0, and the last sprite stays on screen.
                if ((++AnIndex) >= sSpriteName.Length) { AnIndex = 0; StartFlg = LoopFlg; }

                if ( StartFlg && null != uisObj)
                {
                    uisObj.spriteName = sSpriteName[AnIndex];
                }
            }
        }
    }

    IEnumerator SpriteAnime()
    {
        for (int i = 0; i < sSpriteName.Length; ++i)
        {
            if (null != uisObj)
            {
                uisObj.spriteName = sSpriteName[i];
            }

            yield return new WaitForSeconds( fSpriteTime[i] );
        }

        if (LoopFlg)
            SpriteAnime_Start();
    }

    public void SpriteAnime_Stop()
    {
        StartFlg = false;
    }

    void SpriteAnime_Start()
    {
        StartFlg = true;
    }

}
