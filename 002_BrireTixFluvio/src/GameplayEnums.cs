namespace BrireTix.Fluvio
{
    /// <summary>
    /// Contains different types of particle systems.
    /// </summary>
    public enum ParticleSystemType
    {
        /// <summary>
        /// Unity 3.5's particle system.
        /// </summary>
        Shuriken,
        /// <summary>
        /// Unity 3.4's classic particle system.
        /// </summary>
        Legacy
    };

	/// <summary>
	/// Defines the full 3D editing space for the simulation.
	/// </summary>
	public enum FluidAxes
	{
		/// <summary>
		/// 3D - All axes.
		/// </summary>
		XYZ = 0,
		/// <summary>
		/// 2D - X and Y axes.
		/// </summary>
		XY = 1,
		/// <summary>
		/// 2D - X and Z axes.
		/// </summary>
		XZ = 2,
		/// <summary>
		/// 2D - Y and Z axes.
		/// </summary>
		YZ = 3
	}

    /// <summary>
    /// Defines collisions between particles, and particles and other solid objects.
    /// </summary>
    public enum FluidCollisionType
    {
        /// <summary>
        /// No collisions.
        /// </summary>
        None,
        /// <summary>
        /// Collide with other particles within the same instance of this fluid.
        /// </summary>
        Self,
        /// <summary>
        /// Collide with all particles other than this one.
        /// </summary>
        Others,
        /// <summary>
        /// Collide with all particles, including this one.
        /// </summary>
        All,
        /// <summary>
        /// Collide using the custom set properties.
        /// </summary>
        Custom
    }
}
