// Stand-in for NGUI, the UI kit that can't be had here: the widget fields the scripts set.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName;
}

public class UILabel : MonoBehaviour
{
    public string text;
}

// The frame time that ignores the time scale; the engine stand-in has no time scale.
public static class RealTime
{
    public static float deltaTime { get { return Time.deltaTime; } }
}
