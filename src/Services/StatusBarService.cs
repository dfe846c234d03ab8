/*
 * Builds and drives the application's main status strip. Initialize configures ten tool-strip
 * items and adds them to the "MainStatusStrip" UI extension site. It records nine of them by name
 * in a dictionary, which GetStatusItem reads. Project open, create and close events show or hide
 * the device-related items and move the spring between the tool and warning labels. When a device
 * context other than "FDT" is added, each status property is read from that context and applied,
 * and callbacks are then registered for the same keys; removing the context unregisters them.
 * Later changes arrive through the background InformationChanged event and are marshalled to the
 * shell's UI thread, where UpdateStatusInformation maps each key onto one item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using MelteRel.ApplicationBase.Common.Controls;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Interface;
using MelteRel.ApplicationBase.Interface.Helpers;
using MelteRel.ApplicationBase.Interface.PropertyManagement;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface;
using MelteRel.ApplicationBase.Common.Shell;

namespace MelteRel.ApplicationBase.Common.Services
{
    /// <summary>
    /// Registered under IStatusBarService. The WorkItem that Initialize reads is not declared here,
    /// so it comes from ServiceInjectionBase.
    /// </summary>
    [Service(typeof(IStatusBarService))]
    public class StatusBarService : ServiceInjectionBase, IStatusBarService
    {
        #region Ui Tool control definition

        /// <summary>
        /// Every item is created together with the service and lives as long as it does. Initialize
        /// only configures these instances and hands them to the strip; it never replaces them.
        /// </summary>
        private readonly ImageAwareToolStripLabel ctlDataSource = new ImageAwareToolStripLabel();
        private readonly ImageAwareToolStripLabel ctlDataDevice = new ImageAwareToolStripLabel();
        private readonly ImageAwareToolStripLabel ctlInstanceDataset = new ImageAwareToolStripLabel();
        /// <summary>
        /// The string argument sets the item's Name. It is unrelated to the "ProgressIndicator"
        /// dictionary key added in Initialize, although both use the same text.
        /// </summary>
        private readonly ToolStripProgressBar ctlProgressIndicator = new ToolStripProgressBar("ProgressIndicator");
        /// <summary>
        /// Stands in for the progress bar in the same slot while the bar is hidden. Every place
        /// that sets the bar's visibility also sets this label to the opposite value, so exactly
        /// one of the two takes up the 100-pixel space.
        /// </summary>
        private readonly ImageAwareToolStripLabel ctlProgressDummyLabel = new ImageAwareToolStripLabel();
        private readonly ImageAwareToolStripLabel ctlProgressStatus = new ImageAwareToolStripLabel();
        private readonly ImageAwareToolStripLabel ctlDeviceStatus = new ImageAwareToolStripLabel();
        private readonly ImageAwareToolStripLabel ctlWarningStatus = new ImageAwareToolStripLabel();
        /// <summary>
        /// This class never hides this label. It holds the spring whenever no project is open.
        /// </summary>
        private readonly ImageAwareToolStripLabel ctlToolStatus = new ImageAwareToolStripLabel();
        private readonly ImageAwareToolStripLabel ctlConnectionState = new ImageAwareToolStripLabel();

        /// <summary>
        /// Filled exactly once by Initialize using Dictionary.Add. A second call to Initialize
        /// would therefore throw on the first duplicate key.
        /// </summary>
        private readonly Dictionary<string, ToolStripItem> statusItems = new Dictionary<string, ToolStripItem>();
        private ToolTip tooltip = new ToolTip();

        /// <summary>
        /// These five fields are set only through the write-only injection properties below. They
        /// are read without null checks, except for projectService in OnProjectLoadEvent.
        /// </summary>
        private IContextService contextService;
        private IPropertyService propertyService;
        private ICatalogService catalogService;
        private IShellUIService shellUIService;
        private IProjectService projectService;
        #endregion

        #region IStatusBarService implementation
        /// <summary>
        /// Required = true makes the container supply the dependency when it builds the service.
        /// There is no getter, so the value is reachable only through the private field.
        /// </summary>
        [ServiceDependency(Required = true, Type = typeof(IContextService))]
        public IContextService ContextService
        {
            set { this.contextService = value; }
        }

        [ServiceDependency(Required = true, Type = typeof(IPropertyService))]
        public IPropertyService PropertyService
        {
            set { this.propertyService = value; }
        }

        [ServiceDependency(Required = true, Type = typeof(ICatalogService))]
        public ICatalogService CatalogService
        {
            set { this.catalogService = value; }
        }

        [ServiceDependency(Required = true, Type = typeof(IShellUIService))]
        public IShellUIService ShellService
        {
            set { this.shellUIService = value; }
        }
        
        [ServiceDependency(Required = true, Type = typeof(IProjectService))]
        public IProjectService ProjectService
        {
            set { this.projectService = value; }
        }
        /// <summary>
        /// Returns null for any name that Initialize did not register, including the dummy label,
        /// which is never added. UpdateStatusInformation dereferences the result directly, so its
        /// item names must match the keys added below.
        /// </summary>
        public ToolStripItem GetStatusItem(String itemName)
        {
            if (statusItems.ContainsKey(itemName))
                return statusItems[itemName];
            else
                return null;
        }

        /// <summary>
        /// Must run after the WorkItem exists and before any status update or project event,
        /// because those touch the items and the dictionary. Every item starts hidden except
        /// ctlToolStatus and the dummy label.
        /// </summary>
        public void Initialize()
        {
            // Initialize
            ctlDataSource.Size = new System.Drawing.Size(20,16);
            ctlDataDevice.Size = new System.Drawing.Size(20,16);
            ctlInstanceDataset.Size = new System.Drawing.Size(20,16);
            ctlProgressIndicator.Size = new System.Drawing.Size(100,16);
            ctlProgressDummyLabel.Size = new System.Drawing.Size(100,16);
            ctlProgressStatus.Size = new System.Drawing.Size(160,16);
            ctlDeviceStatus.Size = new System.Drawing.Size(120,16);
            ctlConnectionState.Size = new System.Drawing.Size(150,16);
            
            // ctlDataSource
            this.ctlDataSource.Visible = false ;
            // Turning AutoToolTip off means a tooltip comes only from ToolTipText, which later
            // property updates set, and never from the label's own text.
            this.ctlDataSource.AutoToolTip = false;
            this.ctlDataSource.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            // ctlDataDevice
            this.ctlDataDevice.Visible = false ;
            this.ctlDataDevice.AutoToolTip = false;
            this.ctlDataDevice.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            // ctlInstanceDataset
            this.ctlInstanceDataset.Visible = false ;
            this.ctlInstanceDataset.AutoToolTip = false;
            // ctlProgressIndicator
            this.ctlProgressIndicator.Visible = false;
            // AutoSize is off for both the bar and the dummy, so both keep the fixed 100-pixel
            // width. Swapping between them therefore does not shift the neighbouring items.
            this.ctlProgressIndicator.AutoSize = false;
            this.ctlProgressDummyLabel.Visible = !this.ctlProgressIndicator.Visible;
            this.ctlProgressDummyLabel.AutoSize = false;
            // Copying the bar's margin makes the dummy occupy exactly the same space, so nothing
            // moves when the two trade places.
            this.ctlProgressDummyLabel.Margin = this.ctlProgressIndicator.Margin;
            this.ctlInstanceDataset.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            // ctlProgressStatus
            this.ctlProgressStatus.Visible = false;
            this.ctlProgressStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ctlProgressStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.ctlProgressStatus.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ctlProgressStatus.AutoSize = true;
            // ctlDeviceStatus
            this.ctlDeviceStatus.Text = string.Empty;
            this.ctlDeviceStatus.Visible = false;
            this.ctlDeviceStatus.AutoSize = true;
            this.ctlDeviceStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            // ctlWarningStatus
            this.ctlWarningStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ctlWarningStatus.Visible = false;
            this.ctlWarningStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.ctlWarningStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // ctlConnectionState
            this.ctlConnectionState.Visible = false;
            // ctlToolStatus
            this.ctlToolStatus.DisplayStyle = ToolStripItemDisplayStyle.Text;
            // Spring makes this label stretch over whatever width the other items leave free.
            // EnableZallanexDeviceStatusItems hands the spring to ctlWarningStatus instead.
            this.ctlToolStatus.Spring = true;
            // Before any project event, the label shows Resources.Status_NoProjectOpen in
            // Color.Black through the StatusInfo member of ImageAwareToolStripLabel.
            this.ctlToolStatus.StatusInfo = new StatusInformation(Resources.Status_NoProjectOpen, null, string.Empty, Color.Black);
            this.ctlToolStatus.Image = null;
            this.ctlToolStatus.AutoSize = true;
            this.ctlToolStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            
            // Looks up the extension site by name, so the shell must already have registered a
            // site called "MainStatusStrip". The items appear on the strip in the order they are
            // added below.
            UIExtensionSite uiExtensionSite = this.WorkItem.UIExtensionSites["MainStatusStrip"];
            // Add Status Bar items as UIExtension to the workitem
            // ctlDataSource
            uiExtensionSite.Add(ctlDataSource);
            // The string keys added from here on are the names that UpdateStatusInformation passes
            // to GetStatusItem.
            this.statusItems.Add("DataSource", this.ctlDataSource);
            // ctlDataDevice
            uiExtensionSite.Add(ctlDataDevice);
            this.statusItems.Add("DataDevice", this.ctlDataDevice);
            // ctlInstanceDataset
            uiExtensionSite.Add(ctlInstanceDataset);
            this.statusItems.Add("InstanceDataSet", this.ctlInstanceDataset);
            // ctlProgressIndicator
            uiExtensionSite.Add(ctlProgressIndicator);
            // The dummy goes onto the strip directly after the bar but never into statusItems.
            // Only the visibility code in this class can reach it.
            uiExtensionSite.Add(ctlProgressDummyLabel);
            this.statusItems.Add("ProgressIndicator", this.ctlProgressIndicator);
            // ctlProgressStatus
            uiExtensionSite.Add(ctlProgressStatus);
            this.statusItems.Add("ProgressStatus", this.ctlProgressStatus);
            // ctlDeviceStatus
            uiExtensionSite.Add(ctlDeviceStatus);
            this.statusItems.Add("DeviceStatus", this.ctlDeviceStatus);
            // ctlWarningStatus
            uiExtensionSite.Add(ctlWarningStatus);
            this.statusItems.Add("WarningStatus", this.ctlWarningStatus);
            // ctlToolStatus
            uiExtensionSite.Add(ctlToolStatus);
            this.statusItems.Add("ToolStatus", this.ctlToolStatus);
            // ctlConnectionState
            uiExtensionSite.Add(ctlConnectionState);
            this.statusItems.Add("ConnectionState", this.ctlConnectionState);

        }
        #endregion
        /// <summary>
        /// Runs when a project closes and returns the strip to its no-project layout. The
        /// connection label's text and icon are cleared. Other labels keep their last text and
        /// images, which reappear once they are enabled again. Because the bar is hidden first, the
        /// dummy recomputed on the next line ends up visible.
        /// </summary>
        private void DisableZallanexDeviceStatusItems()
        {
            this.ctlDataSource.Visible = false;
            this.ctlDataDevice.Visible = false;
            this.ctlInstanceDataset.Visible = false;
            this.ctlProgressIndicator.Visible = false;
            this.ctlProgressDummyLabel.Visible = !this.ctlProgressIndicator.Visible;
            this.ctlProgressStatus.Visible = false;
            this.ctlDeviceStatus.Visible = false;
            // Spring returns to ToolStatus here, the reverse of EnableZallanexDeviceStatusItems.
            this.ctlWarningStatus.Spring = false;
            this.ctlWarningStatus.Visible = false;
            this.ctlConnectionState.Visible = false;
            this.ctlConnectionState.Text = string.Empty;
            this.ctlConnectionState.Image = null;
            this.ctlToolStatus.Spring = true;
        }

        /// <summary>
        /// Shows the device-related labels when a project loads. The progress bar itself is left
        /// alone, because its visibility follows the progress property values. The dummy is
        /// recomputed to stay opposite the bar's current state.
        /// </summary>
        private void EnableZallanexDeviceStatusItems()
        {
            this.ctlDataSource.Visible = true;
            this.ctlDataDevice.Visible = true;
            this.ctlInstanceDataset.Visible = true;
            this.ctlDeviceStatus.Visible = true;
            this.ctlWarningStatus.Visible = true;
            this.ctlConnectionState.Visible = true;
            this.ctlProgressDummyLabel.Visible = !this.ctlProgressIndicator.Visible;
            this.ctlProgressStatus.Visible = true;
            this.ctlToolStatus.Spring = false;
            this.ctlWarningStatus.Spring = true;
        }
        /// <summary>
        /// Reads the 22 status keys once from the context's property provider and applies each one,
        /// so the strip shows the current state before any callback delivers a change. Order
        /// matters for the bar's visibility: UseRollingMode is applied before Value, so Value has
        /// the last word. For example, "true" then "0" ends with the bar hidden. An unknown context
        /// yields pairs with a null Key, which fall to the default case and change nothing.
        /// </summary>
        private void LoadInitialData(String contextId)
        {
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.ConnexionState_Area.label.Font.Color", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.ConnexionState_Area.icon.Path", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.ConnexionState_Area.label.Text", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.CurrentOperation_Area.label.Font.Color", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.CurrentOperation_Area.label.Text", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.DataSetState_Area.icon.Path", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.DataSetState_Area.tooltip.Text", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.DataSource_Area.icon.Path", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.DataSource_Area.tooltip.Text", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.DataDevice_Area.icon.Path", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.DataDevice_Area.tooltip.Text", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.DeviceStatus_Area.label.Font.Color", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.DeviceStatus_Area.icon.Path", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.DeviceStatus_Area.label.Text", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.ProgressAction_Area.progressBar.Max", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.ProgressAction_Area.progressBar.Min", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.ProgressAction_Area.progressBar.Step", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.ProgressAction_Area.progressBar.UseRollingMode", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.ProgressAction_Area.progressBar.Value", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.WarningMessage_Area.label.Font.Color", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.WarningMessage_Area.icon.Path", contextId));
            this.UpdateStatusInformation(GetStatusItemInfo(@"Status.WarningMessage_Area.label.Text", contextId));
        }

        /// <summary>
        /// Each key here is also read in LoadInitialData, plus Enable_OK_Button, which
        /// UpdateStatusInformation has no case for.
        /// </summary>
        private void RegisterCallbacks(String contextId)
        {
            // register all
            propertyService.RegisterCallback("FDT", contextId, @"Status.ConnexionState_Area.label.Font.Color");
            propertyService.RegisterCallback("FDT", contextId, @"Status.ConnexionState_Area.icon.Path");
            propertyService.RegisterCallback("FDT", contextId, @"Status.ConnexionState_Area.label.Text");
            propertyService.RegisterCallback("FDT", contextId, @"Status.CurrentOperation_Area.label.Font.Color");
            propertyService.RegisterCallback("FDT", contextId, @"Status.CurrentOperation_Area.label.Text");
            propertyService.RegisterCallback("FDT", contextId, @"Status.DataSetState_Area.icon.Path");
            propertyService.RegisterCallback("FDT", contextId, @"Status.DataSetState_Area.tooltip.Text");
            propertyService.RegisterCallback("FDT", contextId, @"Status.DataSource_Area.icon.Path");
            propertyService.RegisterCallback("FDT", contextId, @"Status.DataSource_Area.tooltip.Text");
            propertyService.RegisterCallback("FDT", contextId, @"Status.DataDevice_Area.icon.Path");
            propertyService.RegisterCallback("FDT", contextId, @"Status.DataDevice_Area.tooltip.Text");
            propertyService.RegisterCallback("FDT", contextId, @"Status.DeviceStatus_Area.label.Font.Color");
            propertyService.RegisterCallback("FDT", contextId, @"Status.DeviceStatus_Area.icon.Path");
            propertyService.RegisterCallback("FDT", contextId, @"Status.DeviceStatus_Area.label.Text");
            propertyService.RegisterCallback("FDT", contextId, @"Status.ProgressAction_Area.progressBar.Max");
            propertyService.RegisterCallback("FDT", contextId, @"Status.ProgressAction_Area.progressBar.Min");
            propertyService.RegisterCallback("FDT", contextId, @"Status.ProgressAction_Area.progressBar.Step");
            propertyService.RegisterCallback("FDT", contextId, @"Status.ProgressAction_Area.progressBar.UseRollingMode");
            propertyService.RegisterCallback("FDT", contextId, @"Status.ProgressAction_Area.progressBar.Value");
            propertyService.RegisterCallback("FDT", contextId, @"Status.WarningMessage_Area.label.Font.Color");
            propertyService.RegisterCallback("FDT", contextId, @"Status.WarningMessage_Area.icon.Path");
            propertyService.RegisterCallback("FDT", contextId, @"Status.WarningMessage_Area.label.Text");
            propertyService.RegisterCallback("FDT", contextId, @"Enable_OK_Button");
        }

        /// <summary>
        /// Mirrors RegisterCallbacks key for key, using the same "FDT" first argument. The two
        /// lists, and the keys in LoadInitialData, have to be edited together or callbacks would
        /// outlive their context.
        /// </summary>
        private void UnRegisterCallbacks(String contextId)
        {
            // unregister all
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.ConnexionState_Area.label.Font.Color");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.ConnexionState_Area.icon.Path");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.ConnexionState_Area.label.Text");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.CurrentOperation_Area.label.Font.Color");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.CurrentOperation_Area.label.Text");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.DataSetState_Area.icon.Path");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.DataSetState_Area.tooltip.Text");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.DataSource_Area.icon.Path");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.DataSource_Area.tooltip.Text");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.DataDevice_Area.icon.Path");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.DataDevice_Area.tooltip.Text");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.DeviceStatus_Area.label.Font.Color");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.DeviceStatus_Area.icon.Path");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.DeviceStatus_Area.label.Text");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.ProgressAction_Area.progressBar.Max");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.ProgressAction_Area.progressBar.Min");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.ProgressAction_Area.progressBar.Step");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.ProgressAction_Area.progressBar.UseRollingMode");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.ProgressAction_Area.progressBar.Value");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.WarningMessage_Area.label.Font.Color");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.WarningMessage_Area.icon.Path");
            propertyService.UnRegisterCallback("FDT", contextId, @"Status.WarningMessage_Area.label.Text");
            propertyService.UnRegisterCallback("FDT", contextId, @"Enable_OK_Button");
        }

        /// <summary>
        /// Returns the requested key paired with the provider's string, which may be null. If
        /// contextService has no context for the id, it returns a default pair with both Key and
        /// Value null. The property provider itself is used without a null check.
        /// </summary>
        private KeyValuePair<String, String> GetStatusItemInfo(String statusItem, String contextID)
        {
            IContext deviceContext = contextService.GetContext(contextID);
            if (deviceContext != null)
            {
                IPropertyProvider propertyProvider = deviceContext.GetPropertyProvider();
                String data = propertyProvider.GetProperty(statusItem);
                return new KeyValuePair<string, string>(statusItem, data);
            }

            return new KeyValuePair<string, string>();
        }

        /// <summary>
        /// Applies one key/value pair to the item it belongs to. Callers must be on the UI thread:
        /// InformationChanged marshals there, while LoadInitialData calls this directly. For
        /// colours and icons an empty or null value leaves the previous setting in place. For text
        /// and tooltips a null value clears them to empty.
        /// </summary>
        private void UpdateStatusInformation(KeyValuePair<String, String> data)
        {
            switch (data.Key)
            {
                case @"Status.ConnexionState_Area.label.Font.Color":
                    ToolStripItem cState = GetStatusItem("ConnectionState");
                    // The value is expected as an "r,g,b" triple, which GetValidColor turns into a
                    // colour. Malformed input becomes black.
                    if (!string.IsNullOrEmpty(data.Value))cState.ForeColor = GetValidColor(data.Value);
                    break;
                case @"Status.ConnexionState_Area.icon.Path":
                    ToolStripItem cStateIcn = GetStatusItem("ConnectionState");
                    // CheckAndGetImage returns null for a missing or unreadable file, so a bad
                    // path removes the current icon rather than keeping it.
                    if (!string.IsNullOrEmpty(data.Value))cStateIcn.Image = CheckAndGetImage(data.Value);
                    break;
                case @"Status.ConnexionState_Area.label.Text":
                    ToolStripItem cStateTxt = GetStatusItem("ConnectionState");
                    cStateTxt.Text = data.Value ?? string.Empty;
                    break;
                case @"Status.CurrentOperation_Area.label.Font.Color":
                    ToolStripItem progState = GetStatusItem("ProgressStatus");
                    if (!string.IsNullOrEmpty(data.Value)) progState.ForeColor = GetValidColor(data.Value);
                    break;
                case @"Status.CurrentOperation_Area.label.Text":
                    ToolStripItem progStatus = GetStatusItem("ProgressStatus");
                    progStatus.Text = data.Value ?? string.Empty;
                    // Shows the full text as a tooltip only when it is wider than the label. For
                    // example, text measuring 200 pixels in a 160-pixel label gets a tooltip,
                    // while text measuring 120 pixels clears it.
                    if (TextRenderer.MeasureText(progStatus.Text, progStatus.Font).Width > progStatus.Width)
                        progStatus.ToolTipText = progStatus.Text;
                    else
                        progStatus.ToolTipText = string.Empty;
                    break;
                case @"Status.DataSetState_Area.icon.Path":
                    ToolStripItem dataset = GetStatusItem("InstanceDataSet");
                    if (!string.IsNullOrEmpty(data.Value)) dataset.Image = CheckAndGetImage(data.Value);
                    break;
                case @"Status.DataSetState_Area.tooltip.Text":
                    ToolStripItem dataSetToolTip = GetStatusItem("InstanceDataSet");
                    dataSetToolTip.ToolTipText = data.Value ?? string.Empty;
                    break;
                case @"Status.DataSource_Area.icon.Path":
                    ToolStripItem dSource = GetStatusItem("DataSource");
                    if (!string.IsNullOrEmpty(data.Value)) dSource.Image = CheckAndGetImage(data.Value);
                    break;
                case @"Status.DataSource_Area.tooltip.Text":
                    ToolStripItem dSourceToolTip = GetStatusItem("DataSource");
                    dSourceToolTip.ToolTipText = data.Value ?? string.Empty;
                    break;
                case @"Status.DataDevice_Area.icon.Path":
                    ToolStripItem dDevice = GetStatusItem("DataDevice");
                    if (!string.IsNullOrEmpty(data.Value)) dDevice.Image = CheckAndGetImage(data.Value);
                    break;
                case @"Status.DataDevice_Area.tooltip.Text":
                    ToolStripItem deviceToolTip = GetStatusItem("DataDevice");
                    deviceToolTip.ToolTipText = data.Value ?? string.Empty;
                    break;
                case @"Status.DeviceStatus_Area.label.Font.Color":
                    ToolStripItem dSysStatus = GetStatusItem("DeviceStatus");
                    // Unlike the other colour keys, this one goes through Color.FromName. It
                    // therefore expects a colour name such as "Red" rather than an "r,g,b" triple.
                    if (!string.IsNullOrEmpty(data.Value)) dSysStatus.ForeColor = Color.FromName(data.Value);
                    break;
                case @"Status.DeviceStatus_Area.icon.Path":
                    ToolStripItem dSysStatusIcn = GetStatusItem("DeviceStatus");
                    if (!string.IsNullOrEmpty(data.Value))
                    {
                        Image dSysStatusImage = CheckAndGetImage(data.Value);
                        // In this case alone, an image that cannot be loaded shows
                        // Resources.Image_EmptyIcon instead of leaving the item with no image.
                        if (dSysStatusImage == null)
                            dSysStatusIcn.Image = Resources.Image_EmptyIcon;
                        else
                            dSysStatusIcn.Image = dSysStatusImage;
                    }
                    break;
                case @"Status.DeviceStatus_Area.label.Text":
                    ToolStripItem dSysStatusTxt = GetStatusItem("DeviceStatus");
                    dSysStatusTxt.Text = data.Value ?? string.Empty;
                    break;
                case @"Status.ProgressAction_Area.progressBar.Max":
                    ToolStripItem prgbMax = GetStatusItem("ProgressIndicator");
                    var pbMax = prgbMax as ToolStripProgressBar;
                    int max;
                    // A null value is skipped. A non-numeric value fails TryParse and leaves
                    // Maximum unchanged.
                    if (data.Value != null)
                    {
                        if (pbMax != null && Int32.TryParse(data.Value, out max)) pbMax.Maximum = max;
                    }
                    break;
                case @"Status.ProgressAction_Area.progressBar.Value":
                    ToolStripItem progVal = GetStatusItem("ProgressIndicator");
                    var pbVal = progVal as ToolStripProgressBar;
                    int val;
                    if (data.Value != null)
                    {
                        // TryParse sets val to 0 on failure, so a non-numeric value hides the bar
                        // below. ToolStripProgressBar rejects a Value outside Minimum..Maximum
                        // with an exception, so the range keys have to arrive first.
                        if (Int32.TryParse(data.Value, out val))
                            if (pbVal != null)
                            {
                                pbVal.Value = val;
                            }
                        // Any nonzero value shows the bar and hides the dummy; zero hides it. For
                        // example, "35" shows the bar and "0" swaps the dummy back in. This runs
                        // even when the bar lookup failed.
                        this.UpdateProgressBarVisibility = (val != 0);
                    }
                    break;
                case @"Status.ProgressAction_Area.progressBar.Min":
                    ToolStripItem prgbMin = GetStatusItem("ProgressIndicator");
                    var pbMin = prgbMin as ToolStripProgressBar;
                    int min;
                    if (data.Value != null)
                    {
                        if (pbMin != null && Int32.TryParse(data.Value, out min)) pbMin.Minimum = min;
                    }
                    break;
                case @"Status.ProgressAction_Area.progressBar.Step":
                    ToolStripItem prgbStep = GetStatusItem("ProgressIndicator");
                    var pbStep = prgbStep as ToolStripProgressBar;
                    int steps;
                    if (data.Value != null)
                    {
                        if (pbStep != null && Int32.TryParse(data.Value, out steps)) pbStep.Step = steps;
                    }
                    break;
                case @"Status.ProgressAction_Area.progressBar.UseRollingMode":
                    ToolStripItem progUseRolling = GetStatusItem("ProgressIndicator");
                    var pbUseRoll = progUseRolling as ToolStripProgressBar;
                    bool useRoll;
                    if (data.Value != null && pbUseRoll != null)
                    {
                        // A value that does not parse leaves useRoll false, which selects Blocks
                        // style and hides the bar. Boolean.TryParse accepts "true" and "True"
                        // alike.
                        Boolean.TryParse(data.Value, out useRoll);
                        if (useRoll == true)
                        { pbUseRoll.Style = ProgressBarStyle.Marquee; }
                        else
                        { pbUseRoll.Style = ProgressBarStyle.Blocks; }
                        // Rolling (marquee) mode shows the bar straight away. In block mode the
                        // bar stays hidden until a nonzero Value arrives.
                        this.UpdateProgressBarVisibility = useRoll;
                    }
                    break;
                case @"Status.WarningMessage_Area.label.Font.Color":
                    ToolStripItem warn = GetStatusItem("WarningStatus");
                    if (!string.IsNullOrEmpty(data.Value)) warn.ForeColor = GetValidColor(data.Value);
                    break;
                case @"Status.WarningMessage_Area.icon.Path":
                    ToolStripItem warnIcn = GetStatusItem("WarningStatus");
                    if (!string.IsNullOrEmpty(data.Value))
                    {
                        warnIcn.Image = CheckAndGetImage(data.Value);
                        // A new icon changes how the text has to be laid out, so the overflow
                        // handling runs again.
                        AlignWarningMessage(warnIcn);
                    }
                    break;
                case @"Status.WarningMessage_Area.label.Text":
                    ToolStripItem warnTxt = GetStatusItem("WarningStatus");
                    warnTxt.Text = data.Value ?? string.Empty;
                    AlignWarningMessage(warnTxt);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Its signature matches UpdateStatusInformation, so the method can be passed to
        /// BeginInvoke as a delegate.
        /// </summary>
        private delegate void UpdateStatusData(KeyValuePair<String, String> keyValPair);

        /// <summary>
        /// When the text overflows the item, it is copied into the tooltip. If an icon is also set,
        /// the text is drawn over the icon after five leading spaces so it starts past the picture;
        /// Trim runs first, so repeated calls still add exactly five. When the text fits, the
        /// tooltip is cleared and the icon goes back before the text.
        /// </summary>
        private void AlignWarningMessage(ToolStripItem item)
        {
            if (TextRenderer.MeasureText(item.Text, item.Font).Width > item.Width)
            {
                item.ToolTipText = item.Text;
                if (item.Image != null && !string.IsNullOrEmpty(item.Text))
                {
                    item.TextImageRelation = TextImageRelation.Overlay;
                    item.Text = @"     " + item.Text.Trim();
                }
            }
            else
            {
                item.ToolTipText = string.Empty;
                item.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
        }

        #region Private helper methods
        /// <summary>
        /// Write-only switch that keeps the bar and its dummy label opposite each other. For
        /// example, true shows the bar and hides the dummy.
        /// </summary>
        private bool UpdateProgressBarVisibility
        {
            set
            {
                this.ctlProgressIndicator.Visible = value;
                this.ctlProgressDummyLabel.Visible = !value;
            }
        }

        /// <summary>
        /// Returns null when the file is missing or cannot be loaded as an image; load errors are
        /// swallowed. The image is a copy, so the file is not kept open.
        /// </summary>
        private static Image CheckAndGetImage(String path)
        {
            Image img = null;
            // File.Exists returns false rather than throwing for null, empty or malformed paths,
            // so those also produce null.
            if (File.Exists(path))
            {
                try
                {
                    using (Image file = Image.FromFile(path))
                        img = new Bitmap(file);
                }
                catch (Exception)
                {
                }
            }
            return img;
        }

        /// <summary>
        /// Parses an "r,g,b" string. Anything that is not exactly three parts, or has a component
        /// outside 0..255, yields black. For example, "0,128,0" gives green and "300,0,0" gives
        /// black. TryParse assigns 0 when it fails, so "x,128,0" becomes 0,128,0 and the initial
        /// 255 for red never survives.
        /// </summary>
        private static Color GetValidColor(String input)
        {
            Color retColor = Color.Black;

            String[] parts = input.Split(',');
            if (parts.Length == 3)
            {
                int red = 255;
                int green = 0;
                int blue = 0;
                Int32.TryParse(parts[0], out red);
                Int32.TryParse(parts[1], out green);
                Int32.TryParse(parts[2], out blue);
                if (red <= 255 && red >= 0 && green <= 255 && green >= 0 && blue <= 255 && blue >= 0)
                {
                    retColor = Color.FromArgb(red, green, blue);
                }
            }

            return retColor;
        }
        #endregion

        #region Event Subscriptions
        /// <summary>
        /// Runs for both new and opened projects. The device items are shown only when a project
        /// service was injected, but the tool label text is replaced either way.
        /// </summary>
        [EventSubscription("Project.ProjectCreated")]
        [EventSubscription("Project.ProjectOpen")]
        public void OnProjectLoadEvent(object sender, ProjectEventArgs args)
        {
            if (this.projectService != null)
            {
                this.EnableZallanexDeviceStatusItems();
            }
            this.ctlToolStatus.Text = Resources.Status_ProjectLoaded;
        }

        /// <summary>
        /// The text is reset before the device items are hidden and ctlToolStatus takes the spring
        /// back.
        /// </summary>
        [EventSubscription("Project.ProjectClosed")]
        public void OnProjectCloseEvent(object sender, ProjectEventArgs args)
        {
            this.ctlToolStatus.Text = Resources.Status_NoProjectOpen;
            this.DisableZallanexDeviceStatusItems();
        }

        /// <summary>
        /// ThreadOption.Background delivers this event off the UI thread, where the controls cannot
        /// be touched directly. BeginInvoke on the shell's handle queues the update onto the UI
        /// thread and returns without waiting for it to run.
        /// </summary>
        [EventSubscription("InformationChanged", ThreadOption.Background)]
        public void InformationChanged(object sender, EventArgs<KeyValuePair<String,string>> args)
        {
            UpdateStatusData updateStatus = UpdateStatusInformation;
            // Call the controls thread from the background thread using BeginInvoke method
            this.shellUIService.GetShellHandle().BeginInvoke(updateStatus, args.Data);
        }

        /// <summary>
        /// The "FDT" context itself is skipped. For any other context, current values are loaded
        /// before callbacks are registered, so the strip starts with a complete state and then
        /// receives changes.
        /// </summary>
        [EventSubscription("DeviceContextAdded")]
        public void ContextAdded(object sender, ContextEventArgs e)
        {
            if (e.Context.ContextId == "FDT")
                return;
            // register all
            this.LoadInitialData(e.Context.ContextId);
            this.RegisterCallbacks(e.Context.ContextId);
        }

        /// <summary>
        /// Removes the callbacks that ContextAdded registered for this context id. The "FDT"
        /// context is skipped here as well.
        /// </summary>
        [EventSubscription("DeviceContextRemoving")]
        public void ContextRemoving(object sender, ContextEventArgs e)
        {
            if (e.Context != null && e.Context.ContextId == "FDT")
                return;
            this.UnRegisterCallbacks(e.Context.ContextId);
        }

        #endregion
    }
}
