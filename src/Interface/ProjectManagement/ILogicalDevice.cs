namespace MelteRel.ApplicationBase.Interface.ProjectManagement
{
    /// <summary>
    /// A device of a project, as the project sees it.
    /// </summary>
    public interface ILogicalDevice
    {
        /// <summary>
        /// Gets the id of the device's property context.
        /// </summary>
        string ContextId { get; }

        /// <summary>
        /// Returns the id of the DTM function that shows the device's topology, or "-1" when it
        /// has none.
        /// </summary>
        string GetTopologyFunctionID();
    }
}
