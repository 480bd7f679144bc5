/*
 * Implements AudioManager's slot operations: loading clips from Resources/Audio, claiming slots,
 * playing, looking up a clip's length, and stopping or destroying sounds by name, by type or all.
 * At most one fade-out runs at a time. IE_Coroutine holds it, st_IECoroutineControlINDEX holds its
 * slot (MAX_SOUND when none) and st_IECoroutineVolume holds the volume to restore. Every stop or
 * destroy that touches the fading slot cancels the fade first, so the slot gets its volume back
 * before it stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class AudioManager : MonoBehaviour
{
    AudioClip AudioClipLoadRetrun(string SoundName)
    {
        // Yields null when no asset exists at that path or the asset is not an AudioClip;
        // PlaySound then skips the slot.
        return Resources.Load("Audio/" + SoundName) as AudioClip;
    }

    void SetSoundData(string SoundName, enumSoundType enumSelectSoundType, bool BatchControl , float AuVolume , bool LoopFlg)
    {
        // A name that is already loaded makes the call do nothing, so its volume and loop setting
        // are not updated.
        for (int i = 0; i < MAX_SOUND; ++i)
        {
            if (SoundName == C_SoundClass[i].SoundName)
                return;
        }

        // The first slot without an AudioSource is free. When all MAX_SOUND slots are taken, the
        // sound is not added.
        for (int i = 0; i < MAX_SOUND; ++i)
        {
            if (null == C_SoundClass[i].ASource)
            {
                C_SoundClass[i].SoundName = SoundName;
                C_SoundClass[i].NotBatchControl = BatchControl;
                C_SoundClass[i].enSoundType = enumSelectSoundType;

                C_SoundClass[i].ASource = gameObject.AddComponent<AudioSource>();
                C_SoundClass[i].ASource.Stop();
                C_SoundClass[i].ASource.clip = AudioClipLoadRetrun(SoundName);
                C_SoundClass[i].ASource.volume = AuVolume;
                C_SoundClass[i].ASource.loop = LoopFlg;

                return;
            }

        }
    }




    void PlaySound(string SoundName)
    {
        for (int i = 0; i < MAX_SOUND; ++i)
        {
            // Only the first slot with that name plays, and a sound already playing restarts from
            // its beginning.
            if (SoundName == C_SoundClass[i].SoundName && null != C_SoundClass[i].ASource.clip)
            {
                C_SoundClass[i].ASource.Stop();
                C_SoundClass[i].ASource.Play();

                return;
            }
        }
    }

    float ReturnSoundLength(string SoundName)
    {
        // An empty name returns 0 without searching.
        if( SoundName.Length > 0 )
        {
            for (int i = 0; i < MAX_SOUND; ++i)
            {
                if (null != C_SoundClass[i].ASource && null != C_SoundClass[i].ASource.clip)
                {
                    if (SoundName == C_SoundClass[i].SoundName)
                    {
                        return C_SoundClass[i].ASource.clip.length;
                    }
                }
            }
        }
        return 0.0f;
    }


    /// <summary>
    /// Takes one of three modes: by names when any names are given, otherwise by type, or all
    /// sounds when the type is NoType.
    /// </summary>
    void StopSound( string[] SoundName , enumSoundType enumSelectSoundType = enumSoundType.NoType, bool ForcedProcessFlg = false)
    {
        if (SoundName.Length > 0)
        {
            for (int j = 0; j < SoundName.Length; ++j)
            {
                for (int i = 0; i < MAX_SOUND; ++i)
                {
                    if (null != C_SoundClass[i].ASource && null != C_SoundClass[i].ASource.clip)
                    {
                        if (SoundName[j] == C_SoundClass[i].SoundName)
                        {
                            // Cancelling the fade first restores the slot's volume before the
                            // stop, so the next Play is not silent.
                            if (i == st_IECoroutineControlINDEX) StopIE_Coroutine();
                            C_SoundClass[i].ASource.Stop();
                        }
                        else
                        {
                        }
                    }
                }
            }
        }
        else
        {
            if (enumSelectSoundType == enumSoundType.NoType)
            {
                // Stopping everything always cancels the fade, even when the fading sound is
                // exempt from batch control and keeps playing.
                StopIE_Coroutine();
                for (int i = 0; i < MAX_SOUND; ++i)
                {
                    if (null != C_SoundClass[i].ASource && C_SoundClass[i].ASource.isPlaying)
                    {
                        if (ForcedProcessFlg)
                        {
                            C_SoundClass[i].ASource.Stop();
                        }
                        else
                        {
                            if (C_SoundClass[i].NotBatchControl == false)
                                C_SoundClass[i].ASource.Stop();
                        }
                    }
                }
            }
            else
            {
                // An index of MAX_SOUND means no fade is running, which also keeps the array
                // lookup in range. The by-type branch ignores NotBatchControl and
                // ForcedProcessFlg.
                if( (MAX_SOUND > st_IECoroutineControlINDEX) && (enumSelectSoundType == C_SoundClass[st_IECoroutineControlINDEX].enSoundType))
                    StopIE_Coroutine();

                for (int i = 0; i < MAX_SOUND; ++i)
                {
                    if (null != C_SoundClass[i].ASource && enumSelectSoundType == C_SoundClass[i].enSoundType && C_SoundClass[i].ASource.isPlaying)
                    {
                        C_SoundClass[i].ASource.Stop();
                    }
                }
            }
        }
    }


    void StopSoundEffect(string SoundName, float StopTime)
    {
        for (int i = 0; i < MAX_SOUND; ++i)
        {
            if( null != C_SoundClass[i].ASource && null != C_SoundClass[i].ASource.clip)
            {
                if ( (SoundName == C_SoundClass[i].SoundName) && C_SoundClass[i].ASource.isPlaying)
                {
                    // Only one fade runs at a time; starting a new one cancels the old, and the old
                    // one's sound, if another, stops as its fade would have stopped it.
                    if (IE_Coroutine != null && i != st_IECoroutineControlINDEX) C_SoundClass[st_IECoroutineControlINDEX].ASource.Stop();
                    // The old fade is cancelled before the index and volume are overwritten, so
                    // its volume is restored to the old slot rather than the new one.
                    StopIE_Coroutine();
                    IE_Coroutine = IE_StopSoundEffect(i, StopTime);
                    st_IECoroutineControlINDEX = i;
                    // Saves the volume as it was before the fade, so a cancelled fade can give it
                    // back.
                    st_IECoroutineVolume = C_SoundClass[i].ASource.volume;
                    StartCoroutine(IE_Coroutine);
                    break;
                }
            }
        }
    }

    void StopIE_Coroutine()
    {
        if (IE_Coroutine != null)
        {
            StopCoroutine(IE_Coroutine);
            IE_Coroutine = null;
            C_SoundClass[st_IECoroutineControlINDEX].ASource.volume = st_IECoroutineVolume;
            st_IECoroutineControlINDEX = MAX_SOUND;
        }
    }


    /// <summary>
    /// Lowers the volume linearly to zero. With StopTime 2 and volume 0.8, after 0.5 seconds
    /// fStopTime is 1.5 and the volume is 1.5 * 0.8 / 2 = 0.6. A StopTime of 0 or less goes
    /// straight to the zero branch, so the division is never reached.
    /// </summary>
    IEnumerator IE_StopSoundEffect( int Index , float StopTime)
    {
        float fStopTime = StopTime;
        float fVol = C_SoundClass[Index].ASource.volume;

        while ( true )
        {
            fStopTime -= Time.deltaTime;
            if( fStopTime <= 0 )
            {
                fStopTime = 0;
                C_SoundClass[Index].ASource.volume = fStopTime;
                yield return 0;
                break;
            }
            
            C_SoundClass[Index].ASource.volume = fStopTime * fVol / StopTime;
            yield return 0;
        }

        C_SoundClass[Index].ASource.Stop();
        // The original volume is put back after stopping, so the next Play is heard at full level.
        C_SoundClass[Index].ASource.volume = fVol;
        // The fade is over, so there is nothing left to cancel.
        IE_Coroutine = null;
    }



    /// <summary>
    /// Has the same three modes as StopSound but frees the matching slots instead of only stopping
    /// them.
    /// </summary>
    void DestroySound(string[] SoundName, enumSoundType enumSelectSoundType = enumSoundType.NoType, bool ForcedProcessFlg = false)
    {
        if (SoundName.Length > 0)
        {
            for (int j = 0; j < SoundName.Length; ++j)
            {
                for (int i = 0; i < MAX_SOUND; ++i)
                {
                    if (null != C_SoundClass[i].ASource)
                    {
                        if (SoundName[j] == C_SoundClass[i].SoundName)
                        {
                            if (i == st_IECoroutineControlINDEX) StopIE_Coroutine();
                            RefreshAudioSource(i);
                        }
                        else
                        {
                        }
                    }
                }
            }
        }
        else
        {
            if (enumSelectSoundType == enumSoundType.NoType)
            {
                StopIE_Coroutine();
                for (int i = 0; i < MAX_SOUND; ++i)
                {
                    if (null != C_SoundClass[i].ASource)
                    {
                        if (ForcedProcessFlg)
                        {
                            RefreshAudioSource(i);
                        }
                        else
                        {
                            if (C_SoundClass[i].NotBatchControl == false)
                                RefreshAudioSource(i);
                        }
                    }
                }
            }
            else
            {
                if ((MAX_SOUND > st_IECoroutineControlINDEX) && (enumSelectSoundType == C_SoundClass[st_IECoroutineControlINDEX].enSoundType))
                    StopIE_Coroutine();

                for (int i = 0; i < MAX_SOUND; ++i)
                {
                    if (null != C_SoundClass[i].ASource && enumSelectSoundType == C_SoundClass[i].enSoundType)
                    {
                        RefreshAudioSource(i);
                    }
                }
            }
        }

        // Lets Unity release clips that no longer have a reference once their sources are gone.
        Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// Clears a slot so that SetSoundData can claim it again; a null ASource is what marks a slot
    /// as free.
    /// </summary>
    private void RefreshAudioSource(int Index)
    {
        if (Index < C_SoundClass.Length)
        {
            C_SoundClass[Index].ASource.Stop();
            C_SoundClass[Index].SoundName = null;
            C_SoundClass[Index].enSoundType = enumSoundType.NoType;
            Destroy(C_SoundClass[Index].ASource);
            C_SoundClass[Index].ASource.clip = null;
            Destroy(C_SoundClass[Index].ASource);
            C_SoundClass[Index].ASource = null;
        }
    }
}
