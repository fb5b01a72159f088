using UnityEngine;

namespace BrireTix.Fluvio.ObjectModel
{
    /// <summary>
    /// A simple interface that all object classes derive from.
    /// </summary>
    public interface IFluidObject
    {
        /// <summary>
        /// <para>Specifies the associated fluid for this fluid object.</para>
        /// </summary>
        /// <value>Fluid</value>
        IFluid fluid { get; set; }
    }
}
