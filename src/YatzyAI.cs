using System;
using System.Collections.Generic;
using UnityEngine;

public class YatzyAI : MonoBehaviour
{
    /// <summary>
    /// Specifies the order of preference when deciding what to strike off the pad
    /// </summary>
    public readonly YatzyPadRows[] STRIKE_ORDER = new [] {
        YatzyPadRows.PAD_SMALL_STRAIGHT, 
        YatzyPadRows.PAD_HIGH_STRAIGHT,
        YatzyPadRows.PAD_ROYAL,
        YatzyPadRows.PAD_THREE_PAIRS,
        YatzyPadRows.PAD_TWO_TIMES_THREE,
        YatzyPadRows.PAD_YATZY,
        YatzyPadRows.PAD_FOUR_OF_A_KIND,
        YatzyPadRows.PAD_HOUSE,
        YatzyPadRows.PAD_THREE_OF_A_KIND,
        YatzyPadRows.PAD_TWO_PAIRS,
        YatzyPadRows.PAD_ONE_PAIR
    };

    /// <summary>
    /// If the AI is hoping for a specific outcome on the dice (stright, yatzy etc) then choose any of these items
    /// on the pad if they can be used, regardless of how good the end result is
    /// </summary>
    public readonly YatzyPadRows[] DIFFICULT_PICKS = new[]
    {
        YatzyPadRows.PAD_YATZY,
        YatzyPadRows.PAD_ROYAL,
        YatzyPadRows.PAD_TWO_TIMES_THREE,
        YatzyPadRows.PAD_THREE_PAIRS,
    };

    private YatzyGame game;

    void Awake()
    {
        game = UnityEngine.Object.FindObjectOfType<YatzyGame>();   
    }

    /// <summary>
    /// Evaluates the best item on the pad to choose
    /// </summary>
    public YatzyPadRows PickRowForScoreInsertion(int playerIndex)
    {
        // Look for any difficult picks
        for (int i = 0; i < DIFFICULT_PICKS.Length; i++)
        {
            // Any non-zero score on one of these rows is taken at once, ahead of every ratio
            // comparison below.
            if (game.IsValidChoice(playerIndex, DIFFICULT_PICKS[i]) && game.CalcVirtualScoreAtRow((int)DIFFICULT_PICKS[i])  > 0)
            {
                return DIFFICULT_PICKS[i];
            }
        }

        // Otherwise evaluate on the basis of where it might get the biggest score
        int selectedRow = -1;
        int selectedRowScore = -1;
        float selectedRowPercentage = -1.0f;

        // Rows are walked by integer index 0 to 19, so the pad enum must keep the six top rows
        // first in face order (ones at 0, sixes at 5) for the (DiceValue)(i + 1) mapping to hold.
        for (int i = 0; i < (int)YatzyPadRows.PAD_TOTAL; i++)
        {
            if (game.IsValidChoice(playerIndex, (YatzyPadRows) i))
            {
                // A top six row is returned as soon as it is reached, before later rows are
                // scored, so enough matching dice here overrides any better lower-pad result.
                if (i <= (int)YatzyPadRows.PAD_SIXS)
                {
                    // Take a top six row straight away if enough dice show its value
                    DiceValue rowValue = (DiceValue)(i + 1);
                    int numWithRowValue = GetNumberOfDiceWithValue(rowValue);
                    // Example: with five dice, three sixes take the sixes row at once; with the
                    // larger dice count, four are needed.
                    int enoughDice = game.isFiveDiceGame ? 3 : 4;
                    if (numWithRowValue >= enoughDice)
                    {
                        return (YatzyPadRows)i;
                    }
                }

                int score = game.CalcVirtualScoreAtRow(i);
                // The ratio ranks rows by how close the throw comes to the row's own maximum, so a
                // small row filled well can beat a large row filled poorly; on equal ratios the
                // higher raw score wins.
                float scorePercentageOfInsertMaximum = (float)score / game.GetMaxInsertScoreAtRow(i);
                if (scorePercentageOfInsertMaximum > selectedRowPercentage || Mathf.Approximately(scorePercentageOfInsertMaximum, selectedRowPercentage) && score > selectedRowScore)
                {
                    selectedRowScore = score;
                    selectedRowPercentage = scorePercentageOfInsertMaximum;
                    selectedRow = i;
                }
            }
        }

        // House is a special case - pick it whenever it scores at least 22
        if (game.IsValidChoice(playerIndex, YatzyPadRows.PAD_HOUSE) && game.CalcVirtualScoreAtRow((int)YatzyPadRows.PAD_HOUSE) >= 22)
        {
            return YatzyPadRows.PAD_HOUSE;
        }

        // If we're not going to be at least 50% effective at filling a top six row, or we got zero, then strike
        bool shouldStrike = selectedRowPercentage < 0.5f && selectedRow <= (int)YatzyPadRows.PAD_SIXS;
        // selectedRowScore stays -1 if no row was valid, so this only fires when a real row was
        // chosen and scores nothing.
        bool wouldMakeZero = selectedRowScore == 0;
        
        if (shouldStrike || wouldMakeZero)
        {
            // Loop over our custom strike order
            for (int i = 0; i < STRIKE_ORDER.Length; i++)
            {
                if (game.IsValidChoice(playerIndex, STRIKE_ORDER[i]))
                {
                    selectedRow = (int) STRIKE_ORDER[i];
                    break;
                }
            }
        }

        // If we didn't see any of the custom order, strike the very first one we see.
        if (selectedRow == -1)
        {
            for (int i = 0; i < (int)YatzyPadRows.PAD_TOTAL; i++)
            {
                if (game.IsValidChoice(playerIndex, (YatzyPadRows) i))
                {
                    selectedRow = i;
                    break;
                }
            }
        }

        // If no row at all is valid this returns (YatzyPadRows)(-1), which callers must not treat
        // as a real row.
        return (YatzyPadRows)selectedRow;
    }

