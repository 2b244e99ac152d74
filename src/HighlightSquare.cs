/*
 * Draws a rectangular outline as a UI Image. A texture is given a one-pixel black border and a
 * transparent interior, then wrapped in a sprite that the Image shows. SetSquare rebuilds the
 * texture only when the requested pixel size changes, then places and sizes the RectTransform.
 * Awake must run first, because it gets or adds the Image and sets the pivot that SetSquare's
 * positioning uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighlightSquare : MonoBehaviour
{
    Texture2D tex;
    Sprite sprite;
    Image image;
    RectTransform rectTransform;

    void Awake()
    {
        image = GetComponent<Image>();
        if (image == null)
        {
            image = gameObject.AddComponent<Image>();
        }
        rectTransform = GetComponent<RectTransform>();
        // With a bottom-left pivot, the anchoredPosition set in SetSquare places the square's
        // lower-left corner.
        rectTransform.pivot = Vector2.zero;
    }

    void Update()
    {
    }

    private void RebuildTextureAndSprite(int width, int height)
    {
        // The old texture and sprite are freed before new ones are made.
        if (tex != null)
        {
            Destroy(sprite);
            Destroy(tex);
        }
        tex = new Texture2D(width, height, TextureFormat.RGBA32, false);
        tex.name = "HighlightSquare";
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                Color c;
                // Border pixels are those in the first or last column or row. For example, a 4×3
                // texture leaves only (1,1) and (2,1) transparent.
                if (i == 0 || i == width - 1 || j == 0 || j == height - 1)
                {
                    c = Color.black;
                }
                else
                {
                    c = new Color(0f, 0f, 0f, 0f);
                }
                tex.SetPixel(i, j, c);
            }
        }
        // Apply is called with no mipmaps and makes the pixel data no longer readable, so a size
        // change has to build a new texture instead of editing this one.
        tex.Apply(false, true);
        sprite = Sprite.Create(tex, new Rect(0f, 0f, width, height), Vector2.zero);
        sprite.name = "highlightSpriteName";
        image.sprite = sprite;
    }

    public void SetSquare(Vector2 position, Rect rect, int width)
    {
        int height = Mathf.RoundToInt(rect.height);
        // The height is rounded from rect.height, so a rect 19.6 high gives a 20-pixel texture.
        if (tex == null || tex.width != width || tex.height != height)
        {
            RebuildTextureAndSprite(width, height);
        }
        // The x coordinate comes from position, while the y coordinate is taken from the rect's
        // bottom edge.
        rectTransform.anchoredPosition = new Vector2(position.x, rect.min.y);
        rectTransform.sizeDelta = new Vector2(width, height);
    }
}
