/*
 * Plays the menu sounds through the one AudioSource on this object, found in Awake, so the
 * AudioSource has to be added before this component starts. The clip fields are set from outside.
 */
using UnityEngine;

/// <summary>
/// Menu sounds: each Play plays its clip once on the AudioSource of this object; the background
/// clip loops until StopAudioBg.
/// </summary>
public class AudioMgr : MonoBehaviour
{
    /// <summary>
    /// One member per action here: the six one-shot sounds plus starting and stopping the
    /// background.
    /// </summary>
    public enum AudioType
    {
        AcCoin,
        AcDown,
        AcPage,
        AcInput,
        AcIOtest,
        PlayAudioBg,
        StopAudioBg,
        AcShot,
    }

    public AudioClip acCoin;
    public AudioClip acDown;
    public AudioClip acPage;
    public AudioClip acInput;
    public AudioClip acIOtest;
    public AudioClip acBg;
    public AudioClip acShot;

    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayAudioCoin()
    {
        audioSource.PlayOneShot(acCoin);
    }

    public void PlayAudioDown()
    {
        audioSource.PlayOneShot(acDown);
    }

    public void PlayAudioPage()
    {
        audioSource.PlayOneShot(acPage);
    }

    public void PlayAudioInput()
    {
        audioSource.PlayOneShot(acInput);
    }

    public void PlayAudioIOTest()
    {
        audioSource.PlayOneShot(acIOtest);
    }

    public void PlayAudioGunShot()
    {
        audioSource.PlayOneShot(acShot);
    }

    public void PlayAudioBg()
    {
        // Only the background sets clip and loop; the one-shot methods leave them alone, so their
        // sounds play over the looping track.
        audioSource.clip = acBg;
        audioSource.loop = true;
        audioSource.Play();
    }

    public void StopAudioBg()
    {
        audioSource.Stop();
    }
}
