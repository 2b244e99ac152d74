/*
 * Animates a selection glow. While enabled, Update cycles the material colour along a curve.
 * Turning LightOn on also plays a one-off flash of the Light, which rises to toLightIntensity and
 * falls back to zero before the light is switched off. Enabling and disabling the component
 * switches the Light on and off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(Light))]
public class GlowScript : MonoBehaviour
{
    public Color colorFrom;
    public Color colorTo;
    MeshRenderer meshRenderer;
    public float fromLightIntensity = 0.8f;
    public float toLightIntensity = 5.0f;
    public float lightSpeed = 0.5f;
    public float flashSpeed = 1.0f;
    public AnimationCurve animationCurve;
    public Light aLight;
    private float randomOffset;
    private Color initialColor;

    public bool LightOn
    {
        set
        {
            // The flash starts before enabled is changed, and only when the glow is being turned
            // on.
            if (value)
            {
                StartCoroutine(FlashOfLight());
            }
            enabled = value;
        }
    }

    // The light is found before OnEnable, which runs ahead of Start.
    void Awake()
    {
		if (aLight == null)
		{
			aLight = GetComponent<Light>();
		}
    }

    void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        // A random phase per instance, so several glows do not pulse in step.
        randomOffset = UnityEngine.Random.Range(0, 10.0f);
        initialColor = meshRenderer.material.color;
    }

    IEnumerator FlashOfLight()
    {
        aLight.enabled = true;
        // Time is scaled by flashSpeed; PingPong over 0..2 rises to full intensity at 1 and falls
        // back to 0 at 2, which is about two seconds with flashSpeed 1.
        float time = Time.deltaTime * flashSpeed;

        while (time < 2.0f)
        {
            float intensity = Mathf.PingPong(time, 1);
            aLight.intensity = toLightIntensity * intensity;
            yield return null;
            time += Time.deltaTime * flashSpeed;
        }

        aLight.enabled = false;
    }

    void OnEnable()
    {
        aLight.enabled = true;
    }

    void OnDisable()
    {
        aLight.enabled = false;
    }

    /// <summary>
    /// Runs only while the component is enabled, so the colour animates only while LightOn is true.
    /// </summary>
    void Update()
    {
        float interpolation = animationCurve.Evaluate(Time.time * lightSpeed + randomOffset);
        meshRenderer.material.color = Color.Lerp(colorFrom, colorTo, interpolation);

    }
}
