/*
 * On Awake, shrinks this RectTransform uniformly to scale when YatzySceneLoader reports a
 * one-to-two phone aspect.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleOnIPhoneX : MonoBehaviour
{
    public float scale = 0.7f;

    void Awake()
    {
        if (YatzySceneLoader.IsPhoneAspectOneTwo())
        {
            RectTransform rt = GetComponent<RectTransform>();
            rt.localScale = Vector3.one * scale;
        }
    }

}
