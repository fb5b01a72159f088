/*
 * Exposes the Unity Collision wrapped by a fluid collision.
 */
using UnityEngine;

namespace BrireTix.Fluvio.ObjectModel
{
    /// @cond PRIVATE
    public interface IFluidCollision
    {
        Collision collision { get; }
    }
    /// @endcond
}
