/*
 * Plays the gacha spin and stop sounds through AudioManager when its public methods are called.
 */
using UnityEngine;
using Core.Utils;
using Core.Audio;

public class SpinCarousell : MonoBehaviour
{
    public SpinCarousell() { }

    public void DoSpinSound()
    {
        MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.GACHA_SPIN);
    }

    public void DoSpinFinishedSound()
    {
        MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.GACHA_STOPPED);
    }
}
