namespace BrireTix.Fluvio.ObjectModel
{
    /// <summary>
    /// A simple interface that all fluid and particle physics classes derives from.
    /// </summary>
    /// <typeparam name="T">Type</typeparam>
    public interface ICentroid<T> where T : IFluidObject
    {
        /// <summary>
        /// Returns the particle nearest the fluid's centre.
        /// </summary>
        T FindCentroid();
        /// <summary>
        /// As above, but only particles with at least minNeighbors neighbours qualify.
        /// </summary>
        T FindCentroid(int minNeighbors);
    }
}
