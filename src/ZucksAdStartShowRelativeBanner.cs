using UnityEngine;


/// <summary>
/// Unlike the plain banner, this one persists across scenes and never calls Show itself.
/// </summary>
public class ZucksAdStartShowRelativeBanner : ZucksAdNetworkBanner
{
    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start()
    {
    }

    void OnDestroy()
    {
        // Hides the banner once this persistent component is finally destroyed.
        base.Hide();
    }
}
