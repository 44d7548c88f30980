/*
 * Persistent singleton that loops the build or weather track, plays the win clip once, and for a
 * loss lowers the pitch of whatever is playing toward zero. Every Play method resets pitch to 1
 * and clears the lose flag, which cancels a running pitch-down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour
{
    #region Singleton
    public static MusicPlayer instance;
    #endregion
    #region Clips
    public AudioClip buildPart;
    public AudioClip weatherPart;
    public AudioClip win;
    #endregion
    #region Misc
    public float losePitchDownDuration;
    bool playingLoseMusic;

    private AudioSource audioSource;
    #endregion

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        PlayBuildPart();
    }

    #region Methods
    public void PlayBuildPart()
    {
        playingLoseMusic = false;
        audioSource.pitch = 1;
        audioSource.clip = buildPart;
        audioSource.loop = true;
        audioSource.Play();
    }

    public void PlayWeatherPart()
    {
        playingLoseMusic = false;
        audioSource.pitch = 1;
        audioSource.clip = weatherPart;
        audioSource.loop = true;
        audioSource.Play();
    }

    public void PlayWinMusic()
    {
        playingLoseMusic = false;
        audioSource.pitch = 1;
        audioSource.clip = win;
        audioSource.loop = false;
        audioSource.Play();
    }

    public void PlayLoseMusic()
    {
        StartCoroutine(PitchDown(losePitchDownDuration));
    }

    IEnumerator PitchDown(float duration)
    {
        playingLoseMusic = true;

        float t = 0;
        while (t <= 1)
        {
            // Checked before each step, so a Play call in the meantime stops the fade without the
            // loop overwriting its pitch of 1.
            if (!playingLoseMusic)
                break;
            audioSource.pitch = 1f - t;
            yield return null;
            // With duration 2 at 60 fps, t rises about 0.0083 per frame and reaches 1 after about
            // two seconds.
            t += Time.deltaTime / duration;
        }
        playingLoseMusic = false;
    }
    #endregion
}
