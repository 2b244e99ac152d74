/*
 * Runs the login screen by polling the shared SocialLogin. An existing successful login goes
 * straight to the Matchmaking scene; otherwise Start requests authentication and Update checks
 * status every frame. Success loads Matchmaking, while failure shows the error text and returns to
 * MainMenu three seconds later.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class SocialLoginMenu : MonoBehaviour {
  private SocialLogin login = null;
  public Text errorLabel;

  // Use this for initialization
  void Start() {
    // connect to GooglePlayGames
    login = SocialLogin.GetSocialLogin();
    if (login.loginSuccesful) {
      FindObjectOfType<YatzySceneLoader>().LoadScene("Matchmaking");
      // Clearing the reference stops Update from polling, so each outcome is handled only once.
      login = null;
    }
    else {
      login.Authenticate();
    }
  }

  // Update is called once per frame
  void Update() {
    if (login != null) {
      if (login.status == SocialLoginStatus.Success) {
        OnPlayerAuthenticateSucceeded(login);
        login = null;
      }
      else if (login.status == SocialLoginStatus.Fail) {
        OnPlayerAuthenticateFailed(login, login.loginError);
        login = null;
      }
    }
  }

  private void OnPlayerAuthenticateSucceeded(SocialLogin login) {
    Debug.Log("Player authenticated as " + login.loginName);
    FindObjectOfType<YatzySceneLoader>().LoadScene("Matchmaking");
  }

  private void OnPlayerAuthenticateFailed(SocialLogin login, string error) {
    Debug.LogError("Authentication failed");
    // The label shows loginError, which can be the attempt-limit message or the platform's error
    // text.
    errorLabel.text = error;
    // Invoke finds the method by its name string, so renaming OnCancelLogin would silently drop
    // the delayed return.
    Invoke("OnCancelLogin", 3f);
  }

  public void OnCancelLogin() {
    FindObjectOfType<YatzySceneLoader>().LoadScene("MainMenu");
  }
}
