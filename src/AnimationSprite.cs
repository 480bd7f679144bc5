/*
 * Cycles the sprite on one of two UI sprites through its own list of sprite names, holding each
 * frame for its listed number of seconds. The sequence restarts while LoopFlg is set. The jagged
 * arrays hold one row per track and must be filled before Start runs.
 */
using UnityEngine;
using System.Collections;

public class AnimationSprite : MonoBehaviour
{

    [HideInInspector] public string[] sAnimeName;
    [HideInInspector] public UISprite[] uisObj;
    [HideInInspector] public int[] iSpriteAnimeIndexCount;
    [HideInInspector] public string[][] sSpriteName;
    [HideInInspector] public float[][] fSpriteTime;

    private int ArrayIndex = 0;
    private bool LoopFlg = true;

    void Awake()
    {
    }

    void Start()
    {
        // Passing 1 selects track 0 through the index mapping below.
        SpriteAnime_Start(1);
    }

    IEnumerator SpriteAnime()
    {
        for (int i = 0; i < sSpriteName[ArrayIndex].Length; ++i)
        {
            if (null != uisObj[ArrayIndex])
            {
                uisObj[ArrayIndex].spriteName = sSpriteName[ArrayIndex][i];
            }

            yield return new WaitForSeconds(fSpriteTime[ArrayIndex][i]);
        }

        // A restart keeps the current ArrayIndex, so the same track loops.
        if ( LoopFlg)
            SpriteAnime_Start();
    }


    void SpriteAnime_Start( int mArrayIndex)
    {
        // Maps 1 to track 0 and 0 to track 1, so only 0 and 1 are valid arguments.
        ArrayIndex = 1 - mArrayIndex;

        // Any running cycle is stopped first, so only one coroutine ever drives the sprite.
        StopCoroutine("SpriteAnime");
        StartCoroutine("SpriteAnime");
    }

    void SpriteAnime_Start()
    {
        StopCoroutine("SpriteAnime");

        StartCoroutine("SpriteAnime");
    }
}
