using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mouse click handler for Unity's GUI library
/// </summary>
public class ActionButton : MonoBehaviour
{
    public YatzyPadRows row;
    private Button button;
    private YatzyGUIController controller;

    public ImageHighlight highlight;
    private AudioManager audioManager;

    void Awake()
    {
        controller = FindObjectOfType<YatzyGUIController>();
        button = GetComponent<Button>();
        audioManager = FindObjectOfType<AudioManager>();
    }

    void Start()
    {
        // Replaces any highlight assigned in the inspector with the first one under the parent.
        highlight = transform.parent.GetComponentInChildren<ImageHighlight>();
    }

    /// <summary>
    /// Callback function from GUI action -> send yahtzee sellection request
    /// </summary>
    public void Click()
    {
        if (highlight.state != ImageHighlightType.NonClickable)
        {
            // On a zero-score row, the first click plays a warning and does not score. A second
            // click within 2 seconds goes through and scores the row.
            if (highlight.state == ImageHighlightType.ClickableNoScore && highlight.lastClick < Time.time - 2.0f)
            {
                highlight.lastClick = Time.time;
                audioManager.fail.Play();
            }
            else
            {
                controller.PlayerActionClicked(row);
            }
        }
    }

    /// <summary>
    /// Enable / disable input
    /// </summary>
    public void SetInputEnabled(bool enabled)
    {
        button.interactable = enabled;
    }

    /// <summary>
    /// Is input enabled
    /// </summary>
    /// <returns></returns>
    public bool IsInputEnabled()
    {
        return button.interactable;
    }
}
