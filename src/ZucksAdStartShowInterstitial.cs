/*
 * Keeps the interstitial across scene loads and polls InterstitialCallback from OnGUI, which Unity
 * can call more than once per frame. Negative results are ignored.
 */
using UnityEngine;


public class ZucksAdStartShowInterstitial : ZucksAdNetworkInterstitial
{
    int callback_value;

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void OnGUI()
    {

        callback_value = InterstitialCallback();

        if (callback_value >= 0)
        {
            switch (callback_value)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
                default:
                    break;
            }
        }
    }

    // Unity側から Interstitial を一旦破壊
    void OnDestroy()
    {
        // Hides the interstitial when this object is destroyed.
        base.HideInterstitial();
    }
}
