/*
 * Drives one seat of a Yatzy game, whether a local human, an AI or a network player. StartNewTurn,
 * ReadyForPlayerSelection and DoPlayerAction set playerState and stamp stateChangeTime.
 * UpdatePlayerState then reads the state's age to act once, after a delay, for AI seats and
 * network seats. In hotseat games, rolls and row choices go through YatzyGUIController. In network
 * games they go through a PhotonYatzyPlayer; when a seat has none, the master client acts for it
 * through the local player's PhotonYatzyPlayer. The coroutines give the AI human-like pauses: they
 * change holds one die at a time before throwing or picking a row.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class YatzyPlayer : MonoBehaviour
{
    /// <summary>
    /// Seat number passed to the controller, the AI and every network call.
    /// </summary>
    public int playerIndex;
    public bool isLocalPlayer;

    /// <summary>
    /// Chooses which dice to hold and which row to score for this seat.
    /// </summary>
    YatzyAI ai;

    public bool isAI;

    public bool isNetworkPlayer;
    public PlayerID playerId;

    public string name;
    public Sprite avatar;

    public string userid;
    public PhotonYatzyPlayer networkPlayer;

    public YatzyGUIController controller;

    /// <summary>
    /// Time.time of the last playerState change. UpdatePlayerState measures every AI delay from it.
    /// </summary>
    public float stateChangeTime;

    public YatzyPlayerState playerState;

    YatzyPadRows lastPlayerActionRow;

    /// <summary>
    /// The controller and AI are looked up in the scene only when none was assigned.
    /// </summary>
    public void Awake()
    {
        if (controller == null)
        {
            controller = FindObjectOfType<YatzyGUIController>();
        }

        if (ai == null)
        {
            ai = FindObjectOfType<YatzyAI>();
        }
    }

    /// <summary>
    /// In hotseat games the roll starts at once. In network games the roll is sent later by
    /// UpdatePlayerState, while the state is NewTurn.
    /// </summary>
    public void StartNewTurn()
    {
        playerState = YatzyPlayerState.NewTurn;
        stateChangeTime = Time.time;

        if (controller.IsNetworkGame() == false)
            controller.StartRollDiceHotseat(playerIndex);
    }

    public virtual void ReadyForPlayerSelection(bool allowThrow)
    {
        // Which ready state is chosen decides whether the AI may throw again or must score.
        playerState = allowThrow ? YatzyPlayerState.ReadyForPlayerSelectionAllowThrow : YatzyPlayerState.ReadyForPlayerSelectionDisallowThrow;
        stateChangeTime = Time.time;
    }

    public void OnDiceSelectionChanged(bool[] values)
    {
        // Only network players that have a PhotonYatzyPlayer forward their hold selection.
        if (isNetworkPlayer && networkPlayer != null)
        {
            networkPlayer.DiceSelection(values, playerIndex);
        }
    }

    public void DoPlayerAction(YatzyPadRows row)
    {
        // Rejects a row this seat has already used.
        if (!controller.game.IsValidChoice(playerIndex, row))
        {
            Debug.LogError("Player has already used " + row);
            return;
        }


        // A row request is already pending for this turn, so repeat requests stop here.
        if (controller.game.gameState == YatzyGameState.PlayerSelectionRequested)
        {
            Debug.LogError("Gamestate is already PlayerSelectionRequested - can only be run once");
            return;
        }

        playerState = YatzyPlayerState.PlayerAction;
        stateChangeTime = Time.time;

        if (isNetworkPlayer)
        {
            // The game state is set before the request is sent, so a second call in the same turn
            // is rejected by the check above.
            controller.game.gameState = YatzyGameState.PlayerSelectionRequested;

            if (networkPlayer != null && networkPlayer.IsLocalPlayer())
            {
                networkPlayer.PlayerAction((int)row, playerIndex);
            }
            else
            {
                // For a seat with no local PhotonYatzyPlayer, only the master client sends the
                // row, through the local player's PhotonYatzyPlayer. Other clients only change
                // state.
                YatzyPlayer local = controller.GetLocalPlayer();
                if (PhotonNetwork.isMasterClient)
                {
                    local.networkPlayer.PlayerAction((int)row, playerIndex);
                }
            }
        }
        else
        {
            controller.DoPlayerAction(row);
        }
    }

    public void Throw()
    {
        if (controller.IsNetworkGame() == false)
        {
            controller.StartRollDiceHotseat(playerIndex);
        }
        else
        {
            // The roll carries the current hold flags, so held dice are kept.
            bool[] selectedStates = controller.GetSelectedState();


            if (networkPlayer == null)
            {
                // For practice the local player is running the AI - lets send the move on if the AI is making it.
                controller.GetLocalPlayer().networkPlayer.RollDice(controller.ComputeDiceRollInt(), playerIndex, selectedStates);
            }
            else
            {
                // You are the local player, just make the server move.
                networkPlayer.RollDice(controller.ComputeDiceRollInt(), playerIndex, selectedStates);
            }
        }
    }

    /// <summary>
    /// Has the AI pick this seat's row, sends it with a chat message, and clears the state. It
    /// needs networkPlayer to be set.
    /// </summary>
    public void ServerMove()
    {
        MLog.Log("Perform server move");

        YatzyPadRows row = ai.PickRowForScoreInsertion(playerIndex);

        networkPlayer.PlayerAction((int)row, playerIndex);

        networkPlayer.SendChatMessage(ChatMessage.Zzzz);

        playerState = YatzyPlayerState.None;
    }

    public void UpdatePlayerState()
    {

        // Seconds since the last state change. Each branch waits for it to pass a threshold and
        // then resets playerState, so each action runs once.
        float dt = Time.time - stateChangeTime;

        //Script doing ticking of AI, it needs to tick due to delayed selection / action
        if (controller.IsNetworkGame() == false)
        {
            // Hotseat AI: NewTurn only times out, because StartNewTurn has already rolled. The
            // ready states hand over to AIReadyForPlayerSelection after 0.3 s.
            if (isAI)
            {
                switch (playerState)
                {
                    case YatzyPlayerState.NewTurn:
                        {
                            if (dt > 0.5f)
                            {
                                playerState = YatzyPlayerState.None;
                            }
                            break;
                        }
                    case YatzyPlayerState.ReadyForPlayerSelectionAllowThrow:
                        {
                            if (dt > 0.3f)
                            {
                                AIReadyForPlayerSelection(true);
                                playerState = YatzyPlayerState.None;
                            }
                            break;
                        }
                    case YatzyPlayerState.ReadyForPlayerSelectionDisallowThrow:
                        {
                            if (dt > 0.3f)
                            {
                                AIReadyForPlayerSelection(false);
                                playerState = YatzyPlayerState.None;
                            }
                            break;
                        }
                }
            }
        }
        else
        {
            //Online game

            bool isLocal = networkPlayer != null && networkPlayer.IsLocalPlayer();
            // The local online player rolls as soon as the game reaches InitPlayerTurn. Switching
            // to DiceRollRequested first stops a second roll on later calls, even though
            // playerState stays NewTurn.
            if (isLocal)
            {
                // You are the local player, just make the server move.
                switch (playerState)
                {
                    case YatzyPlayerState.NewTurn:
                    {

                            if (controller.game.gameState == YatzyGameState.InitPlayerTurn)
                            {
                                controller.game.gameState = YatzyGameState.DiceRollRequested;

                                bool[] selectedStates = controller.GetSelectedState();

                                for (int i = 0; i < selectedStates.Length; i++)
                                {
                                    selectedStates[i] = false;
                                }

                                networkPlayer.RollDice(controller.ComputeDiceRollInt(), playerIndex, selectedStates);
                            }
                            break;
                    }
                }
            } else if (isNetworkPlayer && networkPlayer == null)
            {
                // For practice the local player is running the AI - lets send the move on if the AI is making it.
                YatzyPlayer local = controller.GetLocalPlayer();
                if (PhotonNetwork.isMasterClient)
                {
                    float destroyGracePeriods = 5;

                    // Nothing is done within 5 s after the controller's last player-destroyed
                    // time. If that was at 100 s, this seat waits until Time.time passes 105.
                    if (controller.lastPlayerDestroyedTime > Time.time - destroyGracePeriods)
                    {
                        return;
                    }

                    switch (playerState)
                    {
                        // The AI's first roll goes out 0.5 s into the turn, with all holds
                        // cleared.
                        case YatzyPlayerState.NewTurn:
                            {

                                if (controller.game.gameState == YatzyGameState.InitPlayerTurn)
                                {
                                    if (dt > 0.5f)
                                    {
                                        controller.game.gameState = YatzyGameState.DiceRollRequested;

                                        bool[] selectedStates = controller.GetSelectedState();

                                        for (int i = 0; i < selectedStates.Length; i++)
                                        {
                                            selectedStates[i] = false;
                                        }

                                        local.networkPlayer.RollDice(controller.ComputeDiceRollInt(), playerIndex, selectedStates);
                                        playerState = YatzyPlayerState.None;
                                    }
                                }
                            }
                            break;
                        // After 2 s, the AI scores directly if it would hold every die; otherwise
                        // a coroutine sets the holds and throws.
                        case YatzyPlayerState.ReadyForPlayerSelectionAllowThrow:
                            {
                                if (dt > 2)
                                {
                                    int[] holdDice = ai.holdAIDice(playerIndex);

                                    if (holdDice.Length == controller.GetDice().Count)
                                    {
                                        YatzyPadRows row = ai.PickRowForScoreInsertion(playerIndex);
                                        local.networkPlayer.PlayerAction((int)row, playerIndex);
                                    }
                                    else
                                    {
                                        StartCoroutine(DelayedChoice(holdDice));
                                    }

                                    playerState = YatzyPlayerState.None;
                                }
                            }
                            break;
                        // No throws are left, so the AI scores after 2 s.
                        case YatzyPlayerState.ReadyForPlayerSelectionDisallowThrow:
                            {
                                if (dt > 2)
                                {
                                    YatzyPadRows row = ai.PickRowForScoreInsertion(playerIndex);
                                    local.networkPlayer.PlayerAction((int)row, playerIndex);
                                    playerState = YatzyPlayerState.None;
                                }
                            }
                            break;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Hotseat counterpart of the online AI branch. If the AI holds every die, or throwing is not
    /// allowed, it picks a row; otherwise it sets holds and throws.
    /// </summary>
    public void AIReadyForPlayerSelection(bool allowThrow)
    {
        int[] holdDice = ai.holdAIDice(playerIndex);

        // Timings for AI is hardcoded due to the delay / strop flags for play / row selections.


        if (holdDice.Length == controller.GetDice().Count || allowThrow == false)
        {
            StartCoroutine(DelayedRowSelection());
        }
        else
        {
            StartCoroutine(DelayedChoice(holdDice));
        }
    }


    /// <summary>
    /// Scores through controller.PlayerActionClicked after a random 0.2–0.6 s pause, taking the
    /// same path as a click.
    /// </summary>
    public IEnumerator DelayedRowSelection()
    {
        yield return new WaitForSeconds(Random.Range(0.2f, 0.6f));
        YatzyPadRows row = ai.PickRowForScoreInsertion(playerIndex);
        controller.PlayerActionClicked(row);
    }

    public IEnumerator DelayedChoice(int[] holdDice)
    {
        // A die is held exactly when its index is in holdDice. Only dice whose state must change
        // wait 0.4–0.8 s each. With holdDice {0, 2} and only die 1 held, die 0 is held, die 1
        // released and die 2 held, each after its own pause.
        for (int i = 0; i < controller.GetDice().Count; i++)
        {
            bool found = false;
            for (int j = 0; j < holdDice.Length; j++)
            {
                if (i == holdDice[j])
                {
                    found = true;
                }
            }

            if (controller.GetDice()[i].Selected != found)
            {
                float delay = Random.Range(0.4f, 0.8f);
                Debug.Log("Delayed choice at " + delay + " time " + Time.time);
                yield return new WaitForSeconds(delay);
                controller.GetDice()[i].Selected = found;
            }
        }

        float otherDelay = Random.Range(0.5f, 0.9f);
        Debug.Log("Other choice at " + otherDelay + " time " + Time.time);
        yield return new WaitForSeconds(otherDelay);

        // Throw runs after a final 0.5–0.9 s pause and sends the roll with the holds just set.
        Throw();
    }

    /// <summary>
    /// Drops the network link: the local seat stays human and every other seat is taken over by the
    /// AI.
    /// </summary>
    public void ConvertToOfflinePlayer()
    {
        isNetworkPlayer = false;

        isAI = !isLocalPlayer;

        networkPlayer = null;
    }
}
