/*
 * Holds one score-sheet cell and renders it through an AnimatedText and an ImageHighlight. The
 * cell keeps a committed score (EMPTY until filled), a candidate virtualScore offered for the
 * current roll, and a lock flag. Callers offer candidates with SetVirtualScore, clear them with
 * Reset, and commit with SetScore or SetSumScore; each of these ends in UpdateText, which chooses
 * the highlight state and the shown string. SetType locks sum, bonus and total rows, and Restart
 * reapplies that lock after clearing the cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreCell : MonoBehaviour
{
    public int score;
    public int virtualScore;

    /// <summary>
    /// Backing field for Gray, whose setter recolours the text at once.
    /// </summary>
    private bool gray;

    public ImageHighlight imageHighlight;

    public Color grayColor = Color.gray;
    public Color blackColor = Color.black;

    public bool Gray
    {
        get
        {
            return gray;
        }
        set
        {
            gray = value;
            text.color = gray ? grayColor : blackColor;
        }
    }

    public GUIParticles particles;

    /// <summary>
    /// Marks a cell with no committed score; UpdateText shows it as an empty string.
    /// </summary>
    public const int EMPTY = 9999;

    public bool locked;

    public YatzyPadRows type;

    /// <summary>
    /// When true, a candidate of 0 is still shown as a clickable score.
    /// </summary>
    private bool allowClick0;

    public int yatzyPlayer;


    /// <summary>
    /// Shared by all cells: GetTextUpdateCount numbers the calls within one frame, returning 0 for
    /// the first, then 1, 2 and so on, and starts again at 0 on the next frame.
    /// </summary>
    private static int lastTextUpdateFrame = -1;
    private static int textUpdateCount;
    public const float delayBetweenTextupdates = 0.08f;
    public bool disableSelectionHighlight;

    AnimatedText text;

    public void Awake()
    {
        allowClick0 = false;
        score = EMPTY;
        virtualScore = 0;
        locked = false;
        text = GetComponent<AnimatedText>();
    }

    public void Restart()
    {
        score = EMPTY;
        virtualScore = 0;
        text.StopAnims();
        text.SetText(string.Empty);
        locked = false;
        SetType(type); // Lock again if type indicates score cannot be edited
    }

    private int GetTextUpdateCount()
    {
        if (lastTextUpdateFrame != Time.frameCount)
        {
            lastTextUpdateFrame = Time.frameCount;
            textUpdateCount = -1;
        }
        textUpdateCount++;
        return textUpdateCount;
    }

    public void Start()
    {
        Reset();
    }

    public void Reset()
    {
        virtualScore = 0;
        allowClick0 = false;
        UpdateText(false);
    }

    public void SetScore()
    {
        // Commits whatever the candidate is, so a candidate of 0 commits 0, and then locks the
        // cell.
        score = virtualScore;
        virtualScore = 0;
        locked = true;
        allowClick0 = false;
        UpdateText(true);
    }

    public void SetSumScore(int score)
    {
        this.score = score;
        locked = true;
        allowClick0 = false;
        UpdateText(true);
    }

    public void SetVirtualScore(int score, bool allowClick0 = false)
    {
        virtualScore = score;
        this.allowClick0 = allowClick0;
        UpdateText(true);
    }

    public void SetType(YatzyPadRows type)
    {
        this.type = type;
        if (type == YatzyPadRows.PAD_SUM || type == YatzyPadRows.PAD_BONUS || type == YatzyPadRows.PAD_TOTAL)
        {
            locked = true;
        }
    }

    public void FireParticles(Sprite particleSprite, float particleRate)
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        Vector3[] corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);
        Vector3 center = Vector3.zero;
        foreach (Vector3 corner in corners)
        {
            // Averaging the four world corners gives the cell's centre, where the burst is
            // emitted.
            center += corner * 0.25f;
        }

        particles.emissionRate = particleRate;
        particles.SetParticleSprite(particleSprite);
        particles.EmitBurst(0.5f, center, false);
    }

    public void SetPlayer(int yatzyPlayer)
    {
        this.yatzyPlayer = yatzyPlayer;
    }


    public void UpdateText(bool animated = true)
    {
        if (text == null)
        {
            text = GetComponent<AnimatedText>();
        }

        string scoreText;
        // There are three cases. A positive candidate or an allowed zero shows the candidate as
        // clickable. An empty cell shows blank and is clickable unless highlighting is disabled. A
        // committed score is shown as not clickable.
        if (virtualScore > 0 || allowClick0)
        {
            if (!disableSelectionHighlight)
            {
                imageHighlight.SetState(ImageHighlightType.ClickableScore);
            }
            else
            {
                imageHighlight.SetState(ImageHighlightType.NonClickable);
            }

            scoreText = virtualScore.ToString();
            // Bonus values get a plus sign, so a candidate of 50 shows "+50", while a bonus of 0
            // shows "0".
            if(type == YatzyPadRows.PAD_BONUS && virtualScore > 0)
            {
                scoreText = "+" + scoreText;
            }
        }
        else
        {
            if (score == EMPTY)
            {
                if (!disableSelectionHighlight)
                {
                    imageHighlight.SetState(ImageHighlightType.ClickableNoScore);
                }
                else
                {
                  imageHighlight.SetState(ImageHighlightType.NonClickable);
                }
                scoreText = string.Empty;
            }
            else
            {
                imageHighlight.SetState(ImageHighlightType.NonClickable);
                scoreText = score.ToString();
                if (type == YatzyPadRows.PAD_BONUS && score > 0)
                {
                    scoreText = "+" + scoreText;
                }
            }
        }

        // The text is touched only when the string changes, so repeated calls with the same values
        // leave it alone.
        if (scoreText != text.text)
        {
            // The animated path sets delayedStart to 0 and assigns the text property; otherwise
            // SetText is used, as Reset does through UpdateText(false).
            if (animated)
            {
                text.delayedStart = 0;
                text.text = scoreText;
            }
            else
            {
                text.SetText(scoreText);
            }
        }
    }
}
