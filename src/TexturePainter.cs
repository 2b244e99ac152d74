/*
 * Draws into one Texture2D supplied at construction, changing only its CPU-side pixels until Apply
 * uploads them. The fills paint the public currentColor over a half-open integer rectangle.
 * DrawPatch9Texture splits a source at two x and two y cut lines, copies the four corners at
 * native size against the target's edges, and hands the sides and centre to DrawTextureLinear,
 * which stretches a source rectangle over a destination rectangle by bilinear sampling.
 */
using UnityEngine;

public class TexturePainter
{
    private Texture2D texture;
    /// <summary>
    /// Fill colour read by both fill methods; FillRectPreserveAlpha also writes its alpha channel.
    /// </summary>
    public Color currentColor;

    /// <summary>
    /// Initializes a new instance of the <see cref="TexturePainter"/> class.
    /// </summary>
    /// <param name="texture">Texture to draw to.</param>
    public TexturePainter(Texture2D texture)
    {
        // Only the reference is stored, so every draw changes the caller's texture object
        // directly.
        this.texture = texture;
    }


    /// <summary>
    /// After „DrawXxxx“ calculations this method draws the changes to the texture.
    /// </summary>
    public void Apply()
    {
        this.texture.Apply();
    }

    /// <summary>
    /// Draws a rectangle to Texture.
    /// </summary>
    /// <param name="from">from coordinate</param>
    /// <param name="to">to coordinate</param>
    public void FillRect(Vector2 from, Vector2 to)
    {
        // Coordinates are truncated to int and to is exclusive. Example: from (2,3) to (6,5) gives
        // width 4 and height 2, filling x 2 to 5 and y 3 to 4 with 8 pixels.
        var xMin = (int)from.x;
        var yMin = (int)from.y;
        var xMax = (int)to.x;
        var yMax = (int)to.y;

        int width = xMax - xMin;
        int height = yMax - yMin;
        Color[] pixels = new Color[width * height];

        for (var i = 0; i < width * height; i++)
        {
            pixels[i] = this.currentColor;
        }
        this.texture.SetPixels(xMin, yMin, width, height, pixels);
    }

    public void FillRectPreserveAlpha(Vector2 from, Vector2 to)
    {
        var xMin = (int)from.x;
        var yMin = (int)from.y;
        var xMax = (int)to.x;
        var yMax = (int)to.y;

        int width = xMax - xMin;
        int height = yMax - yMin;
        Color[] pixels = new Color[width * height];

        // The old block is read first so each pixel's alpha can carry over; the RGB comes from
        // currentColor.
        Color[] oldPixels = this.texture.GetPixels(xMin, yMin, width, height);

        for (var i = 0; i < width * height; i++)
        {
            // This changes the currentColor field itself, so after the call its alpha is that of
            // the block's last pixel, and a later FillRect uses that alpha.
            this.currentColor.a = oldPixels[i].a;
            pixels[i] = this.currentColor;
        }
        this.texture.SetPixels(xMin, yMin, width, height, pixels);
    }

