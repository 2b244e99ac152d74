using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The score pad on screen. Each row has an ActionButton (the click that picks the row) and an
/// ImageHighlight under the same parent; every seat has a ScoreColumn whose ScoreCells sit in the
/// rows. Rows the game doesn't have (the six dice rows in a five dice game) are hidden. Candidate
/// scores are shown gray on the open cells of the seat whose turn it is; committed ones in black.
/// </summary>
public class YatzyScoreTable : MonoBehaviour
{
    /// <summary>
    /// Localization term suffixes of the row labels, indexed by YatzyPadRows.
    /// </summary>
    static readonly string[] ROW_TERMS = new[]
    {
        "Ones", "Twos", "Threes", "Fours", "Fives", "Sixes", "Sum", "Bonus",
        "1Pair", "2Pair", "3Pair", "3OfAKind", "4OfAKind", "2x3OfAKind",
        "SmallStraight", "LargeStraight", "Royal", "FullHouse", "Chance", "Yatzy", "Total"
    };

    public YatzyGame game;

    /// <summary>
    /// One button per row of the pad. Found under this object when not set, and built (with a
    /// label, highlight and click) when there are none.
    /// </summary>
    public List<ActionButton> rowButtons = new List<ActionButton>();

    /// <summary>
    /// A cell object with a Text; a plain one is made when not set.
    /// </summary>
    public GameObject cellPrefab;

    public Color normalColor = Color.black;
    public Color virtualColor = Color.gray;
    public Sprite[] particleSprites;
    public float particleRate = 50;

    public List<ScoreColumn> scoreColumns = new List<ScoreColumn>();

    /// <summary>
    /// The only seat whose cells may highlight as clickable (network games), or -1 for any local
    /// seat.
    /// </summary>
    int highlightOnlyPlayer = -1;

    List<GameObject> cellObjects = new List<GameObject>();

    static bool IsComputedRow(YatzyPadRows row)
    {
        return row == YatzyPadRows.PAD_SUM || row == YatzyPadRows.PAD_BONUS || row == YatzyPadRows.PAD_TOTAL;
    }

    /// <summary>
    /// Builds one column per seat of the game, with a cell for every row this game has.
    /// </summary>
    public void Initialize()
    {
        if (game == null)
        {
            game = FindObjectOfType<YatzyGame>();
        }

        // The grid behind the cells is drawn to the table's size on screen.
        ScoreTableBackground background = GetComponent<ScoreTableBackground>();
        if (background != null)
        {
            background.UpdateSprite();
        }

        if (rowButtons == null || rowButtons.Count == 0)
        {
            rowButtons = new List<ActionButton>(GetComponentsInChildren<ActionButton>(true));
            if (rowButtons.Count == 0)
            {
                BuildRows();
            }
        }

        foreach (GameObject cellObject in cellObjects)
        {
            Destroy(cellObject);
        }
        cellObjects.Clear();
        foreach (ScoreColumn column in scoreColumns)
        {
            if (column != null)
            {
                Destroy(column.gameObject);
            }
        }
        scoreColumns.Clear();

        for (int p = 0; p < game.numberOfPlayers; p++)
        {
            GameObject columnObject = new GameObject("ScoreColumn " + (p + 1));
            columnObject.transform.SetParent(transform, false);
            ScoreColumn column = columnObject.AddComponent<ScoreColumn>();
            column.particleSprites = particleSprites;
            column.cellPrefab = cellPrefab;
            scoreColumns.Add(column);
        }

        foreach (ActionButton button in rowButtons)
        {
            GameObject rowObject = RowObject(button);
            // A row the game doesn't have has no maximum score.
            bool inGame = game.GetMaxInsertScoreAtRow((int)button.row) > 0;
            rowObject.SetActive(inGame);
            if (!inGame)
            {
                continue;
            }

            ImageHighlight highlight = rowObject.GetComponentInChildren<ImageHighlight>(true);
            if (highlight == null)
            {
                highlight = CreateHighlight(rowObject.transform);
            }

            for (int p = 0; p < scoreColumns.Count; p++)
            {
                GameObject cellObject = CreateCellObject(rowObject.transform, p);
                cellObjects.Add(cellObject);
                scoreColumns[p].AddScoreRow(button.row, p, cellObject, normalColor, virtualColor, highlight);
                scoreColumns[p].GetScoreRow(button.row).disableSelectionHighlight = IsComputedRow(button.row) || (highlightOnlyPlayer >= 0 && p != highlightOnlyPlayer);
            }
        }
    }

