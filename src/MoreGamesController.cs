/*
 * Logs a visit to the more-games screen to Firebase and Unity Analytics on Awake, and MainMenu
 * pops back to the previous scene through YatzySceneLoader.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine.Analytics;

public class MoreGamesController : MonoBehaviour
{
    public void Awake()
    {
        FirebaseAnalytics.LogEvent("more_games_menu");
        Analytics.CustomEvent("more-games-menu", new Dictionary<string, object>
        {
            { "success", true }
        });
    }

    public void MainMenu()
    {
        FindObjectOfType<YatzySceneLoader>().PopScene();
    }
}
