/*
 * Lets the user keep up to five external programs, each with a name, path, tooltip and parameter
 * string, and saves them as XML in the shared application data folder. ToolHostingData is the
 * serialized root, holding a list of ToolHostingInfo entries. DisplayInfo, reached through the
 * presenter, deserializes the file if it exists or starts with an empty list. The list view, the
 * text boxes and the Add and Remove buttons then edit that in-memory list, with selectedItemIndex
 * linking the selected row to its entry. Nothing reaches the file until OK serializes the whole
 * list and closes the view.
 */
namespace MelteRel.ApplicationBase.Common.Views
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;

    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.ObjectBuilder;

    using MelteRel.ApplicationBase.Common.Properties;
    using MelteRel.ApplicationBase.Interface.Services;
    using MelteRel.Infrastructure.Interface.Services;
    using MelteRel.Infrastructure.Libraries.UI.SmartPartInfos;

    /// <summary>
    /// Root element for ToolHost xml
    /// </summary>
    [XmlRoot(ElementName = "ToolHostSettings")]
    public class ToolHostingData
    {
        /// <summary>
        /// Entries stay in the order they were added, and the list view rows are rebuilt in this
        /// same order, so a row index is also an index into this list.
        /// </summary>
        private List<ToolHostingInfo> list;

        public ToolHostingData()
        {
            list = new List<ToolHostingInfo>();
        }

        /// <summary>
        /// Each entry becomes its own HostToolInfo element directly under the root, with no
        /// wrapping list element.
        /// </summary>
        [XmlElement("HostToolInfo")]
        public List<ToolHostingInfo> ToolHostList
        {
            get
            {
                return list;
            }
            set
            {
                list = value;
            }
        }
    }

    /// <summary>
    /// Data to store Tool data in the xml file.
    /// </summary>
    public class ToolHostingInfo
    {
        private readonly string guid;
        private string name;
        private string toolTip;
        private string path;
        private string parameter;

        public ToolHostingInfo()
        {
            // A new GUID is made for every instance, including each one the serializer creates
            // while reading the file; UpdateListView uses it as the image key that ties a row to
            // its icon.
            guid = System.Guid.NewGuid().ToString();
        }

        [XmlElement("ID")]
        public string Id
        {
            get
            {
                return guid;
            }
        }

        [XmlElement("Name")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        [XmlElement("Tooltip")]
        public string Tooltip
        {
            get
            {
                return toolTip;
            }
            set
            {
                toolTip = value;
            }
        }

        [XmlElement("Path")]
        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }

        [XmlElement("Parameter")]
        public string Parameter
        {
            get
            {
                return parameter;
            }
            set
            {
                parameter = value;
            }
        }
    }

    /// <summary>
    ///  Provides facilities to Setup Menu items that can be displayed in the Toolbar
    /// and can be configured to launch any external executable.
    /// </summary>
    [SmartPart]
    public partial class ToolHostingView : UserControl, IToolHostingView, ISmartPartInfoProvider
    {
        #region All Private Declarations
        /// <summary>
        /// Fixed size of the modal dialog that GetSmartPartInfo wraps this control in.
        /// </summary>
        private const int parentWidth = 480;
        private const int parentHeight = 300;
        /// <summary>
        /// Upper limit on configured tools, enforced both by the check in btn_add_Click and by
        /// disabling the Add button in UpdateButtonStatus.
        /// </summary>
        private const int MAX_TOOLS = 5;
        private const string TOOL_HOST_SETTINGS_FILE = "ToolHostSettings.xml";

        private ToolHostPresenter presenter;
        private IMessageBoxService messageService;
        /// <summary>
        /// Position of the entry shown in the text boxes, shared by the selection handler, the
        /// Leave handler and OnLoad. It can point past the end of the list after a removal, so the
        /// code that reads it checks it against the count.
        /// </summary>
        private int selectedItemIndex = 0;
        private readonly string toolHostSettingsFilePath;
        private ToolHostingData toolHostingData;
        private IHelpService helpService;

        #endregion

        public ToolHostingView()
        {
            InitializeComponent();

            // The settings file is kept in the application's data folder common to all users, not
            // in a per-user folder.
            toolHostSettingsFilePath = System.IO.Path.Combine(Application.CommonAppDataPath, TOOL_HOST_SETTINGS_FILE);
            // Tooltip and parameter edits are written back to the entry when either box loses
            // focus; name and path are read-only and come only from the chosen file.
            txtBoxToolTip.Leave += new System.EventHandler(this.txtBox_Leave);
            txtBoxParameter.Leave += new System.EventHandler(this.txtBox_Leave);

        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            // Selecting the first row raises SelectedIndexChanged, which fills the text boxes;
            // with an empty list nothing is selected and the boxes stay blank.
            if (list_tool.Items.Count > 0)
            {
                selectedItemIndex = 0;
                list_tool.Items[selectedItemIndex].Selected = true;
            }
        }

        /// <summary>
        /// Keep the new tool (Tool tip)information when this textbox loses focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBox_Leave(object sender, System.EventArgs e)
        {
            // Both boxes are copied together, whichever one lost focus. The range check skips the
            // write when the list is empty or a removal has left the index past the end, for
            // example index 2 after the last of three entries was removed.
            if (selectedItemIndex >= 0 && toolHostingData.ToolHostList.Count != 0 && selectedItemIndex < toolHostingData.ToolHostList.Count)
            {
                toolHostingData.ToolHostList[selectedItemIndex].Parameter = txtBoxParameter.Text;
                toolHostingData.ToolHostList[selectedItemIndex].Tooltip = txtBoxToolTip.Text;
            }
        }
        [CreateNew]
        public ToolHostPresenter Presenter
        {
            set
            {
                presenter = value;
                // Gives the presenter its view; the presenter's OnViewSet override is where
                // DisplayInfo gets called.
                presenter.View = this;
            }
        }

        [ServiceDependency]
        public IMessageBoxService MessageService
        {
            set { messageService = value; }
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            get;
            set;
        }

        /// <summary>
        /// Display a dialog to select the new program to be added to the tool.
        /// If we have alreay 5 tools configured cannot allow to add any more tools
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_add_Click(object sender, System.EventArgs e)
        {
            string selectedToolPath;
            // This count check repeats the limit that also disables the Add button, and shows a
            // message if a click still arrives with five tools.
            if (list_tool.Items.Count < MAX_TOOLS)
            {
                selectedToolPath = Utility.RequestUserForFile(this, Resources.DT_Setting_ToolHost_Filter, Resources.Title_Dialog_ToolHost);

                if (string.IsNullOrEmpty(selectedToolPath))
                {
                    return;
                }

                // Only .exe files and .lnk shortcuts are accepted, compared without regard to case
                // by upper-casing with the invariant culture; any other file is ignored with no
                // message.
                if (System.IO.Path.GetExtension(selectedToolPath).ToUpper(CultureInfo.InvariantCulture).Equals(".EXE") ||
                    System.IO.Path.GetExtension(selectedToolPath).ToUpper(CultureInfo.InvariantCulture).Equals(".LNK"))
                {
                    ToolHostingInfo item = new ToolHostingInfo();
                    item.Path = selectedToolPath;
                    item.Name = System.IO.Path.GetFileName(selectedToolPath);
                    // The parameter box is cleared before the duplicate check, so it is cleared
                    // even when the tool is rejected as already present.
                    txtBoxParameter.Text = string.Empty;
                    List<string> list = GetPathList();
                    // Duplicates are found by comparing the full path string exactly against every
                    // stored path.
                    if (list.Contains(selectedToolPath) == false)
                    {
                        //Add the path the the collection of data
                        toolHostingData.ToolHostList.Add(item);
                        //Update the listview UI
                        this.UpdateListView();
                    }
                    else
                        messageService.Show(Resources.Message_ToolAlreadyPresent, Resources.Title_Dialog_ToolHost, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                messageService.Show(Resources.Message_ToolHostingMaximum_Allowed, Resources.Title_Dialog_ToolHost, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            this.UpdateButtonStatus();
        }

        /// <summary>
        /// Collects the path of every stored entry in list order, for the duplicate check when
        /// adding.
        /// </summary>
        private List<string> GetPathList()
        {
            List<string> list = new List<string>();
            foreach (ToolHostingInfo item in toolHostingData.ToolHostList)
            {
                list.Add(item.Path);
            }
            return list;
        }
        /// <summary>
        /// Update the Program tool list.
        /// </summary>
        private void UpdateListView()
        {
            // Rows and icons are rebuilt from scratch, so row order always matches the order in
            // toolHostingData and icons keyed by earlier ids are dropped.
            list_tool.Items.Clear();
            imageList1.Images.Clear();

            if (toolHostingData != null)
            {
                foreach (ToolHostingInfo item in toolHostingData.ToolHostList)
                {
                    ListViewItem listItem = list_tool.Items.Add(new ListViewItem(item.Name));
                    // A path that no longer exists gets a placeholder image instead of the
                    // extracted icon, so the entry still shows and can be removed.
                    if (System.IO.File.Exists(item.Path))
                    {
                        Icon image = Utility.ExtractIconFromFile(item.Path);
                        imageList1.Images.Add(item.Id, image);
                    }
                    else
                        imageList1.Images.Add(item.Id, Resources.Image_Command_ApplicationNotFound);

                    listItem.ImageKey = item.Id;
                    // btn_remove_Click reads this path from Tag to find the entry to delete.
                    listItem.Tag = item.Path;
                }

                // With no entries left, no selection can refill the text boxes, so they are
                // blanked here.
                if (toolHostingData.ToolHostList.Count == 0)
                {
                    txtBoxToolTip.Text = string.Empty;
                    txtBoxPath.Text = string.Empty;
                    txtBoxParameter.Text = string.Empty;
                    txtBoxName.Text = string.Empty;
                }
            }
            this.UpdateButtonStatus();
        }

        /// <summary>
        /// Manages the Remove and Add button enable/disable status based on the
        /// count of the host tool.
        /// </summary>
        private void UpdateButtonStatus()
        {
            // Remove is enabled while at least one row exists, and Add only while there are fewer
            // than MAX_TOOLS rows: 4 rows enables Add, 5 disables it.
            btn_remove.Enabled = !(list_tool.Items.Count == 0);
            btn_add.Enabled = list_tool.Items.Count < MAX_TOOLS;
        }

        /// <summary>
        /// Remove the selected Tool from the list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_remove_Click(object sender, System.EventArgs e)
        {
            try
            {
                DialogResult result = DialogResult.None;
                // When rows exist but none is selected, SelectedItems[0] throws
                // ArgumentOutOfRangeException, which the catch below turns into a prompt to select
                // a tool.
                if (list_tool.Items.Count != 0 && list_tool.SelectedItems[0] != null)
                {
                    result = messageService.Show(Resources.Message_RemoveToolHost, Resources.Title_Dialog_ToolHost, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }

                // result stays None when the list is empty or the user answers No, and then
                // nothing is removed.
                if (result == DialogResult.Yes)
                {
                    var selectedListItem = list_tool.SelectedItems[0];
                    var selectedToolPath = selectedListItem.Tag.ToString();
                    int itemTobeDeletedIndex = -1;
                    // The index counts up through the entries until one has the same path as the
                    // selected row; paths are unique because adding rejects duplicates.
                    foreach (ToolHostingInfo item in toolHostingData.ToolHostList)
                    {
                        ++itemTobeDeletedIndex;
                        if (item.Path.Equals(selectedToolPath))
                        {
                            break;
                        }
                    }
                    if (itemTobeDeletedIndex > -1)
                    {
                        toolHostingData.ToolHostList.RemoveAt(itemTobeDeletedIndex);
                        // UpdateListView rebuilds the rows without selecting any, and
                        // selectedItemIndex keeps its old value until the user selects again.
                        this.UpdateListView();
                    }
                }
            }
            catch (System.ArgumentOutOfRangeException)
            {
                messageService.Show(Resources.Message_ToolHost_Select_Tool_Remove, Resources.Title_Dialog_ToolHost, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            this.UpdateButtonStatus();
        }

        /// <summary>
        /// Serialize to the save to file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_ok_Click(object sender, System.EventArgs e)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ToolHostingData));
            // The whole list is written, creating or overwriting the file; an I/O or serialization
            // failure propagates before Close, so the view stays open.
            using (StreamWriter writer = new StreamWriter(toolHostSettingsFilePath))
            {
                serializer.Serialize(writer, toolHostingData);
            }

            // Only this handler writes the file, so edits made before Cancel exist only in memory
            // and are not saved.
            presenter.Close();
        }

        /// <summary>
        /// Keep track the selected index and update the UI with current selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void list_tool_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The event also fires when the selection is cleared. The previous index is then kept
            // and its entry shown again, unless that entry has been removed.
            if (list_tool.SelectedIndices.Count > 0)
            {
                selectedItemIndex = list_tool.SelectedIndices[0];
            }
            else if (selectedItemIndex >= toolHostingData.ToolHostList.Count)
            {
                return;
            }

            // The text boxes are refilled from the entry at selectedItemIndex, overwriting
            // whatever they held.
            txtBoxName.Text = toolHostingData.ToolHostList[selectedItemIndex].Name;
            txtBoxParameter.Text = toolHostingData.ToolHostList[selectedItemIndex].Parameter;
            txtBoxPath.Text = toolHostingData.ToolHostList[selectedItemIndex].Path;
            txtBoxToolTip.Text = toolHostingData.ToolHostList[selectedItemIndex].Tooltip;
        }
        /// <summary>
        /// Returns the smartpart info that is used by the CompositeUI framework to 
        /// invoke the view (in this case user control) at run-time. We are using the Smart Part info
        /// to wrap this control in a modal dialog box where the setup will take place.
        /// </summary>
        /// <param name="smartPartInfoType"></param>
        /// <returns></returns>
        public ISmartPartInfo GetSmartPartInfo(System.Type smartPartInfoType)
        {
            FormSmartPartInfo smartPartInfo = null;
            // Only a request for this control's own type gets dialog info; any other type gets
            // null.
            if (smartPartInfoType == this.GetType())
            {
                // Wraps the control in a modal, non-resizable dialog of 480 by 300, with OK and
                // Cancel as its accept and cancel buttons.
                smartPartInfo = FormSmartPartInfo.CreateModalDialog(Resources.Title_Dialog_ToolHost, "Host External Tool");
                smartPartInfo.CancelButton = this.btn_cancel;
                smartPartInfo.AcceptButton = this.btn_ok;
                smartPartInfo.Width = parentWidth;
                smartPartInfo.Height = parentHeight;
                smartPartInfo.AllowResize = false;
            }
            return smartPartInfo;
        }

        /// <summary>
        /// Display all the Stored information in the UI.
        /// </summary>
        public void DisplayInfo()
        {
            // Without a settings file the view starts from an empty list, and UpdateListView is
            // not called, so the button states are not recalculated here.
            if (System.IO.File.Exists(toolHostSettingsFilePath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ToolHostingData));
                using (XmlTextReader reader = new XmlTextReader(toolHostSettingsFilePath))
                {
                    // With no resolver, the reader does not fetch external DTDs or entities that
                    // the file refers to.
                    reader.XmlResolver = null;
                    toolHostingData = serializer.Deserialize(reader) as ToolHostingData;
                }

                this.UpdateListView();
            }
            else
            {
                toolHostingData = new ToolHostingData();
            }
        }

        [ServiceDependency]
        public IHelpService HelpService
        {
            get { return helpService; }
            set { helpService = value; }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Tag holds the help topic name set in the designer, and the click is ignored when Tag
            // is null.
            if (linkLabel1.Tag != null)
                helpService.DisplayHelp(HelpNavigator.Topic, linkLabel1.Tag.ToString());
            
        }
    }
}
