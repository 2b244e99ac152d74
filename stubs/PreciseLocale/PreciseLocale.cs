// Stand-in for PreciseLocale (device locale plugin): the language id like "en_US" from the machine's culture.
using System.Globalization;

public static class PreciseLocale
{
    /// <summary>"sv_SE" style; the invariant culture (no locale set) counts as "en_US".</summary>
    public static string GetLanguageID()
    {
        string name = CultureInfo.CurrentCulture.Name;
        return string.IsNullOrEmpty(name) ? "en_US" : name.Replace('-', '_');
    }
}
