/*
 * Shows the music or no-music sprite on a button to match the MusicPlayer's state, and toggles
 * that state when pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToogleMusicButton : MonoBehaviour
{
    public Sprite musicSprite;
    public Sprite noMusicSprite;
    public Image imageComponent;

    private MusicPlayer musicPlayer;

    public void Awake()
    {
        // Uses the first MusicPlayer found at Awake; one created later is not picked up.
        musicPlayer = FindObjectOfType<MusicPlayer>();
        UpdateSprite();
    }

    private void UpdateSprite()
    {
        // Without a MusicPlayer the image keeps whatever sprite it already had.
        if (musicPlayer == null)
        {
            return;
        }
        if (musicPlayer.isMusicEnabled)
        {
            imageComponent.sprite = musicSprite;
        }
        else
        {
            imageComponent.sprite = noMusicSprite;
        }
    }

    public void ToogleMusic()
    {
        // Toggle first so the sprite shows the new state. With no MusicPlayer nothing changes.
        if (musicPlayer != null)
        {
            musicPlayer.ToogleEnabled();
        }
        UpdateSprite();
    }
}
