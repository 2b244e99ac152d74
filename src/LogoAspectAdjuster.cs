using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shrinks the logo linearly on narrow screens below aspect ah; wider ones get defaultScale.
/// </summary>
public class LogoAspectAdjuster : MonoBehaviour
{
    public float width;
    public float height;
    public float aspect;

    public float defaultScale = 0.8f;

    public float ah = 0.55f;
    public float al = 0.45f;
    public float sh = 0.7f;
    public float sl = 0.4f;

    void Update()
    {
        width = Screen.width;
        height = Screen.height;
        aspect = width / height;

        if (aspect < ah)
        {
            // Line through (al, sl) and (ah, sh): with defaults, aspect 0.5 gives scale 0.55 and
            // 0.45 gives 0.4.
            float a = (sh - sl) / (ah - al);
            float size = a * aspect + (sh - a * ah);
            transform.localScale = Vector3.one * size;
        }
        else
        {
            transform.localScale = Vector3.one * defaultScale;
        }
    }
}
