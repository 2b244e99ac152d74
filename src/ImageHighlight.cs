/*
 * Shows a highlight on an Image whose alpha is combined from three sources: a state-driven
 * highlight that fades in and out, a fixed click alpha while touched, and a one-second pulse. Each
 * source writes its own field and calls UpdateAlpha, which picks the alpha by state and enables
 * the image only when that alpha is above zero. The full highlight strength is read from the
 * image's color in Awake, so the color set in the editor fixes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using I2.Loc;
    

[RequireComponent(typeof(Image))]
public class ImageHighlight : MonoBehaviour
{
    Image img;
    Color initialColor;
    public bool row = true;

    public RectTransform rectTransform;

    public const float clickOpacity = 0.5f;

    public ImageHighlightType state;

    public float lastClick = 0.0f;

    float highlightAlpha, currentHighlightAlphaTarget, currentHighlightAlpha, clickAlpha, pulseAlpha;

    Coroutine alphaCoroutine, pulseCoroutine;

	// Use this for initialization
	void Awake ()
    {
        state = ImageHighlightType.NonClickable;

        img = GetComponent<Image>();

        initialColor = img.color;

        highlightAlpha = initialColor.a;
        currentHighlightAlpha = 0;

        img.enabled = false;
        
        rectTransform = GetComponent<RectTransform>();
	}
	
    public void SetColor(Color color)
    {
        initialColor = color;
        UpdateAlpha();
    }
	
    public void SetState (ImageHighlightType state)
    {       
        ImageHighlightType oldState = this.state;
        this.state = state;

        // Only Highlight and ClickableNoScore aim at the stored highlight alpha; every other state
        // fades to zero.
        float targetValue = (state == ImageHighlightType.Highlight || state == ImageHighlightType.ClickableNoScore) ? highlightAlpha : 0;
        currentHighlightAlphaTarget = targetValue;

        // An inactive object can't run the fade coroutine, so the alpha jumps straight to the
        // target.
        if (!gameObject.activeInHierarchy)
        {
            currentHighlightAlpha = targetValue;
            UpdateAlpha();

            return;
        }

        // fade in from zero
        if (oldState != ImageHighlightType.Highlight && state == ImageHighlightType.Highlight)
            currentHighlightAlpha = 0;

        // An earlier fade is stopped, so only the newest one writes the alpha.
        if (alphaCoroutine != null)
        {
            StopCoroutine(alphaCoroutine);
        }
        alphaCoroutine = StartCoroutine(UpdateHighlightAlpha(targetValue));
    }

    IEnumerator UpdateHighlightAlpha(float targetValue)
    {
        if(currentHighlightAlpha == targetValue)
        {
            UpdateAlpha();
        }
        else
        {
            bool turnoff = targetValue < currentHighlightAlpha;

            float time;

            // Fading out takes 0.2 seconds and fading in 0.15 seconds, however far apart the two
            // values are.
            if (turnoff)
            {
                time = 0.2f;
            }
            else
            {
                time = 0.15f;
            }

            float oldValue = currentHighlightAlpha;

            float t = Time.deltaTime;

            while (t < time)
            {
                currentHighlightAlpha = Mathf.Lerp(oldValue, targetValue, t / time);
                UpdateAlpha();
                yield return null;
                t += Time.deltaTime;
            }

            currentHighlightAlpha = targetValue;
            UpdateAlpha();
        }

        alphaCoroutine = null;

        yield return null;
    }

    void OnDisable()
    {
        if (alphaCoroutine != null)
        {
            StopCoroutine(alphaCoroutine);
            alphaCoroutine = null;

            // The fade ends with the object, so the alpha snaps to where the fade was heading.
            currentHighlightAlpha = currentHighlightAlphaTarget;
            UpdateAlpha();
        }
        // A pulse stops with the object too, so its alpha is cleared.
        if (pulseCoroutine != null)
        {
            pulseCoroutine = null;
            pulseAlpha = 0;
            UpdateAlpha();
        }
    }

    public void UpdateAlpha()
    {
        float alpha = pulseAlpha;
        // In ClickableNoScore the faded highlight alpha is not used, only click and pulse. In
        // states other than these two, only the pulse shows.
        if(state == ImageHighlightType.ClickableNoScore)
            alpha = Mathf.Max(clickAlpha, pulseAlpha);
        else if (state == ImageHighlightType.Highlight)
            alpha = Mathf.Max(currentHighlightAlpha, clickAlpha, pulseAlpha);

        img.enabled = alpha > 0;

        Color currentColor = initialColor;
        currentColor.a = alpha;

        img.color = currentColor;
    }

    public void OnTouchDown()
    {
        clickAlpha = clickOpacity;
        UpdateAlpha();
    }

    public void OnTouchUp()
    {
        clickAlpha = 0;
        UpdateAlpha();
    }

    public void Pulse()
    {        
        if(!gameObject.activeInHierarchy)
        {
            return;
        }

        if (pulseCoroutine != null)
        {
            StopCoroutine(pulseCoroutine);
        }

        pulseCoroutine = StartCoroutine(DoPulse());
    }

    IEnumerator DoPulse()
    {
        float PULSE_TIME = 1;

        float t = Time.deltaTime;
        while (t < PULSE_TIME)
        {
            // The pulse rises and falls once per second. At t = 0.25, relT is 0.5 and the alpha
            // 0.25; at t = 0.5 it peaks at 0.5; by t = 1 it is back to 0.
            float relT = (t * 2) / (PULSE_TIME);

            float lerpVal = Mathf.PingPong(relT, 1);

            pulseAlpha = Mathf.Lerp(0, clickOpacity, lerpVal);
            UpdateAlpha();

            yield return null;
            t += Time.deltaTime;
        }
        pulseAlpha = 0;
        UpdateAlpha();
    }

}
