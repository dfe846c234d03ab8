namespace MelteRel.ApplicationBase.Interface.PropertyManagement
{
    /// <summary>
    /// Gives the values of a context's properties.
    /// </summary>
    public interface IPropertyProvider
    {
        /// <summary>
        /// Returns the value of the property, or null when it has none.
        /// </summary>
        string GetProperty(string propertyId);
    }
}
