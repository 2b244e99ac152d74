/*
 * Marks debug mode; Awake keeps the newest instance in a static field.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugEnabled:MonoBehaviour
{
	public  static DebugEnabled instance;

	void Awake ()
	{
		instance = this;
	}

}