    private int[] HoldAll()
    {
        var diceFaces = game.GetDiceFaces();
        var indices = new int[diceFaces.Length];
        for (int i = 0; i < indices.Length; i++)
        {
            indices[i] = i;
        }
        return indices;
    }

    /// <summary>
    /// Evaluates what dice the AI should hold after it's thrown
    /// </summary>
    /// <returns>The evaluated goals with the dice to hold for each, most desirable first</returns>
    public GoalDesirabilityWithHold[] HoldAIDiceWithDetails(int playerIndex)
    {
        // First see if we have line of sight to any of our difficult picks
        for (int i = 0; i < DIFFICULT_PICKS.Length; i++)
        {
            // If a difficult row already scores, every die is held so the winning combination is
            // not rerolled.
            if (game.IsValidChoice(playerIndex, DIFFICULT_PICKS[i]) && game.CalcVirtualScoreAtRow((int)DIFFICULT_PICKS[i]) > 0)
            {
                int[] diceToHold = HoldAll();
                return new []{new GoalDesirabilityWithHold(AIGoal.DIFFICULT_PICKS, 1.0f, diceToHold)};
            }
        }

        // Otherwise evaluate what is the most desirable goal to shoot for (as an array with each element at index)
        List<GoalDesirabilityWithHold> goals = new List<GoalDesirabilityWithHold>(4);
        goals.Add(GetGoalDesirabilityAndDiceToHold(playerIndex, AIGoal.MANY_OF_ONE_KIND));
        goals.Add(GetGoalDesirabilityAndDiceToHold(playerIndex, AIGoal.MANY_OF_MULTIPLE_KINDS));
        goals.Add(GetGoalDesirabilityAndDiceToHold(playerIndex, AIGoal.MANY_DIFFERENT));
        goals.Add(GetGoalDesirabilityAndDiceToHold(playerIndex, AIGoal.CHANCE));

        // Sort so the most desirable element is in 0
        goals.Sort();

        return goals.ToArray();
    }

