using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The game state and its rules: whose turn it is, the dice of the current throw, the rows every
/// seat has filled, and the score each row gives. A game runs BeginGame, then for each seat in turn
/// InitPlayerTurn, up to three throws (DiceAreRolling, then PlayerSelection) and one row
/// (DoPlayerAction), until every seat has filled every row (GameOver). The dice values come from
/// the callers; the game only checks and scores them.
/// </summary>
public class YatzyGame : MonoBehaviour
{
    /// <summary>
    /// Rows that only the six dice game has; a five dice game fills the other 15.
    /// </summary>
    static readonly YatzyPadRows[] SIX_DICE_ROWS = new[]
    {
        YatzyPadRows.PAD_THREE_PAIRS,
        YatzyPadRows.PAD_TWO_TIMES_THREE,
        YatzyPadRows.PAD_ROYAL
    };

    const int MAX_THROWS = 3;

    /// <summary>
    /// Marks a row that a seat has not filled yet; a crossed row holds 0.
    /// </summary>
    const int OPEN = -1;

    public YatzyGameState gameState = YatzyGameState.Idle;
    public float stateChangeTime;
    public int currentPlayerTurn;
    public int round;
    public int diceThrown;
    public int numberOfPlayers;
    public YatzyGameRules rules;
    public bool isFiveDiceGame = true;

    /// <summary>
    /// Seconds the game stays in BeginGame before the first turn starts, so the table is reset and
    /// every client has begun before the first throw.
    /// </summary>
    public float beginGameDelay = 1.0f;

    DiceValue[] diceFaces = new DiceValue[0];

    /// <summary>
    /// Committed score per seat and row, indexed by the YatzyPadRows value; OPEN while not filled.
    /// </summary>
    int[][] pad = new int[0][];

    // Created with the object, since other components add listeners in their own Awake.
    YatzyGameEvent gameStateEvent = new YatzyGameEvent();
    YatzyGameEvent lateGameStateEvent = new YatzyGameEvent();
    YatzyGameSelectionEvent gameSelectionEvent = new YatzyGameSelectionEvent();
    YatzyPlayerAction playerActionEvent = new YatzyPlayerAction();
    YatzyDiceEvent rollDiceEvent = new YatzyDiceEvent();

    void Awake()
    {
        YatzyGameConfig config = GetConfig();
        rules = config.rules;
        isFiveDiceGame = config.isFiveDiceGame;
        numberOfPlayers = config.numberOfPlayers;
        ResetPad();
    }

    void Update()
    {
        if (gameState == YatzyGameState.BeginGame && Time.time - stateChangeTime >= beginGameDelay)
        {
            StartTurn();
        }
    }

    public YatzyGameConfig GetConfig()
    {
        return YatzyGameConfig.LazyInstantiate();
    }

    public bool IsNetworkGame()
    {
        return GetConfig().networkGame;
    }

    public YatzyPlayerType[] GetPlayerTypes()
    {
        return GetConfig().players;
    }

    public int GetNumberOfAI()
    {
        YatzyPlayerType[] types = GetPlayerTypes();
        int numberOfAI = 0;
        for (int i = 0; i < numberOfPlayers && i < types.Length; i++)
        {
            if (types[i] == YatzyPlayerType.AI)
            {
                numberOfAI++;
            }
        }
        return numberOfAI;
    }

    public int NumberOfDice()
    {
        return isFiveDiceGame ? 5 : 6;
    }

    public void SetNumberOfNetworkPlayers(int numberOfPlayers)
    {
        this.numberOfPlayers = numberOfPlayers;
        ResetPad();
    }

    public void SetNetworkLobby()
    {
        SetState(YatzyGameState.NetworkLobby);
    }

    public void SetNetworkLobbyEnoughPlayers()
    {
        SetState(YatzyGameState.NetworkLobbyEnoughPlayers);
    }

    public void AddGameStateListener(UnityAction<YatzyGame> listener)
    {
        gameStateEvent.AddListener(listener);
    }

    /// <summary>
    /// Late listeners hear a state change after every listener added with AddGameStateListener.
    /// </summary>
    public void AddLateGameStateListener(UnityAction<YatzyGame> listener)
    {
        lateGameStateEvent.AddListener(listener);
    }

