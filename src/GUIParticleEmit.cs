/*
 * Lets a UI button emit a burst lasting burst seconds at this object's world position. It uses the
 * GUIParticles set here or, if none is set, the first one found.
 */
using UnityEngine;

public class GUIParticleEmit : MonoBehaviour
{
    public GUIParticles p;
    public float burst = 0.5f;

    void Awake()
    {
        if (!p)
            p = FindObjectOfType<GUIParticles>();
    }

    public void ButtonClick()
    {
        RectTransform trans = GetComponent<RectTransform>();

        p.EmitBurst(burst, trans.position);
    }

}
