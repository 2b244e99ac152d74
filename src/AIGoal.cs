/// <summary>
/// What YatzyAI aims for when it chooses the dice to hold; UNDEFINED marks a goal with no open
/// row.
/// </summary>
public enum AIGoal
{
    UNDEFINED,
    DIFFICULT_PICKS,
    MANY_OF_ONE_KIND,
    MANY_OF_MULTIPLE_KINDS,
    MANY_DIFFERENT,
    CHANCE
}
