namespace MelteRel.ApplicationBase.Interface.Services
{
    /// <summary>
    /// The application's settings.
    /// </summary>
    public interface IApplicationSettingsService
    {
        /// <summary>
        /// Returns the value of the setting, or the default of T when there is none.
        /// </summary>
        T GetInformation<T>(string key);
    }
}
