using UnityEngine;

namespace BrireTix.Fluvio
{
    /// <summary>
    /// Resolution comparison methods.
    /// </summary>
    public enum ResolutionComparison
    {
        /// <summary>
        /// Greater than.
        /// </summary>
        Greater = 1,
        /// <summary>
        /// Less than.
        /// </summary>
        LessThan = -1,
        /// <summary>
        /// Equal to.
        /// </summary>
        Equal = 0
    }  
}
