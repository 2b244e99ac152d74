// Stand-in for UniClipboard (clipboard plugin): keeps the copied text and logs it.
using UnityEngine;

public static class UniClipboard
{
    private static string text = "";

    public static void SetText(string str)
    {
        text = str ?? "";
        Debug.Log("[clipboard] " + text);
    }

    public static string GetText()
    {
        return text;
    }

    /// <summary>Stand-in only: empties the kept text.</summary>
    public static void ResetStandIn()
    {
        text = "";
    }
}
