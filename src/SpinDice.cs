/*
 * Spins a die model in place. Each time the component is enabled it waits delay seconds and plays
 * a silent spin; a click starts a spin with a random sound, but only when no spin is running.
 * _coroutine holds the running spin and is the flag that blocks overlapping spins. The first spin
 * uses a fixed tilted axis, and later spins use a random axis.
 */
using System.Collections;
using UnityEngine;

public class SpinDice : MonoBehaviour
{
    public float delay = 0;
    private Coroutine _coroutine;

    private PlayRandomSound randomSound;
    private bool first = true;


    private void Awake()
    {
        this.randomSound = GetComponent<PlayRandomSound>();
    }

    private Vector3 RandomRotationAxis()
    {
        var v = Vector3.left;
        // The axis is Vector3.left turned by a random angle about Z, so it always lies in the
        // local XY plane.
        var q = Quaternion.Euler(0, 0, Random.Range(0.01f, 359.99f));
        return q * v;
    }

    private void OnEnable()
    {
        StartCoroutine(DelayedStart());
    }

    IEnumerator DelayedStart()
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        this._coroutine = StartCoroutine(Spin(false));
        yield return null;
    }

    private void OnDisable()
    {
        // reset local rotation
        transform.localRotation = Quaternion.Euler(0, 0, 0);

        // The reset happens before stopping, so a spin cut short never leaves the die at an angle.
        if (this._coroutine != null)
            StopCoroutine(_coroutine);
    }


    private IEnumerator Spin(bool sound)
    {
        if (sound)
        {
            this.randomSound.PlaySound();
        }

        var quat = Quaternion.AngleAxis(90, first ? new Vector3(1, 0, 0.8f).normalized : RandomRotationAxis());
        var quatF = Quaternion.Euler(0, 0, 0);
        float duration = 2;
        float t = Time.deltaTime;
        while (t < duration)
        {
            // SmoothStep eases the factor from 16 down to 0 over two seconds, and SlerpUnclamped
            // scales the quarter turn by it. At t = 1 the factor is 8, a 720° turn, so the die
            // winds down to rest.
            transform.localRotation = Quaternion.SlerpUnclamped(quatF, quat, Mathf.SmoothStep(0, 16, 1 - t / duration));
            yield return null;
            t += Time.deltaTime;
        }

        transform.localRotation = quatF;
        // Only the first completed spin uses the fixed axis; every spin after it picks a random
        // one.
        first = false;
        this._coroutine = null;
        yield return null;
    }

    void OnMouseDown()
    {
        if (this._coroutine == null)
        {
            this._coroutine = StartCoroutine(Spin(true));
        }
    }
}
