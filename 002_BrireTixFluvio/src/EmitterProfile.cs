using System;

namespace BrireTix.Fluvio
{
    /// <summary>
    /// The emitter settings a FluidProfile carries, one per emitter. No member is read yet.
    /// </summary>
    [Serializable]
    public class EmitterProfile
    {
    }
}
