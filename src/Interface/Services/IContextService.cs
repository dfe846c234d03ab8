using MelteRel.ApplicationBase.Interface.PropertyManagement;

namespace MelteRel.ApplicationBase.Interface.Services
{
    /// <summary>
    /// Holds the contexts by id. Its implementation publishes "DeviceContextAdded" and
    /// "DeviceContextRemoving" with a ContextEventArgs.
    /// </summary>
    public interface IContextService
    {
        /// <summary>
        /// Adds the context under its id.
        /// </summary>
        void RegisterContext(IContext context);

        /// <summary>
        /// Returns the context with the id, or null.
        /// </summary>
        IContext GetContext(string contextId);

        /// <summary>
        /// Returns whether a context with the id is registered.
        /// </summary>
        bool ContextExists(string contextId);

        /// <summary>
        /// Removes the context with the id.
        /// </summary>
        void UnRegisterContext(string contextId);
    }
}
