using UnityEngine;

public class ApplicationRestartHandler : MonoBehaviour
{

    private bool wasUsingNetwork;
    private bool wasShowingAd;
    private float backgroundStart;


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
            backgroundStart = Time.time;
        }
        // Coming back from background
        else
        {
            YatzyGUIController guiController = FindObjectOfType<YatzyGUIController>();
            // Time.time is used for the elapsed time, which assumes it keeps advancing across the
            // pause.
            float timeInBackground = Time.time - backgroundStart;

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
