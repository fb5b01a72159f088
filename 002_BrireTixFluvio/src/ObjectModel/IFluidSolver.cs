using System.Collections.Generic;
using BrireTix.Fluvio.Solvers;

namespace BrireTix.Fluvio.ObjectModel
{
    /// <summary>
    /// A simple interface that all solver classes derive from.
    /// </summary>
    public interface IFluidSolver
    {
        /// <summary>
        /// Determines whether this solver is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        bool enabled { get; set; }

        /// <summary>
        /// Gets the neighbor list.
        /// </summary>
        /// <value>The neighbor list.</value>
        IList<IFluidParticle> neighbors { get; }

        /// <summary>
        /// Gets the neighbor count.
        /// </summary>
        /// <value>The neighbor count.</value>
        int neighborCount { get; }

        /// <summary>
        /// Resets the neighbors.
        /// </summary>
        void ResetNeighbors();

        /// <summary>
        /// <para>Solve for this particle.</para>
        /// <para>This is run in multiple threads if the fluid's multithreaded flag is set.</para>
        /// </summary>
        void Solve();

        /// <summary>
        /// <para>Runs the Fluvio fluid pressure and viscosity solver.</para>
        /// </summary>
        /// <param name="otherInfo">Other info.</param>
        void RunSolver(FluidParticlePhysicsInfo otherInfo);

        /// <summary>
        /// Updates the position.
        /// </summary>
        void UpdatePosition();
    }
}