    public int[] holdAIDice(int playerIndex)
    {
        // The list always has four entries when no difficult pick scores, and one entry otherwise,
        // so index 0 is always present.
        return HoldAIDiceWithDetails(playerIndex)[0].hold;
    }

    public GoalDesirabilityWithHold GetGoalDesirabilityAndDiceToHold(int playerIndex, AIGoal goal)
    {
        // First see if there's anything that might qualify with this goal
        if (!IsAnythingWithGoalNeeded(playerIndex, goal))
        {
            // The default value stands for a goal with no open rows; its desirability is whatever
            // the default construction gives.
            return new GoalDesirabilityWithHold();
        }

        switch (goal)
        {
            case AIGoal.MANY_OF_ONE_KIND:
                // eg many of one type.  Prefer 4 of a kind (or yatzy) to three of a kind, to a pair, then fall back on choosing a top six box - e.g, eights

                // Get the top dice with the most dice to evaluate if it's worth taking the strike anyway

                DiceValue highestDiceValueWithMostDice = GetHighestDiceValueWithMostDies();
                int numDicesWithMostDice = GetNumberOfDiceWithValue(highestDiceValueWithMostDice);
                int goodEnoughMinDice = game.isFiveDiceGame ? 3 : 4;

                // The top six row index is the face value minus one, e.g. a most common face of
                // Five checks the fives row at index 4. Only enough such dice make it the top goal.
                if (game.IsValidChoice(playerIndex, (YatzyPadRows)((int)highestDiceValueWithMostDice - 1)) && numDicesWithMostDice >= goodEnoughMinDice)
                {
                    return new GoalDesirabilityWithHold(AIGoal.MANY_OF_ONE_KIND, 0.95f, GetDiceWithValues(highestDiceValueWithMostDice));
                }

                // Only Five and Six reach this branch, since low faces score little in the
                // lower-pad kinds.
                if (highestDiceValueWithMostDice > DiceValue.Four)
                {
                    // The highest desirable might be at the bottom (15, 20, 25 etc)

                    if (game.IsValidChoice(playerIndex, YatzyPadRows.PAD_ONE_PAIR) ||
                        game.IsValidChoice(playerIndex, YatzyPadRows.PAD_THREE_OF_A_KIND) ||
                        game.IsValidChoice(playerIndex, YatzyPadRows.PAD_FOUR_OF_A_KIND) ||
                        game.IsValidChoice(playerIndex, YatzyPadRows.PAD_YATZY))
                    {
                        Debug.Log("go for all alike but not top 6");

                        // The value is still medium so that  having any dice in the top 6 region will still make this
                        // the most important goal

                        // For pair, value is 30
                        // For three of a kind value is 45
                        // For 4 of a kind, value is 60
                        // For five of a kind, value is 75

                        if (!game.IsValidChoice(playerIndex, YatzyPadRows.PAD_ONE_PAIR) &&
                            !game.IsValidChoice(playerIndex, YatzyPadRows.PAD_THREE_OF_A_KIND) &&
                            !game.IsValidChoice(playerIndex, YatzyPadRows.PAD_FOUR_OF_A_KIND))
                        {
                            return new GoalDesirabilityWithHold(AIGoal.MANY_OF_ONE_KIND, 0.3f,
                                GetDiceWithValues(
                                    highestDiceValueWithMostDice
                                )
                            );
                        }
                        else
                        {
                            Debug.Log("Hoping for yatzy");
                            return new GoalDesirabilityWithHold(AIGoal.MANY_OF_ONE_KIND, 0.75f,
                                GetDiceWithValues(
                                    highestDiceValueWithMostDice
                                )
                            );
                        }
                    }
                }

                // Find the highest possible dice value we need, and with the most amount of dice
                highestDiceValueWithMostDice = GetHighestDiceValueNeededInTopSixWithMostDies(playerIndex);
                numDicesWithMostDice = GetNumberOfDiceWithValue(highestDiceValueWithMostDice);
                // Example: with five dice, two matching dice give 0.6, three or more give 0.95;
                // below two gives 0.2.
                int minDicesAcceptThreshold = game.isFiveDiceGame ? 2 : 3;

                if (numDicesWithMostDice >= minDicesAcceptThreshold)
                {
                    Debug.Log("go for top 6 item but not keen");
                    bool goodDicesEnough = numDicesWithMostDice >= goodEnoughMinDice;
                    return new GoalDesirabilityWithHold(AIGoal.MANY_OF_ONE_KIND, goodDicesEnough ? 0.95f : 0.6f, GetDiceWithValues(highestDiceValueWithMostDice));
                }
                
                Debug.Log("below acceptableDiceThreshold - was "+numDicesWithMostDice);
                return new GoalDesirabilityWithHold(AIGoal.MANY_OF_ONE_KIND, 0.2f, GetDiceWithValues(highestDiceValueWithMostDice));

            case AIGoal.MANY_OF_MULTIPLE_KINDS:
                // Three of a kind, two times three, two pair...
                DiceValue firstWithMost = GetHighestDiceValueWithMostDies();
                int firstWithMostNum = GetNumberOfDiceWithValue(firstWithMost);

                // Passing the first face as the exception makes this return the next most common
                // face, preferring the higher value on ties.
                DiceValue secondWithMost = GetHighestDiceValueWithMostDies(firstWithMost);
                int secondWithMostNum = GetNumberOfDiceWithValue(secondWithMost);

                // This adds face values, not counts: for example Four and Five total 9, the
                // minimum accepted here.
                int totalValueOfTwoHigh = (int) firstWithMost + (int) secondWithMost;

                // two pair won't accept anything less than 9
                if (totalValueOfTwoHigh >= 9)
                {
                    int minNeeded = game.isFiveDiceGame ? 3 : 4;
                    if (firstWithMostNum + secondWithMostNum >= minNeeded)
                    {
                        // Do we definitely have a two of three scenario?

                        float desirability = totalValueOfTwoHigh >= 10 && firstWithMostNum >= 2 && secondWithMostNum >= 2 ? 1.0f : 0.8f;

                        // Remove some desirability if we haven't got the strength of these rows
                        if (!game.IsValidChoice(playerIndex, YatzyPadRows.PAD_TWO_PAIRS) && !game.IsValidChoice(playerIndex, YatzyPadRows.PAD_HOUSE))
                        {
                            // Without two pairs or house open, the goal drops to 0.4 or 0.2.
                            desirability -= 0.6f;
                        }

                        return new GoalDesirabilityWithHold(AIGoal.MANY_OF_MULTIPLE_KINDS, desirability,
                            GetDiceWithValues(
                               firstWithMost,
                               secondWithMost
                    )
                        );
                    }
                }
            // Falling out of the switch here returns the default value at the end.
            break;

            case AIGoal.MANY_DIFFERENT:
                // Small Straight, High Straight, Royal - goal is to hold the most different dice in series 12345
                int totalDifferent = GetNumDifferentDice(DiceValue.Invalid);
                int requiredDiceThreshold = game.isFiveDiceGame ? 3 : 4;
                if (totalDifferent >= requiredDiceThreshold)
                {
                    // Passing One counts distinct faces other than One, i.e. how many of Two to
                    // Six are present; passing Six counts One to Five.
                    int numLow = GetNumDifferentDice(DiceValue.One);
                    int numHigh = GetNumDifferentDice(DiceValue.Six);
                    DiceValue except = DiceValue.Invalid;

                    // The royal row is only considered in the larger dice game, and only when the
                    // throw spans both ends (both a One and a Six are present).
                    if (!game.isFiveDiceGame && totalDifferent > numLow && totalDifferent > numHigh && game.IsValidChoice(playerIndex, YatzyPadRows.PAD_ROYAL))
                    {
                        except = DiceValue.Invalid;
                    }
                    else
                    {
                        // More faces among Two to Six than among One to Five means aiming for the
                        // high straight, so the One is not held.
                        if (numLow >= numHigh && game.IsValidChoice(playerIndex, YatzyPadRows.PAD_HIGH_STRAIGHT))
                        {
                            except = DiceValue.One;
                        }
                        else if(numLow < numHigh && game.IsValidChoice(playerIndex, YatzyPadRows.PAD_SMALL_STRAIGHT))
                        {
                            except = DiceValue.Six;
                        }
                    }

                    // If not accepting the strike now, we are betting on the higher possibility yielding a high score

                    float desirability = game.CalcVirtualScoreAtRow((int)YatzyPadRows.PAD_SMALL_STRAIGHT) > 0 ||
                                         game.CalcVirtualScoreAtRow((int)YatzyPadRows.PAD_HIGH_STRAIGHT) > 0 ||
                                         game.CalcVirtualScoreAtRow((int)YatzyPadRows.PAD_ROYAL) > 0
                        ? 0.9f
                        : 0.1f;
                    return new GoalDesirabilityWithHold(AIGoal.MANY_DIFFERENT, desirability, GetHoldWithDifferentDice(except));
                }
                else
                {
                    // Not enough different dice for this goal so there is hardly any desirability
                    return new GoalDesirabilityWithHold(AIGoal.MANY_DIFFERENT, 0.01f, GetHoldWithDifferentDice(DiceValue.Invalid));
                }
            case AIGoal.CHANCE:
                // Chance keeps only high faces so rerolls can raise the total.
                return new GoalDesirabilityWithHold(AIGoal.CHANCE, 0.1f, GetDiceWithValues(DiceValue.Four, DiceValue.Five, DiceValue.Six));
        }

        // So invalid...
        return new GoalDesirabilityWithHold();
    }


