/*
 * Solves one particle's fluid forces in a plane. The constructor pins the particle's rigidbody to
 * the plane chosen by the fluid's dimensions. RunSolver folds another particle's physics info into
 * this particle's density, color, viscosity and pressure gradient, then subtracts 2D kernel
 * contributions from the inherited pressure, viscosity and surface-tension terms. Density is
 * written first because the pressure gradient and surface tension both read it.
 */
using UnityEngine;
using BrireTix.Fluvio.ObjectModel;

namespace BrireTix.Fluvio.Solvers
{
    /// <summary>
    /// Implementation of a 2D (planar) particle solver.
    /// </summary>
    public sealed class FluidSolver2D : FluidSolver
    {
        /// @cond PRIVATE

        public FluidSolver2D(IFluidParticle particle) : base(particle)
        {
            // Each 2D plane freezes the position axis off the plane and all three rotations; XYZ
            // matches no branch, so the rigidbody's constraints are left unchanged.
            if (particle.fluid.dimensions == FluidAxes.XY)
            {
                particle.rigidbody.constraints =
                    RigidbodyConstraints.FreezePositionZ |
                    RigidbodyConstraints.FreezeRotationX |
                    RigidbodyConstraints.FreezeRotationY |
                    RigidbodyConstraints.FreezeRotationZ;
            }
            else if (particle.fluid.dimensions == FluidAxes.XZ)
            {
                particle.rigidbody.constraints =
                    RigidbodyConstraints.FreezePositionY |
                    RigidbodyConstraints.FreezeRotationX |
                    RigidbodyConstraints.FreezeRotationY |
                    RigidbodyConstraints.FreezeRotationZ;
            }
            else if (particle.fluid.dimensions == FluidAxes.YZ)
            {
                particle.rigidbody.constraints =
                    RigidbodyConstraints.FreezePositionX |
                    RigidbodyConstraints.FreezeRotationX |
                    RigidbodyConstraints.FreezeRotationY |
                    RigidbodyConstraints.FreezeRotationZ;
            }

            // Set for every dimensions value, XYZ included.
            enabled = true;
        }
        /// @endcond


        public override void RunSolver(FluidParticlePhysicsInfo otherInfo)
        {
            // Get density
            particle.density     = particle.fluid.initialDensity - FluidKernels.Poly62D       (otherInfo, particle.density);
            
            // Get color
            particle.color       = 1.0f - FluidKernels.Poly62D       (otherInfo, particle.color);
            
            // Get viscosity
            particle.viscosity   = particle.fluid.viscosity - FluidKernels.BSpline2D(otherInfo, particle.viscosity);
            
            // Get pressure gradient
            particle.pressureGradient = particle.fluid.speedOfSound * particle.fluid.speedOfSound * (particle.density - particle.fluid.initialDensity);
            
            // Apply pressure forces
            pressureTerm    -= FluidKernels.Spiky2D     (otherInfo);
            
			// Apply viscosity forces (double kernel approximation)
			var lapW = 6.0f / otherInfo.smoothingDistanceCubed * (otherInfo.smoothingDistance - otherInfo.v);
            // The kernel term is scaled by the inverse of the viscosity computed above, so lower
            // viscosity gives a larger term, and a viscosity of exactly zero makes the factor
            // infinite; with smoothing distance 1 and v 0.5, lapW is 6 / 1 * 0.5 = 3.
            viscosityTerm   -= 1.0f / particle.viscosity * FluidKernels.Viscosity2D(otherInfo, lapW);
            
            // Apply surface tension
            if (particle.surfaceParticle && otherInfo.surfaceParticle)
            {
                // Applied only when both particles are flagged as surface particles; the force
                // runs along otherInfo.towards, scaled by the fluid's surface tension divided by
                // this particle's updated density.
                surfaceTension -= otherInfo.towards * (particle.fluid.surfaceTension / particle.density * FluidKernels.BSpline2D(otherInfo, particle.fluid.surfaceTension));
            }
        }
    }
}