    /// <summary>
    /// patchX holds the left and right cut columns and patchY the lower and upper cut rows, in
    /// source pixels counted from row 0 and column 0. Example: a 30×30 source cut at 10 and 20
    /// drawn into a 100×60 target keeps 10×10 corners at x 0 or 90 and y 0 or 50, stretches source
    /// x 10–20 to target x 10–90, and maps the centre (10,10,10,10) onto (10,10,80,40).
    /// </summary>
    public void DrawPatch9Texture(Texture2D sourceTexture, Rect sourceRect, Rect destRect, Vector2 patchX, Vector2 patchY, bool drawSides = true, bool drawCenter = true)
    {
        // Cuts are rounded to whole pixels so every corner and strip boundary falls on a pixel
        // edge.
        int[] patchXInt = { Mathf.RoundToInt(patchX[0]), Mathf.RoundToInt(patchX[1]) };
        int[] patchYInt = { Mathf.RoundToInt(patchY[0]), Mathf.RoundToInt(patchY[1]) };

        //draw border TopLeft To BottomLeft
        var x = 0;
        var y = 0;
        var w = patchXInt[0];
        var h = patchYInt[0];
        // Corners are copied pixel for pixel without scaling, so the target must be at least as
        // large as the corners combined, and the source must be readable for GetPixels.
        var pixels = sourceTexture.GetPixels(x, y, w, h);
        this.texture.SetPixels(x, y, w, h, pixels);

        //draw border TopRight To BottomRight
        x = patchXInt[1];
        y = 0;
        w = sourceTexture.width - patchXInt[1];
        h = patchYInt[0];
        pixels = sourceTexture.GetPixels(x, y, w, h);
        // Right-hand pieces sit against the target's right edge: their x is the target width minus
        // the source's right-corner width.
        this.texture.SetPixels(this.texture.width - (sourceTexture.width - patchXInt[1]), y, w, h, pixels);

        //draw border BottomRight To TopRight
        x = patchXInt[1];
        y = patchYInt[1];
        w = sourceTexture.width - patchXInt[1];
        h = sourceTexture.height - patchYInt[1];
        pixels = sourceTexture.GetPixels(x, y, w, h);
        // The upper pieces sit against the target's top by subtracting the upper corner height
        // from the target height.
        this.texture.SetPixels(
            this.texture.width - (sourceTexture.width - patchXInt[1]),
            this.texture.height - (sourceTexture.height - patchYInt[1]), w, h, pixels);

        //draw border BottomLeft To TopLeft
        x = 0;
        y = patchYInt[1];
        w = patchXInt[0];
        h = sourceTexture.height - patchYInt[1];
        pixels = sourceTexture.GetPixels(x, y, w, h);
        this.texture.SetPixels(x, this.texture.height - (sourceTexture.height - patchYInt[1]), w, h, pixels);

        //draw border top
        if (drawSides)
        {
            // Each side strip keeps its thickness and is stretched only along its length, to the
            // target span between its two corners.
            DrawTextureLinear(sourceTexture, new Rect(patchXInt[0], 0,
                                                      sourceTexture.width - (sourceTexture.width - patchXInt[1]) - patchXInt[0],
                                                      patchYInt[0]),
                                             new Rect(patchXInt[0], 0,
                                                      this.texture.width - (sourceTexture.width - patchXInt[1]) - patchXInt[0],
                                                      patchYInt[0]));
            //draw border bottom
            DrawTextureLinear(sourceTexture, new Rect(patchXInt[0], sourceTexture.height - (sourceTexture.height - patchYInt[1]),
                                                      sourceTexture.width - (sourceTexture.width - patchXInt[1]) - patchXInt[0],
                                                      sourceTexture.height - patchYInt[1]),
                                             new Rect(patchXInt[0], this.texture.height - (sourceTexture.height - patchYInt[1]),
                                                      this.texture.width - (sourceTexture.width - patchXInt[1]) - patchXInt[0],
                                                      sourceTexture.height - patchYInt[1]));

            //draw border left
            DrawTextureLinear(sourceTexture, new Rect(0, patchYInt[0],
                                                      patchXInt[0],
                                                      sourceTexture.height - (sourceTexture.height - patchYInt[1]) - patchYInt[0]),
                                             new Rect(0, patchYInt[0],
                                                      patchXInt[0],
                                                      this.texture.height - (sourceTexture.height - patchYInt[1]) - patchYInt[0]));

            //draw border Right
            DrawTextureLinear(sourceTexture, new Rect(sourceTexture.width - (sourceTexture.width - patchXInt[1]),
                                                      patchYInt[0], sourceTexture.width - patchXInt[1],
                                                      sourceTexture.height - (sourceTexture.height - patchYInt[1]) - patchYInt[0]),
                                             new Rect(this.texture.width - (sourceTexture.width - patchXInt[1]),
                                                      patchYInt[0],
                                                      sourceTexture.width - patchXInt[1],
                                                      this.texture.height - (sourceTexture.height - patchYInt[1]) - patchYInt[0]));
        }

        if (drawCenter)
        {
            // With drawCenter false, the middle region keeps whatever the target already held.
            DrawTextureLinear(sourceTexture, new Rect(patchXInt[0], patchYInt[0],
                                                      sourceTexture.width - (sourceTexture.width - patchXInt[1]) - patchXInt[0],
                                                      sourceTexture.height - (sourceTexture.height - patchYInt[1]) - patchYInt[0]),
                                             new Rect(patchXInt[0], patchYInt[0],
                                                      this.texture.width - (sourceTexture.width - patchXInt[1]) - patchXInt[0],
                                                      this.texture.height - (sourceTexture.height - patchYInt[1]) - patchYInt[0]));
        }
    }

    /// <summary>
    /// Maps each destination pixel linearly to a source position and samples it with
    /// GetPixelBilinear, which takes normalized coordinates; this is why the position is divided by
    /// the source size. Destination bounds are half-open, and an empty destination skips the loops,
    /// so its width and height are never used as zero divisors.
    /// </summary>
    public void DrawTextureLinear(Texture2D sourceTexture, Rect sourceRect, Rect destRect)
    {
        var sLeft = Mathf.RoundToInt(sourceRect.xMin);
        var sBottom = Mathf.RoundToInt(sourceRect.yMin);
        var sRight = Mathf.RoundToInt(sourceRect.xMax);
        var sTop = Mathf.RoundToInt(sourceRect.yMax);

        var dLeft = Mathf.RoundToInt(destRect.xMin);
        var dBottom = Mathf.RoundToInt(destRect.yMin);
        var dRight = Mathf.RoundToInt(destRect.xMax);
        var dTop = Mathf.RoundToInt(destRect.yMax);

        for (var y = dBottom; y < dTop; y++)
        {
            for (var x = dLeft; x < dRight; x++)
            {
                // At x = dLeft the factor is 1, which gives sLeft, and the position moves toward
                // sRight as x grows. Example: source 10–20 over destination 10–90 gives, at x =
                // 50, factor 0.5, source x 15 and u = 15/30 = 0.5.
                var scaleX = Mathf.Lerp(sRight, sLeft, (float)(dRight - x) / (dRight - dLeft));
                var scaleY = Mathf.Lerp(sTop, sBottom, (float)(dTop - y) / (dTop - dBottom));
                var xx = scaleX / sourceTexture.width;
                var yy = scaleY / sourceTexture.height;
                var newColor = sourceTexture.GetPixelBilinear(xx, yy);
                // Pixels are set one at a time and, as with the other methods, show only after
                // Apply.
                this.texture.SetPixel(x, y, newColor);
            }
        }
    }
}
