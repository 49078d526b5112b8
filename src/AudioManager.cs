/*
 * Plays named sound effects and cycles a playlist of music clips on two child audio sources,
 * keeping both volumes in PlayerPrefs. A coroutine started in Start polls each real-time second
 * and starts the next clip when the music source is idle and cycling is on. The skip, back and
 * stop methods only change the source, the index or the flag, and leave playback to that
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private bool continueMusic = true;

    /// <summary>
    /// -1 so the first advance lands on clip 0.
    /// </summary>
    private int musicIndex = -1;

    public List<AudioClip> soundEffects;

    public List<AudioClip> musicClips;

    public static AudioManager instance;

    private AudioSource fxSource;

    private AudioSource musicSource;

    private void Start()
    {
        instance = this;
        // The first two AudioSources found on this object or its children serve as effects and
        // music, so at least two must exist; the volume setters below need both assigned.
        fxSource = GetComponentsInChildren<AudioSource>()[0];
        fxSource.loop = false;
        fxSource.playOnAwake = false;
        fxSource.Stop();
        musicSource = GetComponentsInChildren<AudioSource>()[1];
        musicSource.loop = false;
        musicSource.playOnAwake = false;
        musicSource.Stop();
        // A missing PlayerPrefs key reads as full volume, and the setters clamp to 0..1 and write
        // the value back.
        SetFXVolume(PlayerPrefs.GetFloat("fxvolume", 1f));
        SetMusicVolume(PlayerPrefs.GetFloat("musicvolume", 1f));
        StartCoroutine(Radio());
        if (musicClips.Count < 1)
        {
            continueMusic = false;
        }
    }

    private IEnumerator Radio()
    {
        while (true)
        {
            // Real-time wait, so the playlist keeps advancing even when Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(1f);
            if (!musicSource.isPlaying && continueMusic && musicClips.Count > 0)
            {
                musicIndex = (musicIndex + 1) % musicClips.Count;
                musicSource.PlayOneShot(musicClips[musicIndex]);
            }
        }
    }

    public void PlayNextMusic()
    {
        musicSource.Stop();
        continueMusic = true;
    }

    public void PlayPreviousMusic()
    {
        musicSource.Stop();
        // Steps back two because the radio adds one before playing: index 0 with 5 clips wraps to
        // 3, and the radio then plays clip 4.
        musicIndex -= 2;
        if (musicIndex < 0)
        {
            musicIndex += musicClips.Count;
        }

        continueMusic = true;
    }

    public void StopMusicCycle()
    {
        continueMusic = false;
        musicSource.Stop();
    }

    public void SetMusicVolume(float f)
    {
        f = Mathf.Clamp(f, 0f, 1f);
        musicSource.volume = f;
        PlayerPrefs.SetFloat("musicvolume", f);
    }

    public void PlaySoundFX(string name)
    {
        foreach (AudioClip soundEffect in soundEffects)
        {
            if (soundEffect.name == name)
            {
                fxSource.PlayOneShot(soundEffect);
            }
        }
    }

    public void SetFXVolume(float f)
    {
        f = Mathf.Clamp(f, 0f, 1f);
        fxSource.volume = f;
        PlayerPrefs.SetFloat("fxvolume", f);
    }
}
