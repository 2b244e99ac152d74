/*
 * When YatzySceneLoader.IsPhoneAspectOneTwo returns true, insets this rect by padding. It either
 * shrinks its uniform scale to fit both axes or moves its edges inward.
 */
using UnityEngine;

public class CanvasPadding : MonoBehaviour {

	public Vector2 padding;
	public bool scale;

	void Awake () {
		if (YatzySceneLoader.IsPhoneAspectOneTwo()) {
			RectTransform rT = GetComponent<RectTransform>();
			if (scale) {
				float sX = 1 - padding.x*2 / Screen.width;
				float sY = 1 - padding.y*2 / Screen.height;
				rT.localScale = Vector3.one * Mathf.Min (sX, sY);
			} else {
				rT.offsetMin = new Vector2(padding.x, padding.y);
				rT.offsetMax = new Vector2(-padding.x, -padding.y);
			}
		}
	}


}
