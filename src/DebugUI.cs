using Firebase.Analytics;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Empty placeholder component with no behaviour of its own.
/// </summary>
public class DebugUI : MonoBehaviour
{
	

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
