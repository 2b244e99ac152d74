/*
 * Subscribes to the state, dice roll, selection and player action events of the YatzyGame found in
 * the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class YatzyGameEventLogger : MonoBehaviour
{

    void Awake()
    {
        // A YatzyGame must already exist in the scene when this component wakes, because its
        // listeners are added here.
        YatzyGame game = FindObjectOfType<YatzyGame>();

        game.AddGameStateListener(arg0 =>
        {
        });

        game.AddRollDiceListener((arg0, ints) =>
        {
            string msg = string.Empty;
            // Joins the rolled dice into a comma-separated string.
            foreach (DiceValue i in ints)
            {
                msg += i + ", ";
            }
        });

        game.AddGameSelectionEventListener((arg0, playerIndex, isLocalPlayer) =>
        {
        });

        game.AddPlayerActionListener((arg0, rows,localPlayer) =>
        {
        });
    }

}
