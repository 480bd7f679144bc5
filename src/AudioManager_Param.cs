using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Number of sound slots; also used as the "no fade" value for st_IECoroutineControlINDEX.
    /// </summary>
    const int MAX_SOUND = 10;

    SoundClass[] C_SoundClass = new SoundClass[MAX_SOUND];

    IEnumerator IE_Coroutine;
    int st_IECoroutineControlINDEX = MAX_SOUND;
    // The volume that the fading sound had before its fade, given back when the fade is cancelled.
    float st_IECoroutineVolume;
}
