// The start. It does Unity's part and no more: builds the first scene as the editor saved it,
// runs frames on the engine stand-in, loads a second level, quits, and prints what the game's
// scripts did. Usage: dotnet run --project example -- http://127.0.0.1:PORT/
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Builds the scene, waits for the ads to start, prints the applied settings and visible ads,
    /// loads level 1 with GamePlayFlg set, prints again and quits; the first argument, if any,
    /// replaces the default settings URL.
    /// </summary>
    public static void Main(string[] args)
    {
        Screen.SetResolution(1080, 1920, true);
        AdsManager gcAds = Scene.Build(args.Length > 0 ? args[0] : "http://127.0.0.1:8000/");

        // Each frame is 1/60 s of game time, so 300 frames make the 5 s named in the message
        // below; the loop ends early once AdAwakeFlg is set.
        for (int i = 0; i < 300 && !gcAds.AdAwakeFlg; ++i) Application.Frame();
        // Five more frames run either way before anything is printed.
        Application.Frame(5);

        Console.WriteLine(gcAds.AdAwakeFlg ? "AdAwake: reached" : "AdAwake: not reached in 5 s");
        foreach (AdsDataClass.AdsBanner C_Banner in gcAds.CArr_AdsBanner)
        {
            AdsDataClass.AdsDataBanner C_Data = C_Banner.gcAdsBanner.C_AdsDataBanner;
            Console.WriteLine($"{C_Banner.gcAdsBanner.gameObject.name}: switch {C_Data.fSwitchTime} s, rates Nend {C_Data.iRateNend} / Zucks {C_Data.iRateZucks}");
        }
        AdsDataClass.AdsDataInters C_Inters = gcAds.C_AdsInters.gcAdsInters.C_AdsDataInters;
        Console.WriteLine($"Inters: frequency {C_Inters.iFrequency}, interval {C_Inters.fInterval} s, rates Nend {C_Inters.iRateNend} / Zucks {C_Inters.iRateZucks} / Im {C_Inters.iRateIm}");
        foreach (AdsDataClass.AdsDataWallTarget C_Wall in gcAds.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget)
            Console.WriteLine($"Wall: {C_Wall.E_AdnWall}, rates AP {C_Wall.iRateAP} / Im {C_Wall.iRateIm}");
        AdsDataClass.AdsDataVideo C_Video = gcAds.CArr_AdsVideo[0].gcAdsVideo.C_AdsDataVideo;
        Console.WriteLine($"Video: rates AP {C_Video.iRateAP} / Unity {C_Video.iRateUnity}");
        PrintShown(gcAds);
        // FindObjectOfType returns the first matching component on an active object, so both casts
        // rely on Build having activated Memory and Sprite.
        Console.WriteLine("Memory label: " + ((UILabel)Object.FindObjectOfType(typeof(UILabel))).text);
        Console.WriteLine("Sprite: " + ((UISprite)Object.FindObjectOfType(typeof(UISprite))).spriteName);

        // The flag is set first because LoadLevel calls OnLevelWasLoaded at once on each live
        // script that survives the load.
        GameManager.GamePlayFlg = true;
        Application.LoadLevel(1);
        Application.Frame(5);
        Console.WriteLine("Level 1 loaded, GamePlayFlg set");
        PrintShown(gcAds);
        Application.Quit();
    }

    static void PrintShown(AdsManager gcAds)
    {
        // Banner numbers are one-based, so index i - 1 is read; with banners 2 and 3 shown, the
        // line reads "Banners shown: 2, 3".
        Console.WriteLine("Banners shown: " + string.Join(", ", Enumerable.Range(1, gcAds.CArr_AdsBanner.Length)
            .Where(i => gcAds.CArr_AdsBanner[i - 1].gcAdsBanner.GetComponent<ZucksAdStartShowRelativeBanner>().isShown)));
        Console.WriteLine("Icon 1 shown: " + gcAds.CArr_AdsIcon[0].activeSelf);
    }
}

