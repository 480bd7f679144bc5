// Stand-in for the Zucks ad SDK, an ad service that can't be had here: it records what is on
// screen and hands on the events posted to it.
using UnityEngine;

public class ZucksAdNetworkBanner : MonoBehaviour
{
    public bool isShown { get; private set; }

    public void Show() { isShown = true; }
    public void Hide() { isShown = false; }
}

public class ZucksAdNetworkInterstitial : MonoBehaviour
{
    int iEvent = -1;
    public bool isHidden { get; private set; }

    // Where the native SDK posts its events.
    public void PostEvent(int iNewEvent) { iEvent = iNewEvent; }

    // The latest event, answered once; -1 while there is none.
    public int InterstitialCallback()
    {
        int iLast = iEvent;
        iEvent = -1;
        return iLast;
    }

    public void HideInterstitial() { isHidden = true; }
}
