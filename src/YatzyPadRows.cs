/// <summary>
/// The rows of the score pad. The numbers are fixed: YatzyAI walks 0 to 19 and maps the top six
/// rows to faces (row + 1), and ScoreColumn keeps 21 slots indexed by these values.
/// </summary>
public enum YatzyPadRows
{
    PAD_ONES = 0,
    PAD_TWOS = 1,
    PAD_THREES = 2,
    PAD_FOURS = 3,
    PAD_FIVES = 4,
    PAD_SIXS = 5,
    PAD_SUM = 6,
    PAD_BONUS = 7,
    PAD_ONE_PAIR = 8,
    PAD_TWO_PAIRS = 9,
    PAD_THREE_PAIRS = 10,
    PAD_THREE_OF_A_KIND = 11,
    PAD_FOUR_OF_A_KIND = 12,
    PAD_TWO_TIMES_THREE = 13,
    PAD_SMALL_STRAIGHT = 14,
    PAD_HIGH_STRAIGHT = 15,
    PAD_ROYAL = 16,
    PAD_HOUSE = 17,
    PAD_CHANCE = 18,
    PAD_YATZY = 19,
    PAD_TOTAL = 20
}
