/*
 * Exposes the ParticleSystem on its own GameObject through pSystem.
 */
using UnityEngine;

namespace BrireTix.Fluvio
{
    public class ParticleSystemFinder : FluvioBase
    {
        public ParticleSystem pSystem
        {
            get
            {
                return particleSystem;
            }
        }
    }
}
