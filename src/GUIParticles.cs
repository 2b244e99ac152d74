/*
 * Keeps a fixed pool of GUIParticle instances, made from random prefabs and reused in turn.
 * Particles come either continuously from emitPosition while isEmitting is set, or in a timed
 * burst run by EmitBurst's coroutine. Both paths call Emit, which sets running so that Update
 * advances each particle every frame. Emission counts carry their fractional remainder from frame
 * to frame, and velocities come from a shuffled bucket of spread-out directions.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public class GUIParticles : MonoBehaviour
{
    public int size = 0;
    public float lifetime = 0;
    public Color startColor = Color.clear;
    public Color endColor = Color.clear;
    public Vector3 startSize = Vector3.zero;
    public Vector3 endSize = Vector3.zero;
    public Vector3 acceleration = Vector3.zero;
    public GameObject[] particlePrefabs;

    List<GUIParticle> partiles;

    public bool running = false;

    int particleIndex = 0;
    public bool isEmitting = false;
    public float physicsModifier = 0.1f;

    float emissionFraction = 0;

    public Vector3 emitPosition = Vector3.zero;
    public float velocity = 10;
    public float angularVelocity = 1;
    public float emissionRate = 1;

    Vector2[] velocityBucket;
    int velocityBucketCount;

    

    // Use this for initialization
    void Start()
    {
        particleIndex = 0;

        partiles = new List<GUIParticle>();

        for (int i = 0; i < size; i++)
        {
            GameObject particleGO = Instantiate(particlePrefabs[Random.Range(0, particlePrefabs.Length)], transform);
            GUIParticle p = particleGO.GetComponent<GUIParticle>();

            p.owner = this;
            // Starting past the lifetime makes the first update report the particle as expired and
            // park it off-screen.
            p.age = lifetime * 1.01f;
            partiles.Add(p); 
            
            p.UpdateParticle(Time.deltaTime);
        }
    }

    Vector2 RandomVelocity()
    {
        // A new bucket of five velocities is built when none exists or all five have been handed
        // out, so each group of five emissions spreads around the circle.
        if (velocityBucket == null || velocityBucketCount >= velocityBucket.Length)
        {
            velocityBucket = new Vector2[5];
            // A zero vector has no direction to normalize, so it is drawn again.
            do
            {
                velocityBucket[0] = Random.insideUnitCircle;
            } while (velocityBucket[0].sqrMagnitude == 0);
            velocityBucket[0] = velocityBucket[0].normalized;

            for (int i = 1; i < velocityBucket.Length; i++)
            {
                // The other four entries are the first direction passed to Rotate with 72, 144,
                // 216 and 288.
                velocityBucket[i] = velocityBucket[0].Rotate(i * 360 / (float)velocityBucket.Length);
            }

            for (int i = 0; i < velocityBucket.Length; i++)
            {
                velocityBucket[i] = velocityBucket[i] * Random.Range(0.2f, 1.0f) * velocity;
            }

            new System.Random().Shuffle(velocityBucket);
            velocityBucketCount = 0;
        }

        velocityBucketCount++;

        return velocityBucket[velocityBucketCount - 1];
    }

    void Emit(Vector3 position)
    {
        running = true;

        Vector2 v = RandomVelocity() * physicsModifier;
        float angular = Random.Range(-360.0f, 360.0f) * angularVelocity;

        if (partiles != null && partiles[particleIndex] != null)
        {
            partiles[particleIndex].Emit(
                position,
                new Vector3(v.x, v.y, 0),
                angular
           );
        }
        // The index wraps over the pool, so once every slot has been used, the oldest particle is
        // restarted.
        particleIndex = (particleIndex + 1) % partiles.Count;
    }

    Coroutine burst;
    public void EmitBurst(float duration, Vector3 pos, bool useLocalPos = false)
    {
        if (!useLocalPos)
            pos = transform.InverseTransformPoint(pos);

        // A coroutine can't be started on an inactive object, so no burst starts then.
        if (gameObject.activeInHierarchy)
        {
            // A new burst replaces the older one, which is stopped.
            if (burst != null)
            {
                StopCoroutine(burst);
            }
            burst = StartCoroutine(DoEmitBurst(duration, pos));
        }
    }

    void OnDisable()
    {
        if (burst != null)
        {
            // The stopped burst never reaches its own reset of the handle, so the handle is
            // cleared here.
            StopCoroutine(burst);
            burst = null;
        }
    }

    public System.Collections.IEnumerator DoEmitBurst(float duration, Vector3 pos)
    {
        yield return null;

        float time = Time.deltaTime;

        float emissionFractionInBurst = 0f;
        // At 30 per second with 0.05 s frames, the first frame reaches 1.5, emits 1 and keeps 0.5.
        // The next frame reaches 2.0 and emits 2.
        while (time < duration && burst != null)
        {
            emissionFractionInBurst += Time.deltaTime * emissionRate;

            for (int i = 0; i < (int)emissionFractionInBurst; i++)
            {
                Emit(pos);
            }

            emissionFractionInBurst = emissionFractionInBurst % 1;

            yield return null;
            time += Time.deltaTime;
        }

        burst = null;
    }

    public void SetParticleSprite(Sprite s)
    {
        foreach (GUIParticle p in partiles)
        {
            p.image.sprite = s;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isEmitting)
        {
            emissionFraction += Time.deltaTime * emissionRate;

            for (int c = 0; c < (int)emissionFraction; ++c)
            {
                Emit(emitPosition);
            }
            
            emissionFraction = emissionFraction % 1;
        }

        if (running)
        {
            foreach (GUIParticle p in partiles)
            {
                running |= p.UpdateParticle(Time.deltaTime);
            }
        }
    }

}
