using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BrireTix.Common.Collections;

namespace BrireTix.Fluvio.ObjectModel
{
    /// <summary>
    /// A simple interface that all particle managers derive from.
    /// </summary>
    public interface IParticleManager : IResettable
    {
        /// <summary>
        /// <para>Gets the particle pool.</para>
        /// </summary>
        /// <value>Particle pool</value>
        IList<IFluidParticle> particlePool { get; }
    
        /// <summary>
        /// <para>Gets the particle pool chunked into usable sections.</para>
        /// </summary>
        /// <value>Particle pool</value>
        IEnumerable<IEnumerable<IFluidParticle>> particleChunks { get; }
        
        /// <summary>
        /// <para>Specifies the parent object for all particles.</para>
        /// </summary>
        /// <value>Parent object for all particles</value>
        GameObject parentObject { get; }
        
        /// <summary>
        /// <para>Specifies the spatial data structure for this fluid simulation.</para>
        /// </summary>
        /// <value>Spatial data structure for this fluid simulation</value>
        KdTree kdTree { get; }
        
        /// <summary>
        /// <para>Specifies the maximum number of particles there can be at any given time.</para>
        /// </summary>
        /// <value>Number of particles</value>
        int particleCount { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is initialized.
        /// </summary>
        /// <value><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</value>
        bool isInitialized { get; }

        /// <summary>
        /// Gets a particle.
        /// </summary>
        /// <returns>The particle.</returns>
        IFluidParticle CreateParticle(IFluidEmitter emitter, Vector3 position, Vector3 force);
        
        /// <summary>
        /// Destroys a particle.
        /// </summary>
        void DestroyParticle(IFluidParticle particle, float time);

        /// <summary>
        /// <para>Generates the spatial tree using the particle pool.</para>
        /// </summary>
        void GenerateTree();

        /// <summary>
        /// Generates the particle pool.
        /// </summary>
        void GeneratePool(bool rebuild);

        /// <summary>
        /// Gets the fluid bounds.
        /// </summary>
        /// <returns>The fluid bounds.</returns>
        Bounds GetFluidBounds(float padding);

        /// <summary>
        /// Toggles the debug mode.
        /// </summary>
        /// <param name="toggle">If set to <c>true</c> toggle.</param>
        void ToggleDebug(bool toggle);
    }
}
