using UnityEngine;

namespace BrireTix.Fluvio.ObjectModel
{
    /// <summary>
    /// A simple interface that all plugin classes derive from.
    /// </summary>
    public interface IFluidPlugin : IFluidObject
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IFluidPlugin"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        bool active { get; set; }

        // Send a delegate message
        void SendMessage(string methodName);
        /// <summary>
        /// These overloads mirror Unity's SendMessage. The method name is looked up by string at
        /// run time, so renaming a target method silently breaks delivery unless the options
        /// require a receiver.
        /// </summary>
        void SendMessage(string methodName, object value);
        void SendMessage(string methodName, SendMessageOptions options);
        void SendMessage(string methodName, object value, SendMessageOptions options);
    }
}
