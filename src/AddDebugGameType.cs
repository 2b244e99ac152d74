/*
 * When a DebugEnabled object exists at Awake, clones this object's second child as a "Debug"
 * option and registers it with its ToggleButtonImg.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddDebugGameType : MonoBehaviour
{
    void Awake()
    {
        var debugEnabled = GameObject.FindObjectOfType<DebugEnabled>() != null;
        if (debugEnabled)
        {
            // The copy takes its layout from the existing option at child index 1, so at least two
            // children must exist.
            GameObject debugSelection = Instantiate<GameObject>(transform.GetChild(1).gameObject, transform);
            debugSelection.GetComponentInChildren<Text>().text = "Debug";
            
            GetComponent<ToggleButtonImg>().AddButton(debugSelection.transform);
        }
    }
}
