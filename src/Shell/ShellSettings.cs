using System.Configuration;

namespace MelteRel.ApplicationBase.Common.Shell
{
    /// <summary>
    /// The host's settings that the module reads through IApplicationSettingsService.
    /// </summary>
    public sealed class ShellSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Loads the values, so that IApplicationSettingsService.GetInformation finds them among
        /// the PropertyValues.
        /// </summary>
        public ShellSettings()
        {
            string helpPath = ApplicationHelpPath;
        }

        /// <summary>
        /// Format of the help file's path under the program folder; {0} is the file's name.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("Data/Help/{0}")]
        public string ApplicationHelpPath
        {
            get { return (string)this["ApplicationHelpPath"]; }
        }
    }
}
