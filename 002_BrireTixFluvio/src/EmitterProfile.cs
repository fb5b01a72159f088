using System;

namespace BrireTix.Fluvio
{
    /// <summary>
    /// The emitter settings a FluidProfile carries, one per emitter.
    /// </summary>
    [Serializable]
    public class EmitterProfile
    {
    }
}
