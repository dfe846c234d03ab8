using System.Collections.Generic;

namespace MelteRel.ApplicationBase.Interface.ProjectManagement
{
    /// <summary>
    /// The machine of a project and its devices.
    /// </summary>
    public interface IMachine
    {
        /// <summary>
        /// Gets the machine's name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the machine's devices; each one derives from <see cref="DeviceBase"/>.
        /// </summary>
        IEnumerable<ILogicalDevice> Devices { get; }
    }
}
