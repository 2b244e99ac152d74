/*
 * Swaps the background and logo sprites and a particle effect between normal and seasonal looks.
 * Awake saves the original sprites before applying the seasonal look, so the toggle can restore
 * them later. A fast double click on the logo flips the stored flag, and Toogle then applies or
 * removes the look to match it.
 */
using UnityEngine;

public class ChristmasController : MonoBehaviour {
    public SpriteRenderer spriteRenderer;
    public SpriteRenderer logoRenderer;

    public Sprite originalBackgroundSprite;
    public Sprite originalLogoSprite;

    public string christmasBackgroundName;
    public Sprite logo;

    public GameObject particleEffect;

    /// <summary>
    /// Time of the previous logo click, used to find a second click within half a second.
    /// </summary>
    float time;
    /// <summary>
    /// Counts fast clicks in a row; it is reset to 0 by a slow click.
    /// </summary>
    int clickCount;

    void Awake () {
        originalBackgroundSprite = spriteRenderer.sprite;
        originalLogoSprite = logoRenderer.sprite;

        if (Christmas.UseChristmas ()) {
            // Loaded by name from a Resources folder; a missing asset keeps the current background
            // and only logs a message.
            Sprite image = Resources.Load<Sprite> (christmasBackgroundName);
            if (image != null) {
                spriteRenderer.sprite = image;
            } else {
                Debug.Log ("Cannot find "+christmasBackgroundName);
            }

            logoRenderer.sprite = logo;
            particleEffect.SetActive (true);
        }
    }

    void Toogle () {
        Christmas.ToggleChristmas ();

        if (Christmas.UseChristmas ()) {

            Sprite image = Resources.Load<Sprite> (christmasBackgroundName);
            if (image != null) {
                spriteRenderer.sprite = image;
            }else {
                Debug.Log ("Cannot find "+christmasBackgroundName);
            }

            logoRenderer.sprite = logo;
            particleEffect.SetActive (true);
        } else {
            spriteRenderer.sprite = originalBackgroundSprite;
            logoRenderer.sprite = originalLogoSprite;
            particleEffect.SetActive (false);
        }
    }

    public void OnLogoClick () {
        Debug.Log ("OnLogoClick()");
        // Outside the season the logo click does nothing, so the look can't be toggled then.
        if (Christmas.IsChristmas () == false) {
            return;
        }

        // Trace: a click at 10.0 after a long pause resets the count to 0. A click at 10.3 sets it
        // to 1 and toggles. A click at 10.5 sets it to 2 without toggling, so only the second
        // click of a fast run toggles.
        if (time > Time.time - 0.5f) {
            ++clickCount;
            if (clickCount == 1) {
                Toogle ();
            }
        } else {
            clickCount = 0;
        }
        time = Time.time;
    }
}
