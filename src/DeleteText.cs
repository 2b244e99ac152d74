/*
 * Empties the InputField on the same object, moves the caret to the start and focuses the field
 * again for typing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
public class DeleteText : MonoBehaviour {
    public void Clear()
    {
        InputField field = GetComponent<InputField>();

        field.caretPosition = 0;
        field.text = string.Empty;

        field.Select();
        field.ActivateInputField();
    }
}
