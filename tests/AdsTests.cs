using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The scripts keep static state (singletons, PlayerPrefs, the engine's clock): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AdsTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test serves from its own empty directory.
    /// </summary>
    readonly string strServer = Directory.CreateTempSubdirectory().FullName + "/";

    public AdsTests()
    {
        // Quit kills every object, kept ones too, so nothing from an earlier test stays in the
        // scene.
        Application.Quit();
        Screen.SetResolution(1080, 1920, true);
        GameManager.GamePlayFlg = false;
        TopSceneController.TopSceneFlg = false;
        PlayerPrefs.SetInt("AdsVer_AndroidPub", 0);
        File.Delete(Path.Combine(Application.temporaryCachePath, "settings.json"));
    }

    AdsManager Start(string strURL)
    {
        Application.Quit();
        AdsManager gcAds = Scene.Build(strURL);
        // 480 frames are 8 s of game time, against the 3 s fTimeOut that Scene.Build sets.
        for (int i = 0; i < 480 && !gcAds.AdAwakeFlg; ++i) Application.Frame();
        Assert.True(gcAds.AdAwakeFlg);
        return gcAds;
    }

    static bool Shown(AdsManager gcAds, int iNum)
    {
        return gcAds.CArr_AdsBanner[iNum - 1].gcAdsBanner.GetComponent<ZucksAdStartShowRelativeBanner>().isShown;
    }

    void Serve(float fSwitchTime)
    {
        File.WriteAllText(strServer + "ver.txt", "5");
        // The banner entry numbered 2 lands in CArr_AdsBanner[1] and the wall entry numbered 3 in
        // target index 2, as the assertions below expect.
        File.WriteAllText(strServer + "settings.json", "[{\"adType\":\"banner\",\"number\":2,\"switchTime\":" + fSwitchTime + ",\"rateNend\":30,\"rateZucks\":70}," +
            "{\"adType\":\"inters\",\"frequency\":4,\"interval\":60.0,\"rateNend\":1,\"rateZucks\":2,\"rateIm\":3}," +
            "{\"adType\":\"wall\",\"number\":3,\"wallAdn\":\"Dis\",\"rateAP\":80,\"rateIm\":20}," +
            "{\"adType\":\"video\",\"number\":1,\"rateAP\":25,\"rateUnity\":75}]");
    }

    [Fact]
    public void Settings_FirstStartDownloadsAndCaches_SecondTakesTheCache()
    {
        Serve(12.5f);
        AdsManager gcAds = Start("file://" + strServer);
        Assert.Equal(12.5f, gcAds.CArr_AdsBanner[1].gcAdsBanner.C_AdsDataBanner.fSwitchTime);
        Assert.Equal(70, gcAds.CArr_AdsBanner[1].gcAdsBanner.C_AdsDataBanner.iRateZucks);
        Assert.Equal(4, gcAds.C_AdsInters.gcAdsInters.C_AdsDataInters.iFrequency);
        AdsDataClass.AdsDataWallTarget C_Wall = gcAds.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[2];
        Assert.Equal((AdsDataClass.enumAdnWall.Distribution, 80, 20), (C_Wall.E_AdnWall, C_Wall.iRateAP, C_Wall.iRateIm));
        Assert.Equal(75, gcAds.CArr_AdsVideo[0].gcAdsVideo.C_AdsDataVideo.iRateUnity);
        Assert.Equal(5, PlayerPrefs.GetInt("AdsVer_AndroidPub", 0));
        // Banner 2 was asked for by AdsViewSeting's Start, before the settings arrived.
        Assert.True(Shown(gcAds, 2));

        // The server now offers a new switch time under the same version 5; the second start is
        // expected to keep 12.5 from the cache.
        Serve(99.5f);
        gcAds = Start("file://" + strServer);
        Assert.Equal(12.5f, gcAds.CArr_AdsBanner[1].gcAdsBanner.C_AdsDataBanner.fSwitchTime);
    }

    [Fact]
    public void Settings_NoServerAndNoCache_AdsStartWithTheInspectorValues()
    {
        // Nothing is served, so the switch time keeps its default 0, yet banner 2 is still shown.
        AdsManager gcAds = Start("file://" + strServer);
        Assert.Equal(0f, gcAds.CArr_AdsBanner[1].gcAdsBanner.C_AdsDataBanner.fSwitchTime);
        Assert.True(Shown(gcAds, 2));
    }

    [Fact]
    public void Settings_VersionFailsAndTheCacheIsGone_DownloadsAndKeepsTheCachedVersion()
    {
        Serve(12.5f);
        File.Delete(strServer + "ver.txt");
        PlayerPrefs.SetInt("AdsVer_AndroidPub", 5);
        AdsManager gcAds = Start("file://" + strServer);
        Assert.Equal(12.5f, gcAds.CArr_AdsBanner[1].gcAdsBanner.C_AdsDataBanner.fSwitchTime);
        Assert.Equal(5, PlayerPrefs.GetInt("AdsVer_AndroidPub", 0));
    }

    [Fact]
    public void Settings_RequestsThatTimeOut_AdsStartWithTheInspectorValues()
    {
        // A server that takes the connection and never answers.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        PlayerPrefs.SetInt("AdsVer_AndroidPub", 5);
        AdsManager gcAds = Start("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/");
        server.Stop();
        Assert.Equal(0f, gcAds.CArr_AdsBanner[1].gcAdsBanner.C_AdsDataBanner.fSwitchTime);
        Assert.False(File.Exists(Path.Combine(Application.temporaryCachePath, "settings.json")));
        Assert.Equal(5, PlayerPrefs.GetInt("AdsVer_AndroidPub", 0));
    }

    [Fact]
    public void AdsViewSeting_FollowsTheFlagsAcrossALevelLoad()
    {
        TopSceneController.TopSceneFlg = true;
        AdsManager gcAds = Start("file://" + strServer);
        Assert.True(AdsUseDefine.Instance.AdsIconDisplaySizeViewFlg);
        Assert.True(gcAds.CArr_AdsIcon[0].activeSelf);
        // With TopSceneFlg set, banners 2 and 3 are shown and banner 1 is not.
        Assert.Equal(new[] { false, true, true }, new[] { 1, 2, 3 }.Select(i => Shown(gcAds, i)));

        GameManager.GamePlayFlg = true;
        TopSceneController.TopSceneFlg = false;
        // LoadLevel calls OnLevelWasLoaded at once, so the result is checked without running a
        // frame.
        Application.LoadLevel(1);
        Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(i => Shown(gcAds, i)));

        // A 768 by 1024 screen in place of 1080 by 1920 turns the icon size flag off; Start
        // rebuilds the scene, so the icon checked is a new object.
        Screen.SetResolution(768, 1024, true);
        gcAds = Start("file://" + strServer);
        Assert.False(AdsUseDefine.Instance.AdsIconDisplaySizeViewFlg);
        Assert.False(gcAds.CArr_AdsIcon[0].activeSelf);
    }

    [Fact]
    public void Zucks_PlainBannerGoesWithTheLevel_RelativeBannerAndInterstitialStay()
    {
        ZucksAdStartShowBanner gcBanner = new GameObject("Banner").AddComponent<ZucksAdStartShowBanner>();
        ZucksAdStartShowRelativeBanner gcRelative = new GameObject("Relative").AddComponent<ZucksAdStartShowRelativeBanner>();
        ZucksAdStartShowInterstitial gcInters = new GameObject("Inters").AddComponent<ZucksAdStartShowInterstitial>();
        Application.Frame();
        Assert.True(gcBanner.isShown);
        Assert.False(gcRelative.isShown);

        // Posted before the load, so the interstitial, which outlives it, still holds the event in
        // the next frame.
        gcInters.PostEvent(1);
        Application.LoadLevel(1);
        Application.Frame();
        // UnityEngine.Object's == makes a destroyed component equal null, while the reference
        // still works for reading isShown below.
        Assert.True(gcBanner == null);
        Assert.False(gcBanner.isShown);
        Assert.True(gcRelative != null && gcInters != null);
        Assert.False(gcInters.isHidden);
        // The event was taken by the interstitial's OnGUI poll.
        Assert.Equal(-1, gcInters.InterstitialCallback());
    }
}
