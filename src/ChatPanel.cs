/*
 * Shows and hides a chat panel through an Animator bool, and hides the chat icon when the loaded
 * config is not a network game. A game-state listener closes the panel at game over.
 */
using UnityEngine;

public class ChatPanel : MonoBehaviour {

    public Animator animator;

    public GameObject chatIcon;

    public YatzyGame game;

    void Awake () {
        // The config is loaded here before it is read, so the icon choice follows the saved
        // settings.
        YatzyGameConfig config = YatzyGameConfig.LazyInstantiate ();
        config.LoadConfig ();
        if (config.networkGame == false) {
            chatIcon.SetActive (false);
        }

        game.AddGameStateListener (OnGameStateChanged);
    }

    void Show () {
        // Skipping SetBool until the animator is initialized avoids setting parameters on an
        // animator that is not ready.
        if (animator.isInitialized) {
            animator.SetBool ("show", true);
        }
    }

    void Hide () {
        if (animator.isInitialized) {
            animator.SetBool ("show", false);
        }
    }

    public void Toogle () {
        if (animator.isInitialized) {
            // Flips the current "show" value, so each call opens a closed panel or closes an open
            // one.
            animator.SetBool ("show", !animator.GetBool ("show"));
        }
    }

    void OnGameStateChanged (YatzyGame game) {
        if (game.gameState == YatzyGameState.GameOver) {
            Hide ();
        }
    }
}
