/// <summary>
/// Chat messages of network games, sent as their int value; the chat buttons send the number.
/// </summary>
public enum ChatMessage
{
    WellPlayed,
    GoodLuck,
    Thanks,
    Wow,
    GoodGame,
    Oops,
    Zzzz,
    SmileyAngry,
    SmileyCry,
    SmileyLaugh,
    SmileyTounge,
    SmileySurprice
}
