/// <summary>
/// Where YatzyGame is in its flow. Lobby states come only in network games; a turn goes
/// InitPlayerTurn, DiceAreRolling, PlayerSelection (up to three throws), then the next turn.
/// DiceRollRequested and PlayerSelectionRequested are set by players while a network answer is
/// pending.
/// </summary>
public enum YatzyGameState
{
    Idle,
    NetworkLobby,
    NetworkLobbyEnoughPlayers,
    BeginGame,
    InitPlayerTurn,
    DiceRollRequested,
    DiceAreRolling,
    PlayerSelection,
    PlayerSelectionRequested,
    GameOver
}
