/*
 * Reads the ad probability saved in PlayerPrefs when the component wakes, then listens for Unity
 * Remote Settings updates. When the fetched value differs, it saves the new value and deletes the
 * stored ad distribution key.
 */
using UnityEngine;

public class YatzyRemoteSettings : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake is kept here and survives scene loads. Later instances still read
    /// the saved value.
    /// </summary>
    public static YatzyRemoteSettings Instance;

    public float Unity_Ads_Posibility;
    public float Default_Unity_Ads = 0.5f;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        // Falls back to Default_Unity_Ads (0.5) when nothing is saved.
        Unity_Ads_Posibility = PlayerPrefs.GetFloat("Unity_Ads", Default_Unity_Ads);
    }

    void Start()
    {
        // https://docs.unity3d.com/ScriptReference/RemoteSettings-Updated.html
        RemoteSettings.Updated += OnSettingsUpdated;
    }

    void OnSettingsUpdated()
    {
        // The default is returned when the remote key is absent.
        float fetched = RemoteSettings.GetFloat("Unity_Ads", Default_Unity_Ads);
        Debug.Log("Fetched Data. Fetch " + fetched);

        // Clear Distribution.
        if (fetched.ToString("F3") != Unity_Ads_Posibility.ToString("F3"))
        {
            Unity_Ads_Posibility = fetched;
            PlayerPrefs.SetFloat("Unity_Ads", fetched);
            PlayerPrefs.DeleteKey(GUIAdController.DistributionKey);
            PlayerPrefs.Save();
        }

    }
}
