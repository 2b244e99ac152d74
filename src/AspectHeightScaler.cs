/*
 * Stretches the object's width to the screen aspect ratio while keeping its starting height scale.
 */
using UnityEngine;

public class AspectHeightScaler : MonoBehaviour {
		public float size = 2f;

    void Start () {
			 // Overwrites the inspector value, so the starting Y scale sets the size.
			 size = transform.localScale.y;
		}

    void Update () {
        float aspectRatio = Screen.width / (float) Screen.height;
        // For example, 1920x1080 with size 2 gives an X scale of about 3.56.
        transform.localScale = new Vector3 (size * aspectRatio, size, size);
    }
}
