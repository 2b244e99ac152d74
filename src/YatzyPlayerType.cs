/// <summary>
/// Saved as an int per seat: 0 for a person at this device, 1 for a computer player. Human and
/// Computer are the same values under the names the setup screen uses.
/// </summary>
public enum YatzyPlayerType
{
    Local = 0,
    Human = 0,
    AI = 1,
    Computer = 1
}
