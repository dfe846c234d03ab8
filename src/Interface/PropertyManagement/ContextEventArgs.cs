using System;

namespace MelteRel.ApplicationBase.Interface.PropertyManagement
{
    /// <summary>
    /// Arguments of the "DeviceContextAdded" and "DeviceContextRemoving" events.
    /// </summary>
    public class ContextEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContextEventArgs"/> class.
        /// </summary>
        public ContextEventArgs(IContext context)
        {
            Context = context;
        }

        /// <summary>
        /// Gets the context that is added or removed.
        /// </summary>
        public IContext Context { get; private set; }
    }
}
