/// <summary>
/// A seat's own step within its turn; YatzyPlayer moves it on, timed from stateChangeTime.
/// </summary>
public enum YatzyPlayerState
{
    None,
    NewTurn,
    ReadyForPlayerSelectionAllowThrow,
    ReadyForPlayerSelectionDisallowThrow,
    PlayerAction
}
