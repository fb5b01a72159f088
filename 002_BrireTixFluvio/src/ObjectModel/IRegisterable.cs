namespace BrireTix.Fluvio.ObjectModel
{
    /// <summary>
    /// A simple interface that all objects in the Fluvio simulation derive from.
    /// </summary>
    public interface IRegisterable
    {
        /// <summary>
        /// Determines whether this object is registered.
        /// </summary>
        /// <returns><c>true</c> if is registered; otherwise, <c>false</c>.</returns>
        bool isRegistered<T>(T item) where T : IFluidObject;

        /// <summary>
        /// Registers this object.
        /// </summary>
        /// <param name="item"></param>
        void Register<T>(T item) where T : IFluidObject;

        /// <summary>
        /// Deregisters this object.
        /// </summary>
        /// <param name="item"></param>
        void Deregister<T>(T item) where T : IFluidObject;
    }
}
