/*
 * Destroys its GameObject after the particle system's duration plus its start lifetime, so the
 * last emitted particles can live out their lifetime.
 */
using UnityEngine;

public class EffectDespawner : MonoBehaviour {

    float fxduration;
    private ParticleSystem myParticle;
	// Use this for initialization
	void Start () {
	    myParticle = GetComponent<ParticleSystem>();
        fxduration = myParticle.startLifetime + myParticle.duration;
        Invoke("DestroySelf", fxduration);
	}

	void DestroySelf () {
        Destroy(gameObject);
	}
}
