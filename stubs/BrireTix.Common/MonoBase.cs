// Replacement for the fluid plug-in's common library (BrireTix.Common): the base of its components, written from its callers.
using UnityEngine;

namespace BrireTix.Common
{
    public abstract class MonoBase : MonoBehaviour
    {
        /// <summary>A typed copy of the original at a position and rotation.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Object.Instantiate(original, position, rotation);
        }
    }
}
