using UnityEngine;
using BrireTix.Fluvio.ObjectModel;
using System;
using System.Collections.Generic;

namespace BrireTix.Fluvio
{
    /// <summary>
    /// Emits particles into its fluid (the one set through fluid, else the fluid on this object or a
    /// parent). At Start it registers and grows the fluid's pool by its maxParticles; then, once
    /// initialDelay has passed and while emit is set and its life lasts, it emits emission particles
    /// every minEmitTime seconds at its position, pushed along its forward axis by forceMultiplier.
    /// </summary>
    public class FluidEmitter : FluvioBase, IFluidEmitter
    {
        [SerializeField] IFluid mFluid;
        [SerializeField] bool mEmit = true;
        [SerializeField] int mEmission = 1;
        [SerializeField] int mMaxParticles = 100;
        [SerializeField] float mMinEmitTime = 0.1f;
        [SerializeField] float mInitialDelay = 0.0f;
        [SerializeField] bool mOneShotOnMax = false;
        [SerializeField] float mEmitterLife = -1.0f;
        [SerializeField] float mParticleLife = 0.0f;
        [SerializeField] float mParticleLifeJitter = 0.0f;
        [SerializeField] float mForceMultiplier = 1.0f;

        List<IFluidParticle> mParticles = new List<IFluidParticle>();
        float mTime;
        float mNextEmitTime;

        void Start()
        {
            if (mFluid == null)
                mFluid = GetComponentInParent<Fluid>();
            if (mFluid == null)
                return;
            mFluid.Register<IFluidEmitter>(this);
            mFluid.manager.GeneratePool(false);
        }

        void OnDestroy()
        {
            if (mFluid != null)
                mFluid.Deregister<IFluidEmitter>(this);
        }

        void FixedUpdate()
        {
            if (mFluid == null)
                return;
            mTime += Time.deltaTime;
            if (isEmitting && mTime >= mNextEmitTime)
            {
                mNextEmitTime = mTime + mMinEmitTime;
                Emit();
            }
        }

        public void EmitOne(bool increaseMaxParticles)
        {
            if (mFluid == null)
                return;
            if (mParticles.Count >= mMaxParticles)
            {
                if (!increaseMaxParticles)
                {
                    if (mOneShotOnMax)
                        Destroy(this);
                    return;
                }
                mMaxParticles++;
                mFluid.manager.GeneratePool(false);
            }
            // A small offset keeps particles emitted together from sitting on one point.
            mFluid.CreateParticle(this, emissionCenter + UnityEngine.Random.insideUnitSphere * mFluid.colliderSize, transform.forward * mForceMultiplier);
        }

        public void EmitOne()
        {
            EmitOne(false);
        }

        public void Emit(bool emit)
        {
            mEmit = emit;
        }

        public void Emit()
        {
            Emit(mEmission);
        }

        public void Emit(int particles)
        {
            for (int i = 0; i < particles; i++)
                EmitOne(false);
        }

        /// <summary>
        /// Destroys this emitter's particles and starts its delay, life and emission timing again.
        /// </summary>
        public void Reset()
        {
            if (mFluid != null)
            {
                foreach (IFluidParticle particle in mParticles)
                    mFluid.DestroyParticle(particle);
            }
            mParticles.Clear();
            mTime = 0.0f;
            mNextEmitTime = 0.0f;
        }

        public bool isRegistered<T>(T item) where T : IFluidObject
        {
            if (item is IFluidParticle)
                return mParticles.Contains((IFluidParticle)(object)item);
            throw new NotSupportedException(item.ToString());
        }

        public void Register<T>(T item) where T : IFluidObject
        {
            if (!isRegistered(item))
                mParticles.Add((IFluidParticle)(object)item);
        }

        public void Deregister<T>(T item) where T : IFluidObject
        {
            if (isRegistered(item))
                mParticles.Remove((IFluidParticle)(object)item);
        }

        public IFluid fluid
        {
            get { return mFluid; }
            set { mFluid = value; }
        }

        public bool emit
        {
            get { return mEmit; }
            set { mEmit = value; }
        }

        /// <summary>
        /// Whether emission runs now: emit is set, the initial delay has passed and the emitter's life
        /// (from the end of the delay; negative for endless) has not run out.
        /// </summary>
        public bool isEmitting
        {
            get { return mEmit && mTime >= mInitialDelay && (mEmitterLife < 0.0f || mTime < mInitialDelay + mEmitterLife); }
        }

        public int emission
        {
            get { return mEmission; }
            set { mEmission = value; }
        }

        public int maxParticles
        {
            get { return mMaxParticles; }
            set { mMaxParticles = value; }
        }

        public float minEmitTime
        {
            get { return mMinEmitTime; }
            set { mMinEmitTime = value; }
        }

        public float initialDelay
        {
            get { return mInitialDelay; }
            set { mInitialDelay = value; }
        }

        public bool oneShotOnMax
        {
            get { return mOneShotOnMax; }
            set { mOneShotOnMax = value; }
        }

        public float emitterLife
        {
            get { return mEmitterLife; }
            set { mEmitterLife = value; }
        }

        public float particleLife
        {
            get { return mParticleLife; }
            set { mParticleLife = value; }
        }

        public float particleLifeJitter
        {
            get { return mParticleLifeJitter; }
            set { mParticleLifeJitter = value; }
        }

        public float forceMultiplier
        {
            get { return mForceMultiplier; }
            set { mForceMultiplier = value; }
        }

        public IList<IFluidParticle> particles
        {
            get { return mParticles; }
        }

        public int particleCount
        {
            get { return mParticles.Count; }
        }

        public Vector3 emissionCenter
        {
            get { return transform.position; }
        }
    }
}
