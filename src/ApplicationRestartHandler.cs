using UnityEngine;

public class ApplicationRestartHandler : MonoBehaviour
{

    private bool wasUsingNetwork;
    private bool wasShowingAd;
    private System.DateTime backgroundStart;


    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The network state is captured when the app goes to the background, so the resume branch can
    /// decide whether a scene reset is needed.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // Application is going to background
        if (pauseStatus == true)
        {
            wasUsingNetwork = PhotonNetwork.connected;
            wasShowingAd = GUIAdController.adShowing;
            // A connection that is still being set up is dropped rather than left half-open while
            // the app is paused.
            if (PhotonNetwork.connecting == true)
            {
                PhotonNetwork.Disconnect();
            }
            backgroundStart = System.DateTime.UtcNow;
        }
        // Coming back from background
        else
        {
            YatzyGUIController guiController = FindObjectOfType<YatzyGUIController>();
            // The wall clock is used for the elapsed time, since the game clock stands still while
            // the app is in the background.
            float timeInBackground = (float)(System.DateTime.UtcNow - backgroundStart).TotalSeconds;

            if (wasUsingNetwork && SocialLogin.GetSocialLogin().loginSuccesful)
            {
                // Came back after eg. 24 hours
                if (timeInBackground > PhotonNetwork.BackgroundTimeout * 0.8f)
                {
                    PhotonNetwork.Disconnect();
                    FindObjectOfType<YatzySceneLoader>().LoadScene("MainMenu");
                }
                else if (PhotonNetwork.connected == false) // Disconnected during background, PUN will not try to reconnect after this.
                {
                    FindObjectOfType<YatzySceneLoader>().LoadScene("MainMenu");
                }
            }
        }
    }
}
