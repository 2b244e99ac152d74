using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Recentres this transform every frame while the image is disabled; with no image assigned it does
/// nothing.
/// </summary>
public class AlignTextWhenImageDisabled : MonoBehaviour {

	public Image image;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (image != null) {
			if (!image.enabled) {
				Transform t = transform;
				Vector3 pos = t.localPosition;
				pos.x = 0;
				t.localPosition = pos;
			}
		}

	}
}
