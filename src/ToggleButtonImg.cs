/*
 * Works like ToggleButton, a single-choice row built from this object's Button children, but also
 * swaps each button's Image sprite by position and selection. IsSelected and GetButton let other
 * components read the row, and onChange tells them after each SetSelectedIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class ToggleButtonImg : MonoBehaviour {

    public int selectedIndex = 0;
    public Color textColor;
    public Color selectedTextColor;
    public ColorBlock buttonColor;
    public ColorBlock selectedButtonColor;

    public Sprite[] buttonSprite, selectedButtonSprite;

    List<Button> buttons;
    List<Text> text;
    public UnityEvent onChange;


    /// <summary>
    /// A button not in the row gives IndexOf -1, which does not match an index set through
    /// SetSelectedIndex.
    /// </summary>
    public bool IsSelected(Button button)
    {
        return buttons.IndexOf(button) == selectedIndex;
    }
  
    

    public void SetSelectedIndex(int index)
    {
        if (index < 0 || index >= buttons.Count)
        {
            Debug.LogError("Invalid index");
            index = 0;
        }
        selectedIndex = index;

        for (int i = 0; i < buttons.Count; i++)
        {
            // Sprite slot 0 is for the first button, 2 for the last and 1 for any in between; e.g.
            // four buttons use 0, 1, 1, 2, two use 0 and 2, and a single button uses 0. Each
            // button needs an Image, and both arrays need enough slots.
            int spriteId = (i == 0) ? 0 : ((i == buttons.Count - 1) ? 2 : 1);
            bool isSelected = (i == selectedIndex);
            buttons[i].colors = isSelected ? selectedButtonColor : buttonColor;

            buttons[i].gameObject.GetComponent<Image>().sprite = isSelected ? selectedButtonSprite[spriteId] : buttonSprite[spriteId];

            if (text[i] != null)
            {
                text[i].color = isSelected ? selectedTextColor : textColor;
            }
        }

        onChange.Invoke();
    }

    void Awake()
    {
        buttons = new List<Button>();
        text = new List<Text>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);


            Button button = child.GetComponent<Button>();
            if (button != null)
            {
                buttons.Add(button);
                button.onClick.AddListener(() => { ButtonClicked(button); });

                Text textComp = child.GetComponentInChildren<Text>();
                text.Add(textComp);
            }
        }


        // Applies the starting selectedIndex and fires onChange once the buttons are collected.
        SetSelectedIndex(selectedIndex);
        
    }

    public void AddButton(Transform child)
    {
        Button button = child.GetComponent<Button>();
        if (button != null)
        {
            buttons.Add(button);
            button.onClick.AddListener(() => { ButtonClicked(button); });

            Text textComp = child.GetComponentInChildren<Text>();
            text.Add(textComp);
        }
        

        SetSelectedIndex(selectedIndex);
        
    }


    void ButtonClicked(Button b)
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            if (b == buttons[i])
            {
                SetSelectedIndex(i);
                return;
            }
        }
        Debug.LogError("Cannot find selected index");
    }

    /// <summary>
    /// Returns null when index is past the last button.
    /// </summary>
    public Button GetButton(int index) {
        if (buttons.Count > index) {
            return buttons[index];
        }
        return null;
    }
}
