/*
 * Removes a particle effect's object once its particle system is no longer alive.
 */
using UnityEngine;

public class DestroyParticleSystem : MonoBehaviour {

    ParticleSystem ps;

	void Start () {
        ps = GetComponent<ParticleSystem>();
    }

	void Update () {
        // Objects without a ParticleSystem are never removed.
        if(ps) {
            if (!ps.IsAlive()) {
                Destroy(gameObject);
            }
        }
    }
	
}
