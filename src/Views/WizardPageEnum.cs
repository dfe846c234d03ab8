namespace MelteRel.ApplicationBase.Common.Views
{
    /// <summary>
    /// Pages of the new project wizard.
    /// </summary>
    public enum WizardPageEnum
    {
        /// <summary>
        /// Choice of the device type.
        /// </summary>
        Devices,

        /// <summary>
        /// The device's topology window, shown for devices that need a communication set-up.
        /// </summary>
        Topology
    }
}