    public int GetNumberOfDiceWithValue(DiceValue val)
    {
        if (val == DiceValue.Invalid) return 0;

        int[] vals = game.GetDiceValues();
        // GetDiceValues is indexed by face minus one and holds the count of dice showing that
        // face.
        int numWithVal = vals[(int)val - 1];

        return numWithVal;
    }

    public DiceValue GetHighestDiceValueNeededInTopSixWithMostDies(int playerIndex)
    {
        int[] values = game.GetDiceValues(); // Index maps from 0 to 5, DiceValues are 1 to 6
        int highestNum = -1;
        int highestIndex = -1;

        for (int i = 0; i < values.Length; i++)
        {
            DiceValue val = (DiceValue) (i+1);

            // Greater-or-equal takes the highest face on a tie; if no top six row is open,
            // highestIndex stays -1 and Invalid-adjacent value 0 is returned.
            if (values[i] >= highestNum && game.IsValidChoice(playerIndex, (YatzyPadRows)((int)val-1)))
            {
                highestNum = values[i];
                highestIndex = i;
            }
        }

        return (DiceValue) (highestIndex + 1);
    }

    public DiceValue GetHighestDiceValueWithMostDies()
    {
        return GetHighestDiceValueWithMostDies(DiceValue.Invalid);
    }

