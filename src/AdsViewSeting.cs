/*
 * Shows or hides the icon and banner slots in AdsManager to suit the current game state, once in
 * Start and again after each later level load.
 */
using UnityEngine;
using MyLibrary;

public class AdsViewSeting : MonoBehaviour
{
    /// <summary>
    /// The flag is static, so after any one instance has run Start, every instance reapplies the
    /// ads on level load.
    /// </summary>
    static private bool AdsInitFlg = false;

    // Use this for initialization
    void Start ()
    {
        adsView();
        AdsInitFlg = true;
    }

    void OnLevelWasLoaded()
    {
        if ( AdsInitFlg) adsView();
    }


    private void adsView()
    {
        //Zucks
        AdsManager.instance.ctrlShowIcon(1, AdsUseDefine.Instance.AdsIconDisplaySizeViewFlg);

        // Zucks
        if (GameManager.GamePlayFlg)
        {
            AdsManager.instance.ctrlShowBanner(1, true);
            AdsManager.instance.ctrlShowBanner(2, false);
        }
        else
        {
            AdsManager.instance.ctrlShowBanner(1, false);
            AdsManager.instance.ctrlShowBanner(2, true);
        }

        // Common Ads InfomationBar
        AdsManager.instance.ctrlShowBanner(3, TopSceneController.TopSceneFlg);
    }
}
