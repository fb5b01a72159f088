using UnityEngine;
using BrireTix.Fluvio.ObjectModel;

namespace BrireTix.Fluvio.Solvers
{
    /// <summary>
    /// What a solver knows of one neighbour while solving a particle: the distance between them, the
    /// direction from the neighbour to the particle, their relative velocity and the neighbour's state.
    /// </summary>
    public struct FluidParticlePhysicsInfo
    {
        /// <summary>The solved particle's smoothing distance h, and h cubed.</summary>
        public float smoothingDistance;
        public float smoothingDistanceCubed;
        /// <summary>Distance between the two particles.</summary>
        public float v;
        /// <summary>Unit vector from the neighbour towards the solved particle (zero when they coincide).</summary>
        public Vector3 towards;
        /// <summary>The solved particle's velocity less the neighbour's.</summary>
        public Vector3 velocity;
        public bool surfaceParticle;
        public float mass;
        public float density;
        public float pressure;

        public FluidParticlePhysicsInfo(IFluidParticle particle, IFluidParticle other, float mass)
        {
            smoothingDistance = particle.smoothingDistance;
            smoothingDistanceCubed = smoothingDistance * smoothingDistance * smoothingDistance;
            Vector3 delta = particle.position - other.position;
            v = delta.magnitude;
            towards = v > 0.0f ? delta / v : Vector3.zero;
            velocity = particle.velocity - other.velocity;
            surfaceParticle = other.surfaceParticle;
            this.mass = mass;
            density = other.density;
            pressure = other.pressureGradient;
        }
    }
}
