/*
 * Sets X scale to the screen aspect ratio times scaleW every frame, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AspectScaler : MonoBehaviour {
		public float scaleW = 0.5f;

    void LateUpdate () {
        Vector3 scale = transform.localScale;
				// For example, 16:9 with scaleW 0.5 gives an X scale of about 0.89.
				scale.x = (float) Screen.width / Screen.height * scaleW;
        transform.localScale = scale;
    }
}
