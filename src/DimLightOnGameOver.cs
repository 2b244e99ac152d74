/*
 * Drives the Animator's "LightOn" bool from the game: true in every state except GameOver.
 */
using UnityEngine;

public class DimLightOnGameOver : MonoBehaviour
{
    public YatzyGame game;
    Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        game.AddGameStateListener(OnGameStateChanged);
        animator = GetComponent<Animator>();
    }

    private void OnGameStateChanged(YatzyGame game)
    {
        animator.SetBool("LightOn", game.gameState != YatzyGameState.GameOver);
    }
}
