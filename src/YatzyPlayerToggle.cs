/*
 * Keeps one player slot on the setup screen in step with an image toggle: the toggle's index picks
 * a name from this player's list in YatzyGameConfig, and edits in the input field are saved back
 * to that list. Awake finds SetupGame, the sibling input field, its button and the toggle, and
 * UpdatePlayerName then relies on them. Online mode skips the config list.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class YatzyPlayerToggle : MonoBehaviour
{
    public int playerId;
    public InputField inputField;
    public Button inputFieldButton;
    public ImageToggle imageToggle;
    public YatzyGameConfig config;
    public bool onlineMode;
    public Image iconImage;
    public Sprite iconPlayer;
    public Sprite iconRobot;
    public SetupGame setupGame;


    void Awake()
    {
        setupGame = FindObjectOfType<SetupGame>();
        inputField = transform.parent.GetComponentInChildren<InputField>();
        inputFieldButton = inputField.GetComponentInChildren<Button>();
        imageToggle = GetComponent<ImageToggle>();
        config = YatzyGameConfig.LazyInstantiate();
        if (onlineMode)
        {
            iconImage.sprite = iconPlayer;
        }
    }

    public void UpdatePlayerName()
    {
        setupGame.CancelAnimatePlayerIcon();
        UpdatePlayerName(true);
    }

    public void UpdatePlayerName(bool updateOldIndex)
    {
        if (onlineMode)
        {
            if (SocialLogin.GetSocialLogin().status == SocialLoginStatus.Fail && setupGame.socialNetworkFail)
            {
                string[] names = { "Linda", "Nansy", "Maria", "Betty", "Susan", "John", "Oliver", "Michael", "Daniel", "Peter" };
                inputField.text = names[imageToggle.CurrentImage()];
            }
            return;
        }
        var toggleId = imageToggle.CurrentImage();
        // The edited text is treated as belonging to the entry before the current one, wrapping to
        // the last index; for example, with 4 names and the toggle at 0, it is saved at index 3.
        var prevId = toggleId - 1;
        if (prevId < 0)
        {
            prevId = config.playerNamesStandard[playerId].Length - 1;
        }

        if (updateOldIndex)
        {
            config.playerNamesStandard[playerId][prevId] = inputField.text;
        }
        inputField.text = config.playerNamesStandard[playerId][toggleId];
  
        // Only indices 0 and 1 stay editable.
        inputFieldButton.interactable = toggleId < 2;
        inputField.interactable = toggleId < 2;
        iconImage.sprite = toggleId < 2 ? iconPlayer : iconRobot;
    }
}
