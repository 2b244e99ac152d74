/*
 * Keeps one sign-in component that survives scene loads and runs Google Play Games authentication,
 * exposing the outcome through a status field that other scripts poll. Start configures and
 * activates the Play Games platform, reads the Play Services availability code through Android
 * Java calls, and then starts the first Authenticate. Authenticate either asks Social.localUser to
 * authenticate, with ProcessAuthentication as the callback, or, when a DebugEnabled instance
 * exists, runs a coroutine that simulates a delayed result. Each outcome updates status, loginName
 * and loginError, and sets PlayerPrefs flags recording that a login once succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;

public class SocialLogin : MonoBehaviour {
  public bool loginSuccesful
  {
    // Reads only the stored status; it does not recheck whether the platform user is still
    // authenticated.
    get { return status == SocialLoginStatus.Success; }
  }
  /// <summary>
  /// Holds the integer codes returned by isGooglePlayServicesAvailable, cast straight into this
  /// enum; uninitialized is the local value before that call, and an unlisted code keeps its
  /// number.
  /// </summary>
  public enum PlayService : int
  {
    success = 0,
    service_missing = 1,
    update_service_required = 2,
    service_disabled = 3,
    service_updating = 18,
    service_invalid = 9 ,
    uninitialized = 99
  }
  public string loginError;
  public string loginName = "Jamie";
  private PlayService playServiceStatus = PlayService.uninitialized;
  public SocialLoginStatus status = SocialLoginStatus.Uninitialized;
  /// <summary>
  /// When true, the simulated login ends in Fail instead of Success.
  /// </summary>
  public bool UnityEditorSocialNetworkFailed = true;

  /// <summary>
  /// Counts real or simulated sign-in attempts; Authenticate refuses further attempts at 5, and
  /// only Start resets the count.
  /// </summary>
  private int loginAttempts = 0;

  public const string PlayerPrefsKey = "SocialLoginSuccess";
  /// <summary>
  /// Returns the first SocialLogin found in the scene; if there is none, it builds a new object
  /// whose own Awake and Start then make it persistent and begin signing in.
  /// </summary>
  public static SocialLogin GetSocialLogin() {
    var login = FindObjectOfType<SocialLogin>();
    if (login != null) {
      return login;
    }
    Debug.LogError("Create Social Login - should not happen!");
    GameObject loginObject = new GameObject("Social Login");
    return loginObject.AddComponent<SocialLogin>();
  }


  private void Awake() {
      // Keeping the object across scene loads lets every scene find the same instance with the
      // same status and attempt count.
      DontDestroyOnLoad(gameObject);
  }

  private void Start() {
    // Setup runs only while status is still Uninitialized; any status change made before Start
    // skips it.
    if (status == SocialLoginStatus.Uninitialized) {
      loginAttempts = 0;

      // recommended for debugging:
      Debug.Log("Initialize GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder");
      PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
      PlayGamesPlatform.InitializeInstance(config);
      PlayGamesPlatform.DebugLogEnabled = true;
      // Activate the Google Play Games platform
      PlayGamesPlatform.Activate();

      InitPlayService();
      status = SocialLoginStatus.Initialized;
      // Clears the inspector default so no name shows until a login supplies one.
      loginName = "";
      Authenticate();
    }
  }

  public void Authenticate() {
    Debug.LogWarning("SocialLogin.Authenticate() - status " + status);
    // A second call while a request is pending returns at once, so at most one attempt is in
    // flight.
    if (status == SocialLoginStatus.Authenticating) {
      return;
    }
    if (status == SocialLoginStatus.Success && Social.localUser.authenticated) {
      // no need to re-authenticate
      return;
    }
    status = SocialLoginStatus.Authenticating;
    // Example: a sixth call sets Fail with "Too many login attempts" and never contacts the
    // platform.
    if (loginAttempts >= 5) {
      // too many attempts
      loginError = "Too many login attempts";
      status = SocialLoginStatus.Fail;
      return;
    }

    Debug.Log("Calling Social.localUser.Authenticate ");
    loginAttempts++;
    Debug.LogWarning("FakeLogin " + FakeLogin());
    if (FakeLogin()) {
      StartCoroutine(FakeAuthenticated());
    }
    else {
      // ProcessAuthentication runs when the platform reports back; until then status stays
      // Authenticating for pollers.
      Social.localUser.Authenticate(ProcessAuthentication);
    }
  }

  /// <summary>
  /// Simulation is chosen purely by whether a DebugEnabled instance currently exists.
  /// </summary>
  public static bool FakeLogin() {
    var fakeLogin = false;
    if (DebugEnabled.instance != null) {
      fakeLogin = true;
    }
    return fakeLogin;
  }

  /// <summary>
  /// Uses the "SuccessfullyLoggedIn" key, which is separate from PlayerPrefsKey.
  /// </summary>
  public bool HasPreviouslyLoggedInSuccessfully() {
    return PlayerPrefs.GetInt("SuccessfullyLoggedIn", 0) == 1;
  }

  private void InitPlayService() {
    // These calls go through Unity's Android Java bridge and ask GoogleApiAvailability about the
    // current activity.
    var googleApiAvailability = new AndroidJavaClass("com.google.android.gms.common.GoogleApiAvailability");
    var instance = googleApiAvailability.CallStatic<AndroidJavaObject>("getInstance");
    var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

    playServiceStatus = (PlayService) instance.Call<int>("isGooglePlayServicesAvailable", currentActivity);
    Debug.Log("PlayServiceStatus " + playServiceStatus);
  }

  public PlayService IsPlayServicesAvailable() {
    return playServiceStatus;
  }

  private void ProcessAuthentication(bool success, string error) {
    // On success loginError becomes empty; on failure it holds the platform's error text.
    loginError = success ? "" : error;
    bool firstTimeLogin = false;

    var str = success ? "success" : "fail";
    if (str.Length == 0) {
      str = "empty_str";
    } else if (str.Length > 90) {
      str = str.Substring(0, 90);
    }
    
    // The analytics event is sent before any state changes, for failures as well as successes.
    LogAuthentication(str);

    if (success == false) {
      status = SocialLoginStatus.Fail;
    }
    else {
      // first time authentication
      if (PlayerPrefs.GetInt(PlayerPrefsKey, 0) == 0) {
        PlayerPrefs.SetInt(PlayerPrefsKey, 1);
        firstTimeLogin = true;
      }

      status = SocialLoginStatus.Success;
      loginName = Social.localUser.userName;
      
      // Used to determine if next time a network event happened 
      // that we know the user have ever succesfully connected to the server
      if (!HasPreviouslyLoggedInSuccessfully()) {
        PlayerPrefs.SetInt("SuccessfullyLoggedIn", 1);
        firstTimeLogin = true;
      }

      // Save is skipped when neither flag changed, since nothing new was written.
      if (firstTimeLogin) {
        PlayerPrefs.Save();
      }
    }
  }

  /// <summary>
  /// Sends the same event name and status parameter to both Firebase Analytics and Unity Analytics.
  /// </summary>
  private static void LogAuthentication(string statusStr) {
    // Firebase
    FirebaseAnalytics.LogEvent("social_authentication",
      new Parameter("status", statusStr)
    );
    
    // Unity Analytics
    var values = new Dictionary<string, object> {
        { "status", statusStr }
    };
    Analytics.CustomEvent("social_authentication", values);
  }

  /// <summary>
  /// Waits 1.5 seconds, picks a random display name from a fixed list, and then ends in Fail or
  /// Success depending on UnityEditorSocialNetworkFailed. Both branches set SuccessfullyLoggedIn,
  /// whereas ProcessAuthentication sets it only on success.
  /// </summary>
  private IEnumerator FakeAuthenticated() {
    Debug.LogWarning("FakeAuthenticated");
    var names = new[] {"Jamie Hartwell","Robin Ashford","Taylor Brennan","Sam Okafor"};
    status = SocialLoginStatus.Authenticating;
    Debug.Log("FakeAuthenticated delay 1.5 sec");
    yield return new WaitForSeconds(1.5f);

    // The integer Random.Range excludes its upper bound, so the index is 0 to 3.
    loginName = names[UnityEngine.Random.Range(0, names.Length)];
    Debug.Log("Logged in as " + loginName);
    if (UnityEditorSocialNetworkFailed) {
      status = SocialLoginStatus.Fail;
      if (!HasPreviouslyLoggedInSuccessfully()) {
        PlayerPrefs.SetInt("SuccessfullyLoggedIn", 1);
        PlayerPrefs.Save();
      }
    }
    else {
      status = SocialLoginStatus.Success;
      if (!HasPreviouslyLoggedInSuccessfully()) {
        PlayerPrefs.SetInt("SuccessfullyLoggedIn", 1);
        PlayerPrefs.Save();
      }
    }
  }
}
