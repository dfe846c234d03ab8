/*
 * Copies files the user picks into the open project's temporary attachments folder and records
 * each copy as an embedded attachment. Execute asks for files through the shell window and gives
 * each copy a name that is free in that folder via CheckAndGetPath. It then copies the file and
 * adds an AttachmentInfo to the project's list. A failure on one file is reported and logged, and
 * the rest still run. After the loop the project is marked dirty, and the display-attachment
 * action refreshes the attachment menu. The AttachEmbeddedFile command calls the same Execute.
 */
using System;
using MelteRel.Infrastructure.Interface;
using ActionProviderAttribute = MelteRel.Infrastructure.Interface.ActionProviderAttribute;
using MelteRel.Infrastructure.Interface.Services;
using MelteRel.ApplicationBase.Interface.Actions;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using System.IO;
using MelteRel.ApplicationBase.Common.Helpers;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using System.Windows.Forms;

namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\AttachEmbeddedFileAction")]
    public class AttachEmbeddedFileAction : ActionBase
    {
        [ServiceDependency]
        public MelteRel.ApplicationBase.Interface.Services.IShellUIService ShellService { get; set; }

        #region ActionBase Members

        public override bool Execute(object args)
        {
            // Returns false only when no project is open. Otherwise the result is true, even when
            // the user dismisses the file dialog or every copy fails.
            if (ProjectService.Project != null)
            {
                string fileTypes = string.Format(Resources.Filter_AllFiles, "(*.*)|*.*");
                string[] selectedFiles = Utility.RequestUserForFiles(ShellService.GetShellHandle(), fileTypes, Resources.Message_AttachAsEmbeddedFile);

                // A null array means the dialog was dismissed. No file is copied, but the
                // attachment display below is still refreshed.
                if (selectedFiles != null)
                {
                    string fileToAttachPath;
                    AttachmentInfo embeddedAttachment;
                    foreach (string fileName in selectedFiles)
                    {
                        try
                        {
                            // The target keeps only the source file's name, placed in the
                            // project's attachments temp folder. For example, a picked report.pdf
                            // becomes report.pdf in that folder before the name check.
                            fileToAttachPath = Path.Combine(FileHelper.GetAttachmentsTempDirectory(ProjectService.Project.ProjectTempPath),
                                Path.GetFileName(fileName));
                            // Check whether a file with the same name exists in the attachment store. If so,
                            // find an alternate name.
                            fileToAttachPath = CheckAndGetPath(Path.GetFileNameWithoutExtension(fileToAttachPath), fileToAttachPath);
                            // Overwrite is allowed, but CheckAndGetPath has already picked a path
                            // that did not exist when it was checked. Normal attributes then drop
                            // any read-only or hidden flag copied from the source file.
                            File.Copy(fileName, fileToAttachPath, true);
                            File.SetAttributes(fileToAttachPath, FileAttributes.Normal);
                            embeddedAttachment = new AttachmentInfo
                            {
                                AttachmentType = AttachmentType.EmbeddedFile,
                                ContentType = Utility.GetFileTypes(fileToAttachPath),
                                Name = Path.GetFileName(fileToAttachPath),
                                Path = fileToAttachPath
                            };
                            ProjectService.Project.Attachments.Add(embeddedAttachment);
                        }
                        catch (Exception ex)
                        {
                            // A failure skips only this file. The loop goes on with the next
                            // selection, so earlier and later files are still attached.
                            MessageService.Show(string.Format(Resources.Message_Error_AttachEmbed, fileName ),
                                Resources.Title_Attachment,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                            Utility.LogException("Attach Embed File", ex);
                        }
                    }
                    // Set once after the loop whenever the dialog returned files, even if every
                    // copy failed.
                    ProjectService.IsDirty = true;
                }
                ActionCatalog.Execute("SoMove:\\Common\\DisplayAttachmentAction", WorkItem, null, null);
                return true;
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Running suffix number shared across the recursive CheckAndGetPath calls. It is reset to
        /// zero once a free path is found, so each new lookup starts again at (1).
        /// </summary>
        int index;
        /// <summary>
        /// Recurses until the path is free. The suffix is always rebuilt from the original base
        /// name: if report.pdf exists it tries report(1).pdf, then report(2).pdf, and never
        /// report(1)(2).pdf. The extension and folder of the path are kept.
        /// </summary>
        private string CheckAndGetPath(string originalName, string path)
        {
            if (File.Exists(path))
            {
                //Increment the count
                index++;
                string extension = Path.GetExtension(path);
                string newPath = Path.Combine(Path.GetDirectoryName(path),
                  originalName + "(" + index + ")" + extension);
                return CheckAndGetPath(originalName, newPath);
            }

            //Reset count
            index = 0;
            return path;
        }


        /// <summary>
        /// Handles the AttachEmbeddedFile command.
        /// It iniates the process of Attaching File as Embedded Type.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("AttachEmbeddedFile")]
        public void AttachEmbeddedFileCommandHandler(object sender, EventArgs e)
        {
            Execute(null);
        }
    }
}
