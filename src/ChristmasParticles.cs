/*
 * Spawns count particles from random prefabs at random screen positions and moves them down each
 * frame. A particle wraps back to the top after it falls below the bottom edge.
 */
using UnityEngine;

public class ChristmasParticles : MonoBehaviour {

		public Transform[] transforms;
    public float[] pspeed;

    public GameObject[] particles;

    public int count = 100;
    public float speed = 20f;

    Vector3 RandomScreenPosition () {
        return new Vector3 (Screen.width * Random.value, Screen.height * Random.value, 0f);
    }

    void Start () {
				transforms = new Transform[count];
       	pspeed = new float[count];

        for (int i = 0; i < count; i++) {
          int pindex = Random.Range (0, particles.Length);
          // Prefabs earlier in the array fall faster: with 3 prefabs and speed 20, index 0 falls
          // at about 15 units per second and index 2 at about 5, each within 20 percent either
          // way.
          pspeed[i] = (particles.Length - pindex) * 0.25f * speed * Random.Range (0.8f, 1.2f);
          // Particles are parented to this object and placed in screen-size units.
          transforms[i] = Instantiate (particles[pindex], RandomScreenPosition (), Quaternion.identity, transform).transform;
        }
    }

    void Update () {
        for (int i = 0; i < count; i++) {
            Vector3 pos = transforms[i].position;
            pos.y -= Time.deltaTime * pspeed[i];
            if (pos.y < -10f) {
                // Moving up by the screen height plus 20 puts it just above the top edge while
                // keeping its small overshoot.
                pos.y += Screen.height + 20;
            }
            transforms[i].position = pos;
        }
    }
}
