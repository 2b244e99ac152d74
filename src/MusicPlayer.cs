/*
 * Owns the background music source across scene loads and keeps the on/off choice in PlayerPrefs,
 * defaulting to on; StartupJingle reads jinglePlayed and isMusicEnabled from it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicPlayer : MonoBehaviour
{
    public AudioSource audioSource;
    public bool isMusicEnabled;

    public bool jinglePlayed;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        isMusicEnabled = PlayerPrefs.GetInt("isMusicEnabled", 1) == 1;
        jinglePlayed = false;
    }

    public void ToogleEnabled()
    {
        isMusicEnabled = !isMusicEnabled;
        PlayerPrefs.SetInt("isMusicEnabled", isMusicEnabled ? 1 : 0);
        PlayerPrefs.Save();
        if (isMusicEnabled)
        {
            audioSource.Play();
        }
        else
        {
            audioSource.Stop();
        }
    }

    public void PauseIfPlaying()
    {
        // Uses Stop rather than Pause, so resuming restarts the track from its beginning.
        if (isMusicEnabled)
            audioSource.Stop();
    }
    public void ResumeIfPlaying()
    {
        if (isMusicEnabled)
            Invoke("PlayPausedMusicDelayed", 0.05f);
    }

    private void PlayPausedMusicDelayed()
    {
        audioSource.Play();
    }
}
