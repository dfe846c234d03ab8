/*
 * A user control showing a bold caption above a read-only grid. Callers fill it only through the
 * write-only MachineTitle and DeviceTable properties. After each data binding, every image column
 * the grid generated is switched to zoom layout.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace MelteRel.ApplicationBase.Common.Views
{
    /// <summary>
    /// Devices tab of the project properties dialog: the machine's name and a read-only list of
    /// its devices.
    /// </summary>
    public class Devices : UserControl
    {
        private readonly Label lblMachineTitle;
        private readonly DataGridView dgvDevices;

        public Devices()
        {
            this.lblMachineTitle = new Label();
            this.lblMachineTitle.Dock = DockStyle.Top;
            this.lblMachineTitle.Height = 24;
            this.lblMachineTitle.TextAlign = ContentAlignment.MiddleLeft;
            // The bold font is derived from the control's font as it is when the constructor runs.
            this.lblMachineTitle.Font = new Font(this.Font, FontStyle.Bold);

            this.dgvDevices = new DataGridView();
            this.dgvDevices.Dock = DockStyle.Fill;
            this.dgvDevices.ReadOnly = true;
            this.dgvDevices.AllowUserToAddRows = false;
            this.dgvDevices.AllowUserToDeleteRows = false;
            this.dgvDevices.RowHeadersVisible = false;
            this.dgvDevices.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvDevices.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvDevices.BackgroundColor = SystemColors.Window;
            this.dgvDevices.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.dgvDevices_DataBindingComplete);

            // WinForms docks controls in reverse order of the collection. The label, added last,
            // therefore takes the top strip, and the grid fills the space below it instead of
            // running under it.
            this.Controls.Add(this.dgvDevices);
            this.Controls.Add(this.lblMachineTitle);
        }

        /// <summary>
        /// Device pictures are scaled into their cells.
        /// </summary>
        private void dgvDevices_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // This handler runs after every binding, so columns regenerated from a new DeviceTable
            // get the zoom layout again. A table without image columns passes through unchanged.
            foreach (DataGridViewColumn column in this.dgvDevices.Columns)
            {
                DataGridViewImageColumn imageColumn = column as DataGridViewImageColumn;
                if (imageColumn != null)
                {
                    imageColumn.ImageLayout = DataGridViewImageCellLayout.Zoom;
                }
            }
        }

        /// <summary>
        /// One row per device with the columns ID, Name, Vendor, Year, Firmware, Image, Comments.
        /// </summary>
        public DataTable DeviceTable
        {
            // Setting a new table makes the grid regenerate its columns and then raise
            // DataBindingComplete, which triggers the handler above. Null clears the grid.
            set { this.dgvDevices.DataSource = value; }
        }

        public string MachineTitle
        {
            set { this.lblMachineTitle.Text = value; }
        }
    }
}
