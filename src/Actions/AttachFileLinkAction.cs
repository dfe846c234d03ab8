/*
 * Adds files the user picks to the open project as link attachments that point at their original
 * locations, without copying them. Execute returns false when no project is open or the file
 * dialog is dismissed. Otherwise, each selected path that is not already in the attachment list is
 * added as a FileLink entry, with its content type and file name. The project is then marked dirty
 * and the display-attachment action refreshes the menu. The SoMove::File::AttachFileLink command
 * calls the same Execute.
 */
using System;
using System.Windows.Forms;
using MelteRel.Infrastructure.Interface;
using ActionProviderAttribute = MelteRel.Infrastructure.Interface.ActionProviderAttribute;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using System.IO;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using MelteRel.ApplicationBase.Interface.Actions;

namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\AttachFileLinkAction")]
    public class AttachFileLinkAction : ActionBase
    {
        #region Properties
        [ServiceDependency]
        public MelteRel.ApplicationBase.Interface.Services.IShellUIService ShellService{ get; set; }

        #endregion Properties

        #region ActionBase Members

        public override bool Execute(object args)
        {
            if (ProjectService.Project == null)
            {
                return false;
            }

            string fileTypes = string.Format(Resources.Filter_AllFiles, "(*.*)|*.*");
            string[] selectedFiles = Utility.RequestUserForFiles(ShellService.GetShellHandle(), fileTypes, Resources.Title_AttachAsLink);

            if (selectedFiles == null)
            {
                return false;
            }

            bool fileExist;
            AttachmentInfo attachment;
            foreach (string fileName in selectedFiles)
            {
                // Reset for each selected file, so a match found for one file does not carry over
                // to the next.
                fileExist = false;
                // Compares full paths ignoring case, so Docs\A.txt and docs\a.txt count as the
                // same file. Entries added earlier in this loop are already in the list, so a path
                // picked twice is added only once.
                foreach (AttachmentInfo attachmentInfo in ProjectService.Project.Attachments)
                {
                    if (attachmentInfo.Path.Equals(fileName, StringComparison.OrdinalIgnoreCase) == true)
                    {
                        fileExist = true;
                        break;
                    }
                }

                if (fileExist == false)
                {
                    attachment = new AttachmentInfo
                    {
                        AttachmentType = Interface.ProjectManagement.AttachmentType.FileLink,
                        ContentType = Utility.GetFileTypes(fileName),
                        Name = Path.GetFileName(fileName),
                        Path = fileName
                    };

                    ProjectService.Project.Attachments.Add(attachment);
                }
            }
            // Marked dirty even when every selected file was already attached and nothing was
            // added.
            ProjectService.IsDirty = true;

            ActionCatalog.Execute("SoMove:\\Common\\DisplayAttachmentAction", WorkItem, null, null);

            return true;
        }
        #endregion
        /// <summary>
        /// Handles the AttachFileLink command.
        /// It iniates the process of Attaching File as Link Type.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("SoMove::File::AttachFileLink")]
        public void AttachFileLinkCommandHandler(object sender, EventArgs e)
        {
            Execute(null);
        }
    }
}
