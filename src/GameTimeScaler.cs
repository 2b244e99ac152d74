using UnityEngine;

public class GameTimeScaler : MonoBehaviour {
    public float timeScale = 1;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Applied every frame, so this overrides any timeScale set elsewhere while the object is
        // active.
        Time.timeScale = timeScale;
	}
}
