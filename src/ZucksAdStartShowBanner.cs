/*
 * Shows the inherited banner when the object starts and hides it when the object is destroyed.
 */
using UnityEngine;


public class ZucksAdStartShowBanner : ZucksAdNetworkBanner
{
    // Use this for initialization
    void Start()
    {
        base.Show();
    }

    void OnDestroy()
    {
        base.Hide();
    }
}
