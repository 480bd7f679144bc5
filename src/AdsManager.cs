using UnityEngine;

/// <summary>
/// Holds the ad settings that AdsWWW fetches and shows the ad slots that AdsViewSeting asks for.
/// Until AdAwake the requests are only recorded; AdAwake applies them.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    // Ads Inspector Set
    public AdsDataClass.AdsWWWInfo C_AdsWWWInfo = new AdsDataClass.AdsWWWInfo();
    public int iBannerNumInspector;
    public AdsDataClass.AdsBanner[] CArr_AdsBanner;
    public AdsDataClass.AdsInters C_AdsInters;
    public AdsDataClass.AdsWall C_AdsWall;
    public AdsDataClass.AdsVideo[] CArr_AdsVideo;
    public GameObject[] CArr_AdsIcon;

    [HideInInspector]
    public bool AdAwakeFlg = false;

    private bool[] bArr_ShowBanner;
    private bool[] bArr_ShowIcon;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);

        bArr_ShowBanner = new bool[CArr_AdsBanner.Length];
        bArr_ShowIcon = new bool[CArr_AdsIcon.Length];

        GetComponent<AdsWWW>().WWWConnectStart();
    }

    /// <summary>
    /// Ads start: called by AdsWWW once the settings are applied or found missing.
    /// </summary>
    public void AdAwake()
    {
        AdAwakeFlg = true;

        for (int i = 0; i < bArr_ShowBanner.Length; ++i) ctrlShowBanner(i + 1, bArr_ShowBanner[i]);
        for (int i = 0; i < bArr_ShowIcon.Length; ++i) ctrlShowIcon(i + 1, bArr_ShowIcon[i]);
    }

    // The slot numbers are one-based, as the settings number them.
    public void ctrlShowBanner(int iNum, bool bShow)
    {
        bArr_ShowBanner[iNum - 1] = bShow;
        if (!AdAwakeFlg) return;

        ZucksAdStartShowRelativeBanner gcBanner = CArr_AdsBanner[iNum - 1].gcAdsBanner.GetComponent<ZucksAdStartShowRelativeBanner>();
        if (bShow)
            gcBanner.Show();
        else
            gcBanner.Hide();
    }

    public void ctrlShowIcon(int iNum, bool bShow)
    {
        bArr_ShowIcon[iNum - 1] = bShow;
        if (AdAwakeFlg) CArr_AdsIcon[iNum - 1].SetActive(bShow);
    }
}
