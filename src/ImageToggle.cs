/*
 * Cycles an Image through a fixed list of sprites. The current position is found by comparing the
 * shown sprite with each entry.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageToggle : MonoBehaviour {
    public Sprite[] sprites;

    Image image;

	// Use this for initialization
	void Awake () {
        image = GetComponent<Image>();

        for(int i = 0; i < sprites.Length; i++)
        {
            for(int j = i + 1; j < sprites.Length; j++)
            {
                // With duplicate entries, CurrentImage reports the first match, so cycling could
                // skip sprites.
                if(sprites[i] == sprites[j])
                {
                    Debug.LogWarning("Sprites are equal!");
                }
            }
        }
	}


    public int CurrentImage()
    {
        if (image == null)
            image = GetComponent<Image>();

        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i] == image.sprite)
                return i;
        }

        return -1;
    }

    public void SetCurrentImage(int index)
    {
        image.sprite = sprites[index % sprites.Length];
    }

    public Sprite CurrentSprite()
    {
        return image.sprite;
    }

	public void ChangeImage()
    {
        int i = CurrentImage();

        // When the shown sprite is not in the list, CurrentImage gives -1, so the cycle starts at
        // entry 0.
        i = (i + 1) % sprites.Length;

        image.sprite = sprites[i];
    }

}
