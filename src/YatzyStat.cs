/*
 * Keeps the online and hotseat game counts, the wins and the review-prompt state in one persistent
 * object, backed by PlayerPrefs. GetInstance creates that object when none exists. Adding the
 * component runs Awake, which sets the instance and loads the values; the Load call after it then
 * returns early because of the loaded flag. Save must be called for any change to be kept.
 */
using UnityEngine;

public class YatzyStat : MonoBehaviour
{
    private static YatzyStat instance = null;

    public int onlineGames;
    public int hotseatGames;
    public int onlineGamesWon;
    public int hotseatGamesWon;

    public int lastReviewPrompt;
    public bool reviewNever;
    public bool reviewLater;

    /// <summary>
    /// Makes Load run at most once per instance, so values changed in memory are not overwritten by
    /// a later Load.
    /// </summary>
    bool loaded;

    public static YatzyStat GetInstance()
    {
        if (instance == null)
        {
            GameObject n = new GameObject("YatzyStat");
            instance = n.AddComponent<YatzyStat>();

            instance.Load();
        }

        return instance;
    }

    /// <summary>
    /// Each instance that wakes replaces the static instance and survives scene loads.
    /// </summary>
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);

        instance.Load();
    }

    /// <summary>
    /// A "never" answer always blocks the prompt. After "later", it waits for 10 online games past
    /// lastReviewPrompt (17 − 7 = 10 gives true); otherwise it shows from the fifth online game.
    /// </summary>
    public bool ShowReviewGame()
    {
        if (reviewNever)
        {
            return false;
        }
        else
        if (reviewLater)
        {
            return (onlineGames - lastReviewPrompt) >= 10;
        }
        else
        {
            return onlineGames >= 5;
        }
    }

    void Load()
    {
        if (loaded)
        {
            return;
        }

        onlineGames = PlayerPrefs.GetInt("onlineGames", 0);
        hotseatGames = PlayerPrefs.GetInt("hotseatGames", 0);
        onlineGamesWon = PlayerPrefs.GetInt("onlineGamesWon", 0);
        hotseatGamesWon = PlayerPrefs.GetInt("hotseatGamesWon", 0);
        lastReviewPrompt = PlayerPrefs.GetInt("lastReviewPrompt", 0);

        reviewNever = PlayerPrefs.GetInt("reviewNever", 0) == 1;
        reviewLater = PlayerPrefs.GetInt("reviewLater", 0) == 1;

        loaded = true;
    }

    public void Save()
    {
        PlayerPrefs.SetInt("onlineGames", onlineGames);
        PlayerPrefs.SetInt("hotseatGames", hotseatGames);
        PlayerPrefs.SetInt("onlineGamesWon", onlineGamesWon);
        PlayerPrefs.SetInt("hotseatGamesWon", hotseatGamesWon);
        PlayerPrefs.SetInt("lastReviewPrompt", lastReviewPrompt);

        PlayerPrefs.SetInt("reviewNever", reviewNever ? 1 : 0);
        PlayerPrefs.SetInt("reviewLater", reviewLater ? 1 : 0);

        // Flushes PlayerPrefs to storage right away.
        PlayerPrefs.Save();
    }
}
