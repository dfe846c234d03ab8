/*
 * Keeps the AttachmentList UI extension site in step with the current project's attachments.
 * Execute, the project-open event and the project-created event all rebuild the site. Each rebuild
 * clears it and then adds one menu item per attachment, with the file's icon and a shortened name,
 * or a single disabled None item when there are no attachments. Closing the project clears the
 * site. Clicking an item opens the path stored in its Tag with the file's associated program, and
 * a message is shown when the file is missing or cannot be started.
 */
using System;
using MelteRel.Infrastructure.Interface;
using ActionProviderAttribute = MelteRel.Infrastructure.Interface.ActionProviderAttribute;
using MelteRel.ApplicationBase.Interface.Actions;
using Microsoft.Practices.CompositeUI.EventBroker;
using MelteRel.ApplicationBase.Interface;
using Microsoft.Practices.CompositeUI;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using MelteRel.ApplicationBase.Common.Properties;


namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\DisplayAttachmentAction")]
    public class DisplayAttachmentAction : ActionBase
    {
        #region ActionBase Members
        public override bool Execute(object args)
        {
            // Passes nulls because UpdateAttachments reads only the project service, not its
            // arguments.
            UpdateAttachments(null, null);
            return true;
        }
        #endregion

        /// <summary>
        /// Handles the project closed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [EventSubscription("Project.ProjectClosed")]
        public void ClearAttachments(object sender, ProjectEventArgs args)
        {
            base.WorkItem.UIExtensionSites["AttachmentList"].Clear();
        }

        /// <summary>
        /// This method updates the AttachmentList UIExtensionSite with the attachments related to project.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [EventSubscription("Project.ProjectOpen")]
        [EventSubscription("Project.ProjectCreated")]
        public void UpdateAttachments(object sender, ProjectEventArgs args)
        {
            UIExtensionSite attachmentsListSite = base.WorkItem.UIExtensionSites["AttachmentList"];

            // With no project open, the site is left as it is; the project-closed handler clears
            // it separately.
            if (base.ProjectService.Project != null)
            {
                //First clear AttachmentList UIExtension Site.
                attachmentsListSite.Clear();
                // A 32-bit depth keeps the icons' transparency. The list only turns icons into
                // images for the menu items and is disposed at the end.
                ImageList smallImageList = new ImageList() { ColorDepth = ColorDepth.Depth32Bit };

                //If there are No attachments for project, then add a dummy item with the text as None.
                if (base.ProjectService.Project.Attachments.Count == 0)
                {
                    ToolStripMenuItem attachmentItem = new ToolStripMenuItem(Resources.Menu_None)
                    {
                        Enabled = false
                    };
                    attachmentsListSite.Add(attachmentItem);
                }
                else
                {
                    // Counts the images added so far. Item n therefore uses image n, because
                    // exactly one image is added per attachment in either branch.
                    int index = 0;
                    foreach (AttachmentInfo attachmentInfo in base.ProjectService.Project.Attachments)
                    {
                        // A null icon is replaced by the application-not-found image, so the image
                        // count still matches the item count.
                        Icon icon = Utility.ExtractIconFromFile(attachmentInfo.Path);

                        if (icon == null)
                        {
                            smallImageList.Images.Add(Resources.Image_Command_ApplicationNotFound);
                        }
                        else
                        {
                            smallImageList.Images.Add(icon);
                            icon.Dispose();
                        }

                        // The tooltip shows the full path only for link attachments. Embedded
                        // attachments get an empty tooltip.
                        string text = attachmentInfo.AttachmentType == AttachmentType.FileLink ? attachmentInfo.Path : "";
                        // The menu text is the name truncated with a limit of 50, while Tag keeps
                        // the full path used when the item is clicked.
                        string attachmentName = Utility.GetTruncatedText(attachmentInfo.Name, 50);
                        ToolStripMenuItem attachmentItem = new ToolStripMenuItem(attachmentName,
                            smallImageList.Images[index],new System.EventHandler(OnLinkClick))
                        {
                            Tag = attachmentInfo.Path,
                            ToolTipText = text
                        };

                        attachmentsListSite.Add(attachmentItem);
                        index++;
                    }
                }
                // Each menu item holds its own copy of its image.
                smallImageList.Dispose();
            }
        }

        /// <summary>
        /// Opens the clicked attachment by handing its path to Process.Start, so the operating
        /// system picks the program associated with the file type.
        /// </summary>
        private void OnLinkClick(object sender, EventArgs e)
        {
            ToolStripMenuItem attachmentItem = sender as ToolStripMenuItem;
            if (attachmentItem != null)
            {
                string fileName = attachmentItem.Tag.ToString();

                // A file that was moved or deleted since it was attached gives a not-found message
                // instead of a start attempt.
                if (File.Exists(fileName))
                {
                    try
                    {
                        ProcessStartInfo processStartInfo = new ProcessStartInfo
                        {
                            FileName = fileName,
                            WindowStyle = ProcessWindowStyle.Normal
                        };
                        Process.Start(processStartInfo);
                    }
                    catch (Win32Exception)
                    {
                        MessageService.Show(Resources.Message_ErrorWhileOpeningAttachment,
                            Resources.Title_Attachment,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageService.Show(Resources.Message_Attached_FileNotFound, Resources.Title_Dialog_Attached_FileNotFound, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
            }
        }
    }
}
