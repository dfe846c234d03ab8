namespace MelteRel.ApplicationBase.Interface.Services
{
    /// <summary>
    /// Passes property changes of the contexts to the callbacks registered for them. Its
    /// implementation publishes "InformationChanged" with an EventArgs of the property id and value.
    /// </summary>
    public interface IPropertyService
    {
        /// <summary>
        /// Gets whether property edits are pending.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Reports that a property of a source changed.
        /// </summary>
        void NotifyChange(string source, string propertyId, string value);

        /// <summary>
        /// Registers for changes of a property of a context in a domain.
        /// </summary>
        void RegisterCallback(string domain, string contextId, string propertyId);

        /// <summary>
        /// Unregisters a callback of a context in a domain.
        /// </summary>
        void UnRegisterCallback(string domain, string contextId, string propertyId);

        /// <summary>
        /// Unregisters a callback of a context; throws ContextNotRegisteredException for an
        /// unknown context.
        /// </summary>
        void UnRegisterCallback(string contextId, string propertyId);
    }
}
