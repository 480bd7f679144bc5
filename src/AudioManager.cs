/*
 * Manages up to MAX_SOUND sounds, each kept in a slot with a name, a type and an AudioSource added
 * to this GameObject. The first manager to wake registers itself in GC.C_AudioManager and creates
 * the slots; any later manager leaves its slots null. The underscore methods forward to the
 * private implementations. Sounds can be stopped or destroyed by name, by type or all at once.
 */
using UnityEngine;

public partial class AudioManager : MonoBehaviour
{
    public void AwakeAudioManager()
    {
        // The other methods read slot fields, so they need the slots created here before any of
        // them is called.
        if (GC.C_AudioManager == null)
        {
            GC.C_AudioManager = this;

            for (int i = 0; i < MAX_SOUND; ++i)
            {
                C_SoundClass[i] = new SoundClass();
            }
        }
    }

    private void Awake()
    {
        AwakeAudioManager();
    }

    private void OnApplicationQuit()
    {
        // Force-destroys every sound, including ones outside batch control. A manager that is not
        // the first has no slots.
        if (null == C_SoundClass[0]) return;
        _Destroy(true);
        for (int i = 0; i < MAX_SOUND; ++i)
            C_SoundClass[i] = null;
    }

    public void _ALLSoundStop()
    {
        _Stop(true);
    }


    public void _ALLSoundDestroy()
    {
        _Destroy(true);
    }



    /// <summary>
    /// Passing BatchControl as true stores it as NotBatchControl, which exempts the sound from the
    /// unforced stop-all and destroy-all overloads.
    /// </summary>
    public void _SetData(string SoundName, enumSoundType enumSelectSoundType = enumSoundType.NoType, bool BatchControl = false, float AuVolume = 1.0f, bool LoopFlg = true)
    {
        SetSoundData(SoundName, enumSelectSoundType, BatchControl , AuVolume , LoopFlg);
    }



    public void _Play(string SoundName)
    {
        PlaySound(SoundName);
    }



    // DestroyFlg == false 
    public void _Stop(params string[] SoundName)
    {
        StopSound(SoundName, enumSoundType.NoType, false);
    }


    // DestroyFlg == false
    public void _Stop(enumSoundType enumSelectSoundType, bool ForcedProcessFlg = false)
    {
        // The empty name list sends StopSound to its by-type branch.
        string[] strNone = new string[0];
        StopSound(strNone, enumSelectSoundType, ForcedProcessFlg);
    }


    // Destroy or Not => bool flg == false
    public void _Stop(bool ForcedProcessFlg = false)
    {
        // Without force, sounds marked NotBatchControl keep playing.
        string[] strNone = new string[0];
        StopSound(strNone, enumSoundType.NoType, ForcedProcessFlg);
    }



    /// <summary>
    /// Fades the named sound out over StopTime seconds, then stops it.
    /// </summary>
    public void _StopEffect(string SoundName, float StopTime)
    {
        StopSoundEffect(SoundName, StopTime);
    }



    public void _Destroy(params string[] SoundName)
    {
        DestroySound(SoundName, enumSoundType.NoType, false);
    }



    public void _Destroy(enumSoundType enumSelectSoundType, bool ForcedProcessFlg = false)
    {
        string[] strNone = new string[0];
        DestroySound(strNone, enumSelectSoundType, ForcedProcessFlg);
    }



    public void _Destroy(bool ForcedProcessFlg = false)
    {
        string[] strNone = new string[0];
        DestroySound(strNone, enumSoundType.NoType, ForcedProcessFlg);
    }


    /// <summary>
    /// Returns 0 when no loaded sound has that name.
    /// </summary>
    public float _ReturnSoundLength(string SoundName)
    {
        return ReturnSoundLength(SoundName);
    }
}
