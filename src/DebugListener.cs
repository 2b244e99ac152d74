/*
 * Counts logo clicks spaced under half a second apart; a streak's first click resets the count to
 * 0, so the eleventh quick click turns on debug mode and the twenty-first erases all PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugListener : MonoBehaviour
{
	float time;

	int clickCount;

	public void OnLogoClick()
	{
		if (this.time > (Time.time - 0.5f)) {
			this.clickCount += 1;
			if (this.clickCount == 10) {
				Debug.Log ("DebugMode");
				var gameObject = new GameObject ("DebugMode");
				gameObject.AddComponent<DebugEnabled> ();
				GameObject.DontDestroyOnLoad (gameObject);
				PhotonYatzyPlayer.debugNetwork  = true;
			} else if (this.clickCount == 20) {
				Debug.Log ("Clear local database");
				PlayerPrefs.DeleteAll ();
				PlayerPrefs.Save ();
			}
		} else {
			this.clickCount = 0;
		}
		this.time = Time.time;
	}
}
