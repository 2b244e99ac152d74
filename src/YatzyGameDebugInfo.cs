/*
 * Shows the current player's turn, dice thrown and round of the scene's YatzyGame in this object's
 * Text, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class YatzyGameDebugInfo : MonoBehaviour
{
    YatzyGame game;

    Text text;

    void Start()
    {
        game = FindObjectOfType<YatzyGame>();
        text = GetComponent<Text>();
    }

    void Update()
    {
        text.text = "DebugInfo: P " + game.currentPlayerTurn + " Dice " + game.diceThrown + " Round " + game.round;
    }
}
