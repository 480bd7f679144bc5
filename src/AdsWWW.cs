/*
 * Fetches the ad settings and writes them into AdsManager's banner, interstitial, wall and video
 * data, then starts the ads with AdAwake. It first requests a version number and compares it with
 * the version cached in PlayerPrefs, under a separate key for dev and pub mode. If the server is
 * not newer, or the request failed and a version is cached, it reads the settings JSON from the
 * temporary cache folder. Otherwise, or when that read fails, it downloads the JSON, writes it to
 * the cache and stores the version. Both early exits and the normal end call AdAwake.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class AdsWWW : MonoBehaviour
{
    // Debug Use
    public bool bDebugLog = false;

    // Start
    public void WWWConnectStart()
    {
        if (bDebugLog) Debug.Log("WWWConnectStart");
        // The coroutine is started by its method name, so that string must match
        // scWWWConnectStart.
        StartCoroutine("scWWWConnectStart");
    }

    private IEnumerator scWWWConnectStart()
    {
        string strAdsParse = null;

        List<WWWAdsData> adsList = new List<WWWAdsData>();

        if (bDebugLog) Debug.Log("Ver ConnectURL => " + AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Ver);
        var wwwVer = new WWW(AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Ver);

        // A stored version of 0 means no settings have been cached yet.
        int iFileVer = 0;
        if (AdsManager.instance.C_AdsWWWInfo.bModeDev)
            iFileVer = PlayerPrefs.GetInt("AdsVer_AndroidDev" ,0);
        else
            iFileVer = PlayerPrefs.GetInt("AdsVer_AndroidPub", 0);
        // Stays the cached version when the version request fails.
        int iServerVer = iFileVer;

        if (bDebugLog) Debug.Log("iFileVer => " + iFileVer);

        bool bChkLocal = false;
        bool bFileLoad = false;

        // A timed-out request is not aborted. It falls through with isDone false, and error may
        // still be null, so it counts as failed.
        yield return StartCoroutine(ResponceCheckForTimeOutWWW(wwwVer, AdsManager.instance.C_AdsWWWInfo.fTimeOut));

        if (wwwVer.error != null || !wwwVer.isDone)
        {
            if (bDebugLog) Debug.Log("Ver Connect Failded");
            // With nothing cached there is no file to fall back on, so the ads start with the
            // settings AdsManager already holds.
            if (iFileVer == 0)
            {
                AdsManager.instance.AdAwake();
                yield break;
            }

            // Local
            bChkLocal = true;
        }
        else
        {
            if (bDebugLog) Debug.Log("Ver Connect Success");
            // The body must be a plain integer. A body that cannot be parsed throws here, and the
            // coroutine ends without calling AdAwake.
            iServerVer = System.Int32.Parse(wwwVer.text);
            // For example, server 5 and cached 5 reads the cache, while server 6 and cached 5
            // downloads a fresh copy.
            if (iServerVer <= iFileVer )
            {
                if (bDebugLog) Debug.Log("Local Success Start");
                // Local
                bChkLocal = true;
            }
        }


        WWW www = null;

        if (bChkLocal)
        {
            if (bDebugLog) Debug.Log("Local FilePath => file://" + Application.temporaryCachePath + "/" + AdsManager.instance.C_AdsWWWInfo.Setting);
            www = new WWW("file://" + Application.temporaryCachePath + "/" + AdsManager.instance.C_AdsWWWInfo.Setting);

            yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, AdsManager.instance.C_AdsWWWInfo.fTimeOut));

            if (www.error != null || !www.isDone)
            {
                if (bDebugLog) Debug.Log("Local Connect Failed");
                bFileLoad = false;
            }
            else
            {
                if (bDebugLog) Debug.Log("Local Connect Success");
                bFileLoad = true;
                strAdsParse = www.text;
                if (bDebugLog) Debug.Log(strAdsParse);
            }
        }

        // Reached when a download is needed or when the cached file could not be read.
        if (!bFileLoad)
        {
            if (bDebugLog) Debug.Log("Json ConnectURL => " + AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Setting);
            www = new WWW(AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Setting);

            yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, AdsManager.instance.C_AdsWWWInfo.fTimeOut));

            if (www.error != null || !www.isDone)
            {
                if (bDebugLog) Debug.Log("Json Connect Failed");
                AdsManager.instance.AdAwake();
                yield break;
            }

            if (bDebugLog) Debug.Log("Json Connect Success");

            // The cache file is named after the last path segment of the download URL, and the
            // cache read above uses Setting directly. The two paths match only when Setting is a
            // bare file name.
            System.IO.File.WriteAllBytes(Application.temporaryCachePath + "/" + System.IO.Path.GetFileName(www.url), www.bytes);

            strAdsParse = www.text;

            if (bDebugLog) Debug.Log(strAdsParse);

            // The new version is stored only after a successful download and cache write. If the
            // version request failed, this branch is reached only when loading the cache also
            // failed, and the cached version is stored again.
            if (AdsManager.instance.C_AdsWWWInfo.bModeDev)
                PlayerPrefs.SetInt("AdsVer_AndroidDev", iServerVer);
            else
                PlayerPrefs.SetInt("AdsVer_AndroidPub", iServerVer);

            PlayerPrefs.Save();
        }

        // The settings JSON must be an array of ad entries; the cases below read different fields
        // from each entry.
        WWWAdsData[] json_data = JsonMapper.ToObject<WWWAdsData[]>(strAdsParse);

        adsList.AddRange(json_data);

        int iNum = 0;
        // Entries are applied in order, so a later entry of the same kind and number overwrites an
        // earlier one. Entries with an unknown adType are skipped.
        for (int i = 0; i < adsList.Count; i++)
        {
            WWWAdsData C_adsData = adsList[i];

            switch (C_adsData.adType)
            {
                case "banner":
                    // Numbers are 1-based: number 2 writes to CArr_AdsBanner[1]. Banners above the
                    // count set in the inspector are ignored.
                    iNum = (int)C_adsData.number;
                    if (iNum <= AdsManager.instance.iBannerNumInspector)
                    {
                        AdsManager.instance.CArr_AdsBanner[iNum - 1].gcAdsBanner.C_AdsDataBanner.fSwitchTime = (float)C_adsData.switchTime;
                        AdsManager.instance.CArr_AdsBanner[iNum - 1].gcAdsBanner.C_AdsDataBanner.iRateNend = C_adsData.rateNend;
                        AdsManager.instance.CArr_AdsBanner[iNum - 1].gcAdsBanner.C_AdsDataBanner.iRateZucks = C_adsData.rateZucks;
                    }
                    break;
                case "inters":
                    // The interstitial takes no number, so each "inters" entry writes to the same
                    // single set of values.
                    AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iFrequency = C_adsData.frequency;
                    AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.fInterval = (float)C_adsData.interval;
                    AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iRateNend = C_adsData.rateNend;
                    AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iRateZucks = C_adsData.rateZucks;
                    AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iRateIm = C_adsData.rateIm;
                    break;
                case "wall":
                    iNum = (int)C_adsData.number;
                    // "AP" and "Im" fix the wall to one network and clear both rates. "Dis" keeps
                    // the rates from the entry. Any other value leaves the wall slot unchanged.
                    switch (C_adsData.wallAdn)
                    {
                        case "AP":
                            AdsManager.instance.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[iNum - 1].E_AdnWall = AdsDataClass.enumAdnWall.AP;
                            AdsManager.instance.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[iNum - 1].iRateAP = 0;
                            AdsManager.instance.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[iNum - 1].iRateIm = 0;
                            break;
                        case "Im":
                            AdsManager.instance.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[iNum - 1].E_AdnWall = AdsDataClass.enumAdnWall.imobile;
                            AdsManager.instance.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[iNum - 1].iRateAP = 0;
                            AdsManager.instance.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[iNum - 1].iRateIm = 0;
                            break;
                        case "Dis":
                            AdsManager.instance.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[iNum - 1].E_AdnWall = AdsDataClass.enumAdnWall.Distribution;
                            AdsManager.instance.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[iNum - 1].iRateAP = C_adsData.rateAP;
                            AdsManager.instance.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[iNum - 1].iRateIm = C_adsData.rateIm;
                            break;
                    }
                    break;

                case "video":
                    iNum = (int)C_adsData.number;
                    // The video entry's 1-based number selects the slot, as it does for banners,
                    // but no upper limit is checked here.
                    AdsManager.instance.CArr_AdsVideo[iNum - 1].gcAdsVideo.C_AdsDataVideo.iRateAP = C_adsData.rateAP;
                    AdsManager.instance.CArr_AdsVideo[iNum - 1].gcAdsVideo.C_AdsDataVideo.iRateUnity = C_adsData.rateUnity;
                    break;

                default:
                    break;
            }
        }

        AdsManager.instance.AdAwake();
    }


    /// <summary>
    /// Waits until the request finishes or until fTimeOut seconds of Time.time have passed, then
    /// one more frame. The request is not aborted, so callers must check isDone. Because Time.time
    /// follows Time.timeScale, a paused game never reaches the timeout.
    /// </summary>
    private IEnumerator ResponceCheckForTimeOutWWW (WWW www, float fTimeOut)
    {
        float fRequestTime = Time.time;

        while(!www.isDone)
        {
            if (Time.time - fRequestTime < fTimeOut) 
            {
                yield return null;
            }
            else
            {
                break;
            }
        }

        yield return null;
    }
}
