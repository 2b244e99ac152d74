/*
 * Fades a button's child label colours when its interactable state changes, and keeps the button
 * non-interactable until the fade ends. Labels are gathered once in Awake, and the remembered
 * state starts from the button's own.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Button))]
public class AnimatedButtonDisable : MonoBehaviour {

	private Button button;
	private Text[] labels;
	private float animationTime = 0.1f;
	private bool buttonInteractable;
	public Color normalTextColor = Color.white;
	public Color disabledTextColor = Color.gray;

	// Use this for initialization
	void Awake () {
		button = GetComponent<Button>();
		labels = GetComponentsInChildren<Text>();
		buttonInteractable = button.interactable;
	}

	public void SetInteractable(bool interactable) {
		if (buttonInteractable != interactable) {
			buttonInteractable = interactable;
			// Clicks are blocked for the whole fade; each label's coroutine sets the target state
			// when its own fade finishes.
			button.interactable = false;
			Color destColor = interactable ? normalTextColor : disabledTextColor;
			// On an inactive button coroutines cannot run, and with no labels none would, so
			// colours and interactable are set at once.
			if (!button.IsActive() || labels.Length == 0) {
				foreach (Text label in labels) {
					label.color = destColor;
				}
				button.interactable = interactable;
			} else {
				foreach (Text label in labels) {
					StartCoroutine(ChangeTextColor(label, destColor, interactable));
				}
			}
		}
	}

	private IEnumerator ChangeTextColor(Text label, Color destColor, bool interactable) {
		// Starting at one frame's delta means the first frame already shows progress, about 17% of
		// the 0.1 s fade at 60 fps.
		float time = Time.deltaTime;
		Color fromColor = label.color;
		while (time < animationTime) {
			label.color = Color.Lerp(fromColor, destColor, time / animationTime);
			yield return null;
			time += Time.deltaTime;
		}
		label.color = destColor;
		button.interactable = interactable;
		yield return null;
	}
}
