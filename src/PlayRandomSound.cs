using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one of its sounds, picked at random, on the AudioSource beside it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class PlayRandomSound : MonoBehaviour
{
    public List<AudioClip> sounds = new List<AudioClip>();
    private AudioSource audioSource;

    public void PlaySound()
    {
        // Looked up on first use, so the AudioSource may be added after this component.
        if (audioSource == null)
            audioSource = GetComponent<AudioSource>();
        if (audioSource == null || sounds.Count == 0)
            return;

        audioSource.clip = sounds[Random.Range(0, sounds.Count)];
        audioSource.Play();
    }
}
