using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class AlphaAnimation : MonoBehaviour {
    Image img;
    Color color;
    public float speed = 2;
	// Use this for initialization
	void Start () {
        img = GetComponent<Image>();
        color = img.color;
	}
	
	// Update is called once per frame
	void Update () {
        // Alpha climbs 0 to 1 and back. Speed 2 gives a one-second cycle.
        color.a = Mathf.PingPong(Time.time * speed, 1);
        img.color = color;
	}
}
