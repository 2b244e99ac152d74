/*
 * Runs manual checks on start: logs PlayerList.ShortenName output for sample names, then passes a
 * two-entry dictionary to a newly added RemoteLogger.
 */
using System.Collections.Generic;
using UnityEngine;

public class YatzyUnitTest : MonoBehaviour {
	// Start is called before the first frame update
	void Start () {
		
		TestPlayerList();
		
		
		var dict = new Dictionary<string, object>();
		dict["hello"] = "world";
		dict["som"] = "data";
		gameObject.AddComponent<RemoteLogger>().Log(dict);

	}

	public void TestPlayerList () {
		Debug.Log("TestPlayerList");
		// Inputs cover all-space strings of decreasing length and long first words followed by one
		// or two spaces, plus ordinary names.
		var list = new string[] {
			"             ",
			"            ",
			"           ",
			"          ",
			"aaaaaaaaaaa aa",
			"aaaaaaaaaaaa aa",
			"aaaaaaaaaaaaa aa",
			"aaaaaaaaaaaaaa aa",
			"aaaaaaaaaaa  aa",
			"aaaaaaaaaaaa  aa",
			"aaaaaaaaaaaaa  aa",
			"aaaaaaaaaaaaaa  aa",
			"Anna Berg",
			"Peter Olsen-Lindqvist",
			"Lars Holm",
		};
		foreach (var item in list) {
			Debug.Log(item + " short: " + PlayerList.ShortenName(item));
		}
	}
	

}
