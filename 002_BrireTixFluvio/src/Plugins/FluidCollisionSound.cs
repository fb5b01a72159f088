/*
 * Plays sounds for fluid collisions forwarded by FluidCollisionPlugin. Three counters track
 * contacts: entries, fast stays, and contacts not yet exited. A fast enough enter, after
 * minHighImpactCollisions entries, starts the high-impact source. The collision source plays while
 * enough fast stays continue. Update fades its volume out over collisionFadeTime once they drop
 * off, then stops it. Pitches can follow Time.timeScale.
 */
using UnityEngine;

namespace BrireTix.Fluvio.Plugins
{
    public class FluidCollisionSound : FluidCollisionPlugin
    {
        public AudioSource collisionSource;
        public AudioSource highImpactSource;

        public float collisionVelocity = 8.0F;
        public int minCollisions = 12;
        public float collisionFadeTime = 2.0F;

        public float impactVelocity = 400.0F;
        public int minHighImpactCollisions = 1;

        public bool scalePitchWithTime = true;

        int collisionCount = 0;
        int collisionEnterCount = 0;
        int collisionStayCount = 0;

        float fadeTimer;

        float startVolume;
        float startPitch;
        float startPitchImpact;

        /// <summary>
        /// Records the starting volume and pitches that fading and pitch scaling work from.
        /// </summary>
        protected override void Initialize()
        {
            if(collisionSource)
            {
                startVolume = collisionSource.volume;
                startPitch = collisionSource.pitch;
            }
            if(highImpactSource)
            {
                startPitchImpact = highImpactSource.pitch;
            }
        }

        void OnFluidCollisionEnter(FluidCollision other)
        {
            collisionCount++;
            collisionEnterCount++;

            if (highImpactSource != null && collisionEnterCount >= minHighImpactCollisions)
            {
                // The threshold is compared with the squared relative speed, so the default of 400
                // means a speed above 20.
                if (other.collision.relativeVelocity.sqrMagnitude > impactVelocity)
                {
                    // Resetting means the next impact sound needs minHighImpactCollisions new
                    // entries.
                    collisionEnterCount = 0;

                    if (!highImpactSource.isPlaying)
                        highImpactSource.Play();

                    if(scalePitchWithTime)
                        highImpactSource.pitch = startPitchImpact * Time.timeScale;
                }
            }
        }

        void OnFluidCollisionStay(FluidCollision other)
        {
            if (collisionSource != null)
            {
                // The squared speed is compared here as well, so the default of 8 means a speed
                // above about 2.83. Slower stays reduce the count instead of raising it.
                if (other.collision.relativeVelocity.sqrMagnitude > collisionVelocity)
                {
                    collisionStayCount++;

                    // Enough fast stays while contacts remain restart the fade: the timer goes
                    // back to zero and the volume to its starting value.
                    if (collisionStayCount >= minCollisions && collisionCount > 0)
                    {
                        fadeTimer = 0.0F;
                        collisionSource.volume = startVolume;
                        
                        if (!collisionSource.isPlaying)
                        {
                            collisionSource.Play();
                        }
                    }
                }
                else if (collisionStayCount > 0)
                    collisionStayCount--;
            }     
        }

        /// <summary>
        /// Each counter drops by one but never below zero.
        /// </summary>
        void OnFluidCollisionExit(FluidCollision other)
        {
            if (collisionCount > 0)
                collisionCount--;

            if (collisionEnterCount > 0)
                collisionEnterCount--;

            if (collisionStayCount > 0)
                collisionStayCount--;
        }

        void Update()
        {
            if (collisionSource != null)
            {
                if(scalePitchWithTime)
                    collisionSource.pitch = startPitch * Time.timeScale;
               
                // Fades once the stays are too few or no contacts remain. With a fade time of 2,
                // the volume is half its start after one second. Lerp clamps at zero, and the
                // source stops once the timer reaches the fade time.
                if (collisionStayCount < minCollisions || collisionCount == 0)
                {
                    fadeTimer += Time.deltaTime;
                    collisionSource.volume = Mathf.Lerp(startVolume, 0, fadeTimer / collisionFadeTime);

                    if (fadeTimer >= collisionFadeTime && collisionSource.isPlaying)
                    {
                        collisionSource.volume = 0.0F;
                        collisionSource.Stop();
                    }
                }
            }

            if (highImpactSource != null && highImpactSource.isPlaying && scalePitchWithTime)
                highImpactSource.pitch = startPitchImpact * Time.timeScale;
        }
    }
}
