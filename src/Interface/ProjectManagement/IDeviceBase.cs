using OEMFDTContainer.Runtime;

namespace MelteRel.ApplicationBase.Interface.ProjectManagement
{
    /// <summary>
    /// A device driven by a DTM.
    /// </summary>
    public interface IDeviceBase
    {
        /// <summary>
        /// Gets the device's DTM in the frame's DTM list.
        /// </summary>
        DTMListItem DTMListItem { get; }

        /// <summary>
        /// Runs a function of the device's DTM.
        /// </summary>
        bool ExecuteFunction(string functionId);

        /// <summary>
        /// Takes the device's DTM offline.
        /// </summary>
        void GoOffline(bool force);

        /// <summary>
        /// Ends the connection through this device.
        /// </summary>
        void DisConnect(bool force);
    }
}
