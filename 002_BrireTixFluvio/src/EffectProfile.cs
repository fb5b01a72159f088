using System;

namespace BrireTix.Fluvio
{
    /// <summary>
    /// The effect settings a FluidProfile can carry (used when useEffectProfile is set).
    /// </summary>
    [Serializable]
    public class EffectProfile
    {
    }
}
