/*
 * Decides once, at startup, whether the screen is tall enough for the ad icon and stores the
 * answer in AdsIconDisplaySizeViewFlg. Other code reads the flag through Instance, which falls
 * back to a scene search when Awake has not stored an instance yet.
 */
using UnityEngine;
using MyLibrary;

public class AdsUseDefine : MonoBehaviour
{
    private static AdsUseDefine myInstance;
    public static AdsUseDefine Instance
    {
        get
        {
            if ( null == myInstance)
            {
                myInstance = FindObjectOfType(typeof( AdsUseDefine)) as  AdsUseDefine;
            }
            return myInstance;
        }
    }

    private void Awake()
    {
        // Only the first instance to wake registers itself and computes the flag; later ones leave
        // the stored instance alone.
        if (null == myInstance)
        {
            myInstance = this;
            // Ads Inspector Set
            AdsIconDisplaySizeRatio();
        }
    }

    [HideInInspector]
    public bool AdsIconDisplaySizeViewFlg ;

    /// <summary>
    /// AdsIconDisplaySizeRatio
    /// </summary>
    private void AdsIconDisplaySizeRatio()
    {
        float gcd = 0;
        float h, w;

        // 最大公約数を求める
        gcd = MyMethod.GreatestCommonDivisor(Screen.height, Screen.width);
        h = Screen.height / gcd;
        w = Screen.width / gcd;
        
        // Dividing both sides by the same value leaves h / w equal to height / width. For example,
        // 1920 by 1080 reduces to 16 by 9 and gives 1.78, so the flag is true; 1024 by 768 reduces
        // to 4 by 3 and gives 1.33, so it is false.
        if (h / w >= 1.64f)
            AdsIconDisplaySizeViewFlg = true;
        else
            AdsIconDisplaySizeViewFlg = false;        
    }

}
