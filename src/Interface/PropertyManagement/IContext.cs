namespace MelteRel.ApplicationBase.Interface.PropertyManagement
{
    /// <summary>
    /// A property context: an id and the provider of its properties.
    /// </summary>
    public interface IContext
    {
        /// <summary>
        /// Gets the context's id.
        /// </summary>
        string ContextId { get; }

        /// <summary>
        /// Returns the provider of the context's properties.
        /// </summary>
        IPropertyProvider GetPropertyProvider();
    }
}
