using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tints this Image by whether associatedButton is the selected one in toggleButtonImage. Awake
/// applies the current state at once.
/// </summary>
[RequireComponent(typeof(Image))]
public class ToogleButtonChangeSpriteColor : MonoBehaviour {

    public Button associatedButton;
    public ToggleButtonImg toggleButtonImage;
    public Color selectedColor;
    public Color deSelectedColor;
    private Image image;

    void Awake()
    {
        toggleButtonImage.onChange.AddListener(OnSelectionChange);
        image = GetComponent<Image>();
        OnSelectionChange();
    }

    /// <summary>
    /// Unity does not call a method named Destroy on its own, so the listener is removed only if
    /// something calls this.
    /// </summary>
    void Destroy()
    {
        toggleButtonImage.onChange.RemoveListener(OnSelectionChange);
    }

    void OnSelectionChange()
    {
        bool isSelected = toggleButtonImage.IsSelected(associatedButton);
        image.color = isSelected ? selectedColor : deSelectedColor;
    }

}