/// <summary>
/// The first scene as the editor would have saved it: inspector fields are filled on inactive
/// objects, which then become active.
/// </summary>
public static class Scene
{
    public static AdsManager Build(string strURL)
    {
        GameObject objAds = new GameObject("Ads");
        // Ads stays inactive until every field below is filled, because AdsManager's Awake sizes
        // its arrays from CArr_AdsBanner and CArr_AdsIcon and calls WWWConnectStart.
        objAds.SetActive(false);
        AdsManager gcAds = objAds.AddComponent<AdsManager>();
        objAds.AddComponent<AdsWWW>();
        objAds.AddComponent<AdsUseDefine>();
        objAds.AddComponent<AdsViewSeting>();
        gcAds.C_AdsWWWInfo = new AdsDataClass.AdsWWWInfo { URL = strURL, Ver = "ver.txt", Setting = "settings.json", bModeDev = false, fTimeOut = 3f };
        gcAds.iBannerNumInspector = 3;
        gcAds.CArr_AdsBanner = Enumerable.Range(1, 3).Select(i =>
        {
            GameObject objBanner = new GameObject("Banner " + i);
            // The relative banner shares its object with the AdsDataClass made below, since
            // AdsManager reaches it through gcAdsBanner.GetComponent; the object is active, so
            // Awake runs inside AddComponent.
            objBanner.AddComponent<ZucksAdStartShowRelativeBanner>();
            return new AdsDataClass.AdsBanner { gcAdsBanner = objBanner.AddComponent<AdsDataClass>() };
        }).ToArray();
        // Inters, wall and video data are separate AdsDataClass components on Ads; GetComponent
        // would return only the first, so each slot keeps its own reference.
        gcAds.C_AdsInters = new AdsDataClass.AdsInters { gcAdsInters = objAds.AddComponent<AdsDataClass>() };
        gcAds.C_AdsWall = new AdsDataClass.AdsWall { gcAdsWall = objAds.AddComponent<AdsDataClass>() };
        // A settings entry with number 3 fills index 2, as the tests check.
        gcAds.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget = Enumerable.Range(0, 3).Select(i => new AdsDataClass.AdsDataWallTarget()).ToArray();
        gcAds.CArr_AdsVideo = new[] { new AdsDataClass.AdsVideo { gcAdsVideo = objAds.AddComponent<AdsDataClass>() } };
        GameObject objIcon = new GameObject("Icon 1");
        // Kept across LoadLevel, since PrintShown reads the icon after level 1.
        Object.DontDestroyOnLoad(objIcon);
        gcAds.CArr_AdsIcon = new[] { objIcon };

        new GameObject("Interstitial").AddComponent<ZucksAdStartShowInterstitial>();
        new GameObject("Sound").AddComponent<AudioManager>();

        GameObject objDebug = new GameObject("Memory");
        // Inactive until setobj and the UILabel are in place, so DebugScript's Awake runs only
        // after both are set.
        objDebug.SetActive(false);
        objDebug.AddComponent<DebugScript>().setobj = objDebug;
        objDebug.AddComponent<UILabel>();

        GameObject objSprite = new GameObject("Sprite");
        // Inactive so that AnimationSpriteMini's Awake runs only after Serialize fills its private
        // fields.
        objSprite.SetActive(false);
        AnimationSpriteMini gcAnime = objSprite.AddComponent<AnimationSpriteMini>();
        Serialize(gcAnime, "uisObj", objSprite.AddComponent<UISprite>());
        Serialize(gcAnime, "sSpriteName", new[] { "star0", "star1", "star2" });
        Serialize(gcAnime, "fSpriteTime", new[] { 8f, 8f, 8f });

        objSprite.SetActive(true);
        objDebug.SetActive(true);
        objAds.SetActive(true);
        return gcAds;
    }

    // Fills a [SerializeField] private field, as Unity's scene loader does.
    public static void Serialize(object target, string strField, object value)
    {
        // Only instance non-public fields of the runtime type are found; for an unknown name
        // GetField returns null and SetValue throws NullReferenceException.
        target.GetType().GetField(strField, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