    /// <summary>
    /// Called with the seat index and whether that seat plays on this device, once the dice of a
    /// throw have stopped.
    /// </summary>
    public void AddGameSelectionEventListener(UnityAction<YatzyGame, int, bool> listener)
    {
        gameSelectionEvent.AddListener(listener);
    }

    /// <summary>
    /// Called when the current seat fills a row, before the turn passes on, so the dice and
    /// diceThrown are still those of the turn.
    /// </summary>
    public void AddPlayerActionListener(UnityAction<YatzyGame, YatzyPadRows, bool> listener)
    {
        playerActionEvent.AddListener(listener);
    }

    /// <summary>
    /// Called with every die of a throw, held ones included.
    /// </summary>
    public void AddRollDiceListener(UnityAction<YatzyGame, DiceValue[]> listener)
    {
        rollDiceEvent.AddListener(listener);
    }

    void SetState(YatzyGameState state)
    {
        gameState = state;
        stateChangeTime = Time.time;
        gameStateEvent.Invoke(this);
        lateGameStateEvent.Invoke(this);
    }

    void ResetPad()
    {
        pad = new int[Mathf.Max(numberOfPlayers, 0)][];
        for (int i = 0; i < pad.Length; i++)
        {
            pad[i] = new int[(int)YatzyPadRows.PAD_TOTAL + 1];
            for (int r = 0; r < pad[i].Length; r++)
            {
                pad[i][r] = OPEN;
            }
        }
        diceFaces = new DiceValue[NumberOfDice()];
    }

    /// <summary>
    /// Starts a local game. A network game waits in its lobby and is started for every client by
    /// DoBeginNewNetworkGame, so here it is left alone.
    /// </summary>
    public void DoBeginNewGame()
    {
        if (IsNetworkGame())
        {
            Debug.Log("DoBeginNewGame: network game waits for its start from the lobby");
            return;
        }
        BeginGame();
    }

    public void DoBeginNewNetworkGame()
    {
        BeginGame();
    }

    void BeginGame()
    {
        ResetPad();
        currentPlayerTurn = 0;
        round = 0;
        diceThrown = 0;
        SetState(YatzyGameState.BeginGame);
    }

    /// <summary>
    /// Starts the turn of currentPlayerTurn once a new game has begun; Update calls it after
    /// beginGameDelay. Refused in every other state.
    /// </summary>
    public void StartTurn()
    {
        if (gameState != YatzyGameState.BeginGame)
        {
            Debug.LogWarning("StartTurn refused in state " + gameState);
            return;
        }
        InitPlayerTurn(currentPlayerTurn);
    }

    void InitPlayerTurn(int playerIndex)
    {
        currentPlayerTurn = playerIndex;
        diceThrown = 0;
        diceFaces = new DiceValue[NumberOfDice()];
        SetState(YatzyGameState.InitPlayerTurn);
    }

    /// <summary>
    /// Starts a throw of the seat playerid with the given faces, one per die (held dice keep their
    /// face). Refused, returning false, when it is not that seat's turn, the game is not waiting for
    /// a throw, the turn has had its three throws, or the faces are not one valid face per die.
    /// </summary>
    public bool BeginRollDice(DiceValue[] faces, int playerid)
    {
        if (gameState != YatzyGameState.InitPlayerTurn
            && gameState != YatzyGameState.DiceRollRequested
            && gameState != YatzyGameState.PlayerSelection)
        {
            Debug.LogWarning("BeginRollDice refused in state " + gameState);
            return false;
        }

        if (playerid != currentPlayerTurn)
        {
            Debug.LogWarning("BeginRollDice refused: player " + playerid + " but turn of " + currentPlayerTurn);
            return false;
        }

        if (diceThrown >= MAX_THROWS)
        {
            Debug.LogWarning("BeginRollDice refused: " + diceThrown + " throws done");
            return false;
        }

        if (faces == null || faces.Length != NumberOfDice())
        {
            Debug.LogWarning("BeginRollDice refused: expected " + NumberOfDice() + " dice");
            return false;
        }

        foreach (DiceValue face in faces)
        {
            if (face < DiceValue.One || face > DiceValue.Six)
            {
                Debug.LogWarning("BeginRollDice refused: invalid face " + (int)face);
                return false;
            }
        }

        diceFaces = (DiceValue[])faces.Clone();
        diceThrown++;
        SetState(YatzyGameState.DiceAreRolling);
        rollDiceEvent.Invoke(this, GetDiceFaces());
        return true;
    }

