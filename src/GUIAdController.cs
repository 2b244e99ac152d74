using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows an interstitial ad between scenes, then loads the next scene. Which calls get an ad is
/// drawn from a bag kept in PlayerPrefs under "Ads_Distribution": a string of DistributionSlots
/// slots, '1' for an ad and '0' for none, shuffled when it is made and used up front first, so
/// the share of ads follows YatzyRemoteSettings.Unity_Ads_Posibility closely even over a few
/// games. YatzyRemoteSettings deletes the bag when the remote share changes.
/// </summary>
public class GUIAdController : MonoBehaviour
{
    public static bool adShowing;

    public const string DistributionKey = "Ads_Distribution";
    public const int DistributionSlots = 10;

    public string placementId = "video";

    private string sceneAfterAd;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Shows an ad when one is due, then loads sceneName; without an ad the scene loads at once.
    /// A call while an ad is showing is ignored: the scene of the first call follows the ad.
    /// </summary>
    public void StartShowAdd(string sceneName)
    {
        if (adShowing)
            return;

        if (IsAdDue() && Advertisement.IsReady(placementId))
        {
            Debug.Log("[ads] show " + placementId + ", then " + sceneName);
            adShowing = true;
            sceneAfterAd = sceneName;
            ShowOptions options = new ShowOptions();
            options.resultCallback = OnAdFinished;
            Advertisement.Show(placementId, options);
        }
        else
        {
            LoadScene(sceneName);
        }
    }

    void OnAdFinished(ShowResult result)
    {
        Debug.Log("[ads] ad ended: " + result);
        adShowing = false;
        LoadScene(sceneAfterAd);
    }

    /// <summary>
    /// No ad once they are bought; otherwise takes the next slot of the bag.
    /// </summary>
    bool IsAdDue()
    {
        YatzyIAP iap = FindObjectOfType<YatzyIAP>();
        if (iap != null && iap.IsRemoveAdsPurchased())
            return false;

        string bag = PlayerPrefs.GetString(DistributionKey, string.Empty);
        if (bag.Length == 0)
            bag = MakeDistribution(GetAdsPosibility());

        bool due = bag[0] == '1';
        PlayerPrefs.SetString(DistributionKey, bag.Substring(1));
        PlayerPrefs.Save();
        return due;
    }

    static float GetAdsPosibility()
    {
        if (YatzyRemoteSettings.Instance != null)
            return YatzyRemoteSettings.Instance.Unity_Ads_Posibility;
        // The value YatzyRemoteSettings saves; 0.5 is its default.
        return PlayerPrefs.GetFloat("Unity_Ads", 0.5f);
    }

    /// <summary>
    /// A shuffled bag with posibility * DistributionSlots ads. When that is not a whole number the
    /// bag gets the lower or the higher count, the higher with the chance of the fraction, so the
    /// expected share is still the posibility (0.35 gives 3 or 4 ads, 4 half of the time).
    /// </summary>
    static string MakeDistribution(float posibility)
    {
        float wanted = Mathf.Clamp01(posibility) * DistributionSlots;
        int ads = Mathf.FloorToInt(wanted);
        if (Random.value < wanted - ads)
            ads++;

        char[] slots = new char[DistributionSlots];
        for (int i = 0; i < slots.Length; i++)
            slots[i] = i < ads ? '1' : '0';

        // Fisher-Yates shuffle.
        for (int i = slots.Length - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            char tmp = slots[i];
            slots[i] = slots[j];
            slots[j] = tmp;
        }
        return new string(slots);
    }

    void LoadScene(string sceneName)
    {
        YatzySceneLoader loader = FindObjectOfType<YatzySceneLoader>();
        if (loader != null)
            loader.LoadScene(sceneName);
        else
            SceneManager.LoadScene(sceneName);
    }
}
