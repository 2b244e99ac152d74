/*
 * Scales another image up and back down when a clicked input field is not interactable. Awake adds
 * an EventTrigger, Start attaches a pointer-click entry to it, and each click runs DoClick, which
 * starts a half-second scale coroutine on otherImage.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class AnimateImageSizeOnDisable : MonoBehaviour {

    InputField inputField;
    public Image otherImage;

    /// <summary>
    /// Created in Awake so that Start can add the click entry to it.
    /// </summary>
    EventTrigger trigger;

    void Awake () {
        inputField = GetComponent<InputField> ();

        trigger = gameObject.AddComponent<EventTrigger> ();
    }

    void Start () {
        // Pointer Click
        EventTrigger.Entry entry = new EventTrigger.Entry () { eventID = EventTriggerType.PointerClick };
        // The event data is ignored; every pointer click on this object goes through DoClick.
        entry.callback.AddListener ((eventData) => { DoClick (); });

        trigger.triggers.Add (entry);
    }

    public void DoClick () {
        // It was disabled before being clicked, so now it is enabled, but will
        // be disabled after clicking
        if (!inputField.interactable) {
            // Each qualifying click starts its own coroutine, so fast clicks can run overlapping
            // animations on the same image.
            StartCoroutine (AnimImageSize ());
        }

        Debug.Log ("Anim" + inputField.interactable);
    }

    System.Collections.IEnumerator AnimImageSize () {
        AnimationCurve animCurve = AnimationCurve.EaseInOut (0.0f, 1f, 1f, 1.4f);

        // PingPong over half the duration makes the curve input rise from 0 to 0.25 and fall back
        // to 0, so the scale grows and then returns. Only the start of the 0 to 1 curve is used,
        // so the peak stays well below 1.4.
        float t = Time.deltaTime;
        float duration = 0.5f;
        while (t < duration) {
            float val = animCurve.Evaluate (Mathf.PingPong (t, duration / 2));
            otherImage.rectTransform.localScale = Vector3.one * val;
            yield return null;
            t += Time.deltaTime;
        }
        // Resets to exactly 1, since the last frame's value need not land on the curve's start.
        otherImage.rectTransform.localScale = Vector3.one;
        yield return null;
    }
}
