/*
 * Drives a countdown display: a coroutine started by CountdownFrom updates the image's fill and an
 * optional text each frame until the given seconds pass, then calls the callback. A second
 * coroutine, started by Animate, spins this object's transform without end. Each coroutine handle
 * has its own field, so Stop and StopAnimate each end only their own coroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CountDownTimer : MonoBehaviour {
    // Reference to the Text component that will display
    // the current countdown time
    public Text textComponent;

    RectTransform textTransform;

    // Image whose fill amount shows the time left
    public Image image;

    Coroutine coroutine, coroutineAnimate;

    public AnimationCurve animationCurve;

    // Store the seconds of the countdown, and the amount
    // of time spent on the clock.
    private int seconds;
    private float timeSpend;

    /// <summary>
    /// Degrees per second of the spin in DoAnimate. The value is negative, so the z angle falls as
    /// Time.time grows.
    /// </summary>
    private readonly float rotationTime = -75;

	// Use this for initialization
	void Start () {
        if(textComponent != null)
        {
            textTransform = textComponent.GetComponent<RectTransform>();
	    }
	}

    public void Show()
    {
        if(textComponent)
            textComponent.enabled = true;
        image.enabled = true;
    }

    public void Hide()
    {
        if (textComponent)
            textComponent.enabled = false;
        image.enabled = false;
    }

    /// <summary>
    /// Any running countdown is stopped first, so only one countdown writes the fill and the text.
    /// </summary>
    public void CountdownFrom(int seconds, Action<CountDownTimer> a = null)
    {
        Stop();
        
        coroutine = StartCoroutine(RunCountdown(seconds, a));
    }

    /// <summary>
    /// Stopping leaves the fill and text as they are and never calls the callback.
    /// </summary>
    public void Stop()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);

            coroutine = null;
        }        
    }

    public void Reset()
    {
        image.fillAmount = 0;

        if (textComponent != null)
            textComponent.text = "0";
    }

    /// <summary>
    /// For 10 seconds with 2.3 s passed, the text reads 10 - 2 = 8 and the fill is 1 - 2.3 / 10 =
    /// 0.77. With 0 seconds or fewer, the loop is skipped and the end state is set at once.
    /// </summary>
    IEnumerator RunCountdown(int seconds, Action<CountDownTimer> a)
    {
        timeSpend = 0f;

        image.fillAmount = 1;
        if (textComponent != null)
            textComponent.text = seconds.ToString();
        
        yield return null;

        timeSpend += Time.deltaTime;
        while (timeSpend < seconds)
        {
            if (textComponent != null)
                textComponent.text = (seconds - Mathf.FloorToInt(timeSpend)).ToString();
            
            image.fillAmount = 1 - timeSpend / seconds;

            // The text's scale follows animationCurve over the fraction of the current second. In
            // the last half second the scale is left as it is until the reset below.
            if (textComponent != null && timeSpend < seconds - 0.5f)                
                textTransform.localScale = Vector3.one * animationCurve.Evaluate(timeSpend % 1);

            yield return null;

            timeSpend += Time.deltaTime;
        }

        if(textComponent != null)
        {
            textComponent.text = "0";
            textTransform.localScale = Vector3.one;
        }
        image.fillAmount = 0;

        if (a != null)
        {
            a(this);
        }
    }



    public void Animate(float offset)
    {
        image.fillAmount = 0.12f;

        coroutineAnimate = StartCoroutine(DoAnimate(offset));
    }

    public void StopAnimate()
    {
        if (coroutineAnimate != null)
        {
            image.enabled = false;
            StopCoroutine(coroutineAnimate);
            coroutineAnimate = null;
        }
    }

    public bool IsAnimating()
    {
        return coroutineAnimate != null;
    }

    IEnumerator DoAnimate(float offset)
    {        
        image.enabled = true;

        yield return null;

        while(true)
        {
            // The angle is offset * 360 plus -75 degrees per second of scaled game time, so an
            // offset of 0.5 puts it half a turn ahead.
            transform.localEulerAngles =     new Vector3(0, 0, offset * 360 +     Time.time * rotationTime);

            yield return null;
        }
    }





}
