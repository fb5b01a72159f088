/*
 * Owns the pool of particle GameObjects for one fluid, kept as children of a parent object named
 * after the fluid. Construction and Reset rebuild the pool, sized to the sum of all emitters'
 * maxParticles, through GeneratePool and AllocatePool. CreateParticle hands out particles
 * round-robin through mPointer, treating a particle without an emitter as free. DestroyParticle
 * schedules its release through ClearEmitter. GenerateTree snapshots all particle positions into
 * an array and builds a 2D or 3D k-d tree from it; GetFluidBounds reads the same snapshot, so it
 * reflects the last tree build.
 */
using UnityEngine;
using BrireTix.Common;
using BrireTix.Common.Collections;
using BrireTix.Common.Extensions;
using BrireTix.Fluvio.ObjectModel;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace BrireTix.Fluvio
{
    public class FluidParticleManager : IParticleManager, IResettable
    {
        IFluid mFluid;
        GameObject mParentObject;

        /// <summary>
        /// CreateParticle walks this list in index order, and AllocatePool trims it from the end.
        /// </summary>
        List<IFluidParticle> mParticlePool = new List<IFluidParticle>();
        int mParticleCount;
        IEnumerable<IEnumerable<IFluidParticle>> mParticleChunks = null;
        /// <summary>
        /// Index that CreateParticle tries next. It wraps to 0 once it reaches particleCount.
        /// </summary>
        int mPointer;

        KdTree mKdTree;
        bool mIsInitialized;

        /// <summary>
        /// Positions captured by the last GenerateTree call; null until the first build.
        /// </summary>
        Vector3[] mParticlePoints;

        /// <summary>
        /// Reset runs during construction. Outside play mode, GeneratePool returns early and the
        /// pool stays empty.
        /// </summary>
        public FluidParticleManager(IFluid fluid)
        {
            mFluid = fluid;
            Reset();
            mIsInitialized = true;
        }

        /// <summary>
        /// Returns without a parent object. Showing marks every descendant NotEditable and hiding
        /// marks them HideAndDontSave, and the parent gets the same flag. A MeshFilter is added
        /// before the flag change and then destroyed.
        /// </summary>
        public void ToggleDebug(bool toggle)
        {
            if (!mParentObject)
                return;

            if(toggle)
            {
                HideRecursive(mParentObject.transform, false);
                mParentObject.AddComponent<MeshFilter>();
                mParentObject.hideFlags = HideFlags.NotEditable;
                Object.DestroyImmediate(mParentObject.GetComponent<MeshFilter>());
            }
            else
            {
                HideRecursive(mParentObject.transform, true);
                mParentObject.AddComponent<MeshFilter>();
                mParentObject.hideFlags = HideFlags.HideAndDontSave;
                Object.DestroyImmediate(mParentObject.GetComponent<MeshFilter>());
            }
        }

        /// <summary>
        /// With rebuild set, everything is torn down first and the pool is filled from zero.
        /// Otherwise the pool grows or shrinks from its current count to amount. After either path,
        /// the particles are hidden, the chunk cache is dropped and plugins receive OnAllocatePool.
        /// </summary>
        void AllocatePool(int amount, bool rebuild)
        {
            if(rebuild)
            {
                mParticleCount = 0;
                // Each particle is released first, then destroyed. The null check skips entries
                // that are already gone.
                for (int i = mParticlePool.Count - 1; i >= 0; i--)
                {
                    DestroyParticle(mParticlePool[i], 0.0F);
                    if (mParticlePool[i] != null) 
						mParticlePool[i].DestroyImmediate();
                }

                // A leftover parent with this fluid's name is destroyed, unless it holds particles
                // of another live fluid.
                if(!mParentObject)
                {
                    mParentObject = GameObject.Find("_Fluvio: " + mFluid.gameObject.name + " - Particles");
                    if (mParentObject && BelongsToOtherFluid(mParentObject))
                        mParentObject = null;
                    if (mParentObject)
                        Object.DestroyImmediate(mParentObject);
                }

                mParticlePool.Clear();
            }

            if (amount < mParticleCount)
            {
                // Removes the tail of the pool. Going from 100 particles to 60 destroys and
                // removes indices 99 down to 60.
                for (int i = mParticleCount - 1; i >= amount; i--)
                {
                    DestroyParticle(mParticlePool[i], 0.0F);
                    mParticlePool[i].DestroyImmediate();
                    mParticlePool.RemoveAt(i);
                }

                // Shrinking to zero also removes the parent object.
                if (mParentObject && amount == 0)
                    Object.DestroyImmediate(mParentObject);
            }
            else
            {
                if(!mParentObject)
                {
                    mParentObject = GameObject.Find("_Fluvio: " + mFluid.gameObject.name + " - Particles");
                
                    // When no parent exists, one is created and allocation restarts as a rebuild
                    // under it. That nested call runs the whole tail, so this call returns at
                    // once.
                    if(!mParentObject)
                    {
                        mParentObject = new GameObject("_Fluvio: " + mFluid.gameObject.name + " - Particles");
                        AllocatePool(amount, true);
                        return;
                    } 
                }

                // New particles continue the numbering from the current count. Each one gets an
                // optional prefab child placed within a unit sphere of its centre.
                for (int i = mParticleCount; i < amount; i++)
                {
                    GameObject temp = new GameObject("Particle " + i.ToString());
                    temp.transform.parent = mParentObject.transform;
                    if (mFluid.particlePrefab)
                    {
                        GameObject prefab = MonoBase.Instantiate<GameObject>(mFluid.particlePrefab, temp.transform.position, Quaternion.identity);
                        prefab.transform.parent = temp.transform;
                        prefab.transform.localPosition = Random.insideUnitSphere;
                        prefab.name = "Particle Prefab " + i.ToString();
                        prefab.layer = mFluid.layer;
                    }
                    // The Rigidbody and SphereCollider are added before FluidParticle so that
                    // CacheUnityObjects finds them.
                    temp.AddComponent<Rigidbody>();
                    temp.AddComponent<SphereCollider>();

                    FluidParticle fParticle = temp.AddComponent<FluidParticle>();
                    fParticle.CacheUnityObjects();

                    fParticle.fluid = mFluid;

                    mParticlePool.Add(fParticle);
                    // Pooled particles stay inactive until CreateParticle activates them.
                    temp.SetActiveRecursively(false);
                }
            }
            ToggleDebug(false);
            mParticleCount = amount;
            // The pool has changed, so chunks are recomputed on their next read.
            mParticleChunks = null;

            if (rebuild)
                mFluid.Reset();

            foreach (IFluidPlugin plugin in mFluid.GetAllPlugins())
                plugin.SendMessage("OnAllocatePool", rebuild, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Returns true when any FluidParticle under parent, inactive ones included, has a live
        /// fluid other than this manager's. Unity's bool check on the owner skips missing or
        /// destroyed fluids.
        /// </summary>
        private bool BelongsToOtherFluid(GameObject parent)
        {
            foreach (FluidParticle p in parent.GetComponentsInChildren<FluidParticle>(true))
            {
                Object owner = p.fluid as Object;
                if (owner && !ReferenceEquals(p.fluid, mFluid))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the flag to every descendant of root, but not to root itself.
        /// </summary>
        void HideRecursive(Transform root, bool hide)
        {
            foreach (Transform child in root)
            {
                if (hide)
                    child.gameObject.hideFlags = HideFlags.HideAndDontSave;
                else
                    child.gameObject.hideFlags = HideFlags.NotEditable;
                HideRecursive(child, hide);
            }
        }

        /// <summary>
        /// Activates and initializes the free particle at the pointer, then advances the pointer.
        /// If that particle is busy, the first inactive particle in the pool is used instead,
        /// through a recursive call at its index. If no particle is inactive, the busy particle at
        /// the pointer is returned unchanged.
        /// </summary>
        public IFluidParticle CreateParticle(IFluidEmitter emitter, Vector3 position, Vector3 force)
        {
            if (mPointer >= mParticleCount)
                mPointer = 0;

            // An empty pool triggers a rebuild, and this call returns null.
            if (mParticlePool.Count == 0)
            {
                GeneratePool(true);
                return null;
            }

            IFluidParticle particle = mParticlePool[mPointer];

            if (particle.emitter == null)
            {
                // The emitter is assigned before Initialize because Initialize reads the emitter's
                // lifetime and the fluid that assignment sets.
                particle.emitter = emitter;
                particle.gameObject.SetActiveRecursively(true);

                if (mFluid.simulated)
                {
                    particle.transform.position = position;
                    particle.rigidbody.velocity = Vector3.zero;
                }

                particle.Initialize();

                // The force is applied after Initialize, which sets the mass and kinematic state
                // the force acts on.
                if (mFluid.simulated)
                    particle.rigidbody.AddForce(force);

                mPointer++;
            }
            else
            {
                for (int i = 0; i < mParticleCount; i++)
                {
                    if (!mParticlePool[i].gameObject.active)
                    {
                        mPointer = i;
                        particle = CreateParticle(emitter, position, force);
                        break;
                    }
                }
            }

            return particle;
        }

        public void DestroyParticle(IFluidParticle particle, float time)
        {
            // Only initialized particles with a live GameObject are released.
            if (particle != null && particle.initialized && particle.gameObject)
                particle.ClearEmitter(time);
        }

        public void GenerateTree()
        {
            // With no emitters, an empty pool or a zero fluid particle count, the previous tree
            // and snapshot are kept.
            if (mFluid.emitterCount > 0 && mParticlePool.Count > 0 && mFluid.particleCount > 0)
            {
                mParticlePoints = mParticlePool.Select(p => p.position).ToArray();
                // XYZ fluids use three dimensions, and all other axis settings use two.
                if (mFluid.dimensions == FluidAxes.XYZ)
                    mKdTree = KdTree.MakeFromPoints(3, mParticlePoints);
                else
                    mKdTree = KdTree.MakeFromPoints(2, mParticlePoints);
            }
        }

        public void GeneratePool(bool rebuild)
        {
            // Runs in play mode only. Two emitters with maxParticles 200 and 300 give a pool of
            // 500.
            if (!Application.isPlaying)
                return;
            int maxParticles = 0;

            foreach (IFluidEmitter emitter in mFluid.emitters)
                maxParticles += emitter.maxParticles;

            AllocatePool(maxParticles, rebuild);
        }

        /// <summary>
        /// The box is centred on the mean of the points, not on the midpoint of their extremes. Its
        /// size is each axis's range plus padding. For x values 0, 1 and 5, the centre x is 2 and
        /// the width is 5 plus padding. Before any tree build, it returns an empty box at the
        /// origin.
        /// </summary>
        public Bounds GetFluidBounds(float padding)
        {
            if(mParticlePoints == null)
                return new Bounds(Vector3.zero, Vector3.zero);

            float xMean = 0.0F;
            float yMean = 0.0F;
            float zMean = 0.0F;
            
            float xMin = float.MaxValue;
            float yMin = float.MaxValue;
            float zMin = float.MaxValue;

            float xMax = float.MinValue;
            float yMax = float.MinValue;
            float zMax = float.MinValue;

            foreach (Vector3 v in mParticlePoints)
            {
                xMin = Mathf.Min(xMin, v.x);
                xMax = Mathf.Max(xMax, v.x);

                yMin = Mathf.Min(yMin, v.y);
                yMax = Mathf.Max(yMax, v.y);

                zMin = Mathf.Min(zMin, v.z);
                zMax = Mathf.Max(zMax, v.z);

                xMean += v.x;
                yMean += v.y;
                zMean += v.z;
            }

            xMean = xMean / mParticlePoints.Length;
            yMean = yMean / mParticlePoints.Length;
            zMean = zMean / mParticlePoints.Length;

            float width = xMax - xMin + padding;
            float height = yMax - yMin + padding;
            float depth = zMax - zMin + padding;

            return new Bounds(new Vector3(xMean, yMean, zMean), new Vector3(width, height, depth));
        }

        public IList<IFluidParticle> particlePool
        {
            get
            {
                return mParticlePool;
            }
        }

        public int particleCount
        {
            get
            {
                return mParticleCount;
            }
        }

        public IEnumerable<IEnumerable<IFluidParticle>> particleChunks
        {
            get
            {
                // Computed once and cached until AllocatePool clears it. The argument is
                // particleCount divided by half the processor count, at least 1. For 1000
                // particles on 8 processors it is 250; on a single processor it is the whole
                // count.
                if(mParticleChunks == null)
                    mParticleChunks = mParticlePool.Chunk(mParticleCount / Mathf.Max(1, Environment.ProcessorCount/2));
                return mParticleChunks;
            }
        }

        public GameObject parentObject
        {
            get
            {
                return mParentObject;
            }
        }

        public KdTree kdTree
        {
            get
            {
                return mKdTree;
            }
        }

        public bool isInitialized
        {
            get { return mIsInitialized; }
        }

        /// <summary>
        /// Always rebuilds from scratch, and only in play mode.
        /// </summary>
        public void Reset()
        {
            GeneratePool(true);
        }
    }
}
