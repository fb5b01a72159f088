/*
 * A fluid plugin that pushes advanced settings onto its fluid and the fluid's pooled particles.
 * Every frame, Update copies tree update frequency, the multithreaded flag and collider size to
 * the fluid. When the fluid sends OnFluidReset, particle-level options are applied. This happens
 * only if an option differs from its default or a collider list is set.
 */
using UnityEngine;
using System.Collections;

namespace BrireTix.Fluvio.Plugins
{
    public class AdvancedFluidSettings : FluidPlugin
    {
        public bool multithreaded = false;

        public float colliderSize = 0.05F;

        public int treeUpdateFrequency = 1;

        public RigidbodyInterpolation rigidbodyInterpolation = RigidbodyInterpolation.None;
        public CollisionDetectionMode collisionDetection = CollisionDetectionMode.Discrete;

        public Collider[] excludedColliders;
        public Collider[] includedColliders;
    
        protected override void Initialize()
        {

        }

        void Update()
        {
            fluid.treeUpdateFrequency = treeUpdateFrequency;
            fluid.multithreaded = multithreaded;
            fluid.colliderSize = colliderSize;
            fluid.multithreaded = multithreaded;
        }
  

        /// <summary>
        /// Waits for the next fixed step, then sets interpolation and collision detection on every
        /// pooled particle. Collisions with excluded colliders are ignored, and collisions with
        /// included colliders are turned back on.
        /// </summary>
        IEnumerator UpdateRigidbodies()
        {
            yield return new WaitForFixedUpdate();

            foreach (ObjectModel.IFluidParticle particle in fluid.manager.particlePool)
            {
                particle.rigidbody.interpolation = rigidbodyInterpolation;
                particle.rigidbody.collisionDetectionMode = collisionDetection;
                foreach (Collider c in excludedColliders)
                    Physics.IgnoreCollision(particle.collider, c);
                foreach (Collider c in includedColliders)
                    Physics.IgnoreCollision(particle.collider, c, false);
            }
        }

        void OnFluidReset()
        {
            // A collider array counts as set whenever it is non-null, even when it is empty.
            if (rigidbodyInterpolation != RigidbodyInterpolation.None || collisionDetection != CollisionDetectionMode.Discrete || excludedColliders != null || includedColliders != null)
                StartCoroutine(UpdateRigidbodies());
        }
}
}
