/*
 * Makes one pooled GameObject act as a fluid particle. It caches the GameObject's SphereCollider,
 * Transform and Rigidbody, and holds the particle's own fluid values: smoothing distance, density,
 * viscosity, pressure gradient, surface flags and lifetime. Assigning emitter registers the
 * particle with that emitter and its fluid and adopts the fluid. Initialize then sets up layer,
 * collider, rigidbody and solver from the fluid and emitter, and may start a lifetime countdown.
 * Each physics step, FixedUpdate moves the particle through the solver and adapts its smoothing
 * distance to the neighbour count. ClearEmitter later detaches and deactivates the particle so the
 * manager can hand it out again.
 */
using UnityEngine;
using BrireTix.Fluvio.ObjectModel;
using BrireTix.Fluvio.Solvers;
using System.Collections;

namespace BrireTix.Fluvio
{
    public class FluidParticle : FluvioBase, IFluidParticle
    {
        /// <summary>
        /// Set directly through the fluid property, or taken from the emitter's fluid when emitter
        /// is assigned. It is cleared when emitter is set to null.
        /// </summary>
        [SerializeField] IFluid mFluid;
        [SerializeField] IFluidEmitter mEmitter;
        [SerializeField] GameObject mParticleObject;
        [SerializeField] int mLayerMask;
        [SerializeField] SphereCollider mCollider;
        [SerializeField] IFluidSolver mSolver;
        [SerializeField] Transform mParticleTransform;
        [SerializeField] Rigidbody mParticleRigidbody;

        [SerializeField] float mPressureGradient;
        [SerializeField] float mSmoothingDistance;
        [SerializeField] float mViscosity;
        [SerializeField] float mDensity;
        [SerializeField] bool mSurfaceParticle;
        [SerializeField] float mSurfaceTension;
        
        [SerializeField] Vector3 mPosition = Vector3.zero;
        [SerializeField] Vector3 mVelocity = Vector3.zero;
        /// <summary>
        /// Positive infinity means untimed; ClearEmitter_INTERNAL sets it to -1.
        /// </summary>
        [SerializeField] float mParticleLife = float.PositiveInfinity;
        [SerializeField] float mColor = 1.0f;

        [SerializeField] bool mInitialized;
        [SerializeField] bool mTimed;
        [SerializeField] float mParticleMass = 0.001f;
        [SerializeField] bool mIsSleeping = false;

        GameObject IFluidParticle.gameObject
        {
            get { return mParticleObject; }
        }

        SphereCollider IFluidParticle.collider
        {
            get { return mCollider; }
        }

        Transform IFluidParticle.transform
        {
            get { return mParticleTransform; }
        }

        Rigidbody IFluidParticle.rigidbody
        {
            get { return mParticleRigidbody; }
        }

        /// <summary>
        /// Awake calls this. The smoothingDistance setter calls it again if the collider cache is
        /// still empty. The cache stays null when the attached collider is not a SphereCollider.
        /// </summary>
        public void CacheUnityObjects()
        {
            mParticleObject = gameObject;
            mCollider = collider as SphereCollider;
            mParticleTransform = transform;
            mParticleRigidbody = rigidbody;
        }

        /// <summary>
        /// A particle is timed when its base life is positive or its jitter is nonzero. For life 5
        /// and jitter 1 the result falls between 4 and 6, never below 0. Life 0 with jitter 0 gives
        /// an untimed particle with infinite life.
        /// </summary>
        void SetParticleLife(float particleLife, float particleLifeJitter)
        {
            if(particleLife > 0.0F || particleLifeJitter != 0.0F)
                mTimed = true;
            else
            {
                mParticleLife = float.PositiveInfinity;
                mTimed = false;
                return;
            }
            mParticleLife = Mathf.Clamp(particleLife + Random.Range(-particleLifeJitter, particleLifeJitter), 0.0F, float.PositiveInfinity);
        }

