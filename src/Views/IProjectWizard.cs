using System.Collections.Generic;
using System.Windows.Forms;
using OEMFDTContainer.Runtime.DTMCatalogData;

namespace MelteRel.ApplicationBase.Common.Views
{
    /// <summary>
    /// View of the new project wizard.
    /// </summary>
    public interface IProjectWizard
    {
        /// <summary>
        /// Shows the device types the user can choose from.
        /// </summary>
        void DisplayDevices(List<DeviceTypeInfo> deviceTypeInfos);

        /// <summary>
        /// Shows the device selection page.
        /// </summary>
        void ShowDeviceSelectionScreen();

        /// <summary>
        /// Shows the given control as the topology page.
        /// </summary>
        void ShowTopologyScreen(Control screen);

        /// <summary>
        /// Takes the topology page control out of the wizard.
        /// </summary>
        void ReleaseTopologyScreen();
    }
}
