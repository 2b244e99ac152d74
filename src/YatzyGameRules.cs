/// <summary>
/// Saved as an int (0 EU, 1 US, 2 DebugGame). The Nordic names and EasyVersion are the EU rules
/// under other names; DebugGame plays EU rules.
/// </summary>
public enum YatzyGameRules
{
    EU = 0,
    SE = 0,
    FI = 0,
    EasyVersion = 0,
    US = 1,
    DebugGame = 2
}
