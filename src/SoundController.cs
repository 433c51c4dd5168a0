/*
 * Plays a given clip on the music source, replacing its previous clip; Instance holds the latest
 * one awoken.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController Instance;
    public AudioSource soureEffect, sourceMusic;
    public AudioClip inGame1, inGame2;

    private void Awake()
    {
        Instance = this;
    }
    public void PlayMusic(AudioClip clip)
    {
        sourceMusic.clip = clip;
        sourceMusic.Play();
    }
}
