/*
 * Declares the sound categories and the slot record that AudioManager keeps for each sound.
 */
using UnityEngine;

public partial class AudioManager : MonoBehaviour
{
    public enum enumSoundType { NoType, BGM, SE }

    class SoundClass
    {
        public enumSoundType enSoundType;
        public string SoundName;
        public AudioSource ASource;
        public bool NotBatchControl;


        public SoundClass()
        {
        }

    }
}
