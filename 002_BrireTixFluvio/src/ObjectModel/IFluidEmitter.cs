using UnityEngine;
using System.Collections.Generic;

namespace BrireTix.Fluvio.ObjectModel
{
    /// <summary>
    /// A simple interface that all emitter classes derive from.
    /// </summary>
    public interface IFluidEmitter : IFluidObject, IRegisterable, IResettable
    {
        /// <summary>
        /// Gets the game object.
        /// </summary>
        /// <value>The game object.</value>
        GameObject gameObject { get; }

        /// <summary>
        /// <para>Gets or sets whether an emitter is emitting.</para>
        /// </summary>
        /// <value><c>true</c> if emitting; otherwise, <c>false</c>.</value>
        bool emit { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is emitting.
        /// </summary>
        /// <value><c>true</c> if this instance is emitting; otherwise, <c>false</c>.</value>
        bool isEmitting { get; }
        
        /// <summary>
        /// <para>Specifies the minimum emission amount. Must be at least 1 to do anything.</para>
        /// </summary>
        /// <value>Amount of particles to emit</value>
        int emission { get; set; }

        /// <summary>
        /// Gets or sets the max particles.
        /// </summary>
        /// <value>The max particles.</value>
        int maxParticles { get; set; }

        /// <summary>
        /// Gets or sets the minimum emit time.
        /// </summary>
        /// <value>The minimum emit time.</value>
        float minEmitTime { get; set; }

        /// <summary>
        /// Gets or sets the initial delay.
        /// </summary>
        /// <value>The initial delay.</value>
        float initialDelay { get; set; }

        /// <summary>
        /// Gets or sets whether this emitter destroys itself when it has reached its max number of particles
        /// and the particle manager cannot create any more particles.
        /// </summary>
        /// <value><c>true</c> if emitter destroys itself on max; otherwise, <c>false</c>.</value>
        bool oneShotOnMax { get; set; }
        
        /// <summary>
        /// <para>Specifies the life of the emission in seconds. If -1, this is endless.</para>
        /// </summary>
        /// <value>Life of the emission</value>
        float emitterLife { get; set; }
        
        /// <summary>
        /// <para>Specifies the life of a particle in seconds.</para>
        /// </summary>
        /// <value>Life of a particle</value>
        float particleLife { get; set; }
        
        /// <summary>
        /// <para>Specifies the amount of jitter added to the particle's life.</para>
        /// </summary>
        /// <value>Particle life jitter</value>
        float particleLifeJitter { get; set; }
        
        /// <summary>
        /// <para>Specifies the force multiplier of emitted particles.</para>
        /// </summary>
        /// <value>Particle emission force multiplier</value>
        float forceMultiplier { get; set; }
        
        /// <summary>
        /// <para>Gets all the particles emitted by this emitter.</para>
        /// </summary>
        /// <value>Emitted particles</value>
        IList<IFluidParticle> particles { get; }

        /// <summary>
        /// Gets the particle count.
        /// </summary>
        /// <value>The particle count.</value>
        int particleCount { get; }

        /// <summary>
        /// Gets the transform.
        /// </summary>
        /// <value>The transform.</value>
        Transform transform { get; }

        /// <summary>
        /// Gets the emission center.
        /// </summary>
        /// <value>The emission center.</value>
        Vector3 emissionCenter { get; }

        /// <summary>
        /// Emits a single particle.
        /// </summary>
        void EmitOne(bool increaseMaxParticles);
        /// <summary>
        /// The overload without an argument emits one particle, leaving maxParticles alone unless
        /// the implementation decides otherwise.
        /// </summary>
        void EmitOne();
        
        /// <summary>
        /// Emits particles.
        /// </summary>
        void Emit(bool emit);
        /// <summary>
        /// Emits using the emitter's current emission amount. The bool overload above sets whether
        /// emission continues, and Emit(int) requests an explicit count. When oneShotOnMax is set
        /// and no more particles can be created, the emitter may destroy itself after one of these
        /// calls.
        /// </summary>
        void Emit();

        /// <summary>
        /// Emits a number of particles.
        /// </summary>
        /// <param name="particles">Number of particles</param>
        void Emit(int particles);
    }
}
