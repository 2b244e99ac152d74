/*
 * Reports whether today falls in a seasonal window and stores whether the player has the seasonal
 * look switched on. The stored flag is read and flipped through PlayerPrefs.
 */
using UnityEngine;

public class Christmas : MonoBehaviour {
    const string XMasKey = "XMasKey";

    public static bool IsChristmas () {
        System.DateTime datetime = System.DateTime.Today;

        // The window wraps across the year end, so it is tested as three month clauses rather than
        // one range.
        return (datetime.Month == 11 && datetime.Day >= 17) || datetime.Month == 12 || (datetime.Month == 1 && datetime.Day <= 2);
    }

    public static bool UseChristmas () {
        return IsChristmas () && PlayerPrefs.GetInt (XMasKey, 1) == 1;
    }

    public static void ToggleChristmas () {
        // With a default of 1, a missing key becomes 0 on the first toggle; after that it goes 0
        // to 1 and 1 to 0.
        int val = (PlayerPrefs.GetInt (XMasKey, 1) + 1) % 2;
        PlayerPrefs.SetInt (XMasKey, val);
        PlayerPrefs.Save ();
    }
}
