using UnityEngine;
using System;
using System.Collections.Generic;
using BrireTix.Common.Collections;

namespace BrireTix.Fluvio.ObjectModel
{
    /// <summary>
    /// A simple interface that all fluid classes derive from.
    /// </summary>
    public interface IFluid : ICentroid<IFluidParticle>, IRegisterable, IResettable
    {
        /// <summary>
        /// Gets the game object.
        /// </summary>
        /// <value>The game object.</value>
        GameObject gameObject { get; }
        
        /// <summary>
        /// Gets or sets whether this fluid is simulated.
        /// </summary>
        /// <value><c>true</c> if simulated; otherwise, <c>false</c>.</value>
        bool simulated { get; set; }
        
        /// <summary>
        /// Gets or sets whether to simulate this fluid in a separate thread.
        /// </summary>
        /// <value><c>true</c> if simulated in a separate thread; otherwise, <c>false</c>.</value>
        bool multithreaded { get; set; }
        
        /// <summary>
        /// Gets or sets whether this fluid uses gravity.
        /// </summary>
        /// <value><c>true</c> if using gravity; otherwise, <c>false</c>.</value>
        bool useGravity { get; set; }

        /// <summary>
        /// Gets or sets the dimensions to restrict movement to.
        /// </summary>
        /// <value>The dimensions.</value>
        FluidAxes dimensions { get; set; }

        /// <summary>
        /// Gets or sets the collision type.
        /// </summary>
        /// <value>The collision type.</value>
        FluidCollisionType collisionType { get; set; }

        /// <summary>
        /// Gets or sets whether collisions are sent to this fluid.
        /// </summary>
        /// <value>Whether collisions are sent.</value>
        bool sendCollisionMessages { get; set; }

        /// <summary>
        /// Gets or sets the different physic materials that can be used.
        /// </summary>
        /// <value>The physic material.</value>
        PhysicMaterial physicMaterial { get; set; }
        
        /// <summary>
        /// <para>Specifies the layer this fluid uses.
        /// This can be used for collision layering.</para>
        /// </summary>
        /// <value>Rendering layer.</value>
        int layer { get; set; }
        
        /// <summary>
        /// Gets the particle manager for this fluid.
        /// </summary>
        /// <value>Particle manager</value>
        IParticleManager manager { get; }

        // Physical properties
        /// <summary>
        /// <para>Specifies the default smoothing distance, which can be smaller than the minimum
        /// smoothing distance.</para>
        /// </summary>
        /// <value>Initial smoothing distance</value>
        float initialSmoothingDistance { get; set; }

        /// <summary>
        /// <para>Specifies the minimum smoothing distance, which is the largest determined
        /// distance between particles to check for a particle's nearest neighbors.
        /// The larger this is, the more neighbors will be sought.</para>
        /// 
        /// <para>Be careful not to make this smaller than 2r (twice the particle radius), as
        /// this may cause problems.</para>
        /// </summary>
        /// <value>Smoothing distance</value>
        float minSmoothingDistance { get; set; }

        /// <summary>
        /// <para>Specifies the maximum smoothing distance, which is the largest determined
        /// distance between particles to check for a particle's nearest neighbors.
        /// The larger this is, the more neighbors will be sought.</para>
        /// </summary>
        /// <value>Smoothing distance</value>
        float maxSmoothingDistance { get; set; }

        /// <summary>
        /// <para>Specifies the preferred/maximum number of neighbors a particle has in its smoothing distance.</para>
        /// </summary>
        /// <value>Number of particle interactions</value>
        int desiredInteractions { get; set; }

        /// <summary>
        /// <para>Specifies how quickly a particle tries to reach its desired number of interactions.</para>
        /// </summary>
        /// <remarks>
        /// Must be in the range [0, 1].
        /// </remarks>
        /// <value>Adaption speed</value>
        float adaptionSpeed { get; set; }

        /// <summary>
        /// <para>Specifies the mass of each particle.</para>
        /// </summary>
        /// <value>Mass of each particle</value>
        float particleMass { get; set; }

        /// <summary>
        /// <para>Specifies the initial density at which particles appear (in kg/m^2)</para>
        /// </summary>
        /// <value>Initial density</value>
        float initialDensity { get; set; }

        /// <summary>
        /// <para>Specifies how "viscous/thick" the fluid is.</para>
        /// From honey to water.
        /// </summary>
        /// <value>Viscosity</value>
        float viscosity { get; set; }

        // Secondary properties
        /// <summary>
        ///  <para>Specifies the surface tension of this fluid.</para>
        /// </summary>
        /// <value>Surface tension</value>
        float surfaceTension { get; set; }
        
        /// <summary>
        ///  <para>Specifies the speed of sound this fluid (m/s) for pressure calculations.</para>
        /// </summary>
        /// <value>Speed of sound</value>
        float speedOfSound { get; set; }
        
        /// <summary>
        /// <para>Specifies the initial force of particles. This can be gravity, too.</para>
        /// </summary>
        /// <value>Interactive force</value>
        Vector3 interactiveForce { get; set; }
        
        /// <summary>
        /// <para>Specifies the damping of particles.</para>
        /// The higher the value, the slower the particles speed up.
        /// 
        /// Must be in the range [0, 1].
        /// </summary>
        /// <value>Particle damping</value>
        float damping { get; set; }
        
