/*
 * Turns this object's Button children into a single-choice row: a click selects a button by its
 * position, the selected one gets the selected colours, and onChange fires after every selection.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class ToggleButton : MonoBehaviour {

	public int selectedIndex = 0;
	public Color textColor;
	public Color selectedTextColor;
	public ColorBlock buttonColor;
	public ColorBlock selectedButtonColor;

	List<Button> buttons;
    List<Text> text;
    public UnityEvent onChange;

	/// <summary>
	/// Out-of-range indexes log an error and select 0; onChange fires on every call, even when the
	/// index is unchanged.
	/// </summary>
	public void SetSelectedIndex (int index)
	{
        if (index < 0 || index >= buttons.Count)
        {
            Debug.LogError("Invalid index");
            index = 0;
        }
        selectedIndex = index;

		for (int i = 0; i < buttons.Count; i++) {
			buttons [i].colors = (i == selectedIndex) ? selectedButtonColor : buttonColor;
			if (text[i] != null)
            {
                text[i].color = (i == selectedIndex) ? selectedTextColor : textColor;
            }
		}

		onChange.Invoke ();
	}

	void Awake ()
	{
		buttons = new List<Button> ();
        text = new List<Text>();
        // Only direct children with a Button join, in child order; text keeps a null entry where a
        // button has no Text, so both lists share indexes.
        for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild (i);
		

			Button button = child.GetComponent<Button>();
			if (button != null) {
                    buttons.Add (button);
					// button is declared inside the loop, so each listener reports its own button.
					button.onClick.AddListener(()=> { ButtonClicked(button); });

                    Text textComp = child.GetComponentInChildren<Text>();
                    text.Add(textComp);
				}
			}
		

		SetSelectedIndex (selectedIndex);
       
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

	
	void ButtonClicked (Button b)
	{
		for (int i = 0; i < buttons.Count; i++) {
			if (b == buttons [i]) {
                SetSelectedIndex(i);
				return;
			}
		}
		Debug.LogError ("Cannot find selected index");
	}
	


}
