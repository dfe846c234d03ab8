using System;
using OEMFDTContainer.Runtime;

namespace MelteRel.ApplicationBase.Interface
{
    /// <summary>
    /// Arguments of the "DeviceMenuSyncStateChanged" event: the DTM's new state.
    /// </summary>
    public class DeviceEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceEventArgs"/> class.
        /// </summary>
        /// <param name="dtmState">The DTM's new state.</param>
        public DeviceEventArgs(DTMStateEnum dtmState)
        {
            DtmState = dtmState;
        }

        /// <summary>
        /// Gets the DTM's new state.
        /// </summary>
        public DTMStateEnum DtmState { get; private set; }
    }
}
