/*
 * Plays this object's jingle once per MusicPlayer lifetime when music is enabled, then starts the
 * shared music 2.75 seconds later; if the jingle was already played, only the delayed music start
 * runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartupJingle : MonoBehaviour
{
    private MusicPlayer musicPlayer;
    private AudioSource audioSource;

	// Use this for initialization
	void Awake ()
    {
        musicPlayer = FindObjectOfType<MusicPlayer>();
        audioSource = GetComponent<AudioSource>();

    }

    private void PlayJingle()
    {
        // Repeats the lookups when Awake has not run yet or no MusicPlayer existed at that time.
        if (musicPlayer == null)
            Awake();

        if (musicPlayer == null)
            return;
        if (!musicPlayer.jinglePlayed && PlayerPrefs.GetInt("isMusicEnabled", 1) == 1)
        {
            musicPlayer.jinglePlayed = true;
            float delayJingle = 0f;
            audioSource.PlayDelayed(delayJingle);

            if (musicPlayer != null && musicPlayer.isMusicEnabled)
            {
                StartCoroutine(PlayMusic(delayJingle + 2.75f));
            }
        }
        else
        {
            musicPlayer.jinglePlayed = true;

            if (musicPlayer != null && musicPlayer.isMusicEnabled)
            {
                StartCoroutine(PlayMusic(2.75f));
            }

        }

    }

    IEnumerator PlayMusic(float time)
    {
        yield return new WaitForSeconds(time);
        // The isPlaying check keeps an already running track from being restarted.
        if (musicPlayer.isMusicEnabled && !musicPlayer.audioSource.isPlaying)
        {
            musicPlayer.audioSource.Play();
        }
    }

}
