/*
 * Fades a button's images and texts in or out by moving their alpha between 0 and 1, leaving the
 * button enabled only when the fade ends at 1. SetEnabled picks a duration and a target, then
 * either snaps there through SetInstantEnabled or runs Animate. currentValue keeps the last
 * applied alpha, so an interrupted fade continues from where it stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TweenSpriteEnable : MonoBehaviour
{
    public Button button;
    public Image[] sprite;
    public Text[] texts;
    public float enableTime = 0.05f;
    public float disableTime = 0.2f;
    float currentValue = 1;
    Color[] spriteColors;
    Color[] textColors;
    Coroutine _coroutine;
    bool enabledTarget;
    public bool debug;

    void Awake()
    {
        enabledTarget = button.enabled;
        spriteColors = new Color[sprite.Length];
        textColors = new Color[texts.Length];
        for (int i = 0; i < spriteColors.Length; i++)
        {
            spriteColors[i] = sprite[i].color;
        }
        for (int i = 0; i < textColors.Length; i++)
        {
            textColors[i] = texts[i].color;
        }
        // A button that starts disabled counts as fully faded, so its first fade-in runs up from
        // alpha 0.
        if (!button.enabled)
        {
            currentValue = 0;
        }
        enabledTarget = button.enabled;
    }

    public bool IsEnabledTarget()
    {
        return enabledTarget;
    }

    void OnDisable()
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            // Disabling the object cuts a running fade short, so the elements jump to their final
            // state.
            SetInstantEnabled(enabledTarget ? 1 : 0);
        }
    }

    public void SetEnabled(bool enabled, bool instant = false)
    {
        if (debug)
            Debug.Log("SetEnabled " + enabled + " " + instant);
        // An object that was never active has not run Awake, so the colours are cached here.
        if (spriteColors == null)
        {
            Awake();
        }
        // This returns early only when the recorded target and the actual button state both match,
        // so a button toggled elsewhere gets the state applied again.
        if (enabled == enabledTarget && button.enabled == enabled)
            return;
        button.enabled = enabled;
        enabledTarget = enabled;
        float duration;
        float target;
        if (enabled)
        {
            duration = enableTime;
            target = 1;
        }
        else
        {
            duration = disableTime;
            target = 0;
        }
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }
        // A coroutine cannot run on an inactive object, so a hidden object gets the end state at
        // once.
        if (instant || !gameObject.activeInHierarchy)
        {
            SetInstantEnabled(target);
        }
        else
        {
            _coroutine = StartCoroutine(Animate(duration, target));
        }
    }

    IEnumerator Animate(float duration, float target)
    {
        // The button stays unclickable during the fade, and SetInstantEnabled sets its final state
        // at the end.
        button.enabled = false;
        // Starting at one frame's delta means the first frame already shows progress; for example,
        // with a duration of 0.2 and 0.02 s frames, rt starts at 0.1 and grows by a tenth each
        // frame.
        var t = Time.deltaTime;
        var initialValue = currentValue;
        while (t < duration)
        {
            var rt = t/ duration;
            currentValue = Mathf.Lerp(initialValue, target, rt);
            for (int i = 0; i < spriteColors.Length; i++)
            {
                spriteColors[i].a = Mathf.Lerp(initialValue, target, rt);
                sprite[i].color = spriteColors[i];
                sprite[i].enabled = true;
            }
            for (int i = 0; i < textColors.Length; i++)
            {
                textColors[i].a = Mathf.Lerp(initialValue, target, rt);
                texts[i].color = textColors[i];
                texts[i].enabled = true;
            }
            yield return null;
            t += Time.deltaTime;
        }
        SetInstantEnabled(target);
        _coroutine = null;
        yield return null;
    }

    void SetInstantEnabled(float target)
    {
        for (int i = 0; i < spriteColors.Length; i++)
        {
            spriteColors[i].a = target;
            sprite[i].color = spriteColors[i];
            // Elements and the button count as on when alpha is above 0.5, so with targets of 0 or
            // 1 they follow the target.
            sprite[i].enabled = target > 0.5f;
        }
        for (int i = 0; i < textColors.Length; i++)
        {
            textColors[i].a = target;
            texts[i].color = textColors[i];
            texts[i].enabled = target > 0.5f;
        }
        currentValue = target;
        button.enabled = target > 0.5f;
    }
}
