using System;
using System.Collections.Generic;
using System.IO;
using MelteRel.ApplicationBase.Interface.Helpers;
using MelteRel.ApplicationBase.Interface.ProjectManagement;

namespace MelteRel.ApplicationBase.Common.ProjectManagement
{
    /// <summary>
    /// A project as the project service holds it while it is open. Name is the full path of the
    /// project file; a new project's file name lies in its temporary folder until it is saved.
    /// </summary>
    public class Project : IProject
    {
        private readonly Machine machine;
        private List<AttachmentInfo> attachments = new List<AttachmentInfo>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Project"/> class.
        /// </summary>
        /// <param name="name">The full path of the project file.</param>
        /// <param name="projectTempPath">The folder of the project's embedded files.</param>
        /// <param name="machine">The machine whose devices the project holds.</param>
        public Project(string name, string projectTempPath, Machine machine)
        {
            Name = name;
            ProjectTempPath = projectTempPath;
            this.machine = machine;
        }

        #region IProject Members

        public string Name { get; set; }

        public string ProjectTempPath { get; private set; }

        public DateTime Created { get; set; }

        /// <summary>
        /// Gets when the project file was last written, or the creation time while it has no file.
        /// </summary>
        public DateTime ModifiedDate
        {
            get { return File.Exists(Name) ? File.GetLastWriteTime(Name) : Created; }
        }

        /// <summary>
        /// Gets when the project file was last accessed, or the creation time while it has no file.
        /// </summary>
        public DateTime AccessedDate
        {
            get { return File.Exists(Name) ? File.GetLastAccessTime(Name) : Created; }
        }

        public string LastModifiedBy { get; set; }

        public string CreatedTool { get; set; }

        public string Creator { get; set; }

        public string Comments { get; set; }

        public string Language { get; set; }

        public string Revision { get; set; }

        public ProtectionType ProtectionType { get; set; }

        public string ProtectionHash { get; set; }

        public bool IsProtected { get; set; }

        public List<AttachmentInfo> Attachments
        {
            get { return attachments; }
            set { attachments = value; }
        }

        public IMachine Machine
        {
            get { return machine; }
        }

        #endregion
    }

    /// <summary>
    /// The machine of a project and its devices.
    /// </summary>
    public class Machine : IMachine
    {
        private readonly List<ILogicalDevice> devices = new List<ILogicalDevice>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Machine"/> class.
        /// </summary>
        public Machine(string name)
        {
            Name = name;
        }

        #region IMachine Members

        public string Name { get; private set; }

        public IEnumerable<ILogicalDevice> Devices
        {
            get { return devices; }
        }

        #endregion

        /// <summary>
        /// Adds a device to the machine.
        /// </summary>
        public void AddDevice(LogicalDevice device)
        {
            devices.Add(device);
        }
    }
}
