using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tints this Image by whether associatedButton is the selected one in toggleButtonImage. Start
/// applies the current state at once, after the row's Awake has found its buttons.
/// </summary>
[RequireComponent(typeof(Image))]
public class ToogleButtonChangeSpriteColor : MonoBehaviour {

    public Button associatedButton;
    public ToggleButtonImg toggleButtonImage;
    public Color selectedColor;
    public Color deSelectedColor;
    private Image image;

    void Start()
    {
        toggleButtonImage.onChange.AddListener(OnSelectionChange);
        image = GetComponent<Image>();
        OnSelectionChange();
    }

    /// <summary>
    /// The listener is removed when this component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        toggleButtonImage.onChange.RemoveListener(OnSelectionChange);
    }

    void OnSelectionChange()
    {
        bool isSelected = toggleButtonImage.IsSelected(associatedButton);
        image.color = isSelected ? selectedColor : deSelectedColor;
    }

}
