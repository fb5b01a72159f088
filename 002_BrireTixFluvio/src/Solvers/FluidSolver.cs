using UnityEngine;
using System.Collections.Generic;
using BrireTix.Common.Collections;
using BrireTix.Fluvio.ObjectModel;

namespace BrireTix.Fluvio.Solvers
{
    /// <summary>
    /// Implementation of the 3D smoothed-particle solver. Solve gathers the live particles within the
    /// smoothing distance from the manager's k-d tree and runs RunSolver for each, which sums the
    /// pressure, viscosity and surface tension terms; UpdatePosition adds their total, with the fluid's
    /// interactive force, to the particle's rigidbody. Solve reads no engine object, so it can run on a
    /// worker thread; UpdatePosition runs in the particle's FixedUpdate.
    /// </summary>
    public class FluidSolver : IFluidSolver
    {
        protected IFluidParticle particle;
        protected Vector3 pressureTerm;
        protected Vector3 viscosityTerm;
        protected Vector3 surfaceTension;

        List<IFluidParticle> mNeighbors = new List<IFluidParticle>();
        Vector3 mForce;

        public FluidSolver(IFluidParticle particle)
        {
            this.particle = particle;
        }

        public bool enabled { get; set; }

        public IList<IFluidParticle> neighbors { get { return mNeighbors; } }

        public int neighborCount { get { return mNeighbors.Count; } }

        public void ResetNeighbors()
        {
            mNeighbors.Clear();
        }

        public void Solve()
        {
            IFluid fluid = particle.fluid;
            if (!enabled || fluid == null)
                return;

            ResetNeighbors();
            KdTree tree = fluid.manager.kdTree;
            float h = particle.smoothingDistance;
            if (tree != null)
            {
                // The tree holds the positions of its last rebuild, so each candidate is checked
                // again at its current position.
                IList<IFluidParticle> pool = fluid.manager.particlePool;
                foreach (int i in tree.FindNeighbors(particle.position, h))
                {
                    if (i >= pool.Count)
                        continue;
                    IFluidParticle other = pool[i];
                    if (other != particle && other.solver != null && other.solver.enabled && (other.position - particle.position).sqrMagnitude < h * h)
                        mNeighbors.Add(other);
                }
            }

            pressureTerm = Vector3.zero;
            viscosityTerm = Vector3.zero;
            surfaceTension = Vector3.zero;
            // A particle with fewer neighbours than the fluid asks for lies at the surface.
            particle.surfaceParticle = mNeighbors.Count < fluid.desiredInteractions;
            foreach (IFluidParticle other in mNeighbors)
                RunSolver(new FluidParticlePhysicsInfo(particle, other, fluid.particleMass));

            mForce = pressureTerm + viscosityTerm + surfaceTension + fluid.interactiveForce;
        }

        public virtual void RunSolver(FluidParticlePhysicsInfo otherInfo)
        {
            particle.density = particle.fluid.initialDensity - FluidKernels.Poly6(otherInfo, particle.density);
            particle.color = 1.0f - FluidKernels.Poly6(otherInfo, particle.color);
            particle.viscosity = particle.fluid.viscosity - FluidKernels.BSpline(otherInfo, particle.viscosity);
            particle.pressureGradient = particle.fluid.speedOfSound * particle.fluid.speedOfSound * (particle.density - particle.fluid.initialDensity);

            pressureTerm -= FluidKernels.Spiky(otherInfo);
            viscosityTerm -= 1.0f / particle.viscosity * FluidKernels.Viscosity(otherInfo);

            if (particle.surfaceParticle && otherInfo.surfaceParticle)
                surfaceTension -= otherInfo.towards * (particle.fluid.surfaceTension / particle.density * FluidKernels.BSpline(otherInfo, particle.fluid.surfaceTension));
        }

        public void UpdatePosition()
        {
            particle.rigidbody.AddForce(mForce);
        }
    }
}
