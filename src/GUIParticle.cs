/*
 * One pooled UI particle owned by a GUIParticles. Emit restarts it, and the owner's per-frame
 * UpdateParticle call ages it, using the owner's lifetime, colors, sizes and acceleration.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIParticle : MonoBehaviour
{
    public float age = 0;
    public GUIParticles owner = null;
    public Image image = null;
    public Vector3 velocity = Vector3.zero;
    public float angularVelocity = 0.0f;
    public Vector3 acceleration = Vector3.zero;

    RectTransform rTransform;

    void Awake()
    {
        rTransform = GetComponent<RectTransform>();
    }

    public void Emit(Vector3 position, Vector3 velocity, float angularVelocity)
    {
        age = 0;
        rTransform.localPosition = position;
        this.velocity = velocity;
        this.angularVelocity = angularVelocity;
        // A zero step applies the start color and size at once without aging the particle.
        UpdateParticle(0);
    }

    public bool UpdateParticle(float deltaTime)
    {
        age += deltaTime;
        // Color and scale are interpolated by age over lifetime: at age 0.5 with lifetime 2, both
        // are a quarter of the way from start to end.
        bool running = age < owner.lifetime;

        if (running)
        {
            image.color = Color.Lerp(owner.startColor, owner.endColor, age / owner.lifetime);

            velocity += owner.acceleration * deltaTime * owner.physicsModifier;
            rTransform.localPosition += velocity * deltaTime;

            rTransform.localEulerAngles += new Vector3(0, 0, angularVelocity * deltaTime);

            rTransform.localScale = Vector3.Lerp(owner.startSize, owner.endSize, age / owner.lifetime);
            
        }
        else
        {
            // An expired particle is parked far off-screen, not disabled.
            rTransform.localPosition = new Vector3(-99999, -99999, -99999);
        }

        return running;
    }
}