    /// <summary>
    /// The object that holds a row: the button's parent, or the button itself when it sits
    /// directly under the table.
    /// </summary>
    GameObject RowObject(ActionButton button)
    {
        Transform parent = button.transform.parent;
        return parent != null && parent != transform ? parent.gameObject : button.gameObject;
    }

    void BuildRows()
    {
        for (int r = 0; r <= (int)YatzyPadRows.PAD_TOTAL; r++)
        {
            YatzyPadRows row = (YatzyPadRows)r;
            GameObject rowObject = new GameObject(row.ToString(), typeof(RectTransform));
            rowObject.transform.SetParent(transform, false);
            rowObject.AddComponent<Image>();
            rowObject.AddComponent<ImageHighlight>();

            GameObject buttonObject = new GameObject("Button", typeof(RectTransform));
            buttonObject.transform.SetParent(rowObject.transform, false);
            buttonObject.AddComponent<Image>();
            buttonObject.AddComponent<Button>();
            ActionButton actionButton = buttonObject.AddComponent<ActionButton>();
            actionButton.row = row;
            actionButton.GetComponent<Button>().onClick.AddListener(actionButton.Click);
            // Sum, bonus and total are computed, never picked.
            actionButton.SetInputEnabled(!IsComputedRow(row));

            GameObject labelObject = new GameObject("Label", typeof(RectTransform));
            labelObject.transform.SetParent(buttonObject.transform, false);
            string label = LocalizationManager.GetTermTranslation("YatzyGame_ScoreTable_" + ROW_TERMS[r]);
            labelObject.AddComponent<Text>().text = string.IsNullOrEmpty(label) ? ROW_TERMS[r] : label;

            rowButtons.Add(actionButton);
        }
    }

    ImageHighlight CreateHighlight(Transform parent)
    {
        GameObject highlightObject = new GameObject("Highlight", typeof(RectTransform));
        highlightObject.transform.SetParent(parent, false);
        highlightObject.AddComponent<Image>();
        return highlightObject.AddComponent<ImageHighlight>();
    }

    GameObject CreateCellObject(Transform parent, int player)
    {
        GameObject cellObject;
        if (cellPrefab != null)
        {
            cellObject = Instantiate(cellPrefab, parent);
        }
        else
        {
            cellObject = new GameObject("Cell", typeof(RectTransform));
            cellObject.transform.SetParent(parent, false);
            cellObject.AddComponent<Text>();
        }
        cellObject.name = "Cell " + (player + 1);
        if (cellObject.GetComponent<AnimatedText>() == null)
        {
            cellObject.AddComponent<AnimatedText>();
        }
        return cellObject;
    }