        /// <summary>
        /// <para>Specifies the prefab to use for particle generation.</para>
        /// 
        /// This will disable the built-in particle preview.
        /// 
        /// Any emitter referenced by the prefab will have all of its simulation properties synced with this fluid.
        /// </summary>
        /// <value>Particle prefab</value>
        GameObject particlePrefab { get; set; }

        /// <summary>
        /// Gets or sets the rendering material.
        /// </summary>
        /// <value>Material</value>
        Material material { get; set; }

        /// <summary>
        /// Gets the materials.
        /// </summary>
        /// <value>The materials.</value>
        IList<Material> materials { get; }

        /// <summary>
        /// Gets a material.
        /// </summary>
        /// <value>The material.</value>
        Material GetMaterial(int index);

        /// <summary>
        /// Gets the material count.
        /// </summary>
        /// <value>The material count.</value>
        int materialCount { get; }

        /// <summary>
        /// Sets the materials.
        /// </summary>
        /// <param name="materials">The materials.</param>
        /// <exception cref="ArgumentNullException"><paramref name="materials"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">One of the materials is <c>null</c>.</exception>
        void SetMaterials(IList<Material> materials);

        /// <summary>
        /// Sets a material.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="material">Material.</param>
        /// <exception cref="ArgumentOutOfRangeException">Index is greater than material count or less than 0.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="material"/> is <c>null</c>.</exception>
        void SetMaterial(int index, Material material);

        /// <summary>
        /// Clears the materials. This will cause an exception on render.
        /// </summary>
        void ClearMaterials();

        /// <summary>
        /// Gets or sets the number of frames to wait before updating the KD tree again.
        /// </summary>
        /// <value>The tree update frequency.</value>
        int treeUpdateFrequency { get; set; }

        /// <summary>
        /// Creates a particle.
        /// </summary>
        /// <returns>The particle.</returns>
        IFluidParticle CreateParticle(IFluidEmitter emitter, Vector3 position, Vector3 force);

        /// <summary>
        /// Destroys a particle.
        /// </summary>
        void DestroyParticle(IFluidParticle particle);

        /// <summary>
        /// Destroys a particle after a number of seconds have elapsed.
        /// </summary>
        void DestroyParticle(IFluidParticle particle, float time);

        /// <summary>
        /// <para>Puts the fluid simulation to sleep.</para>
        /// All of its particles are dead until the nearest emitter (if any) is emitting.
        /// </summary>
        void Sleep();

        /// <summary>
        /// Gets a value indicating whether this <see cref="IFluid"/> is sleeping.
        /// </summary>
        /// <value><c>true</c> if sleeping; otherwise, <c>false</c>.</value>
        bool isSleeping { get; }

        /// <summary>
        /// Gets or sets the collider size.
        /// </summary>
        /// <value>The collider size.</value>
        float colliderSize { get; set; }

        /// <summary>
        /// <para>Gets the emitters associated with this fluid simulation.</para>
        /// </summary>
        /// <value>All emitters associated with this fluid simulation</value>
        IEnumerable<IFluidEmitter> emitters { get; }

        /// <summary>
        /// <para>Gets the particles associated with this fluid simulation.</para>
        /// </summary>
        /// <value>All particles associated with this fluid simulation</value>
        IList<IFluidParticle> particles { get; }

        /// <summary>
        /// Gets the emitter count.
        /// </summary>
        /// <value>The emitter count.</value>
        int emitterCount { get; }

        /// <summary>
        /// Gets the particle count.
        /// </summary>
        /// <value>The particle count.</value>
        int particleCount { get; }

        /// <summary>
        /// Gets the plugin count.
        /// </summary>
        /// <value>The plugin count.</value>
        int pluginCount { get; }

        /// <summary>
        /// Gets the fluid bounds.
        /// </summary>
        /// <returns>The fluid bounds.</returns>
        Bounds GetFluidBounds();

        /// <summary>
        /// Gets the fluid bounds.
        /// </summary>
        /// <returns>The fluid bounds.</returns>
        Bounds GetFluidBounds(float padding);

        /// <summary>
        /// Starts the plugin.
        /// </summary>
        void StartPlugin(IFluidPlugin plugin);

        /// <summary>
        /// Stops the plugin.
        /// </summary>
        void StopPlugin(IFluidPlugin plugin);

        /// <summary>
        /// Starts all plugins.
        /// </summary>
        void StartAllPlugins();
        
        /// <summary>
        /// Stops all plugins.
        /// </summary>
        void StopAllPlugins();

        /// <summary>
        /// Gets the plugin.
        /// </summary>
        /// <returns>The plugin.</returns>
        T GetPlugin<T>() where T : IFluidPlugin;

        /// <summary>
        /// Gets the equal or derived plugins.
        /// </summary>
        /// <returns>The plugin.</returns>
        IEnumerable<T> GetPlugins<T>() where T : IFluidPlugin;

        /// <summary>
        /// Gets all the plugins.
        /// </summary>
        /// <returns></returns>
        IEnumerable<IFluidPlugin> GetAllPlugins();
    }
}
