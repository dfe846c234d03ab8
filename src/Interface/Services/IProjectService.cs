using OEMFDTContainer.Runtime.DTMCatalogData;
using MelteRel.ApplicationBase.Interface.ProjectManagement;

namespace MelteRel.ApplicationBase.Interface.Services
{
    /// <summary>
    /// Creates, opens, saves and closes the project. Its implementation publishes the topics
    /// "Project.ProjectCreated", "Project.ProjectOpen", "Project.ProjectModified",
    /// "Project.ProjectIsClean" and "Project.ProjectClosed" with a ProjectEventArgs.
    /// </summary>
    public interface IProjectService
    {
        /// <summary>
        /// Gets the open project, or null.
        /// </summary>
        IProject Project { get; }

        /// <summary>
        /// Gets the project the user works on, or null.
        /// </summary>
        IProject ActiveProject { get; }

        /// <summary>
        /// Gets the selected device of the project, or null.
        /// </summary>
        ILogicalDevice ActiveNode { get; }

        /// <summary>
        /// Gets the device the project communicates through, or null.
        /// </summary>
        IDeviceBase DefaultConnectionPoint { get; }

        /// <summary>
        /// Gets or sets whether the project has unsaved changes.
        /// </summary>
        bool IsDirty { get; set; }

        /// <summary>
        /// Gets whether the project has never been saved to a file.
        /// </summary>
        bool IsNew { get; }

        /// <summary>
        /// Gets the FDT environment callback the DTMs talk to.
        /// </summary>
        object Environment { get; }

        /// <summary>
        /// Gets the message of the last DTM error.
        /// </summary>
        string LastDTMError { get; }

        /// <summary>
        /// Creates a new project for the device type in the given temporary folder.
        /// </summary>
        bool CreateProject(string projectTempPath, DeviceTypeInfo deviceTypeInfo);

        /// <summary>
        /// Opens the project file.
        /// </summary>
        bool OpenProject(string filePath);

        /// <summary>
        /// Saves the project; an empty file name saves it to its own file.
        /// </summary>
        void SaveProject(string fileName, object options);

        /// <summary>
        /// Closes the project.
        /// </summary>
        bool CloseProject(bool force);
    }
}
