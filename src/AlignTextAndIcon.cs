/*
 * Lays out a Text and an Image, both children of this rect, side by side along x. It measures the
 * text's preferred width and places the pair as one group inside this rect. Start caches the rect
 * transforms, warns when either is not a direct child or any scale is not one, and lays them out
 * once. Update repeats the layout only when alwaysUpdate is set. With the image disabled, the text
 * alone is centred at x = 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlignTextAndIcon : MonoBehaviour {
	public Text text;
	public Image image;
	public float margin = 20f;
	public enum AlignTextAndIconA {
		Left,
		Center,
		Right
	};
	private RectTransform thisRectTransform;
	private RectTransform textRectTransform;
	private RectTransform imageRectTransform;
	public bool alwaysUpdate;
	public AlignTextAndIconA align;
	public bool reverse;
	// Use this for initialization
	void Start () {
		thisRectTransform = GetComponent<RectTransform>();
		textRectTransform = text.GetComponent<RectTransform>();
		imageRectTransform = image.GetComponent<RectTransform>();
		if (textRectTransform.parent != thisRectTransform) {
			Debug.LogWarning("Text should be child", text.gameObject);
		}
		if (imageRectTransform.parent != thisRectTransform) {
			Debug.LogWarning("Image should be child", image.gameObject);
		}
		if (thisRectTransform.localScale != Vector3.one) {
			Debug.LogWarning("Local scale != 1", thisRectTransform);
		}
		if (textRectTransform.localScale != Vector3.one) {
			Debug.LogWarning("Local scale != 1", textRectTransform);
		}
		if (imageRectTransform.localScale != Vector3.one) {
			Debug.LogWarning("Local scale != 1", imageRectTransform);
		}
		UpdatePosition();
	}

	public void Update() {
		if (alwaysUpdate) {
			UpdatePosition();
		}
	}

	public void UpdatePosition() {
		TextGenerator gen = new TextGenerator();

		CanvasScaler scaler = GetComponentInParent<CanvasScaler>();
		// scaler is used without a null check, so a CanvasScaler must be on this object or a
		// parent. Its x scale converts the measured text width into the same local units as the
		// rect sizes.
		float scale = scaler.transform.localScale.x;
		TextGenerationSettings settings = text.GetGenerationSettings(textRectTransform.rect.size / scale);
		float width = gen.GetPreferredWidth(text.text, settings) / scale;

		if (!image.enabled) {
			Vector3 textPos = textRectTransform.localPosition;
			textPos.x = 0;
			textRectTransform.localPosition = textPos;
		} else if (reverse) {
			float totalSize = width + imageRectTransform.sizeDelta.x + margin;
			Vector3 textPos = textRectTransform.localPosition;
			Vector3 imagePos = imageRectTransform.localPosition;
			imagePos.x = -totalSize / 2;
			if (align == AlignTextAndIconA.Left) {
				Debug.LogError("Not implemented");
				imagePos.x = imagePos.x - (thisRectTransform.sizeDelta.x - totalSize) * 0.5f;
			} else if (align == AlignTextAndIconA.Right) {
				Debug.LogError("Not implemented");
				imagePos.x = imagePos.x + (thisRectTransform.sizeDelta.x - totalSize) * 0.5f;
			}
			textPos.x = imagePos.x + imageRectTransform.sizeDelta.x + margin;
			textRectTransform.localPosition = textPos;
			imageRectTransform.localPosition = imagePos;
		} else {
			float totalSize = width + imageRectTransform.sizeDelta.x + margin / scale;
			Vector3 textPos = textRectTransform.localPosition;
			Vector3 imagePos = imageRectTransform.localPosition;
			// Text goes on the left and the icon on the right, with the group centred: width 100,
			// icon 40, margin 20 and scale 1 give a total of 160 and a text centre of -30,
			// spanning -80 to 20.
			textPos.x = -(totalSize - width) / 2;
			if (align == AlignTextAndIconA.Left) {
				textPos.x = textPos.x - (thisRectTransform.sizeDelta.x - totalSize) * 0.5f;
			} else if (align == AlignTextAndIconA.Right) {
				textPos.x = textPos.x + (thisRectTransform.sizeDelta.x - totalSize) * 0.5f;
			}
			// The icon centre lies half the text width, plus the gap, plus half the icon width to
			// the right of the text centre: -30 + 50 + 20 + 20 = 60, spanning 40 to 80.
			imagePos.x = textPos.x + width * 0.5f + margin / scale + imageRectTransform.sizeDelta.x * 0.5f;
			textRectTransform.localPosition = textPos;
			imageRectTransform.localPosition = imagePos;
		}
	}
}
