/// <summary>
/// The graphics levels of the settings dropdown, in its order; the value is also the quality
/// settings index.
/// </summary>
public enum YatzyGraphicsQualityLevel
{
    Fastest = 0,
    Good = 1,
    Fantastic = 2
}
