/*
 * Declares one serializable settings record for each ad kind and the slot wrappers that point at
 * AdsDataClass components. Each component holds one record of every kind, and a slot reads only
 * the record that matches its kind. Every record is created with the component, so its numbers
 * start at zero. The wall's target array starts null and must be filled by whoever builds the
 * scene, as Scene.Build does with three targets.
 */
using System;
using UnityEngine;

/// <summary>
/// The ad settings. Each ad slot's object carries one AdsDataClass holding the settings of its kind;
/// AdsManager reaches them through the slot classes below.
/// </summary>
public class AdsDataClass : MonoBehaviour
{
    public enum enumAdnWall { AP, imobile, Distribution }

    [Serializable] public class AdsWWWInfo { public string URL, Ver, Setting; public bool bModeDev; public float fTimeOut; }

    [Serializable] public class AdsDataBanner { public float fSwitchTime; public int iRateNend, iRateZucks; }
    [Serializable] public class AdsDataInters { public int iFrequency; public float fInterval; public int iRateNend, iRateZucks, iRateIm; }
    [Serializable] public class AdsDataWallTarget { public enumAdnWall E_AdnWall; public int iRateAP, iRateIm; }
    [Serializable] public class AdsDataWall { public AdsDataWallTarget[] CArr_AdsDataWallTarget; }
    [Serializable] public class AdsDataVideo { public int iRateAP, iRateUnity; }

    [Serializable] public class AdsBanner { public AdsDataClass gcAdsBanner; }
    [Serializable] public class AdsInters { public AdsDataClass gcAdsInters; }
    [Serializable] public class AdsWall { public AdsDataClass gcAdsWall; }
    [Serializable] public class AdsVideo { public AdsDataClass gcAdsVideo; }

    public AdsDataBanner C_AdsDataBanner = new AdsDataBanner();
    public AdsDataInters C_AdsDataInters = new AdsDataInters();
    public AdsDataWall C_AdsDataWall = new AdsDataWall();
    public AdsDataVideo C_AdsDataVideo = new AdsDataVideo();
}
