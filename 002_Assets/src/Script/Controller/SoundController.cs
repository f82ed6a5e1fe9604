/*
 * Holds battle sound clips and plays any given clip through NGUITools at its AudioSource's volume;
 * each Awake overwrites Instance.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public AudioSource audioSource;
    public static SoundController Instance;

    public AudioClip attack;
    public AudioClip moveForward;
    public AudioClip moveBackward;

    private void Awake()
    {
        Instance = this;
    }

    public void Play(AudioClip audioClip)
    {
        NGUITools.PlaySound(audioClip, audioSource.volume);
    }
}
