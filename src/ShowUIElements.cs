using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Enables gameobjects that are assigned in ObjectsToShow-array to be shown during the scene.
/// </summary>
public class ShowUIElements : MonoBehaviour
{
    public GameObject[] ObjectsToShow;
    // Show game object
    public void ShowObjects()
    {
        // set objects to be enabled in scene
        foreach (GameObject go in ObjectsToShow)
        {
            go.SetActive(true);
        }
        // Needs a MainMenuController in the scene, otherwise this call throws.
        FindObjectOfType<MainMenuController>().CheckAndShowCurrentGamePanel();
    }
}
