/*
 * Marks an object that YatzySceneLoader hides while a scene is pushed on top of it and shows again
 * when that scene is popped. With OnlyCanvas set, only the Canvas on the same object is toggled;
 * otherwise the whole GameObject is.
 */
using UnityEngine;

public class YatzySceneDisableOnPushScene : MonoBehaviour
{

    public bool OnlyCanvas;

    /// <summary>
    /// Taken from this GameObject in Awake; it is needed only when OnlyCanvas is set.
    /// </summary>
    private Canvas canvas;

    /// <summary>
    /// Set by YatzySceneLoader while this object is hidden by a push, so a later push leaves it
    /// alone.
    /// </summary>
    public bool IsPushedToSceneLoader;

    void Awake()
    {
        if (canvas == null)
        {
            canvas = GetComponent<Canvas>();
        }
    }

    public void InvokeDisable()
    {
        if(OnlyCanvas)
        {
            if (canvas != null)
            {
                canvas.enabled = false;
            }
            else
            {
                Debug.LogWarning("Cannot find canvas");
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void InvokeEnable()
    {
        if (OnlyCanvas)
        {
            if (canvas != null)
            {
                canvas.enabled = true;
            }
            else
            {
                Debug.LogWarning("Cannot find canvas");
            }
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

}
