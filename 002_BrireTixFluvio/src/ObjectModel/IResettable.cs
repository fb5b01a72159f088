namespace BrireTix.Fluvio.ObjectModel
{
    /// <summary>
    /// A simple interface that all objects that can reset themselves derive from.
    /// </summary>
    public interface IResettable
    {
        /// <summary>
        /// Resets this object.
        /// </summary>
        void Reset();
    }
}