        /// <summary>
        /// Called by name through Invoke from ClearEmitter. Setting emitter to null deregisters the
        /// particle and clears its fluid, and a null emitter is what
        /// FluidParticleManager.CreateParticle treats as free. The solver is disabled, motion is
        /// stopped and the object is deactivated.
        /// </summary>
        void ClearEmitter_INTERNAL()
        {
            emitter = null;
            solver.enabled = false;
            rigidbody.velocity = Vector3.zero;
            mParticleLife = -1.0F;
            gameObject.SetActiveRecursively(false);
        }

        /// <summary>
        /// Keeps the neighbour count near desiredInteractions by moving the smoothing distance one
        /// adaptionSpeed step per call, within the fluid's limits. With 25 neighbours, 20 desired,
        /// distance 0.5 and speed 0.01, the distance drops to 0.49. When the counts are equal it
        /// stays unchanged.
        /// </summary>
        void UpdatePosition()
        {
            if(solver.enabled)
            {
                solver.UpdatePosition();

                if(solver.neighborCount > mFluid.desiredInteractions)
                    smoothingDistance = Mathf.Clamp(smoothingDistance - mFluid.adaptionSpeed, mFluid.minSmoothingDistance, mFluid.maxSmoothingDistance);
                else if(solver.neighborCount < mFluid.desiredInteractions)
                    smoothingDistance = Mathf.Clamp(smoothingDistance + mFluid.adaptionSpeed, mFluid.minSmoothingDistance, mFluid.maxSmoothingDistance);
            }
        }
		
		void Awake()
		{
			CacheUnityObjects();
		}
		
        /// <summary>
        /// Seeds the cached position and velocity before the first Update or FixedUpdate reads
        /// them.
        /// </summary>
        void Start()
        {
            mPosition = mParticleTransform.position;
            mVelocity = mParticleRigidbody.velocity;
        }

        void Update()
        {
            mPosition = mParticleTransform.position;
        }

        void FixedUpdate()
        {
            // Without a fluid there is no solver movement, but velocity and sleep state are still
            // refreshed.
            if(mFluid != null)
                UpdatePosition();
            mVelocity = mParticleRigidbody.velocity;
            // The particle counts as sleeping when the rigidbody sleeps or when its speed is below
            // sleepVelocity. Comparing squares avoids a square root.
            mIsSleeping = mParticleRigidbody.IsSleeping() || (mVelocity.sqrMagnitude < mParticleRigidbody.sleepVelocity * mParticleRigidbody.sleepVelocity);
        }

        /// <summary>
        /// Subtracts Time.deltaTime once per resume. When the life reaches zero or below, it asks
        /// the fluid to destroy the particle immediately.
        /// </summary>
        IEnumerator ParticleLifeUpdate()
        {
            while(mParticleLife > 0.0F)
            {
                mParticleLife -= Time.deltaTime;
                yield return new WaitForFixedUpdate();
            }
            Die(0.0F);
        }

        /// <summary>
        /// Needs fluid and emitter set first; the emitter setter normally supplies both. The
        /// emitter supplies lifetime, and the fluid supplies everything else.
        /// </summary>
        public void Initialize()
        {
            smoothingDistance = mFluid.initialSmoothingDistance;
            mDensity = mFluid.initialDensity;
            mViscosity = mFluid.viscosity;

            SetParticleLife(emitter.particleLife, emitter.particleLifeJitter);
            mParticleObject.layer = mFluid.layer;
            // Layer 8 gives the mask 256.
            mLayerMask = 1 << mFluid.layer;
            mCollider.material = mFluid.physicMaterial;
            rigidbody.mass = mFluid.particleMass;
            rigidbody.constraints |= RigidbodyConstraints.FreezeRotation;
            rigidbody.drag = 0.0F;
            rigidbody.angularDrag = 0.0F;
            rigidbody.solverIterationCount = 1;
            
            if(!mFluid.simulated)
            {
                rigidbody.isKinematic = true;
                rigidbody.useGravity = false;
            }
            else
            {
                rigidbody.isKinematic = false;
                rigidbody.useGravity = mFluid.useGravity;
            }

            // A 2D solver is used whenever the fluid is not XYZ. An existing solver is kept unless
            // its type contradicts that choice: a 2D solver is swapped out for 3D fluids, and any
            // other type is swapped out for 2D fluids.
            if(mSolver == null)
            {
                if(mFluid.dimensions != FluidAxes.XYZ)
                    mSolver = new FluidSolver2D(this);
                else
                    mSolver = new FluidSolver(this);
            }
            else
            {
                if(mFluid.dimensions != FluidAxes.XYZ)
                {
                    if(mSolver.GetType() != typeof(FluidSolver2D))
                        mSolver = new FluidSolver2D(this);
                }
                else
                {
                    if (mSolver.GetType() == typeof(FluidSolver2D))
                        mSolver = new FluidSolver(this);
                }
            }
            mSolver.enabled = true;

            // Untimed particles never count down; they live until they are cleared.
            if(mTimed)
                StartCoroutine(ParticleLifeUpdate());
            mInitialized = true;
        }

