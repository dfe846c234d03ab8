namespace MelteRel.ApplicationBase.Common.Services
{
    /// <summary>
    /// Gives the device properties that this application keeps for itself, such as
    /// "isSynchronized".
    /// </summary>
    public interface IDevicePrivatePropertyService
    {
        /// <summary>
        /// Returns the stored value of the property, or an empty string for an unknown name.
        /// </summary>
        string GetProperty(string propertyName);
    }
}