    /// <summary>
    /// Empties every cell for a new game; rebuilds the columns when the number of seats changed
    /// (network games learn it only when the game starts).
    /// </summary>
    public void ResetTable()
    {
        if (game == null || scoreColumns.Count != game.numberOfPlayers)
        {
            Initialize();
            return;
        }

        foreach (ScoreColumn column in scoreColumns)
        {
            foreach (ScoreCell cell in column.scores)
            {
                if (cell != null)
                {
                    cell.Restart();
                    cell.Reset();
                    if (cell.Gray)
                    {
                        cell.Gray = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lets only the given seat's cells highlight as clickable, as in a network game where the
    /// other seats play on other devices.
    /// </summary>
    public void DisableHighlightExceptPlayer(int player)
    {
        highlightOnlyPlayer = player;
        for (int p = 0; p < scoreColumns.Count; p++)
        {
            foreach (ScoreCell cell in scoreColumns[p].scores)
            {
                if (cell != null)
                {
                    cell.disableSelectionHighlight = IsComputedRow(cell.type) || p != player;
                }
            }
        }
    }

    /// <summary>
    /// Shows, gray, what the current dice would score on each open cell of the seat. Cells of a seat
    /// not playing on this device don't highlight as clickable; on the last throw a 0 is shown and
    /// clickable without the second click.
    /// </summary>
    public void ComputeVirtualScores(int player, bool isLocalPlayer, bool lastThrow)
    {
        if (player < 0 || player >= scoreColumns.Count)
        {
            return;
        }

        foreach (ScoreCell cell in scoreColumns[player].scores)
        {
            if (cell == null || cell.locked)
            {
                continue;
            }
            cell.disableSelectionHighlight = !isLocalPlayer || (highlightOnlyPlayer >= 0 && player != highlightOnlyPlayer);
            if (!cell.Gray)
            {
                cell.Gray = true;
            }
            cell.SetVirtualScore(game.CalcVirtualScoreAtRow((int)cell.type), lastThrow);
        }
    }

    /// <summary>
    /// Commits the current dice's score on the seat's row, clears the candidates, updates sum, bonus
    /// and total, and returns the score. Called while the game still holds the turn's dice and seat.
    /// </summary>
    public int SetScore(int player, YatzyPadRows row, bool isLocalPlayer)
    {
        if (player < 0 || player >= scoreColumns.Count)
        {
            return 0;
        }

        ScoreColumn column = scoreColumns[player];
        ScoreCell cell = column.GetScoreRow(row);
        if (cell == null)
        {
            return 0;
        }

        int score = game.CalcVirtualScoreAtRow((int)row);
        cell.virtualScore = score;
        cell.SetScore();
        if (cell.Gray)
        {
            cell.Gray = false;
        }
        column.ResetTemporaryValues();

        // The game has committed the row already, so its sum, bonus and total are the seat's.
        ScoreCell sumCell = column.GetScoreRow(YatzyPadRows.PAD_SUM);
        ScoreCell bonusCell = column.GetScoreRow(YatzyPadRows.PAD_BONUS);
        ScoreCell totalCell = column.GetScoreRow(YatzyPadRows.PAD_TOTAL);
        bool anyUpper = false;
        bool allUpper = true;
        for (int r = (int)YatzyPadRows.PAD_ONES; r <= (int)YatzyPadRows.PAD_SIXS; r++)
        {
            bool filled = column.GetScore((YatzyPadRows)r) != ScoreCell.EMPTY;
            anyUpper |= filled;
            allUpper &= filled;
        }
        int bonus = game.CalcVirtualScoreAtRow((int)YatzyPadRows.PAD_BONUS);
        if (sumCell != null && anyUpper)
        {
            sumCell.SetSumScore(game.CalcVirtualScoreAtRow((int)YatzyPadRows.PAD_SUM));
        }
        // The bonus shows once reached, or as 0 once the upper rows are full without it.
        if (bonusCell != null && (bonus > 0 || allUpper))
        {
            bonusCell.SetSumScore(bonus);
        }
        if (totalCell != null)
        {
            totalCell.SetSumScore(game.CalcVirtualScoreAtRow((int)YatzyPadRows.PAD_TOTAL));
        }

        if (isLocalPlayer && score > 0 && row == YatzyPadRows.PAD_YATZY && cell.particles != null && particleSprites != null && particleSprites.Length > 0)
        {
            cell.FireParticles(particleSprites[0], particleRate);
        }

        return score;
    }

    /// <summary>
    /// The committed score of the seat's row, ScoreCell.EMPTY while open.
    /// </summary>
    public int GetScore(int player, YatzyPadRows row)
    {
        ScoreCell cell = scoreColumns[player].GetScoreRow(row);
        return cell != null ? cell.score : ScoreCell.EMPTY;
    }

    public int GetTotalScore(int player)
    {
        int score = GetScore(player, YatzyPadRows.PAD_TOTAL);
        return score == ScoreCell.EMPTY ? 0 : score;
    }

    public int GetBonusScore(int player)
    {
        int score = GetScore(player, YatzyPadRows.PAD_BONUS);
        return score == ScoreCell.EMPTY ? 0 : score;
    }
}