    public DiceValue GetHighestDiceValueWithMostDies(DiceValue except)
    {
        int[] values = game.GetDiceValues(); // Index maps from 0 to 5, DiceValues are 1 to 6
        int highestNum = -1;
        int highestIndex = -1;

        for (int i = 0; i < values.Length; i++)
        {
            DiceValue val = (DiceValue) (i+1);

            // Greater-or-equal takes the highest face on equal counts.
            if (values[i] >= highestNum && val != except)
            {
                highestNum = values[i];
                highestIndex = i;
            }
        }

        return (DiceValue) (highestIndex + 1);
    }


    public int[] GetHoldWithDifferentDice(DiceValue except)
    {
        // Indexed directly by face value, so the size is Six + 1 and slot 0 is unused.
        bool[] seen = new bool[(int)DiceValue.Six+1];
        DiceValue[] vals = game.GetDiceFaces();

        List<int> shouldHold = new List<int>();
        for (int i = 0; i < vals.Length; i++)
        {
            int face = (int) vals[i];
            // Only the first die of each face is held, so a throw of 2, 2, 3, 5 holds three dice.
            if (!seen[face] && vals[i] != except)
            {
                seen[face] = true;
                shouldHold.Add(i);
            }
        }

        return shouldHold.ToArray();
    }

