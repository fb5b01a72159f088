/*
 * Empty abstract base for Fluvio components; it adds nothing to MonoBase.
 */
using BrireTix.Common;

namespace BrireTix.Fluvio
{
    public abstract class FluvioBase : MonoBase
    {
    }
}
