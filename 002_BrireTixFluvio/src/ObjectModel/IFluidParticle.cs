using UnityEngine;

namespace BrireTix.Fluvio.ObjectModel
{
    /// <summary>
    /// A simple interface that all particle classes derive from.
    /// </summary>
    public interface IFluidParticle : IFluidObject
    {
        /// <summary>
        /// Gets the emitter.
        /// </summary>
        /// <value>The emitter.</value>
        IFluidEmitter emitter { get; set; }

        /// <summary>
        /// Gets the game object.
        /// </summary>
        /// <value>The game object.</value>
        GameObject gameObject { get; }

        /// <summary>
        /// Gets the layer mask.
        /// </summary>
        /// <value>The layer mask.</value>
        int layerMask { get; }

        /// <summary>
        /// Gets the sphere collider.
        /// </summary>
        /// <value>The sphere collider.</value>
        SphereCollider collider { get; }

        /// <summary>
        /// Gets the solver.
        /// </summary>
        /// <value>The solver.</value>
        IFluidSolver solver { get; }

        /// <summary>
        /// Gets the transform.
        /// </summary>
        /// <value>The transform.</value>
        Transform transform { get; }

        /// <summary>
        /// Gets the rigidbody component.
        /// </summary>
        /// <value>The rigidbody.</value>
        Rigidbody rigidbody { get; }

        /// <summary>
        /// Gets the position of the underlying collider + rigidbody component.
        /// </summary>
        /// <value>The position.</value>
        Vector3 position { get; }

        /// <summary>
        /// Gets the velocity of the underlying rigidbody component.
        /// </summary>
        /// <value>The velocity.</value>
        Vector3 velocity { get; }

        /// <summary>
        /// <para>Gets the pressure gradient of this particle. This is the speed of sound in
        /// the fluid squared, times the difference between the particle density and fluid's initial density.</para>
        /// <para>Set this property in plugins if necessary.</para>
        /// </summary>
        /// <value>Pressure gradient</value>
        float pressureGradient { get; set; }

        /// <summary>
        /// Gets the particle life.
        /// </summary>
        /// <value>The particle life.</value>
        float particleLife { get; }

        /// <summary>
        /// <para>Gets the nearest search distance of this particle's nearest neighbors.</para>
        /// <para>Set this in plugins if necessary.</para>
        /// </summary>
        /// <value>Smoothing distance</value>
        float smoothingDistance { get; set; }

        /// <summary>
        /// <para>Gets the particle's viscosity.</para>
        /// <para>Set this in plugins if necessary.</para>
        /// </summary>
        /// <value>Viscosity</value>
        float viscosity { get; set; }

        /// <summary>
        /// <para>Gets the density of the particle.</para>
        /// <para>Set this in plugins if necessary.</para>
        /// </summary>
        /// <value>Density</value>
        float density { get; set; }

        /// <summary>
        /// <para>Gets the color of the particle.</para>
        /// <para>Set this in plugins if necessary.</para>
        /// </summary>
        /// <value>Color</value>
        float color { get; set; }

        /// <summary>
        /// Determines whether this particle is a surface particle.
        /// </summary>
        /// <value><c>true</c> if surface particle; otherwise, <c>false</c>.</value>
        bool surfaceParticle { get; set; }

        /// <summary>
        /// Gets the surface tension.
        /// </summary>
        /// <value>The surface tension.</value>
        float surfaceTension { get; set; }

        /// <summary>
        /// Gets the particle mass.
        /// </summary>
        /// <value>The particle mass.</value>
        float particleMass { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IFluidParticle"/> is initialized.
        /// </summary>
        /// <value><c>true</c> if initialized; otherwise, <c>false</c>.</value>
        bool initialized { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IFluidParticle"/> is sleeping.
        /// </summary>
        /// <value><c>true</c> if sleeping; otherwise, <c>false</c>.</value>
        bool isSleeping { get; }

        /// <summary>
        /// Initialize the particle.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Update the particle. Does nothing if already updated this frame.
        /// </summary>
        void ParticleUpdate();

        /// <summary>
        /// Destroys a particle.
        /// </summary>
        void Die(float time);

        /// <summary>
        /// Clears the emitter. This also destroys the particle.
        /// </summary>
        void ClearEmitter(float time);

        /// <summary>
        /// Destroy the particle now.
        /// </summary>
        void DestroyImmediate();
    }
}