    /// <summary>
    /// The dice of the throw have stopped: the current seat may now hold dice, throw again or
    /// choose a row.
    /// </summary>
    public void DiceFinishRolling(bool isLocalPlayer)
    {
        if (gameState != YatzyGameState.DiceAreRolling)
        {
            Debug.LogWarning("DiceFinishRolling ignored in state " + gameState);
            return;
        }
        SetState(YatzyGameState.PlayerSelection);
        gameSelectionEvent.Invoke(this, currentPlayerTurn, isLocalPlayer);
    }

    /// <summary>
    /// The current seat fills row with the score of the current dice, then the turn passes to the
    /// next seat (a new round after the last one), or the game ends when every row is filled.
    /// Refused, returning false, before a throw, outside the selection states or on a row that is
    /// not open for the seat.
    /// </summary>
    public bool DoPlayerAction(YatzyPadRows row, bool isLocalPlayer)
    {
        if (gameState != YatzyGameState.PlayerSelection && gameState != YatzyGameState.PlayerSelectionRequested)
        {
            Debug.LogWarning("DoPlayerAction refused in state " + gameState);
            return false;
        }

        if (diceThrown == 0)
        {
            Debug.LogWarning("DoPlayerAction refused: no throw yet");
            return false;
        }

        if (!IsValidChoice(currentPlayerTurn, row))
        {
            Debug.LogWarning("DoPlayerAction refused: " + row + " is not open for player " + currentPlayerTurn);
            return false;
        }

        pad[currentPlayerTurn][(int)row] = CalcVirtualScoreAtRow((int)row);
        playerActionEvent.Invoke(this, row, isLocalPlayer);

        int next = currentPlayerTurn + 1;
        if (next >= numberOfPlayers)
        {
            next = 0;
            round++;
        }

        if (IsPadFull())
        {
            SetState(YatzyGameState.GameOver);
        }
        else
        {
            InitPlayerTurn(next);
        }
        return true;
    }

