/*
 * Keeps one player's ScoreCell for each pad row in a 21-slot array indexed by the row's enum
 * value, along with rowIndex, the order in which rows were added. AddScoreRow attaches and
 * configures a new ScoreCell on a given object, and the other methods look up, count, reset or
 * test those cells.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreColumn : MonoBehaviour
{
    public ScoreCell[] scores;
    public GameObject cellPrefab;
    GUIParticles partiles;
    public Sprite[] particleSprites;
    public List<YatzyPadRows> rowIndex;


    public void Awake()
    {
        partiles = FindObjectOfType<GUIParticles>();

        LazyInitScoreArray();
    }

    void LazyInitScoreArray()
    {
        // Allocation happens only when the array is missing or shorter than 21; it also replaces
        // rowIndex, so rows added before a reallocation are lost from both.
        if (scores == null || scores.Length < 21)
        {
            scores = new ScoreCell[21];
            rowIndex = new List<YatzyPadRows>();
        }
    }

    public void Dump()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("ScoreColumn data:");
        }
    }

    public void AddScoreRow(YatzyPadRows row, int player, GameObject owner, Color normalColor, Color virtualColor, ImageHighlight imageHighlight)
    {
        LazyInitScoreArray();
        // Each call adds a new ScoreCell component; the row's enum value must be below 21, or the
        // array store throws.
        var cell = owner.AddComponent<ScoreCell>();
        cell.particles = partiles;
        cell.blackColor = normalColor;
        cell.grayColor = virtualColor;
        cell.SetType(row);
        cell.SetPlayer(player);
        cell.imageHighlight = imageHighlight;
        scores[(int)row] = cell;
        rowIndex.Add(row);
    }

    public ScoreCell GetScoreRow(YatzyPadRows row)
    {
        // Returns null for rows beyond the array and for rows that were never added.
        if ((int)row >= scores.Length)
            return null;

        return scores[(int)row];
    }

    public void ResetTemporaryValues()
    {
        for (int i = 0; i < scores.Length; i++)
        {
            if (scores[i] != null)
            {
                scores[i].Reset();
            }
        }
    }

    public int GetScore(YatzyPadRows row)
    {
        // Throws if the row was never added, since that slot is null.
        return scores[(int)row].score;
    }

    public int GetRowCount()
    {
        int rowCount = 0;
        for (int i = 0; i < scores.Length; i++)
        {
            if (scores[i] != null)
            {
                rowCount++;
            }
        }

        return rowCount;
    }

    public bool IsAnyUnlockedCellsLeft()
    {
        bool unlockedCells = false;
        for (int i = 0; i < scores.Length; i++)
        {
            if (scores[i] != null && !scores[i].locked)
            {
                unlockedCells = true;
                break;
            }
        }

        if (unlockedCells)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("UNLOCKED CELLS LEFT!");
            }
        }

        return unlockedCells;
    }

    public int GetScoreRowIndex(YatzyPadRows row)
    {
        // Position in add order, or -1 if the row was never added; for a row added twice, the
        // first position.
        return rowIndex.IndexOf(row);
    }
}
