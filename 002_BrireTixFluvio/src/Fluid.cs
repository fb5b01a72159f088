namespace BrireTix.Fluvio
{
	using UnityEngine;
	using ObjectModel;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Common.Threading;

	/// <summary>
	/// Solves fluid dynamics on a collection of particles.
	/// <para>Use the base interface for settings-related accesses.</para>
	/// </summary>
	public class Fluid : FluvioBase, ICentroid<IFluidParticle>, IFluid, IRegisterable, IResettable
	{
		/// <summary>
		/// Whether the fluid is multithreaded.
		/// The number of threads is based on the amount of processor threads.
		/// Faster processors will perform significantly better.
		/// </summary>
		[SerializeField]
		private bool mMultithreaded = false;

		/// <summary>
		/// The simulation dimensions.
		/// The fluid will be less accurate when you reduce the simulation space.
		/// The upside is higher performance.
		/// </summary>
		[SerializeField]
		private FluidAxes mDimensions;

		/// <summary>
		/// The physics material for the particles.
		/// </summary>
		[SerializeField]
		private PhysicMaterial mPhysicMaterial = null;

		/// <summary>
		/// The consolidated layer of all particles.
		/// </summary>
		[SerializeField]
		private int mLayer = 0;

		/// <summary>
		/// The particle manager.
		/// </summary>
		[SerializeField]
		private FluidParticleManager mManager = null;

		/// <summary>
		/// The particle model.
		/// Leave blank for a sphere collider.
		/// </summary>
		[SerializeField]
		private GameObject mParticlePrefab = null;

		/// <summary>
		/// The materials of the particles.
		/// The are applied in a round-robin fashion.
		/// </summary>
		[SerializeField]
		private Material[] mMaterials = null;

		/// <summary>
		/// The fluid emitters.
		/// </summary>
		[SerializeField]
		private HashSet<IFluidEmitter> mEmitters = new HashSet<IFluidEmitter>();

		/// <summary>
		/// The fluid particles.
		/// </summary>
		[SerializeField]
		private List<IFluidParticle> mParticles = new List<IFluidParticle>();

		/// <summary>
		/// The fluid plugins.
		/// </summary>
		[SerializeField]
		private HashSet<IFluidPlugin> mPlugins = new HashSet<IFluidPlugin>();

		/// <summary>
		/// Whether this fluid is simulated or not.
		/// </summary>
		[SerializeField]
		private bool mSimulated = true;

		/// <summary>
		/// Whether fluid will apply gravity or not.
		/// </summary>
		[SerializeField]
		private bool mUseGravity = true;

		/// <summary>
		/// The collision type.
		/// All - this particle will collider with all colliders in the scene.
		/// None - this particle has no collision.
		/// Others - this particle collides with any colliders not labeled with its layer.
		/// Self - this particle only collides with particles that share its layer.
		/// Note: This is an expensive operation when swapping between All and None.
		/// </summary>
		[SerializeField]
		private FluidCollisionType mCollisionType = FluidCollisionType.All;

		/// <summary>
		/// Whether collisions are messaged to this fluid.
		/// </summary>
		[SerializeField]
		private bool mSendCollisionMessages = true;

		/// <summary>
		/// The initial smoothing distance for the particle system.
		/// </summary>
		[SerializeField]
		private float mInitialSmoothingDistance = 12f;

		/// <summary>
		/// The minimum smoothing distance. The solver will never go below this amount.
		/// </summary>
		[SerializeField]
		private float mMinSmoothingDistance = 10f;

		/// <summary>
		/// The maximum smoothing distance. The solver will never go above this amount.
		/// </summary>
		[SerializeField]
		private float mMaxSmoothingDistance = 14f;

		/// <summary>
		/// The desired number of interactions for smoothing distance adaptive routine.
		/// </summary>
		[SerializeField]
		private int mDesiredInteractions = 8;

		/// <summary>
		/// The speed of the smoothing adaption routine.
		/// </summary>
		[SerializeField]
		private float mAdaptionSpeed = .05f;

		/// <summary>
		/// The uniform particle mass for the particle system.
		/// </summary>
		[SerializeField]
		private float mParticleMass = 1f;

		/// <summary>
		/// The reference density of the particle system in kg/cubic meter.
		/// </summary>
		[SerializeField]
		private float mInitialDensity = 1000f;

		/// <summary>
		/// The viscosity of the particle system.
		/// </summary>
		[SerializeField]
		private float mViscosity = .05f;

		/// <summary>
		/// The surface tension of the particle system.
		/// </summary>
		[SerializeField]
		private float mSurfaceTension = 10f;

		/// <summary>
		/// The speed of sound in the fluid medium (i.e. 343 meters per second
		/// is the speed of sound in dry air).
		/// </summary>
		[SerializeField]
		private float mSpeedOfSound = 1500f;

		/// <summary>
		/// Extra force the is applied globally to all particles.
		/// </summary>
		[SerializeField]
		private Vector3 mInteractiveForce = Vector3.zero;

		/// <summary>
		/// The damping value of the momentum lost during a collision.
		/// Keep this between 0 and 1.
		/// </summary>
		[SerializeField]
		private float mDamping = 1f;

		/// <summary>
		/// The frame update frequency for the update tree.
		/// Lower the number for a more fluid-like simulation.
		/// </summary>
		[SerializeField]
		private int mTreeUpdateFrequency = 1;

		/// <summary>
		/// The collider size. Set this to store the size.
		/// This value does not change anything during runtime.
		/// </summary>
		[SerializeField]
		private float mColliderSize = .0125f;

		/// <summary>
		/// Whether emitters are paused or not.
		/// </summary>
		private bool mSleeping = false;

		/// <summary>
		/// The number of particles.
		/// </summary>
		private int mParticleCount = 0;

		/// <summary>
		/// The number of emitters.
		/// </summary>
		private int mEmitterCount = 0;

		/// <summary>
		/// The number of plugins.
		/// </summary>
		private int mPluginCount = 0;

		[HideInInspector]
		public bool materialsFoldout_EDITOR = false;
		[HideInInspector]
		public int foldoutSize_EDITOR = 0;

		/// <summary>
		/// Used for the multithreaded particle update. Do not use.
		/// </summary>
		private List<System.Action> tasks = new List<System.Action>();

		private static VersionInfo mTrialInfo = null;

		// Main
		GameObject IFluid.gameObject { get { return this != null ? gameObject : null; } }

		/// <summary>
		/// Triggered by the editor. Draws the orange dots found around the fluid panels.
		/// </summary>
		private void OnDrawGizmos()
		{
			FluvioGizmos.DrawFluidGizmo(transform.position);
		}

		/// <summary>
		/// Initialize the manager.
		/// </summary>
		void Awake()
		{
			// The manager is created in Awake, so the manager-backed members (GetFluidBounds,
			// CreateParticle, DestroyParticle) are not usable before Awake has run.
			mManager = new FluidParticleManager(this);
		}

		/// <summary>
		/// Run once per fixed frame. 
		/// Calls the FluidIntegrate and FluidUpdate methods after the tree has been updated.
		/// </summary>
		void FixedUpdate()
		{
			#region Check version.

			// Check the version.	
			CheckTrial();
			#endregion

			// Initialize the tree update coroutine.
			if (!mInitialized)
			{
				// Start the integration and update processes.
				StartCoroutine(TreeUpdate());
				// Guarantees a single TreeUpdate coroutine per fluid, however many fixed updates
				// run.
				mInitialized = true;
			}

			if (simulated)
			{
				// Fluid is sleeping, ignore this frame.
				if (mSleeping)
				{
					// A sleep request skips exactly one fixed update. The flag is cleared here, so
					// the next fixed step simulates again unless Sleep is called again.
					mSleeping = false;
					return;
				}

				// The threading mode is read every fixed step, so it can be toggled at runtime.
				if (multithreaded)
					FluidUpdate_MultiThread();
				else
					FluidUpdate_SingleThread();
			}
		}

		/// <summary>
		/// Stop the tree update coroutine; FixedUpdate starts it again once the fluid is enabled.
		/// </summary>
		void OnDisable()
		{
			StopAllCoroutines();
			mInitialized = false;
		}

		/// <summary>
		/// Destroy the particles when the fluid is destroyed.
		/// </summary>
		void OnDestroy()
		{
			// Destroys the manager's parent object immediately when the fluid goes away. The guard
			// covers a fluid whose Awake never ran.
			if (mManager != null)
				DestroyImmediate(mManager.parentObject);
		}

		private bool multi = false;
		private IEnumerable<IEnumerable<IFluidParticle>> taskChunks = null;
		private bool mInitialized = false;

		/// <summary>
		/// Multithreaded fluid update method.
		/// </summary>
		void FluidUpdate_MultiThread()
		{
			// The task list is rebuilt on the first frame of each multithreaded run and whenever the
			// manager's chunks change, from the chunks that exist at that moment. Other frames reuse
			// the same delegates and start one thread per chunk.
			if (!multi || taskChunks != manager.particleChunks)
			{
				if (!multi)
					Debug.LogWarning("Fluvio: Multithreaded fluids are still under testing and may degrade performance. (" + name + ")");

				tasks.Clear();
				taskChunks = manager.particleChunks;

				foreach (var tChunk in manager.particleChunks)
				{
					// Copy the loop variable so each delegate captures its own chunk. Under older
					// C# compilers every closure would otherwise share the one foreach variable
					// and all end up with the last chunk.
					var chunk = tChunk;
					tasks.Add(delegate()
					{
						foreach (var particle in chunk)
							particle.ParticleUpdate();
					});
				}

				multi = true;
			}

			// Run child threads and wait until all of them have finished.
			int pending = tasks.Count;
			if (pending > 0)
			{
				using (var done = new System.Threading.ManualResetEvent(false))
				{
					foreach (var task in tasks)
					{
						var work = task;
						System.Action wrapped = delegate()
						{
							try
							{
								work();
							}
							finally
							{
								if (System.Threading.Interlocked.Decrement(ref pending) == 0)
									done.Set();
							}
						};
						ThreadUtility.CreateThread(wrapped);
					}
					done.WaitOne();
				}
			}
		}

		/// <summary>
		/// Singlethreaded fluid update method.
		/// </summary>
		void FluidUpdate_SingleThread()
		{
			// Make sure this doesn't run anymore.
			if (multi)
				multi = false;

			// The single-threaded path walks the manager's pool, not mParticles, so it updates
			// whatever the manager holds, whether or not it is registered here.
			foreach (var particle in manager.particlePool)
				particle.ParticleUpdate();
		}

		/// <summary>
		/// Routine for how often to update the update tree.
		/// </summary>
		IEnumerator TreeUpdate()
		{
			// The rebuild loop only runs while the component is enabled. OnDisable stops it and
			// clears mInitialized, so FixedUpdate starts it again after re-enabling.
			while (this.enabled)
			{
				// Wait a fixed amount of updates before running.
				if (simulated)
				{
					// Fluid is sleeping, ignore this frame.
					if (mSleeping)
						yield return new WaitForFixedUpdate();

					// The tree is regenerated before plugins get OnTreeUpdate, so plugins always
					// see the freshly built tree.
					manager.GenerateTree();

					foreach (var plugin in mPlugins)
						plugin.SendMessage("OnTreeUpdate", SendMessageOptions.DontRequireReceiver);

					// Waits treeUpdateFrequency fixed steps between rebuilds. With a value of 3
					// the tree is rebuilt, then three fixed steps pass, so there is one rebuild
					// every third step.
					for (int i = 0; i < Mathf.Max(1, treeUpdateFrequency); i++)
					{
						yield return new WaitForFixedUpdate();
					}
				}
				else
				{
					yield return new WaitForFixedUpdate();
				}
			}
		}

		/// <summary>
		/// Changes the state of a plugin.
		/// Shared method between "Start" and "Stop" methods.
		/// </summary>
		void ChangePluginState_INTERNAL(IFluidPlugin plugin, bool state, bool all)
		{
			// Nothing is changed when no plugins are registered. An unregistered plugin is also
			// left untouched.
			if (mPluginCount == 0)
				return;

			if (all)
			{
				foreach (var singlePlugin in mPlugins)
					singlePlugin.active = state;
			}
			else
			{
				if (mPlugins.Contains(plugin))
					plugin.active = state;
			}
		}

		/// <summary>
		/// Find particles that meet a minimum neighbor count requirement.
		/// The number of interactions is variable to ensure optimum results.
		/// </summary>
		/// <param name="candidates">The candidates.</param>
		/// <param name="i">The maximum number of neighbors.</param>
		private void FindCandidates_INTERNAL(ref List<IFluidParticle> candidates, int i)
		{
			int minNeighbors = -1;
			bool foundCandidate = false;
			var particleList = mParticles;

			foreach (var particle in particleList)
			{
				// Inactive particles are never candidates.
				if (!particle.gameObject.active)
					continue;

				// Only active particles with at least i neighbours are collected. i is
				// desiredInteractions when called from FindCentroid_INTERNAL.
				if (particle.solver.neighborCount < i)
				{
					minNeighbors = Mathf.Max(particle.solver.neighborCount, i - 1);
				}
				else
				{
					foundCandidate = true;
					candidates.Add(particle);
					if (!foundCandidate)
						FindCandidates_INTERNAL(ref candidates, minNeighbors);
				}
			}
		}

		/// <summary>
		/// Finds the centroid.
		/// </summary>
		private IFluidParticle FindCentroid_INTERNAL(ICollection<IFluidParticle> particleList,
			int minNeighbors)
		{
			List<IFluidParticle> candidates = new List<IFluidParticle>();
			IFluidParticle centroid = null;

			// Populate list.
			if (particleCount > 0)
				FindCandidates_INTERNAL(ref candidates, desiredInteractions);
			else
				return null;

			// A lone candidate is preset as the centroid. The loop below skips it, so it is
			// returned without the distance test or the minNeighbors filter.
			if (candidates.Count == 1)
				centroid = candidates[0];

			// If candidates are found, procede.
			if (candidates.Count > 0)
			{
				// Sentinel for the smallest summed distance. A candidate whose sum is 999999 or
				// more never becomes the centroid.
				float minimalDistance = 999999f;

				foreach (var candidate in candidates)
				{
					if (!candidate.gameObject.active)
						continue;

					if (candidate == centroid)
						continue;

					// Candidates below the caller's minimum neighbour count are ignored. With the
					// default of 0, none are filtered here.
					if (candidate.solver.neighborCount < minNeighbors)
						continue;
						

					float distance = 0;
					foreach (var particle in candidate.solver.neighbors)
					{
						if (!particle.gameObject.active)
							continue;

						// Squared lengths avoid a square root per neighbour. Neighbours at
						// distances 3 and 4 add 9 + 16 = 25, and the candidate with the smallest
						// sum wins.
						distance += (particle.position - candidate.position).sqrMagnitude;
					}
					if (distance < minimalDistance)
					{
						minimalDistance = distance;
						centroid = candidate;
					}
				}
			}
			return centroid;
		}

		/// <summary>
		/// Registers the emitter_ INTERNAL.
		/// </summary>
		/// <param name="emitter">The emitter.</param>
		/// <param name="addObject">if set to <c>true</c> [add object].</param>
		private void RegisterEmitter_INTERNAL(IFluidEmitter emitter, bool addObject)
		{
			// A null set, for example after failed deserialization, makes registration a no-op.
			if (mEmitters == null)
				return;

			// Add reference.
			if (addObject && !mEmitters.Contains(emitter))
			{
				mEmitters.Add(emitter);
				mEmitterCount++;
			}
			else if( !addObject && mEmitters.Contains(emitter))
			{
				mEmitters.Remove(emitter);
				mEmitterCount--;
			}
		}

		/// <summary>
		/// Registers the particle_ INTERNAL.
		/// </summary>
		/// <param name="particle">The particle.</param>
		/// <param name="addObject">if set to <c>true</c> [add object].</param>
		private void RegisterParticle_INTERNAL(IFluidParticle particle, bool addObject)
		{
			// Add reference.
			if (addObject && !mParticles.Contains(particle))
			{
				mParticles.Add(particle);
				mParticleCount++;
				// Registration sets the particle's back-reference; deregistration clears it to
				// null.
				particle.fluid = this;
			}
			else if( !addObject && mParticles.Contains(particle))
			{
				mParticles.Remove(particle);
				mParticleCount--;
				particle.fluid = null;
			}
		}

		/// <summary>
		/// Registers the plugin_ INTERNAL.
		/// </summary>
		/// <param name="plugin">The plugin.</param>
		/// <param name="addObject">if set to <c>true</c> [add object].</param>
		private void RegisterPlugin_INTERNAL(IFluidPlugin plugin, bool addObject)
		{
			// Add reference.
			if (addObject && !mPlugins.Contains(plugin))
			{
				mPlugins.Add(plugin);
				mPluginCount++;
				// As with particles, the plugin's fluid reference is owned by registration and
				// cleared on removal.
				plugin.fluid = this;
			}
			else if(!addObject && mPlugins.Contains(plugin))
			{
				mPlugins.Remove(plugin);
				mPluginCount--;
				plugin.fluid = null;
			}
		}

		/// <summary>
		/// Verifies that the version is acceptable.
		/// </summary>
		public static void CheckTrial()
		{
			if (VersionInfo.isTrial && !mTrialInfo)
			{
				// A hidden, randomly named game object holds the single version component. The
				// static field keeps it from being created again while it exists.
				mTrialInfo = new GameObject(UnityEngine.Random.Range(0F, float.MaxValue).GetHashCode().ToString())
				{
					hideFlags = HideFlags.HideInHierarchy
				}.AddComponent<VersionInfo>();
			}
		}

		/// <summary>
		/// Find the specified fluid.
		/// </summary>
		/// <param name="name">The name of the fluid.</param>
		/// <returns>First fluid found with the specified name.</returns>
		public static IFluid Find(string name)
		{
			// Returns the first match in scene enumeration order. With duplicate names, which one
			// is returned depends on that order.
			UnityEngine.Object[] fluids = FindSceneObjectsOfType(typeof(Fluid));
			// Match fluid names.
			foreach (UnityEngine.Object fluid in fluids)
				if (fluid.name == name)
					return (IFluid)fluid;
			return null;
		}

		/// <summary>
		/// Finds all fluids with the specified name.
		/// </summary>
		/// <param name="name">The name of the fluids.</param>
		/// <returns>All fluids found with the specified name.</returns>
		public static IFluid[] FindAll(string name)
		{
			UnityEngine.Object[] fluids = FindSceneObjectsOfType(typeof(Fluid));
			List<IFluid> list = new List<IFluid>();
			// Match fluid names.
			foreach (UnityEngine.Object fluid in fluids)
				if (fluid.name == name)
					list.Add((IFluid)fluid);

			return list.ToArray();
		}

		/// <summary>
		/// Returns all fluids in the scene.
		/// </summary>
		/// <returns>All fluids in the scene.</returns>
		public static IFluid[] All()
		{
			return Array.ConvertAll<UnityEngine.Object, IFluid>(FindSceneObjectsOfType(typeof(Fluid)), f => (IFluid)f);
		}

		/// <summary>
		/// Gets the bounds containing all enabled particles. These bounds can be used
		/// for refining the simulation space.
		/// </summary>
		/// <remarks>The more activated particles, the slower this runs.</remarks>
		/// <returns>Bounds containing all particles.</returns>
		public Bounds GetFluidBounds()
		{
			// Zero padding gives the tight bounds of the enabled particles.
			return manager.GetFluidBounds(0);
		}

		/// <summary>
		/// Gets the bounds containing all enabled particles. These bounds can be used
		/// for refining the simulation space.
		/// </summary>
		/// <remarks>The more activated particles, the slower this runs.</remarks>
		/// <returns>Bounds containing all particles.</returns>
		public Bounds GetFluidBounds(float padding)
		{
			return manager.GetFluidBounds(padding);
		}

		/// <summary>
		/// Creates a new particle. Use an emitter to call this.
		/// </summary>
		/// <param name="emitter">The emitter.</param>
		/// <param name="position">The position.</param>
		/// <param name="force">The force.</param>
		/// <returns>The created particle.</returns>
		public IFluidParticle CreateParticle(IFluidEmitter emitter, Vector3 position, Vector3 force)
		{
			return manager.CreateParticle(emitter, position, force);
		}

		/// <summary>
		/// Destroys a particle immediately.
		/// This method is usually called on internal particle collision and OnDestroy().
		/// </summary>
		/// <param name="particle">The particle to destroy.</param>
		public void DestroyParticle(IFluidParticle particle)
		{
			manager.DestroyParticle(particle, 0);
		}

		/// <summary>
		/// Destroys a particle immediately with a delay.
		/// This method is usually called on internal particle collision and OnDestroy().
		/// </summary>
		/// <param name="particle">The particle to destroy.</param>
		/// <param name="time">The amount of time in seconds.</param>
		public void DestroyParticle(IFluidParticle particle, float time)
		{
			manager.DestroyParticle(particle, time);
		}

		/// <summary>
		/// Starts the specified plugin.
		/// </summary>
		/// <param name="plugin">The plugin.</param>
		public void StartPlugin(IFluidPlugin plugin)
		{
			ChangePluginState_INTERNAL(plugin, true, false);
		}

		/// <summary>
		/// Stops the specified plugin.
		/// </summary>
		/// <param name="plugin">The plugin.</param>
		public void StopPlugin(IFluidPlugin plugin)
		{
			ChangePluginState_INTERNAL(plugin, false, false);
		}

		/// <summary>
		/// Starts all plugins.
		/// </summary>
		public void StartAllPlugins()
		{
			ChangePluginState_INTERNAL(null, true, true);
		}

		/// <summary>
		/// Stops all plugins.
		/// </summary>
		public void StopAllPlugins()
		{
			ChangePluginState_INTERNAL(null, false, true);
		}

		/// <summary>
		/// Gets a plugin matching the type specified.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns>The first occurrence of the specified plugin.</returns>
		public T GetPlugin<T>() where T : IFluidPlugin
		{
			if (mPluginCount == 0)
				return default(T);

			List<IFluidPlugin> list = new List<IFluidPlugin>(mPlugins);
			// Find returns null when nothing matches, so a reference type T gets null.
			return (T)list.Find(p => p is T);
		}

		/// <summary>
		/// Gets all plugins matching the type specified.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns>All plugins found with the specified object.</returns>
		public IEnumerable<T> GetPlugins<T>() where T : IFluidPlugin
		{
			// Returns null, not an empty sequence, when no plugins are registered.
			if (mPluginCount == 0)
				return null;

			List<IFluidPlugin> list = new List<IFluidPlugin>(mPlugins);
			var arr = list.FindAll(p => p is T).ToArray();
			return Array.ConvertAll<IFluidPlugin, T>(arr, p => (T)p);
		}

		/// <summary>
		/// Gets all plugins.
		/// </summary>
		/// <returns>All plugins attached to this fluid.</returns>
		public IEnumerable<IFluidPlugin> GetAllPlugins()
		{
			// Returns the live set. Callers enumerating it must not register or deregister plugins
			// meanwhile.
			return mPlugins;
		}

		/// <summary>
		/// Gets the material at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>The material.</returns>
		public Material GetMaterial(int index)
		{
			if (mMaterials == null)
			{
				// With no materials, index 0 yields null and any other index throws. A negative
				// index passes the length check and fails at the array access with
				// IndexOutOfRangeException.
				if (index == 0)
					return null;

				throw new System.ArgumentException(index.ToString());
			}

			if (index >= mMaterials.Length)
				throw new System.ArgumentException(index.ToString());

			return mMaterials[index];
		}

		/// <summary>
		/// Sets the materials.
		/// </summary>
		/// <param name="materials">The materials.</param>
		public void SetMaterials(IList<Material> materials)
		{
			// The cast throws InvalidCastException unless the list is a Material array. The array
			// reference itself is stored, so later changes by the caller show through.
			mMaterials = (Material[])materials;
		}

		/// <summary>
		/// Sets the material at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="material">The material.</param>
		public void SetMaterial(int index, Material material)
		{
			if (mMaterials == null)
			{
				// After creating a one-element array, execution falls through to the bounds check
				// and the assignment below.
				if (index == 0)
					mMaterials = new Material[] { material };
				else
					throw new System.ArgumentException(index.ToString());
			}
			
			if (index >= mMaterials.Length)
				throw new System.ArgumentException(index.ToString());

			mMaterials[index] = material;
		}

		/// <summary>
		/// Clears the materials.
		/// </summary>
		public void ClearMaterials()
		{
			mMaterials = null;
		}

		/// <summary>
		/// Delays all emitters. Useful for disabling emitters over time.
		/// </summary>
		public void Sleep()
		{
			mSleeping = true;
		}

		/// <summary>
		/// Whether emitters are simulated or not.
		/// </summary>
		public bool simulated
		{
			get
			{
				return mSimulated;
			}
			set
			{
				mSimulated = value;
			}
		}

		/// <summary>
		/// Whether updates are multithreaded.
		/// </summary>
		public bool multithreaded
		{
			get
			{
				return mMultithreaded;
			}
			set
			{
				mMultithreaded = value;
			}
		}

		/// <summary>
		/// Whether gravity is applied or not.
		/// </summary>
		public bool useGravity
		{
			get
			{
				return mUseGravity;
			}
			set
			{
				mUseGravity = value;
			}
		}

		/// <summary>
		/// The simulation axes of all particles.
		/// </summary>
		public FluidAxes dimensions
		{
			get
			{
				return mDimensions;
			}
			set
			{
				mDimensions = value;
			}
		}

		/// <summary>
		/// The collision type of all particles.
		/// </summary>
		public FluidCollisionType collisionType
		{
			get
			{
				return mCollisionType;
			}
			set
			{
				switch (value)
				{
					case FluidCollisionType.All:
						// Unity has 32 layers, so each branch rewrites the fluid layer's collision
						// with every layer.
						for (int i = 0; i < 32; i++)
						{
							Physics.IgnoreLayerCollision(this.layer, i, false);
						}
						break;
					case FluidCollisionType.None:
						for (int i = 0; i < 32; i++)
						{
							Physics.IgnoreLayerCollision(layer, i, true);
						}
						// Choosing None also turns collision messages off. Switching to another
						// type does not turn them back on.
						sendCollisionMessages = false;
						break;
					case FluidCollisionType.Others:
						for (int i = 0; i < 32; i++)
						{
							Physics.IgnoreLayerCollision(this.layer, i, false);
						}
						// this.layer and layer are the same value, so this only ignores collisions
						// within the fluid's own layer.
						Physics.IgnoreLayerCollision(this.layer, layer, true);
						break;
					case FluidCollisionType.Self:
						for (int i = 0; i < 32; i++)
						{
							Physics.IgnoreLayerCollision(this.layer, i, true);
						}
						// Self ignores every layer first, then re-enables only the fluid's own
						// layer.
						Physics.IgnoreLayerCollision(this.layer, layer, false);
						break;
					default:
						break;
				}
				// The stored type changes after the physics matrix is updated. The settings apply
				// to the layer current at this moment, not to a layer set later.
				mCollisionType = value;
			}
		}

		/// <summary>
		/// Whether collision messages are allowed or not.
		/// </summary>
		public bool sendCollisionMessages
		{
			get
			{
				return mSendCollisionMessages;
			}
			set
			{
				mSendCollisionMessages = value;
			}
		}

		/// <summary>
		/// The physics material for collision.
		/// </summary>
		public PhysicMaterial physicMaterial
		{
			get
			{
				return mPhysicMaterial;
			}
			set
			{
				mPhysicMaterial = value;
			}
		}

		/// <summary>
		/// The collider materials affected for the particle's layer.
		/// </summary>
		public int layer
		{
			get
			{
				return mLayer;
			}
			set
			{
				mLayer = value;
				// Keeps the game object's layer equal to the stored layer. Set the layer before
				// collisionType, which reads it.
				gameObject.layer = value;
			}
		}

		/// <summary>
		/// The process manager.
		/// </summary>
		public IParticleManager manager
		{
			get
			{
				return mManager;
			}
		}

		/// <summary>
		/// The desired smoothing distance of this fluid.
		/// </summary>
		public float initialSmoothingDistance
		{
			get
			{
				return mInitialSmoothingDistance;
			}
			set
			{
				mInitialSmoothingDistance = value;
			}
		}

		/// <summary>
		/// The minimum allowed smoothing distance.
		/// </summary>
		public float minSmoothingDistance
		{
			get
			{
				return mMinSmoothingDistance;
			}
			set
			{
				mMinSmoothingDistance = value;
			}
		}

		/// <summary>
		/// The maximum allowed smoothing distance.
		/// </summary>
		public float maxSmoothingDistance
		{
			get
			{
				return mMaxSmoothingDistance;
			}
			set
			{
				mMaxSmoothingDistance = value;
			}
		}

		/// <summary>
		/// The desired number of interactions per particle per update.
		/// </summary>
		public int desiredInteractions
		{
			get
			{
				return mDesiredInteractions;
			}
			set
			{
				mDesiredInteractions = value;
			}
		}

		/// <summary>
		/// The rate at which smoothing distance shifts.
		/// </summary>
		public float adaptionSpeed
		{
			get
			{
				return mAdaptionSpeed;
			}
			set
			{
				mAdaptionSpeed = value;
			}
		}

		/// <summary>
		/// In kilograms.
		/// </summary>
		public float particleMass
		{
			get
			{
				return mParticleMass;
			}
			set
			{
				mParticleMass = value;
			}
		}

		/// <summary>
		/// In kg/cubic meter.
		/// </summary>
		public float initialDensity
		{
			get
			{
				return mInitialDensity;
			}
			set
			{
				mInitialDensity = value;
			}
		}

		/// <summary>
		/// A viscosity algorithm based on the SPH.
		/// </summary>
		public float viscosity
		{
			get
			{
				return mViscosity;
			}
			set
			{
				mViscosity = value;
			}
		}

		/// <summary>
		/// A form of surface tension.
		/// </summary>
		public float surfaceTension
		{
			get
			{
				return mSurfaceTension;
			}
			set
			{
				mSurfaceTension = value;
			}
		}

		/// <summary>
		/// The dynamic speed of sound in the fluid medium.
		/// </summary>
		public float speedOfSound
		{
			get
			{
				return mSpeedOfSound;
			}
			set
			{
				mSpeedOfSound = value;
			}
		}

		/// <summary>
		/// The amount of force that exerted on each particle every step.
		/// </summary>
		public Vector3 interactiveForce
		{
			get
			{
				return mInteractiveForce;
			}
			set
			{
				mInteractiveForce = value;
			}
		}

		/// <summary>
		/// The velocity maintanence on collision from other rigidbodies.
		/// </summary>
		public float damping
		{
			get
			{
				return mDamping;
			}
			set
			{
				mDamping = value;
			}
		}

		/// <summary>
		/// The particle prefab that builds the fluid.
		/// </summary>
		public GameObject particlePrefab
		{
			get
			{
				return mParticlePrefab;
			}
			set
			{
				mParticlePrefab = value;
			}
		}

		/// <summary>
		/// The material used for the particle prefab.
		/// </summary>
		public Material material
		{
			get
			{
				if (mMaterials != null)
				{
					if (mMaterials.Length > 0)
						return mMaterials[0];
					else
						return null;
				}
				return null;
			}
			set
			{
				if (mMaterials != null)
				{
					if (mMaterials.Length > 0)
						mMaterials[0] = value;
					else
						mMaterials = new Material[] { value };
				}
				else
				{
					mMaterials = new Material[] { value };
				}
			}
		}

		/// <summary>
		/// The materials used for the particle prefab.
		/// </summary>
		public IList<Material> materials
		{
			get
			{
				// Returns the backing array, which may be null. Edits through it change the
				// fluid's materials directly.
				return mMaterials;
			}
		}

		public int materialCount
		{
			get
			{
				if (mMaterials == null)
					return 0;
				else
					return mMaterials.Length;
			}
		}

		/// <summary>
		/// The frame update frequency tree that handles particle interaction.
		/// </summary>
		public int treeUpdateFrequency
		{
			get
			{
				return mTreeUpdateFrequency;
			}
			set
			{
				mTreeUpdateFrequency = value;
			}
		}

		/// <summary>
		/// All emitters pertaining to this fluid.
		/// </summary>
		public IEnumerable<IFluidEmitter> emitters
		{
			get
			{
				return mEmitters;
			}
		}

		/// <summary>
		/// All particles pertaining to this fluid.
		/// </summary>
		public IList<IFluidParticle> particles
		{
			get
			{
				return mParticles;
			}
		}

		/// <summary>
		/// The number of emitters.
		/// </summary>
		public int emitterCount
		{
			get
			{
				return mEmitterCount;
			}
		}

		/// <summary>
		/// The number of particles.
		/// </summary>
		public int particleCount
		{
			get
			{
				return mParticleCount;
			}
		}

		/// <summary>
		/// Whether this fluid is sleeping or not.
		/// </summary>
		public bool isSleeping
		{
			get
			{
				return mSleeping;
			}
		}

		/// <summary>
		/// The collider size.
		/// </summary>
		public float colliderSize
		{
			get
			{
				return mColliderSize;
			}
			set
			{
				mColliderSize = value;
				if( mManager != null)
				{
					// Reassigning each particle its own smoothing distance makes the setter run
					// again after the collider size changed. Without the manager, only the stored
					// size changes.
					foreach (var particle in mManager.particlePool)
						particle.smoothingDistance = particle.smoothingDistance;
				}
			}
		}

		/// <summary>
		/// The number of plugins.
		/// </summary>
		public int pluginCount
		{
			get
			{
				return mPluginCount;
			}
		}

		/// <summary>
		/// Find the best centroid using the default minimum neighbors.
		/// </summary>
		/// <returns>Centroid</returns>
		public IFluidParticle FindCentroid()
		{
			return FindCentroid_INTERNAL(mParticles, 0);
		}

		/// <summary>
		/// Find the best centroid using a custom minimum neighbor count.
		/// </summary>
		/// <param name="minNeighbors">Minimum neighbors</param>
		/// <returns>Centroid</returns>
		public IFluidParticle FindCentroid(int minNeighbors)
		{
			return FindCentroid_INTERNAL(mParticles, minNeighbors);
		}

		/// <summary>
		/// Whether a fluid object is currently registered.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		public bool isRegistered<T>(T item) where T : IFluidObject
		{
			if (item is IFluidEmitter)
			{
				// The detour through object is needed because a generic T cannot be cast directly
				// to an interface it is only tested against.
				if (mEmitters.Contains((IFluidEmitter)(object)item))
					return true;
				return false;
			}
			else if (item is IFluidParticle)
			{
				if (mParticles.Contains((IFluidParticle)(object)item))
					return true;
				return false;
			}
			else if (item is IFluidPlugin)
			{
				if (mPlugins.Contains((IFluidPlugin)(object)item))
					return true;
				return false;
			}
			else
				throw new NotSupportedException(item.ToString());
		}

		/// <summary>
		/// Register a fluid object to this fluid.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="item"></param>
		public void Register<T>(T item) where T : IFluidObject
		{
			// Checks run in order emitter, particle, plugin. An object implementing several of
			// these is handled only as the first match.
			if (item is IFluidEmitter)
				RegisterEmitter_INTERNAL((IFluidEmitter)(object)item, true);
			else if (item is IFluidParticle)
				RegisterParticle_INTERNAL((IFluidParticle)(object)item, true);
			else if (item is IFluidPlugin)
				RegisterPlugin_INTERNAL((IFluidPlugin)(object)item, true);
			else
				throw new NotSupportedException(item.ToString());
		}

		/// <summary>
		/// Deregister a fluid object from this fluid.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="item"></param>
		public void Deregister<T>(T item) where T : IFluidObject
		{
			if (item is IFluidEmitter)
				RegisterEmitter_INTERNAL((IFluidEmitter)(object)item, false);
			else if (item is IFluidParticle)
				RegisterParticle_INTERNAL((IFluidParticle)(object)item, false);
			else if (item is IFluidPlugin)
				RegisterPlugin_INTERNAL((IFluidPlugin)(object)item, false);
			else
				throw new NotSupportedException(item.ToString());
		}

		/// <summary>
		/// Resets this process and all subprocesses to how they where at startup.
		/// </summary>
		public void Reset()
		{
			// Emitters are reset before plugins receive OnFluidReset. Plugins without that method
			// are skipped silently.
			foreach (var emitter in mEmitters)
				emitter.Reset();

			foreach (var plugin in mPlugins)
				plugin.SendMessage("OnFluidReset", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Base object for a fluid collision.
	/// </summary>
	public sealed class FluidCollision : IFluidCollision
	{
		private IFluidParticle mParticle;
		private IFluid mFluid;
		private Collision mCollision;

		/// <summary>
		/// The fluid collision constructor. Should only be called in the particle. 
		/// </summary>
		/// <param name="particle">The particle containing this collision.</param>
		/// <param name="collision">The native collision to pass.</param>
		public FluidCollision(IFluidParticle particle, Collision collision)
		{
			this.mParticle = particle;
			// The fluid is captured when the collision is built. Deregistering the particle
			// afterwards does not change it.
			this.mFluid = particle.fluid;
			this.mCollision = collision;
		}

		/// <summary>
		/// The collision event occured. This variable can be used to manipulate the particle.
		/// </summary>
		public Collision collision
		{
			get
			{
				return this.mCollision;
			}
		}
	}
}
