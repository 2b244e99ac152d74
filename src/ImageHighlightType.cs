/// <summary>
/// State of a row highlight: NonClickable rows take no click, ClickableScore rows score at once,
/// ClickableNoScore rows would score 0 and ask for a second click.
/// </summary>
public enum ImageHighlightType
{
    NonClickable,
    ClickableScore,
    ClickableNoScore,
    // ImageHighlight reads the clickable-score state (the shown highlight) under this name.
    Highlight = ClickableScore
}
