/*
 * Wraps a Text so that changes to its string or colour are animated rather than applied at once.
 * Setting text stores the target and restarts one coroutine. That coroutine either fades the old
 * string out and the new one in, or shrinks the rect to zero scale, swaps the string and grows it
 * back. Setting color lerps towards the new colour. While the object is inactive both apply
 * immediately, and OnDisable snaps the display to the stored targets; SetText skips animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Text))]
[RequireComponent(typeof(RectTransform))]
public class AnimatedText : MonoBehaviour {
	private RectTransform rectTransform;
	private Text textComponent;
	public string textValue;
	private Color textColor;
	private Coroutine currentCoroutine;
	private Coroutine currentColorCoroutine;
	public float delayedStart = 0;
	public bool animate = true;
	public bool animateX;
	public bool animateY = true;
	public bool animateAlpha = true;
	public float animateAlphaFast = 0.05f;
	public float animateAlphaSlow = 0.2f;
	public float animationTime = 0.6f;
	public float colorAnimationTime = 0.4f;

	void Awake () {
		textComponent = GetComponent<Text>();
		textValue = textComponent.text;
		textColor = textComponent.color;
		rectTransform = GetComponent<RectTransform>();
	}

	public string text {
		get { return textValue; }
		set {
			if (textValue != value) {
				textValue = value;
				if (!gameObject.activeInHierarchy) {
					textComponent.text = textValue;
				} else {
					if (currentCoroutine != null) {
						StopCoroutine(currentCoroutine);
					}
					currentCoroutine = StartCoroutine(AnimateTo(value));
				}
			}
		}
	}

	void OnDisable() {
		StopAnims();
		textComponent.text = textValue;
		textComponent.color = textColor;
	}

	public void StopAnims() {
		if (currentCoroutine != null) {
			StopCoroutine(currentCoroutine);
			currentCoroutine = null;
		}
	}

	/// <summary>
	/// Fetches the Text itself so it works even when called before Awake has cached it.
	/// </summary>
	public void SetText(string text) {
		if (textComponent == null) {
			textComponent = GetComponent<Text>();
		}
		textValue = text;
		textComponent.text = text;
	}

	public Color color {
		get { return textComponent.color; }
		set {
			textColor = value;
			if (!gameObject.activeInHierarchy) {
				textComponent.color = textColor;
			} else {
				if (currentColorCoroutine != null) {
					StopCoroutine(currentColorCoroutine);
				}
				currentColorCoroutine = StartCoroutine(AnimateColorTo(value));
			}
		}
	}

	private IEnumerator AnimateColorTo(Color color) {
		float time = Time.deltaTime;
		Color fromColor = textComponent.color;
		while (time < colorAnimationTime) {
			textComponent.color = Color.Lerp(fromColor, color, time / colorAnimationTime);
			time += Time.deltaTime;
			yield return null;
		}
		textComponent.color = color;
		currentColorCoroutine = null;
	}

	private IEnumerator AnimateTo(string value) {
		if (delayedStart > 0) {
			yield return new WaitForSeconds(delayedStart);
		}
		if (animateAlpha) {
			float fadeOut = 0;
			float fadeIn = animateAlphaFast;
			Color color = textComponent.color;
			// Empty current text has nothing to fade out, so fadeOut stays 0. Blanking the text
			// fades slowly with animateAlphaSlow; any other change fades fast.
			if (textComponent.text != string.Empty) {
				if (value == string.Empty) {
					fadeOut = animateAlphaSlow;
				} else {
					fadeOut = animateAlphaFast;
				}
			}

			float time = Time.deltaTime;
			while (time < fadeOut) {
				float fraction = time/ fadeOut;
				color.a = 1- fraction;
				textComponent.color = color;
				yield return null;
				time += Time.deltaTime;
			}
			// Time left over past the fade-out carries into the fade-in instead of being dropped.
			time -= fadeOut;
			textComponent.text = value;
			while (time < fadeIn) {
				float fraction = time / fadeIn;
				color.a = fraction;
				textComponent.color = color;
				yield return null;
				time += Time.deltaTime;
			}
			color.a = 1;
			textComponent.color = color;
		} else {
			Vector3 scale = rectTransform.localScale;
			float step1 = animationTime / 2;
			float time = 0;
			// This picks the start time. Empty text skips the shrink and grows from zero. A rect
			// still part-shrunk from an interrupted run resumes where it is: scale.y 0.5 with
			// step1 0.3 gives time 0.15.
			if (textComponent.text == string.Empty) {
				time = step1;
			}
			else if (animateY && scale.y < 1) {
				time = (1.0f- scale.y) * step1;
			}
			else if (animateX && scale.x < 1) {
				time = (1.0f - scale.x) * step1;
			} else {
				time = Time.deltaTime;
			}
			while (time < step1) {
				float val = 1f - time / step1;
				if (animateY) {
					scale.y = val;
				}
				if (animateX) {
					scale.x = val;
				}
				rectTransform.localScale = scale;
				yield return null;
				time += Time.deltaTime;
			}
			textComponent.text = value;

			// Growing counts time back down to 0, raising the scale from about 0 to 1. An empty
			// new string skips this, and the rect just returns to scale 1 below.
			if (value != string.Empty) {
				while (time > 0) {
					float val = 1f - time / step1;
					if (animateY) {
						scale.y = val;
					}
					if (animateX) {
						scale.x = val;
					}
					rectTransform.localScale = scale;
					yield return null;
					time -= Time.deltaTime;
				}
			}

			scale.y = 1;
			scale.x = 1;
			rectTransform.localScale = scale;
		}

		currentCoroutine = null;

		yield return null;
	}

}