    bool IsPadFull()
    {
        for (int p = 0; p < pad.Length; p++)
        {
            for (int r = 0; r < (int)YatzyPadRows.PAD_TOTAL; r++)
            {
                if (IsValidChoice(p, (YatzyPadRows)r))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Whether the row is one a player fills in this game: not sum, bonus or total, and not a six
    /// dice row in a five dice game.
    /// </summary>
    bool IsPlayableRow(YatzyPadRows row)
    {
        if (row < YatzyPadRows.PAD_ONES || row >= YatzyPadRows.PAD_TOTAL || row == YatzyPadRows.PAD_SUM || row == YatzyPadRows.PAD_BONUS)
        {
            return false;
        }
        return !isFiveDiceGame || System.Array.IndexOf(SIX_DICE_ROWS, row) < 0;
    }

    /// <summary>
    /// Whether the seat can still fill the row.
    /// </summary>
    public bool IsValidChoice(int playerIndex, YatzyPadRows row)
    {
        if (playerIndex < 0 || playerIndex >= pad.Length || !IsPlayableRow(row))
        {
            return false;
        }
        return pad[playerIndex][(int)row] == OPEN;
    }

    /// <summary>
    /// Copy of the faces of the current throw; UNDEFINED before the first throw of a turn.
    /// </summary>
    public DiceValue[] GetDiceFaces()
    {
        return (DiceValue[])diceFaces.Clone();
    }

    /// <summary>
    /// How many dice show each face: index 0 counts the ones, index 5 the sixes.
    /// </summary>
    public int[] GetDiceValues()
    {
        int[] counts = new int[6];
        foreach (DiceValue face in diceFaces)
        {
            if (face >= DiceValue.One && face <= DiceValue.Six)
            {
                counts[(int)face - 1]++;
            }
        }
        return counts;
    }

    bool IsUSRules()
    {
        return rules == YatzyGameRules.US;
    }

    int BonusThreshold()
    {
        return isFiveDiceGame ? 63 : 84;
    }

    int BonusValue()
    {
        return IsUSRules() ? 35 : 50;
    }

    int UpperSum(int playerIndex)
    {
        int sum = 0;
        for (int r = (int)YatzyPadRows.PAD_ONES; r <= (int)YatzyPadRows.PAD_SIXS; r++)
        {
            if (pad[playerIndex][r] != OPEN)
            {
                sum += pad[playerIndex][r];
            }
        }
        return sum;
    }

    int Bonus(int playerIndex)
    {
        return UpperSum(playerIndex) >= BonusThreshold() ? BonusValue() : 0;
    }

    int Total(int playerIndex)
    {
        int total = Bonus(playerIndex);
        for (int r = 0; r < (int)YatzyPadRows.PAD_TOTAL; r++)
        {
            if (IsPlayableRow((YatzyPadRows)r) && pad[playerIndex][r] != OPEN)
            {
                total += pad[playerIndex][r];
            }
        }
        return total;
    }

    /// <summary>
    /// The score the current dice give on the row, 0 when they don't fit it. Sum, bonus and total
    /// give the current seat's committed values.
    /// </summary>
    public int CalcVirtualScoreAtRow(int row)
    {
        int[] counts = GetDiceValues();
        int sumAll = 0;
        for (int i = 0; i < counts.Length; i++)
        {
            sumAll += counts[i] * (i + 1);
        }
        bool us = IsUSRules();

        switch ((YatzyPadRows)row)
        {
            case YatzyPadRows.PAD_ONES:
            case YatzyPadRows.PAD_TWOS:
            case YatzyPadRows.PAD_THREES:
            case YatzyPadRows.PAD_FOURS:
            case YatzyPadRows.PAD_FIVES:
            case YatzyPadRows.PAD_SIXS:
                return counts[row] * (row + 1);
            case YatzyPadRows.PAD_SUM:
                return currentPlayerTurn < pad.Length ? UpperSum(currentPlayerTurn) : 0;
            case YatzyPadRows.PAD_BONUS:
                return currentPlayerTurn < pad.Length ? Bonus(currentPlayerTurn) : 0;
            case YatzyPadRows.PAD_TOTAL:
                return currentPlayerTurn < pad.Length ? Total(currentPlayerTurn) : 0;
            case YatzyPadRows.PAD_ONE_PAIR:
                return SumOfGroups(counts, 2, 1);
            case YatzyPadRows.PAD_TWO_PAIRS:
                return SumOfGroups(counts, 2, 2);
            case YatzyPadRows.PAD_THREE_PAIRS:
                return SumOfGroups(counts, 2, 3);
            case YatzyPadRows.PAD_THREE_OF_A_KIND:
                return us ? (SumOfGroups(counts, 3, 1) > 0 ? sumAll : 0) : SumOfGroups(counts, 3, 1);
            case YatzyPadRows.PAD_FOUR_OF_A_KIND:
                return us ? (SumOfGroups(counts, 4, 1) > 0 ? sumAll : 0) : SumOfGroups(counts, 4, 1);
            case YatzyPadRows.PAD_TWO_TIMES_THREE:
                return SumOfGroups(counts, 3, 2);
            case YatzyPadRows.PAD_SMALL_STRAIGHT:
                if (us)
                {
                    return LongestRun(counts) >= 4 ? 30 : 0;
                }
                return HasFaces(counts, 1, 5) ? 15 : 0;
            case YatzyPadRows.PAD_HIGH_STRAIGHT:
                if (us)
                {
                    return LongestRun(counts) >= 5 ? 40 : 0;
                }
                return HasFaces(counts, 2, 6) ? 20 : 0;
            case YatzyPadRows.PAD_ROYAL:
                return HasFaces(counts, 1, 6) ? 21 : 0;
            case YatzyPadRows.PAD_HOUSE:
                return HouseScore(counts, us);
            case YatzyPadRows.PAD_CHANCE:
                return sumAll;
            case YatzyPadRows.PAD_YATZY:
                for (int i = 0; i < counts.Length; i++)
                {
                    if (counts[i] == NumberOfDice())
                    {
                        return 50;
                    }
                }
                return 0;
        }
        return 0;
    }

    /// <summary>
    /// Sum of the best groups: the highest faces shown at least size times, size dice of each,
    /// 0 when fewer than groups faces qualify. Two pairs of 2,2,5,5,6 give 14.
    /// </summary>
    static int SumOfGroups(int[] counts, int size, int groups)
    {
        int sum = 0;
        int found = 0;
        for (int i = counts.Length - 1; i >= 0 && found < groups; i--)
        {
            if (counts[i] >= size)
            {
                sum += size * (i + 1);
                found++;
            }
        }
        return found == groups ? sum : 0;
    }

    static bool HasFaces(int[] counts, int from, int to)
    {
        for (int face = from; face <= to; face++)
        {
            if (counts[face - 1] == 0)
            {
                return false;
            }
        }
        return true;
    }

    static int LongestRun(int[] counts)
    {
        int longest = 0;
        int run = 0;
        for (int i = 0; i < counts.Length; i++)
        {
            run = counts[i] > 0 ? run + 1 : 0;
            longest = Mathf.Max(longest, run);
        }
        return longest;
    }

    /// <summary>
    /// A triple and a pair of another face: their five dice summed (EU) or 25 (US), the best
    /// choice when six dice allow more than one.
    /// </summary>
    static int HouseScore(int[] counts, bool us)
    {
        int best = 0;
        for (int triple = 0; triple < counts.Length; triple++)
        {
            if (counts[triple] < 3)
            {
                continue;
            }
            for (int pair = 0; pair < counts.Length; pair++)
            {
                if (pair != triple && counts[pair] >= 2)
                {
                    best = Mathf.Max(best, us ? 25 : 3 * (triple + 1) + 2 * (pair + 1));
                }
            }
        }
        return best;
    }

    /// <summary>
    /// The highest score the row can give in this game (rules and number of dice); 0 for a row
    /// this game does not have.
    /// </summary>
    public int GetMaxInsertScoreAtRow(int row)
    {
        int dice = NumberOfDice();
        bool us = IsUSRules();
        bool sixDice = !isFiveDiceGame;

        switch ((YatzyPadRows)row)
        {
            case YatzyPadRows.PAD_ONES:
            case YatzyPadRows.PAD_TWOS:
            case YatzyPadRows.PAD_THREES:
            case YatzyPadRows.PAD_FOURS:
            case YatzyPadRows.PAD_FIVES:
            case YatzyPadRows.PAD_SIXS:
                return dice * (row + 1);
            case YatzyPadRows.PAD_SUM:
                return dice * 21;
            case YatzyPadRows.PAD_BONUS:
                return BonusValue();
            case YatzyPadRows.PAD_ONE_PAIR:
                return 12;
            case YatzyPadRows.PAD_TWO_PAIRS:
                return 22;
            case YatzyPadRows.PAD_THREE_PAIRS:
                return sixDice ? 30 : 0;
            case YatzyPadRows.PAD_THREE_OF_A_KIND:
                return us ? dice * 6 : 18;
            case YatzyPadRows.PAD_FOUR_OF_A_KIND:
                return us ? dice * 6 : 24;
            case YatzyPadRows.PAD_TWO_TIMES_THREE:
                return sixDice ? 33 : 0;
            case YatzyPadRows.PAD_SMALL_STRAIGHT:
                return us ? 30 : 15;
            case YatzyPadRows.PAD_HIGH_STRAIGHT:
                return us ? 40 : 20;
            case YatzyPadRows.PAD_ROYAL:
                return sixDice ? 21 : 0;
            case YatzyPadRows.PAD_HOUSE:
                return us ? 25 : 28;
            case YatzyPadRows.PAD_CHANCE:
                return dice * 6;
            case YatzyPadRows.PAD_YATZY:
                return 50;
            case YatzyPadRows.PAD_TOTAL:
                return GetMaxScore();
        }
        return 0;
    }

    /// <summary>
    /// The highest total a seat can reach: every row at its maximum plus the bonus. 374 for EU rules
    /// with five dice, 485 with six.
    /// </summary>
    public int GetMaxScore()
    {
        int max = BonusValue();
        for (int r = 0; r < (int)YatzyPadRows.PAD_TOTAL; r++)
        {
            if (IsPlayableRow((YatzyPadRows)r))
            {
                max += GetMaxInsertScoreAtRow(r);
            }
        }
        return max;
    }

    /// <summary>
    /// The number of rows of the column committed with 0 (crossed out); sum, bonus and total don't
    /// count.
    /// </summary>
    public int CalculateCrossedFields(ScoreColumn column)
    {
        int crossed = 0;
        foreach (ScoreCell cell in column.scores)
        {
            if (cell == null || cell.type == YatzyPadRows.PAD_SUM || cell.type == YatzyPadRows.PAD_BONUS || cell.type == YatzyPadRows.PAD_TOTAL)
            {
                continue;
            }
            if (cell.locked && cell.score == 0)
            {
                crossed++;
            }
        }
        return crossed;
    }
}