        public void ParticleUpdate()
        {
            // Solve runs only after Initialize has created and enabled a solver.
            if(initialized)
                solver.Solve();
        }

        /// <summary>
        /// Without a fluid no destroy request is made.
        /// </summary>
        public void Die(float time)
        {
            if(mFluid != null)
                mFluid.DestroyParticle(this, time);
        }

        public void ClearEmitter(float time)
        {
            // Skips particles whose GameObject is already destroyed. The time argument is the
            // Invoke delay in seconds.
            if(gameObject)
                Invoke("ClearEmitter_INTERNAL", time);
        }

        public void DestroyImmediate()
        {
            DestroyImmediate(gameObject);
        }

        public IFluidEmitter emitter
        {
            get { return mEmitter; }
            // The particle leaves the old emitter, and that emitter's fluid, before joining the
            // new emitter and its fluid, so it is registered with only one of each.
            set
            {
                if(mEmitter != null)
                {
                    if(mEmitter.fluid != null)
                        mEmitter.fluid.Deregister<IFluidParticle>(this);
                    mEmitter.Deregister<IFluidParticle>(this);
                }

                if(value != null)
                {
                    value.Register<IFluidParticle>(this);
                    if(value.fluid != null)
                    {
                        mFluid = value.fluid;
                        value.fluid.Register<IFluidParticle>(this);
                    }
                }

                // A non-null emitter that has no fluid leaves the previous fluid in place.
                if(value == null)
                    mFluid = null;

                mEmitter = value;
            }
        }

        public int layerMask { get { return mLayerMask; } }
        public IFluidSolver solver { get { return mSolver; } }

        public Vector3 position { get { return mPosition; } }
        public Vector3 velocity { get { return mVelocity; } }
        public float particleLife { get { return mParticleLife; } }

        public float pressureGradient
        {
            get { return mPressureGradient; }
            set { mPressureGradient = value; }
        }

        public float smoothingDistance
        {
            get { return mSmoothingDistance; }
            // The collider radius follows the smoothing distance, scaled by the fluid's
            // colliderSize. A distance of 0.49 with size 0.05 gives a radius of 0.0245. Without a
            // fluid, only the stored value changes.
            set
            {
                mSmoothingDistance = value;
                if(mCollider == null)
                    CacheUnityObjects();
                if(mFluid != null)
                    mCollider.radius = mSmoothingDistance * mFluid.colliderSize;
            }
        }

        public float viscosity
        {
            get { return mViscosity; }
            set { mViscosity = value; }
        }

        public float density
        {
            get { return mDensity; }
            set { mDensity = value; }
        }

        public float color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        public bool surfaceParticle
        {
            get { return mSurfaceParticle; }
            set { mSurfaceParticle = value; }
        }

        public float surfaceTension
        {
            get { return mSurfaceTension; }
            set { mSurfaceTension = value; }
        }

        public float particleMass { get { return mParticleMass; } }

        public bool initialized { get { return mInitialized; } }
        public bool isSleeping { get { return mIsSleeping; } }

        public IFluid fluid
        {
            get { return mFluid; }
            set { mFluid = value; }
        }
    }
}
