using System;

namespace MelteRel.ApplicationBase.Interface
{
    /// <summary>
    /// Arguments of the "DeviceSynchronizedChanged" event.
    /// </summary>
    public class DeviceSyncEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceSyncEventArgs"/> class.
        /// </summary>
        /// <param name="isSync">"YES" when the device is synchronized, "NO" when it is not.</param>
        public DeviceSyncEventArgs(string isSync)
        {
            IsSync = isSync;
        }

        /// <summary>
        /// Gets "YES" when the device is synchronized, "NO" when it is not.
        /// </summary>
        public string IsSync { get; private set; }
    }
}