    public int GetNumDifferentDice(DiceValue except)
    {
        int numDifferent = 0;
        int[] vals = game.GetDiceValues();

        for (int i = 0; i < vals.Length; i++)
        {
            DiceValue val = (DiceValue) (i + 1);
            if (vals[i] > 0 && val != except)
            {
                numDifferent++;
            }
        }

        return numDifferent;
    }

    public int[] GetDiceWithValues(params DiceValue[] vals)
    {
        DiceValue[] diceFaces = game.GetDiceFaces();
        List<int> indices = new List<int>();

        for (int i = 0; i < diceFaces.Length; i++)
        {
            // A die matches at most one value as long as vals has no duplicates; duplicates would
            // add the same index twice.
            for (int v = 0; v < vals.Length; v++)
            {
                if (diceFaces[i] == vals[v])
                {
                    indices.Add(i);
                }
            }
        }

        return indices.ToArray();
    }

    private bool IsAnythingWithGoalNeeded(int playerIndex, AIGoal goal)
    {
        switch (goal)
        {
            case AIGoal.MANY_OF_ONE_KIND:
                return
                    game.IsValidChoice(playerIndex, YatzyPadRows.PAD_ONES) ||
                    game.IsValidChoice(playerIndex, YatzyPadRows.PAD_TWOS) ||
                    game.IsValidChoice(playerIndex, YatzyPadRows.PAD_THREES) ||
                    game.IsValidChoice(playerIndex, YatzyPadRows.PAD_FOURS) ||
                    game.IsValidChoice(playerIndex, YatzyPadRows.PAD_FIVES) ||
                    game.IsValidChoice(playerIndex, YatzyPadRows.PAD_SIXS) ||
                    game.IsValidChoice(playerIndex, YatzyPadRows.PAD_ONE_PAIR) ||
                    game.IsValidChoice(playerIndex, YatzyPadRows.PAD_THREE_OF_A_KIND) ||
                    game.IsValidChoice(playerIndex, YatzyPadRows.PAD_FOUR_OF_A_KIND) ||
                    game.IsValidChoice(playerIndex, YatzyPadRows.PAD_YATZY);

            case AIGoal.MANY_OF_MULTIPLE_KINDS:
                return
                    game.IsValidChoice(playerIndex, YatzyPadRows.PAD_TWO_PAIRS) ||
                    game.IsValidChoice(playerIndex, YatzyPadRows.PAD_THREE_PAIRS) ||
                    game.IsValidChoice(playerIndex, YatzyPadRows.PAD_TWO_TIMES_THREE) ||
                    game.IsValidChoice(playerIndex, YatzyPadRows.PAD_HOUSE);

            case AIGoal.MANY_DIFFERENT:
                return game.IsValidChoice(playerIndex, YatzyPadRows.PAD_SMALL_STRAIGHT) ||
                       game.IsValidChoice(playerIndex, YatzyPadRows.PAD_HIGH_STRAIGHT) ||
                       game.IsValidChoice(playerIndex, YatzyPadRows.PAD_ROYAL);

            case AIGoal.CHANCE:
                return game.IsValidChoice(playerIndex, YatzyPadRows.PAD_CHANCE);
        }
        return false;
    }

}
