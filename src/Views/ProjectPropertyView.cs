/*
 * Shows a project's properties on four tabs (general, summary, devices, attachments) and collects
 * the user's edits. The presenter fills every tab through ShowProperties. Change events from the
 * summary and attachment controls set a modified flag, which enables Apply. OK and Apply copy the
 * editable values back into the same ProjectPropertyObject and pass it to the presenter's Update;
 * OK also closes the view. GetSmartPartInfo describes the view as a fixed-size modal dialog titled
 * with the project file name.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Interface;
using MelteRel.ApplicationBase.Interface.UI;
using MelteRel.ApplicationBase.Interface.Util;
using MelteRel.Infrastructure.Libraries.UI.SmartPartInfos;

namespace MelteRel.ApplicationBase.Common.Views
{
    public partial class ProjectPropertyView : UserControl, IProjectProperty, ISmartPartInfoProvider
    {
        #region Constants
        /// <summary>
        /// Unscaled dialog size in pixels; GetSmartPartInfo multiplies these by the Factor scaling
        /// values.
        /// </summary>
        const int parentHeight = 500;
        const int parentWidth = 380;
        #endregion

        #region Private Fields

        /// <summary>
        /// Last value given to ActivePage, kept even when it matches no tab.
        /// </summary>
        private int activePage;
        /// <summary>
        /// Backing field for Modified; change it through the property so that the Apply button
        /// stays in step with it.
        /// </summary>
        private bool modified;
        /// <summary>
        /// Snapshot received in ShowProperties; it stays null until then and is edited in place on
        /// OK or Apply.
        /// </summary>
        ProjectPropertyObject propertiesObject;
        private ProjectPropertyPresenter presenter;
        #endregion

        #region Constructors

        /// <summary>
        /// Custom constructor.  Registers event handlers.
        /// </summary>
        public ProjectPropertyView()
        {
            this.InitializeComponent();
            // Register to user control management events.
            this.ctlSummary.DataModifiedEvent += new EventHandler(this.DataChanged);
            // Only the summary and attachments controls report edits, because those are the only
            // tabs whose values are written back.
            this.ctlAttachments.DataModifiedEvent += new EventHandler(this.DataChanged);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Injected Presenter Property.
        /// </summary>
        [CreateNew]
        public ProjectPropertyPresenter Presenter
        {
            set
            {
                this.presenter = value;
                // Links the injected presenter back to this view so that it can call
                // ShowProperties.
                this.presenter.View = this;
            }
        }

        /// <summary>
        /// Property to contain the modified flag.
        /// </summary>
        private bool Modified
        {
            get
            {
                return modified;
            }
            set
            {
                this.modified = value;
                // The Apply button is enabled exactly while there are unapplied edits.
                btnApply.Enabled = this.modified;
            }
        }

        /// <summary>
        /// <see cref="IProjectProperty.ActivePage"/>
        /// </summary>
        public int ActivePage
        {
            get
            {
                return activePage;
            }
            set
            {
                this.activePage = value;
                // Only indexes 0 to 3 switch tabs; any other value is stored but leaves the
                // current tab selected.
                switch (this.activePage)
                {
                    case 0: ShowGeneral(); break;
                    case 1: ShowSummary(); break;
                    case 2: ShowDevice(); break;
                    case 3: ShowAttachment(); break;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to Show General.
        /// </summary>
        public void ShowGeneral()
        {
            this.tabControl1.SelectedTab = this.tpGeneral;
        }

        /// <summary>
        /// Method to Show Summary.
        /// </summary>
        public void ShowSummary()
        {
            this.tabControl1.SelectedTab = this.tpSummary;
        }

        /// <summary>
        /// Method to Show Attachment.
        /// </summary>
        public void ShowAttachment()
        {
            this.tabControl1.SelectedTab = this.tpAttachment;
        }

        /// <summary>
        /// Method to Show Device.
        /// </summary>
        public void ShowDevice()
        {
            this.tabControl1.SelectedTab = this.tpDevice;
        }
        /// <summary>
        /// method to show the project properties
        /// </summary>
        public void ShowProperties(ProjectPropertyObject projectPropertiesObject)
        {
            // Button captions come from resources here, replacing the literal texts set in
            // InitializeComponent.
            this.btnOK.Text = Resources.Command_OK;
            btnCancel.Text = Resources.Command_Cancel;
            btnApply.Text = Resources.Command_Apply;

            this.propertiesObject = projectPropertiesObject;
            // A missing icon leaves the general tab's previous image unchanged instead of failing
            // on ToBitmap.
            if (this.propertiesObject.ApplicationIcon != null)
            {
                this.ctlGeneral.ApplicationIcon = this.propertiesObject.ApplicationIcon.ToBitmap();
            }
            this.ctlGeneral.FileName = this.propertiesObject.FileName;
            this.ctlGeneral.FileType = this.propertiesObject.FileType;
            this.ctlGeneral.FileCreated = this.propertiesObject.FileCreatedDate;
            this.ctlGeneral.FileLocation = this.propertiesObject.FileLocation;
            this.ctlGeneral.FileModified = this.propertiesObject.FileModifiedDate;
            this.ctlGeneral.FileAccessed = this.propertiesObject.FileAccessedDate;
            this.ctlGeneral.FileSize = this.propertiesObject.FileSize;
            this.ctlGeneral.Tool = this.propertiesObject.FileCreatedTool;
            this.ctlGeneral.FileLastAccessedBy = this.propertiesObject.FileAccessedBy;

            this.ctlSummary.FileName = this.propertiesObject.FileName;
            this.ctlSummary.Comments = this.propertiesObject.FileComments;
            this.ctlSummary.Author = this.propertiesObject.FileAuthor;
            this.ctlSummary.FileVersion = this.propertiesObject.FileVersion;
            this.ctlSummary.IsProtected = this.propertiesObject.IsProtected;
            this.ctlSummary.ProtectionType = this.propertiesObject.ProtectionType;
            this.ctlSummary.ProtectionHash = this.propertiesObject.ProtectionHash;
            this.ctlSummary.Culture = this.propertiesObject.FileLanguage;

            this.ctlDevices.DeviceTable = this.propertiesObject.DeviceTable;
            this.ctlDevices.MachineTitle = this.propertiesObject.MachineTitle;

            // The attachments control receives the project's collection and the temporary path it
            // works with.
            this.ctlAttachments.ProjectAttachments = this.propertiesObject.Attachments;
            this.ctlAttachments.ProjectTempPath = this.propertiesObject.ProjectTempPath;
        }

        #endregion

        #region ISmartPartInfoProvider Members

        /// <summary>
        /// Implementation of ISmartPartInfoProvider interface.<br/>
        /// This governs the return of the appropriate <see cref="ISmartPartInfo"/>.
        /// </summary>
        /// <param name="smartPartInfoType">Defines the type of context that the user control is required in.</param>
        /// <returns>ISmartPartInfo</returns>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Returns null for any requested type other than this view's own type.
            FormSmartPartInfo workspaceInfo = null;
            if (smartPartInfoType == this.GetType())
            {
                // Reads propertiesObject, so ShowProperties must have run before this is called.
                workspaceInfo = FormSmartPartInfo.CreateModalDialog(string.Format(Resources.Title_ProjectProperty, Path.GetFileName(this.propertiesObject.FileName)), "Property");
                workspaceInfo.CancelButton = this.btnCancel;
                workspaceInfo.AcceptButton = this.btnOK;
                // Sizes are rounded after scaling, e.g. a width factor of 1.25 gives 380 * 1.25 =
                // 475 pixels.
                workspaceInfo.Width = (int)Math.Round(parentWidth * Factor.Width);
                workspaceInfo.Height = (int)Math.Round(parentHeight * Factor.Height);
                workspaceInfo.AllowResize = false;
            }
            return workspaceInfo;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Event Handler for any Data change in any control.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Arguments including the data.</param>
        private void DataChanged(object sender, EventArgs e)
        {
            // The flag is set only on the first change, so later events do not assign it again.
            if (!this.Modified)
            {
                this.Modified = true;
            }
        }

        #endregion

        #region Ok button

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Without edits OK skips the write-back, so the project's dirty flag is left
            // untouched.
            if (modified)
            {
                UpdateProjectProperty();
            }
            this.presenter.Close();
        }

        /// <summary>
        /// Reads the current values from the summary and attachments controls into the shared
        /// snapshot before the presenter copies them into the project.
        /// </summary>
        private void UpdateProjectProperty()
        {
            this.propertiesObject.FileAuthor = this.ctlSummary.Author;
            this.propertiesObject.FileComments = this.ctlSummary.Comments;
            this.propertiesObject.IsProtected = this.ctlSummary.IsProtected;
            this.propertiesObject.ProtectionType = this.ctlSummary.ProtectionType;
            this.propertiesObject.ProtectionHash = this.ctlSummary.ProtectionHash;
            this.propertiesObject.Attachments = this.ctlAttachments.ProjectAttachments;
            this.presenter.Update(this.propertiesObject);
        }
        #endregion

        private void btnCancel_Click(object sender, EventArgs e)
        {

        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            if (modified)
            {
                UpdateProjectProperty();
                // Clearing the flag disables Apply until the next change event.
                Modified = false;
            }
        }
    }
}
