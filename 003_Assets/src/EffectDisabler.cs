/*
 * Deactivates its GameObject after the particle system's duration plus its start lifetime. The
 * timer restarts on every enable, so a reactivated effect is timed again. Lookups run only on the
 * first enable.
 */
using UnityEngine;

public class EffectDisabler : MonoBehaviour {

    float fxduration;
    private ParticleSystem myParticle;
    private GameObject myGo;
    private bool isFirstUse = true;
	// Use this for initialization
    void OnEnable()
    {
        if (isFirstUse)
        {
            myParticle = GetComponent<ParticleSystem>();
            fxduration = myParticle.startLifetime + myParticle.duration;
            myGo = gameObject;
            isFirstUse = false;
        }
        Invoke("DisableSelf", fxduration);
    }

	void DisableSelf () {
        myGo.SetActive(false);
	}
}
