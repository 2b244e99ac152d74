using UnityEngine;

/// <summary>
/// The main menu's link back to a game that it was pushed over: the current game panel shows only
/// while a scene is pushed, and its button pops the menu.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    public GameObject currentGamePanel;

    void Start()
    {
        CheckAndShowCurrentGamePanel();
    }

    public void CheckAndShowCurrentGamePanel()
    {
        YatzySceneLoader loader = FindObjectOfType<YatzySceneLoader>();
        currentGamePanel.SetActive(loader != null && loader.GetLoadedScenesCount() > 0);
    }

    public void BackToCurrentGame()
    {
        FindObjectOfType<YatzySceneLoader>().PopScene();
    }
}
