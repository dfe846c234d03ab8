/*
 * Gathers the current project's file details, summary fields, device list and attachments into a
 * ProjectPropertyObject and hands it to the properties view, then writes the user's edits back
 * into the project. OnViewSet builds the snapshot once the view is attached and reads both
 * injected services, so both must be set before it runs. The view later passes the edited object
 * to Update, which copies only the editable fields back and raises the service's dirty flag. The
 * view calls Close to dismiss itself.
 */
using System;

using MelteRel.Infrastructure.Interface;
using MelteRel.ApplicationBase.Interface.Services;
using System.IO;
using MelteRel.ApplicationBase.Common.Forms;
using ZallanexElectric.Cet.LookAndFeel;
using MelteRel.ApplicationBase.Interface;
using System.Data;
using MelteRel.ApplicationBase.Common.Properties;
using Microsoft.Practices.CompositeUI;
using OEMFDTContainer.Runtime;
using MelteRel.ApplicationBase.Interface.ProjectManagement;

namespace MelteRel.ApplicationBase.Common.Views
{
    public class ProjectPropertyPresenter : Presenter<IProjectProperty>
    {
        #region Members

        /// <summary>
        /// Set through the ProjectService setter; every method here dereferences it and its Project
        /// without a null check.
        /// </summary>
        private IProjectService projectService;
        /// <summary>
        /// Set through the LookAndFeel setter; supplies the icon, program name and version shown
        /// for the file.
        /// </summary>
        private ILookAndFeel lookAndFeelService;

        #endregion

        #region Service Properties

        /// <summary>
        /// Used to obtain a reference to the project service.
        /// </summary>
        [ServiceDependency]
        public IProjectService ProjectService
        {
            set { this.projectService = value; }
        }

        /// <summary>
        /// Used to obtain a reference to the Look and Feel service.
        /// </summary>
        [ServiceDependency]
        public ILookAndFeel LookAndFeel
        {
            set { this.lookAndFeelService = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a new snapshot object on every call, so nothing carries over from an earlier
        /// showing of the view.
        /// </summary>
        protected override void OnViewSet()
        {
            base.OnViewSet();
            ProjectPropertyObject projectPropertiesObject = new ProjectPropertyObject();
            projectPropertiesObject.ApplicationIcon = this.lookAndFeelService.ToolIdentity.MainIcon;
            // Resources.Message_Project_File is used as a format string whose {0} receives the
            // program name.
            projectPropertiesObject.FileType = string.Format(Resources.Message_Project_File, this.lookAndFeelService.ToolIdentity.ProgramName);
            // Project.Name is treated as a full path: only its last segment becomes FileName,
            // while the whole path goes to FileLocation and to the size lookup.
            projectPropertiesObject.FileName = Path.GetFileName(this.projectService.Project.Name);
            projectPropertiesObject.FileLocation = this.projectService.Project.Name;
            projectPropertiesObject.FileSize = Utility.GetFileSize(this.projectService.Project.Name);
            // The "F" pattern gives the full long date and long time of the current culture, so
            // the same project shows different text on different locales.
            projectPropertiesObject.FileCreatedDate = this.projectService.Project.Created.ToString("F"); //get file created date
            projectPropertiesObject.FileModifiedDate = this.projectService.Project.ModifiedDate.ToString("F"); //get file modified date
            projectPropertiesObject.FileAccessedDate = this.projectService.Project.AccessedDate.ToString("F"); //get file last accessed date
            projectPropertiesObject.FileAccessedBy = this.projectService.Project.LastModifiedBy; //get file last accessed by
            
            // When no creating tool is recorded, this application's own name and version are used
            // instead, e.g. name "Tool" and version "2.1" give "Tool 2.1".
            if (string.IsNullOrEmpty(this.projectService.Project.CreatedTool))
            {
                projectPropertiesObject.FileCreatedTool = string.Format("{0} {1}", this.lookAndFeelService.ToolIdentity.ProgramName, this.lookAndFeelService.ToolIdentity.ProgramVersion);
            }
            else
            {
                projectPropertiesObject.FileCreatedTool = this.projectService.Project.CreatedTool;
            }
            projectPropertiesObject.FileAuthor = this.projectService.Project.Creator;
            projectPropertiesObject.ProtectionType = this.projectService.Project.ProtectionType;
            projectPropertiesObject.ProtectionHash = this.projectService.Project.ProtectionHash;
            projectPropertiesObject.IsProtected = this.projectService.Project.IsProtected;
            projectPropertiesObject.FileLanguage = this.projectService.Project.Language;
            projectPropertiesObject.FileVersion = this.projectService.Project.Revision;
            projectPropertiesObject.FileComments = this.projectService.Project.Comments;

            // Column names here are the keys used to fill each row below; Image holds a bitmap and
            // all other columns hold text.
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(System.String));
            dt.Columns.Add("Name", typeof(System.String));
            dt.Columns.Add("Vendor", typeof(System.String));
            dt.Columns.Add("Year", typeof(System.String));
            dt.Columns.Add("Firmware", typeof(System.String));
            dt.Columns.Add("Image", typeof(System.Drawing.Bitmap));
            dt.Columns.Add("Comments", typeof(System.String));
            // IDs are one-based and follow the enumeration order of Machine.Devices, so three
            // devices get 1, 2 and 3.
            int nIndex = 1;
            foreach (ILogicalDevice device in projectService.Project.Machine.Devices)
            {
                // Each device must be a DeviceBase or the cast throws InvalidCastException; with
                // no devices the table keeps its columns but has no rows.
                DeviceBase deviceObj = (DeviceBase)device;
                DataRow dr = dt.NewRow();
                dr["ID"] = nIndex++;
                dr["Name"] = deviceObj.Name;
                dr["Vendor"] = deviceObj.VendorName;
                dr["Year"] = deviceObj.DeviceTypeInformation.Date;
                // The image is always the online-state bitmap, whatever state the device is in.
                dr["Image"] = deviceObj.DeviceTypeInformation.DeviceBitmaps.GetBitmap( DTMDeviceState.Online);
                dr["Comments"] = deviceObj.Comments;
                dr["Firmware"] = deviceObj.DeviceTypeInformation.Version;
                dt.Rows.Add(dr);
            }
            projectPropertiesObject.DeviceTable = dt;

            projectPropertiesObject.MachineTitle = this.projectService.Project.Machine.Name;

            projectPropertiesObject.Attachments = this.projectService.Project.Attachments;

            projectPropertiesObject.ProjectTempPath = this.projectService.Project.ProjectTempPath;

            // The view keeps this same object and later edits it before passing it back to Update.
            this.View.ShowProperties(projectPropertiesObject);
        }

        /// <summary>
        /// Only attachments, author, comments and the three protection fields are written back;
        /// every other field of obj is ignored. IsDirty is set even if the values did not change.
        /// </summary>
        internal void Update(ProjectPropertyObject obj)
        {
            this.projectService.Project.Attachments = obj.Attachments;
            this.projectService.Project.Creator = obj.FileAuthor;
            this.projectService.Project.Comments = obj.FileComments;
            this.projectService.Project.ProtectionHash = obj.ProtectionHash;
            this.projectService.Project.ProtectionType = obj.ProtectionType;
            this.projectService.Project.IsProtected = obj.IsProtected;
            this.projectService.IsDirty = true;
        }

        /// <summary>
        /// Dismissal is delegated to the base presenter's CloseView.
        /// </summary>
        internal void Close()
        {
            this.CloseView();
        }

        #endregion
    }
}
