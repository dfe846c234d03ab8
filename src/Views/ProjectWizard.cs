/*
 * Hosts the new-project wizard as a modal smart part. The injected presenter fills a flow panel
 * with one ThumbNail per device type, and the view remembers which thumbnail is selected. The
 * Create button, the dialog's accept button and double-clicking a thumbnail all run
 * CreateProjectOffline, which validates the selection. It then either asks the presenter to
 * navigate to the topology page or to create the project directly. When the presenter supplies a
 * topology control, ShowTopologyScreen docks it over the device list and changes the meaning of
 * the Create button, while background InformationChanged events toggle that button through
 * BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.ObjectBuilder;
using OEMFDTContainer.Runtime.DTMCatalogData;
using MelteRel.ApplicationBase.Common.CatalogManagement;
using MelteRel.ApplicationBase.Common.Constants;
using MelteRel.ApplicationBase.Common.Controls;
using MelteRel.ApplicationBase.Common.Helpers;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Interface;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface;
using MelteRel.Infrastructure.Interface.Services;
using MelteRel.Infrastructure.Libraries.UI.SmartPartInfos;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using OEMFDTContainer.Runtime.Exceptions;

namespace MelteRel.ApplicationBase.Common.Views
{
    [SmartPart]
    public partial class ProjectWizard : UserControl, IProjectWizard, ISmartPartInfoProvider
    {
        #region Local Constants

        /// <summary>
        /// Fixed dialog size handed to the smart part info in GetSmartPartInfo.
        /// </summary>
        private const Int32 PARENT_WIDTH = 750;
        private const Int32 PARENT_HEIGHT = 500;

        /// <summary>
        /// Entries of the communication combo box; OnDeviceSelect removes or re-adds MBTCP at index
        /// 1, so MB_SERIAL must stay at index 0.
        /// </summary>
        private const String MB_SERIAL = "Modbus Serial";
        private const String MBTCP = "Modbus TCP";
        /// <summary>
        /// Minimum text width used by OnTooltipPopup before it adds 50 pixels, which leaves room
        /// for the 40-pixel text offset used in OnToolTipDraw.
        /// </summary>
        private const Int32 TOOLTIP_WIDTH = 125;
        #endregion

        #region Local Variables

        /// <summary>
        /// Owner-drawn tooltip used for the device thumbnails only; the designer's ctlTooltip
        /// serves the buttons. DisplayDevices clears this one before rebuilding the list.
        /// </summary>
        private readonly ToolTip tooltip;
        private ProjectWizardPresenter presenter;
        /// <summary>
        /// Currently highlighted thumbnail, null until a device is selected; CreateProjectOffline
        /// reads its Tag and ExtendedTag.
        /// </summary>
        private ThumbNail selectedDevice;
        /// <summary>
        /// Current wizard page; CreateProjectOffline uses it to decide between navigating to the
        /// topology page and creating the project.
        /// </summary>
        private WizardPageEnum activeScreen;
        /// <summary>
        /// Topology control supplied by the presenter, kept so ReleaseTopologyScreen can remove it
        /// from pageHolder.
        /// </summary>
        private Control topologyScreen;

        #endregion

        #region Constructor/Dispose

        public ProjectWizard()
        {
            // The designer controls must exist before tooltips can be attached to the buttons
            // below.
            InitializeComponent();
            //setting tool tip style
            tooltip = new ToolTip
                          {
                              UseAnimation = true,
                              UseFading = true,
                              OwnerDraw = true
                          };
            // OwnerDraw makes the tooltip raise Draw; Popup runs first and sets the size that Draw
            // then fills.
            tooltip.Popup += OnTooltipPopup;
            tooltip.Draw += OnToolTipDraw;
            ctlTooltip.SetToolTip(btnUpdateCatalog, Resources.Tooltip_Command_UpdateCatalog);
            ctlTooltip.SetToolTip(btnCancel, Resources.Tooltip_Command_Cancel);
            ctlTooltip.SetToolTip(btnHelp, Resources.Tooltip_Command_Help);
            ctlTooltip.SetToolTip(btnCreateProject, Resources.Tooltip_Command_Create);
        }

        #endregion

        #region IProjectWizard Members

        /// <summary>
        /// Displays a collection of devices to select.
        /// </summary>
        public void DisplayDevices(List<DeviceTypeInfo> deviceTypeInfos)
        {
            // Old tooltips and thumbnails are dropped, so calling this again, for example after a
            // catalog update, rebuilds the list from scratch.
            tooltip.RemoveAll();
            deviceHolder.Controls.Clear();
            // Visibility depends only on whether the list is empty: with 0 devices Create is
            // disabled, the flow panel is hidden and the no-device panel and update catalog button
            // are shown; with 1 or more it is the reverse.
            btnCreateProject.Enabled = (deviceTypeInfos.Count > 0);
            deviceHolder.Visible = (deviceTypeInfos.Count > 0);
            btnUpdateCatalog.Visible = (deviceTypeInfos.Count == 0);     
            pnlNoDevice.Visible = (deviceTypeInfos.Count == 0);
            
            foreach (DeviceTypeInfo item in deviceTypeInfos)
            {
                var ctrl = CreateDeviceVisual(item);               
                // Tag carries the DeviceTypeInfo that tooltip drawing, selection handling and
                // project creation read back.
                ctrl.Tag = item;
                deviceHolder.Controls.Add(ctrl);
                // Both click and focus select the thumbnail, so moving focus with the keyboard
                // also changes the selection.
                ctrl.Click += OnDeviceSelect;
                ctrl.GotFocus += OnDeviceSelect;
                // ExtendedTag always holds a bool here; OnDeviceSelect and CreateProjectOffline
                // unbox it to choose between Next and Create.
                ctrl.ExtendedTag = Utility.IsZallanexDevice(item.FDTXml);
            }

            // The first thumbnail is selected and focused up front, so a non-empty list always
            // starts with a selection.
            if (deviceHolder.Controls.Count > 0)
            {
                var ctrl = deviceHolder.Controls[0] as ThumbNail;
                if (ctrl != null)
                {
                    OnDeviceSelect(ctrl, System.EventArgs.Empty);
                    ctrl.Focus();
                }
            }
        }

        /// <summary>
        /// Highlights the selected device.
        /// </summary>
        /// <param name="deviceTypeInfo">Selected device.</param>
        public void SelectDevice(DeviceTypeInfo deviceTypeInfo)
        {
            //Do nothing
        }

        /// <summary>
        /// Shows the device selection page and fills the communication choices.
        /// </summary>
        public void ShowDeviceSelectionScreen()
        {
            // Starts the device page; the Create text set here is replaced by OnDeviceSelect
            // according to the selected device.
            deviceHolder.Visible = true;
            deviceHolder.Dock = DockStyle.Fill;
            activeScreen = WizardPageEnum.Devices;
            btnCreateProject.Text = Resources.Command_Create;

            // Serial is added at index 0 and TCP at index 1; the add/remove logic in
            // OnDeviceSelect depends on these positions.
            cbx_SelectComm.Items.Add(MB_SERIAL);
            cbx_SelectComm.Items.Add(MBTCP);
            cbx_SelectComm.SelectedItem = cbx_SelectComm.Items[0];
        }

        public void ShowTopologyScreen(Control screen)
        {
            // A null screen is rejected before any control state changes.
            if (screen == null)
            {
                throw new ArgumentNullException("screen", Resources.DT_Exception_WizardPageIsNull);
            }
            // The device list is hidden and the topology control is docked to fill the same
            // pageHolder, so only the topology page shows.
            deviceHolder.Visible = false;
            topologyScreen = screen;
            pageHolder.Controls.Add(topologyScreen);            
            topologyScreen.Dock = DockStyle.Fill;
            topologyScreen.Visible = true;
            btnUpdateCatalog.Visible = false;
            activeScreen = WizardPageEnum.Topology;
            cbx_SelectComm.Visible = false;
            lbl_SelectComm.Visible = false;
            // With activeScreen now Topology, a click on Create leads CreateProjectOffline to call
            // presenter.Create instead of navigating.
            btnCreateProject.Text = Resources.Command_CreateInNormalMode;
            btnCreateProject.Enabled = true;
        }

        /// <summary>
        /// Called by the presenter when the topology view closes; the null check makes repeated
        /// calls do nothing.
        /// </summary>
        public void ReleaseTopologyScreen()
        {
            if (topologyScreen != null)
            {
                pageHolder.Controls.Remove(topologyScreen);
                topologyScreen = null;
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Creates an instance of the device interface which displays related data in the screen.
        /// </summary>
        /// <param name="deviceInfo">Selected device type </param>
        /// <returns>Control </returns>
        private ThumbNail CreateDeviceVisual(DeviceTypeInfo deviceInfo)
        {
            // Tooltip text is the vendor name and version on two lines; the caption is the device
            // name cut by Utility.GetTruncatedText to 25, and the thumbnail is kept out of the tab
            // order.
            var ctrl = new ThumbNail();
            var tip = deviceInfo.Vendor.Name + Environment.NewLine + deviceInfo.Version;
            tooltip.SetToolTip(ctrl, tip);
            ctrl.TabStop = false;
            ctrl.Text = Utility.GetTruncatedText(deviceInfo.Name, 25);
            ctrl.Image = Utility.GetThumbnailImage(deviceInfo.DeviceIcon);
            // Double-click takes the same path as the Create button.
            ctrl.DoubleClick += OnDoubleClicked;
            return ctrl;
        }

        /// <summary>
        /// On double click of a device in the wizard, starts creating the project
        /// </summary>
        /// <param name="sender">Control which raised the event</param>
        /// <param name="e">Any Event arguments pass to this handler</param>
        private void OnDoubleClicked(object sender, System.EventArgs e)
        {
            CreateProjectOffline();
        }
        #endregion

        #region Event Callbacks

        private static void OnToolTipDraw(object sender, DrawToolTipEventArgs e)
        {
            // Only thumbnails whose Tag is a DeviceTypeInfo get custom drawing; for any other
            // control this handler draws nothing.
            var badge = e.AssociatedControl as ThumbNail;
            if (badge != null)
            {
                var deviceInfo = badge.Tag as DeviceTypeInfo;
                if (deviceInfo != null)
                {
                    // The framework owns the event's Graphics, so it is not disposed here.
                    Graphics g = e.Graphics;
                    {
                        // Layout: background and border, bold device name at (40,5), tooltip text
                        // (vendor and version) at (40,25), and the image at (5,5) scaled to half,
                        // so a 64x64 image is drawn 32x32.
                        g.FillRectangle(Brushes.WhiteSmoke, e.Bounds);
                        e.DrawBorder();

                        // Fonts are created for each draw and disposed right after use.
                        using (var nameFont = new Font("Tahoma", 8, FontStyle.Bold, GraphicsUnit.Point))
                        {
                            g.DrawString(deviceInfo.Name, nameFont, Brushes.Black, 40, 5);
                        }

                        using (var vendorFont = new Font("Tahoma", 8, FontStyle.Regular, GraphicsUnit.Point))
                        {
                            g.DrawString(e.ToolTipText, vendorFont, Brushes.Black, 40, 25);
                        }

                        g.DrawImage(badge.Image, 5, 5, (int) (badge.Image.Width*.5), (int) (badge.Image.Height*.5));
                    }
                }
            }
        }

        private static void OnTooltipPopup(object sender, PopupEventArgs e)
        {
            var badge = e.AssociatedControl as ThumbNail;
            if (badge != null)
            {
                var deviceInfo = badge.Tag as DeviceTypeInfo;
                if (deviceInfo != null)
                {
                    using (var nameFont = new Font("Tahoma", 8, FontStyle.Bold, GraphicsUnit.Point))
                    {
                        // Width is the wider of the name and vendor name, both measured in the
                        // bold font, raised to at least TOOLTIP_WIDTH, plus 50; height is fixed at
                        // 60. For example, a name of 90 px and a vendor of 110 px give 110, raised
                        // to 125, so the tooltip is 175 x 60.
                        Size size = TextRenderer.MeasureText(deviceInfo.Name, nameFont);
                        int nameWidth = size.Width;
                        int vendorWidth = TextRenderer.MeasureText(deviceInfo.Vendor.Name, nameFont).Width;
                        int width = (nameWidth > vendorWidth) ? nameWidth : vendorWidth;
                        width = (width > TOOLTIP_WIDTH) ? width : TOOLTIP_WIDTH;

                        e.ToolTipSize = new Size(width + 50, 60);
                    }
                }
            }
        }

        private void btnCreateProject_Click(object sender, System.EventArgs e)
        {
            CreateProjectOffline();
        }

        /// <summary>
        /// Create Project button click can happen from Devices Selection wizard page or run mode topology page.
        /// In devices selection page we will start an offline project (without run mode) to get to topology settings and Run.
        /// If click happens in topology page (running a project), we will directly create a project.
        /// </summary>
        private void CreateProjectOffline()
        {
            try
            {
                //Disable the GUI controls to make sure the end user doesn't create another project while this is happening
                btnCancel.Enabled = btnCreateProject.Enabled = deviceHolder.Enabled = false;
                // The wait cursor stays until the finally block restores it on every exit path,
                // including the early return after a failed validation.
                Cursor.Current = Cursors.WaitCursor;
                
                // Nothing is created when no thumbnail is selected or its Tag is empty.
                var selCtrl = selectedDevice;
                if (selCtrl != null && selCtrl.Tag != null)
                {
                    // ExtendedTag was set to a bool in DisplayDevices, so this unboxing matches
                    // what was stored there.
                    var usesComm = (bool) selCtrl.ExtendedTag;
                    var deviceTypeInfo = selCtrl.Tag as DeviceTypeInfo;

                    // On a failed validation the presenter has already shown its message; the
                    // controls are re-enabled so another device can be chosen.
                    var result = presenter.ValidateInstance(deviceTypeInfo);
                    if (!result)
                    {
                        btnCancel.Enabled = btnCreateProject.Enabled = deviceHolder.Enabled = true;
                        return;
                    }

                    // A device whose ExtendedTag is true goes to the topology page through
                    // NavigateScreen while the device page is active; otherwise, including every
                    // click on the topology page, the project is created directly.
                    if (usesComm && activeScreen == WizardPageEnum.Devices)
                    {
                        presenter.NavigateScreen(activeScreen, deviceTypeInfo);
                    }
                    else
                    {
                        presenter.Create(deviceTypeInfo);
                    }
                }
            }
            catch (DTMNotInstalledException)
            {
                // A missing DTM ends the wizard: after the message, presenter.Close closes the
                // view and cleans up any project state.
                MessageBox.Show(Resources.Message_DTMInstallationError,
                                Resources.Title_Error,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error
                                , MessageBoxDefaultButton.Button1, Utility.GetMessageBoxOptions());
                presenter.Close();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            presenter.Close();
        }

        /// <summary>
        /// Shows help dialog.
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"> </param>
        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            // The designer sets this Tag to a help topic id string, which is passed on to the
            // presenter.
            if (btnHelp.Tag != null)
            {
                presenter.ShowHelp(btnHelp.Tag.ToString());
            }
        }

        #endregion

        #region Presenter Dependencies

        ///<summary>
        ///Presenter property.
        ///</summary>
        [CreateNew]
        public ProjectWizardPresenter Presenter
        {
            set
            {
                // The view is handed to the presenter, whose OnViewSet then shows the device page
                // and loads the device list.
                presenter = value;
                presenter.View = this;
            }
        }
        #endregion

        /// <summary>
        /// when user selects a device
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"> </param>
        private void OnDeviceSelect(object sender, System.EventArgs e)
        {
            // The previous thumbnail is unselected before the new one is marked, so at most one is
            // highlighted at a time.
            if (sender != null)
            {
                var selectedCtrl = sender as ThumbNail;
                if (selectedDevice != null)
                {
                    selectedDevice.Selected = false;
                }
                if (selectedCtrl != null)
                {
                    selectedCtrl.Selected = true;
                    selectedDevice = selectedCtrl;
                    if (selectedCtrl.ExtendedTag != null)
                    {
                        bool usesComm = (bool)selectedCtrl.ExtendedTag;
                        // Devices flagged true say Next because creating them first leads to the
                        // topology page.
                        btnCreateProject.Text = usesComm ? Resources.Command_Next : Resources.Command_Create;
                    }

                    bool isEthernet = false;
                    var selectedInfo = selectedDevice.Tag as DeviceTypeInfo;
                    if (selectedInfo != null && selectedInfo.RequiredProtocols != null)
                    {
                        // A required protocol whose ID matches this fixed identifier, compared
                        // case-insensitively, marks the device as Ethernet.
                        foreach (var protocolInfo in selectedInfo.RequiredProtocols)
                        {
                            if (String.Compare(protocolInfo.ProtocolID, "59629A41-285F-11DB-A98B-0800200C9A66", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                isEthernet = true;
                            }
                        }
                    }
                    // The combo box holds one or two entries: with 2 entries and a non-Ethernet
                    // device, TCP at index 1 is removed and serial is reselected; with 1 entry and
                    // an Ethernet device, TCP is added back. In any other case nothing changes.
                    if (!isEthernet && cbx_SelectComm.Items.Count == 2)
                    {
                        cbx_SelectComm.Items.RemoveAt(1);
                        cbx_SelectComm.SelectedItem = cbx_SelectComm.Items[0];
                    }
                    else if (isEthernet && cbx_SelectComm.Items.Count == 1)
                    {
                        cbx_SelectComm.Items.Add(MBTCP);
                    }
                }
            }
        }

        private void btnUpdateCatalog_Click(object sender, System.EventArgs e)
        {
            // The presenter runs the update action and then calls DisplayDevices again with the
            // new list.
            presenter.UpdateCatalogue();
        }

        ///<summary>
        ///Handles the InformationChanged event topic.
        ///</summary>
        [EventSubscription("InformationChanged", ThreadOption.Background)]
        public void InformationChanged(object sender, EventArgs<KeyValuePair<string, string>> args)
        {
            // Subscribed with ThreadOption.Background, so the button is only touched through
            // UpdateCreateButtonStatus.
            var change = args.Data;
            //Update the button state only if the change is user selection of device instance.
            if (change.Key == "Enable_OK_Button")
            {
                // Only a case-insensitive match of "False" disables the button; any other value,
                // including an empty one, enables it.
                if (String.Compare(args.Data.Value, Boolean.FalseString, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    UpdateCreateButtonStatus(false);
                }
                else
                {
                    UpdateCreateButtonStatus(true);
                }
            }
        }

        /// <summary>
        /// Updates the create button state for cross thread calls.
        /// </summary>
        /// <param name="status">status to be set.</param>
        private void UpdateCreateButtonStatus(bool status)
        {
            // Off the UI thread the call is posted with BeginInvoke and runs this method again on
            // the UI thread, where InvokeRequired is false.
            if (btnCreateProject.InvokeRequired)
            {
                btnCreateProject.BeginInvoke((MethodInvoker)delegate
                                                                {
                                                                    UpdateCreateButtonStatus(status);                                                                    
                                                                    });
                return;
            }
            btnCreateProject.Enabled = status;
        }



        #region ISmartPartInfoProvider Members

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // The wizard opens as a modal dialog with no control box; Cancel and Create are
            // registered as its cancel and accept buttons.
            var info = FormSmartPartInfo.CreateModalDialog(
                Resources.Title_SelectLogicalDevice,
                Resources.Tooltip_Dialog_SelectLogicalDevice
                );
            info.CancelButton = btnCancel;
            info.AcceptButton = btnCreateProject;
            info.Width = PARENT_WIDTH;
            info.Height = PARENT_HEIGHT;
            info.ControlBox = false;

            return info;
        }

        #endregion
    }
}
