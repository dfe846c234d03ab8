using System;
using System.Collections.Generic;
using MelteRel.ApplicationBase.Interface.Helpers;

namespace MelteRel.ApplicationBase.Interface.ProjectManagement
{
    /// <summary>
    /// A project: its file, its summary, its protection, its attachments and its machine.
    /// </summary>
    public interface IProject
    {
        /// <summary>
        /// Gets the full path of the project file.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the folder the project's embedded files are kept in while it is open.
        /// </summary>
        string ProjectTempPath { get; }

        /// <summary>
        /// Gets when the project file was created.
        /// </summary>
        DateTime Created { get; }

        /// <summary>
        /// Gets when the project file was last modified.
        /// </summary>
        DateTime ModifiedDate { get; }

        /// <summary>
        /// Gets when the project file was last accessed.
        /// </summary>
        DateTime AccessedDate { get; }

        /// <summary>
        /// Gets who last modified the project.
        /// </summary>
        string LastModifiedBy { get; }

        /// <summary>
        /// Gets the name and version of the tool that created the project, or null.
        /// </summary>
        string CreatedTool { get; }

        /// <summary>
        /// Gets or sets the project's author.
        /// </summary>
        string Creator { get; set; }

        /// <summary>
        /// Gets or sets the project's comments.
        /// </summary>
        string Comments { get; set; }

        /// <summary>
        /// Gets the culture name of the project's language.
        /// </summary>
        string Language { get; }

        /// <summary>
        /// Gets the project's revision.
        /// </summary>
        string Revision { get; }

        /// <summary>
        /// Gets or sets how the project is protected.
        /// </summary>
        ProtectionType ProtectionType { get; set; }

        /// <summary>
        /// Gets or sets the masked password, or null or empty when the project has none.
        /// </summary>
        string ProtectionHash { get; set; }

        /// <summary>
        /// Gets or sets whether the project is protected.
        /// </summary>
        bool IsProtected { get; set; }

        /// <summary>
        /// Gets or sets the project's attachments.
        /// </summary>
        List<AttachmentInfo> Attachments { get; set; }

        /// <summary>
        /// Gets the machine whose devices the project holds.
        /// </summary>
        IMachine Machine { get; }
    }
}
