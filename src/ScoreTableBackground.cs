/*
 * Paints the score table's background into a new texture at runtime. The texture holds a
 * nine-patch of the source texture, vertical borders for four score columns on the right, a
 * player-colour band at the top of each column, and horizontal row lines whose thickness comes
 * from the thickness table. UpdateSprite must run before GetCellRect or GetCellStartEnd, since it
 * fills the lists they read, and it sets the width and height the line helpers measure from. Pixel
 * positions are divided by the parent canvas scale, so cell data comes back in canvas-local units.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ScoreTableBackground : MonoBehaviour
{
    public Image image;
    public Texture2D source;
    public Vector2 patchX;
    public Vector2 patchY;

    public float scorePercent = 0.1f;
    public float uiScale = 1.0f;
    public int rowMargin = 8;
    public int rows = 21;
    public Color borderColorVertical = Color.gray;
    public Color borderColorHorizontal = Color.gray;
    public Color borderColorHorizontalX2 = Color.gray;
    public Color borderColorHorizontalX3 = Color.gray;
    /// <summary>
    /// Entries run from the top line to the bottom one; GetHorizontalLine counts lines from the
    /// bottom of the texture, so its index 0 reads the last entry.
    /// </summary>
    public int[] thickness = new int[]
    {
        1, // Top - 0
        1, // 1
        1, // 2
        1, // 3
        1, // 4
        1, // 5
        2, // 6
        3, // Bonus to total - 7
        1, // Total - 8
        1, // Upper - 9
        1, // 10
        1, // 11
        1, // 12
        1, // 13
        1, // 14
        1, // 15
        1, // 16
        1, // 17
        1, // 18
        1, // 19
        2, // Lower - 20
        1, // Bottom - 21
    };

    public Color[] playerColors = new Color[]
    {
        Color.red,
        Color.blue,
        Color.green,
        Color.yellow
    };
    public float topBottomScale = 2.0f;

    private System.Collections.Generic.List<Rect> cellRects;
    private System.Collections.Generic.List<Vector2> cellStartAndEnd;
    int width;
    int height;

    void Start()
    {
        image = GetComponent<Image>();

        // Screens wider than 2000 pixels double the line widths and margins.
        if (Screen.width > 2000)
        {
            uiScale = 2.0f;
        }
    }


    int GetVerticalLine(int index, bool leftSide)
    {
        int scorePixelWidth = Mathf.RoundToInt(width * scorePercent);
        int pixelWidth = Mathf.RoundToInt(1.0f * uiScale);

        int freeAreaWidth = width - (scorePixelWidth + pixelWidth) * 4;

        if (index == 0)
        {
            return 0;
        }
        else if (index == 5)
        {
            return width;
        }

        int x = freeAreaWidth + (index - 1) * (pixelWidth + scorePixelWidth);
        if (!leftSide)
        {
            x += pixelWidth;
        }

        return x;

    }

    int GetHorizontalLine(int index, bool top)
    {
        int temp;
        return GetHorizontalLine(index, top, out temp);
    }

    int GetHorizontalLine(int index, bool top, out int thick)
    {
        int pixelWidth = Mathf.RoundToInt(1.0f * uiScale);

        int topBottomRowMargin = Mathf.RoundToInt(topBottomScale * rowMargin * uiScale);

        int marginRowHeight = (height - pixelWidth - topBottomRowMargin) / rows;

        int y0 = (height - rows * marginRowHeight) / 2;

        // Clamping keeps indexes past either end on the first or last entry; for example, index
        // rows + 1, used for the last cell's upper edge, reads entry 0.
        thick = thickness[Mathf.Clamp((thickness.Length - 1) - index,0,thickness.Length-1)];
        int scaledThickness = Mathf.RoundToInt(thick * uiScale);

        int selfUsedPixel = scaledThickness / 2;

        int y = y0 + index * marginRowHeight;

        if (top)
        {
            y += selfUsedPixel;
        }
        else
        {
            y -= scaledThickness - selfUsedPixel;
        }

        return y;
    }

    public void UpdateSprite()
    {

        RectTransform rectTransform = GetComponent<RectTransform>(); ;
        Vector3[] corners = new Vector3[4];

        rectTransform.GetWorldCorners(corners);

        Debug.Log(corners[0] + " " + corners[1] + corners[2] + corners[3]);

        // The larger of the two corner spans is taken as the pixel size, so the texture matches
        // the on-screen rect.
        width = Mathf.RoundToInt(Mathf.Abs(Mathf.Max(corners[1].x - corners[0].x, corners[2].x - corners[0].x)));
        height = Mathf.RoundToInt(Mathf.Abs(Mathf.Max(corners[1].y - corners[0].y, corners[2].y - corners[0].y)));


        Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        texture.filterMode = FilterMode.Point;
        TexturePainter painter = new TexturePainter(texture);
        painter.DrawPatch9Texture(source, new Rect(Vector2.zero, new Vector2(source.width, source.height)), new Rect(Vector2.zero, new Vector2(width, height)), patchX, patchY, true, true);

        cellRects = new System.Collections.Generic.List<Rect>();

        cellStartAndEnd = new System.Collections.Generic.List<Vector2>();

        for (int i = 0; i < 5; i++)
        {



            painter.currentColor = borderColorVertical;

            int x0 = GetVerticalLine(i, true);

            int x1 = GetVerticalLine(i, false);

            if (i > 0)
            {
                // Column 0 starts at the texture edge, so it gets no left border.
                painter.FillRect(new Vector2(x0, 0), new Vector2(x1, height));
            }
            int x2 = GetVerticalLine(i + 1, true);
            if (i > 0)
            {
                painter.currentColor = playerColors[i - 1];

                // Each score column is tinted with playerColors[i - 1] from the top edge of the
                // last row line up to the texture top, keeping the nine-patch alpha.
                painter.FillRectPreserveAlpha(new Vector2(x1, GetHorizontalLine(rows, true)), new Vector2(x2, height));


            }
            // Entry 0 spans from the left edge to the first score column; entries 1 to 4 span each
            // score column between its borders.
            cellStartAndEnd.Add(new Vector2(x1, x2));

        }
        float scaleFactor = GetScaleFactor();

        for (int i = 0; i <= rows; i++)
        {
            int thick;
            int y0 = GetHorizontalLine(i, false, out thick);
            int y1 = GetHorizontalLine(i, true, out thick);
            int y2 = GetHorizontalLine(i + 1, false);


            // thick is the unscaled table value, so the colour follows the table entry, not
            // uiScale.
            if (thick == 2)
            {
                painter.currentColor = borderColorHorizontalX2;
            }
            else if (thick == 3)
            {
                painter.currentColor = borderColorHorizontalX3;
            }
            else
            {
                painter.currentColor = borderColorHorizontal;
            }

            painter.FillRect(new Vector2(0, y0), new Vector2(width, y1));

            cellRects.Add(new Rect(0, y1 / scaleFactor, width / scaleFactor, (y2 - y1) / scaleFactor));

        }

        painter.Apply();


        // The pivot is at the bottom-left, with one pixel per unit.
        Sprite sprite = Sprite.Create(texture, new Rect(Vector2.zero, new Vector2(width, height)), Vector2.zero, 1f, 0, SpriteMeshType.FullRect);

        // Called here so image is set even when UpdateSprite runs before Unity's Start.
        Start();

        image.sprite = sprite;
    }

    public Rect GetCellRect(int index)
    {
        return cellRects[index];
    }

    public Vector2 GetCellStartEnd(int index)
    {
        float scaleFactor = GetScaleFactor();
        return cellStartAndEnd[index] / scaleFactor;
    }

    public float GetScaleFactor()
    {
        // Needs a Canvas among the parents; its x scale converts texture pixels into canvas-local
        // units.
        RectTransform canvasRect = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
        return canvasRect.localScale.x;

    }
}
