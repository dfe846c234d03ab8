/*
 * Shows a project's attachments in a grid beside a details pane, and lets the user embed files,
 * link files and remove entries. Two stores hold the same entries in the same order: the
 * attachments list of AttachmentInfo, exposed through ProjectAttachments, and attachmentTable,
 * which backs the grid with an icon, file name and full path per row. Embedded files are copied
 * into the attachments temp directory derived from ProjectTempPath under a free name, while linked
 * files are referenced where they are. Adding and removing set Modified, which raises
 * DataModifiedEvent only once OnLoad has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using MelteRel.ApplicationBase.Common.Properties;
using System.IO;
using MelteRel.ApplicationBase.Common.Helpers;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using System.Drawing;

namespace MelteRel.ApplicationBase.Common.Views
{
  public class Attachments : UserControl
  {
    /// <summary>
    /// Index of the row last entered in the grid. ShowDetails resets it to 0 when it runs past the
    /// end of the list, and treats any value other than -1 with a non-empty list as a valid index.
    /// </summary>
    private int m_SelectedRow;
    private bool modified;
    /// <summary>
    /// Row i describes attachments[i]. btnRemove_Click relies on this when it removes from both
    /// stores by one position.
    /// </summary>
    private readonly DataTable attachmentTable = new DataTable();
    private readonly List<AttachmentInfo> attachments = new List<AttachmentInfo>();
    /// <summary>
    /// btnAttachFile_Click builds the copy destination from this path, so it has to be set before
    /// files are embedded.
    /// </summary>
    public string ProjectTempPath { get; set; }

    private IContainer components;
    private DataGridView dgvAttachment;
    private Panel panel2;
    private Label label10;
    private Label label2;
    private Label label6;
    private Label label4;
    private Label label1;
    private Button btnRemove;
    private Button btnAttachLink;
    private Button btnAttachFile;
    private TextBox lblAttachmentType;
    private TextBox lblLocation;
    private TextBox lblSize;
    private TextBox lblName;
    private TextBox lblMediaType;
    private ToolTip toolTip1;

    public Attachments()
    {
      InitializeComponent();
      // These names must match the columns OnLoad looks up and the PATH cell that btnRemove_Click
      // reads.
      attachmentTable.Columns.Add("IMG", typeof(Bitmap));
      attachmentTable.Columns.Add("NAME", typeof(string));
      attachmentTable.Columns.Add("PATH", typeof(string));
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // The lookups below expect the grid to already have bound IMG and PATH columns.
      if (DesignMode) return;
      this.dgvAttachment.Columns["IMG"].Width = 40;
      this.dgvAttachment.Columns["PATH"].Visible = false;
      // Until this point Modified ignores assignments, so filling the control before it loads
      // neither marks it modified nor raises DataModifiedEvent.
      loading = false;
    }

    private bool loading = true;

    public event EventHandler DataModifiedEvent;

    /// <summary>
    /// After load, setting true stores the flag and raises DataModifiedEvent with a null sender,
    /// and setting false just clears it. Before load, both are dropped.
    /// </summary>
    public bool Modified
    {
      get { return modified; }
      set
      {
        if (!loading)
        {
          modified = value;
          if (modified)
          {
            if (DataModifiedEvent != null)
              DataModifiedEvent(null, EventArgs.Empty);
          }
        }
      }
    }

    public List<AttachmentInfo> ProjectAttachments
    {
      get { return attachments; }
      set
      {
        // The value is appended, not swapped in, and a null value throws from AddRange. The loop
        // then walks the whole list, so each call adds a table row for every entry the list holds.
        attachments.AddRange(value);
        foreach (AttachmentInfo info in attachments)
        {
          if (File.Exists(info.Path))
          {
            // The icon goes into a 32-bit ImageList so it can be read back as an image for the IMG
            // column, which is typed Bitmap.
            ImageList images = new ImageList() { ColorDepth = ColorDepth.Depth32Bit };

            System.Drawing.Icon icon = Utility.ExtractIconFromFile(info.Path);
            if (icon != null)
            {
              images.Images.Add(icon);
            }
            // A file without an icon shows the not-found image, as a missing file does.
            attachmentTable.Rows.Add(new object[] { icon != null ? images.Images[0] : Resources.Image_Command_ApplicationNotFound, Path.GetFileName(info.Path), info.Path });
            images.Dispose();
          }
          else
          {
            // Missing files still get a row, which keeps the table rows aligned with the list.
            attachmentTable.Rows.Add(new object[] { Resources.Image_Command_ApplicationNotFound, Path.GetFileName(info.Path), info.Path });
          }
        }
        dgvAttachment.DataSource = attachmentTable;
        // Fills the pane from m_SelectedRow, which defaults to 0.
        ShowDetails();
      }
    }

    private string AttachType
    {
      set
      {
        lblAttachmentType.Text = value;
      }
    }

    private string FileLocation
    {
      set
      {
        lblLocation.Text = value;
        // The full text goes into a tooltip only when its measured width is wider than the box.
        // Otherwise an empty tooltip clears any earlier one.
        if (TextRenderer.MeasureText(lblLocation.Text, lblLocation.Font).Width > lblLocation.Width)
        {
          toolTip1.SetToolTip(lblLocation, lblLocation.Text);
        }
        else
        {
          toolTip1.SetToolTip(lblLocation, string.Empty);
        }
      }
    }

    private bool FileLocationEnable
    {
      set
      {
        lblLocation.Visible = value;
        label10.Visible = value;
      }
    }

    private string FileName
    {
      set
      {
        lblName.Text = value;
        // Applies the same tooltip rule as FileLocation, here for the file name.
        if (TextRenderer.MeasureText(lblName.Text, lblName.Font).Width > lblName.Width)
        {
          toolTip1.SetToolTip(lblName, lblName.Text);
        }
        else
        {
          toolTip1.SetToolTip(lblName, string.Empty);
        }
      }
    }

    private string FileSize
    {
      set
      {
        lblSize.Text = value;
      }
    }

    private string MediaType
    {
      set
      {
        lblMediaType.Text = value;
      }
    }

    private void ClearAttachmentDetails()
    {
      FileName = string.Empty;
      FileSize = string.Empty;
      MediaType = string.Empty;
      AttachType = string.Empty;
      FileLocation = string.Empty;
      // The location row stays visible when cleared, so the empty pane shows every field.
      FileLocationEnable = true;
    }

    private void ShowDetails()
    {
      try
      {
        // Remove is enabled whenever the list has entries, whether or not a row is selected.
        btnRemove.Enabled = (attachments.Count > 0);

        // After a removal or a fresh load the index can point past the end. For example, an index
        // of 3 with two entries falls back to 0.
        if (m_SelectedRow >= attachments.Count)
          m_SelectedRow = 0;

        if ((m_SelectedRow != -1) && (attachments.Count > 0))
        {
          FileName = Path.GetFileName(attachments[m_SelectedRow].Path);
          FileSize = Utility.GetFileSize(attachments[m_SelectedRow].Path);
          MediaType = attachments[m_SelectedRow].ContentType;
          AttachType = attachments[m_SelectedRow].AttachmentType.ToString();
          // Only linked attachments show a folder. A linked path that no longer exists shows the
          // not-found message instead of a folder.
          if (attachments[m_SelectedRow].AttachmentType == AttachmentType.Linked)
            FileLocation = File.Exists(attachments[m_SelectedRow].Path) ? Path.GetDirectoryName(attachments[m_SelectedRow].Path) : Resources.Message_FileNotFound;
          else
            FileLocation = string.Empty;
          FileLocationEnable = (attachments[m_SelectedRow].AttachmentType == AttachmentType.Linked);
        }
        else
        {
          ClearAttachmentDetails();
        }
      }
      catch (NullReferenceException)
      {
        // A NullReferenceException while reading the entry blanks the pane; any other exception
        // propagates.
        ClearAttachmentDetails();
      }
    }

    private void btnAttachFile_Click(object sender, EventArgs e)
    {
      string filterString = string.Format(Resources.Filter_AllFiles, "(*.*)|*.*");
      string[] files = Utility.RequestUserForFiles(this, filterString, Resources.Title_Dialog_AttachEmbeddedFile);
      // If the picker returns null, nothing changes, not even Modified.
      if (files == null) return;

      foreach (string file in files)
      {
        try
        {
          // The copy keeps the picked file's name inside the temp directory. If report.pdf is
          // already there, CheckAndGetPath turns the target into report(1).pdf.
          string attachmentTempPath = Path.Combine(FileHelper.GetAttachmentsTempDirectory(ProjectTempPath), Path.GetFileName(file));
          attachmentTempPath = this.CheckAndGetPath(Path.GetFileNameWithoutExtension(attachmentTempPath), attachmentTempPath);
          File.Copy(file, attachmentTempPath, true);
          // Resetting the attributes keeps a read-only source from producing a read-only copy,
          // which File.Delete in btnRemove_Click would fail on.
          File.SetAttributes(attachmentTempPath, FileAttributes.Normal);
          AttachmentInfo attachment = new AttachmentInfo()
          {
            ContentType = Utility.GetFileTypes(attachmentTempPath),
            Name = Path.GetFileName(attachmentTempPath),
            Path = attachmentTempPath,
            AttachmentType = AttachmentType.Embedded
          };

          attachments.Add(attachment);

          ImageList images = new ImageList() { ColorDepth = ColorDepth.Depth32Bit };

          System.Drawing.Icon icon = Utility.ExtractIconFromFile(attachmentTempPath);
          if (icon != null)
          {
            images.Images.Add(icon);
          }
          attachmentTable.Rows.Add(new object[] { icon != null ? images.Images[0] : Resources.Image_Command_ApplicationNotFound, Path.GetFileName(attachmentTempPath), attachmentTempPath });
          images.Dispose();
        }
        catch (Exception ex)
        {
          // Each failing file is reported and logged, and the loop goes on with the remaining
          // files.
          MessageBox.Show(string.Format(Resources.Message_Error_AttachEmbed, file), Resources.Title_Attachment, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, Utility.GetMessageBoxOptions());
          Utility.LogException("Attach File", ex);
        }
      }
      // This is set even when every file failed.
      Modified = true;
      dgvAttachment.DataSource = attachmentTable;
      ShowDetails();
    }

    /// <summary>
    /// Suffix counter for CheckAndGetPath, shared across its recursive calls. It climbs while
    /// candidates exist and goes back to 0 once a free path is found.
    /// </summary>
    private int index;

    /// <summary>
    /// originalName stays the base name while index climbs. With a.txt and a(1).txt present, it
    /// tries a(1).txt, then a(2).txt, and returns a(2).txt with index back at 0.
    /// </summary>
    private string CheckAndGetPath(string originalName, string path)
    {
      if (File.Exists(path))
      {
        string ext = Path.GetExtension(path);
        index++;
        string newPath = Path.Combine(Path.GetDirectoryName(path), string.Concat(originalName, "(", index, ")", ext));
        return this.CheckAndGetPath(originalName, newPath);
      }
      index = 0;
      return path;
    }

    private void btnAttachLink_Click(object sender, EventArgs e)
    {
      string filterString = string.Format(Resources.Filter_AllFiles, "(*.*)|*.*");

      string[] files = Utility.RequestUserForFiles(this, filterString, Resources.Title_Dialog_AttachLinkedFile);
      if (files == null) return;

      foreach (string file in files)
      {
        // Each pick is compared, ignoring case, against the path of every current attachment. A
        // match is skipped silently.
        bool alreadyExists = false;
        foreach (AttachmentInfo attachment in attachments)
        {
          if (attachment.Path.Equals(file, StringComparison.OrdinalIgnoreCase))
          {
            alreadyExists = true;
            break;
          }
        }
        if (!alreadyExists)
        {
          AttachmentInfo attachment = new AttachmentInfo()
          {
            ContentType = Utility.GetFileTypes(file),
            Name = Path.GetFileName(file),
            Path = file,
            AttachmentType = AttachmentType.Linked
          };

          attachments.Add(attachment);

          ImageList images = new ImageList() { ColorDepth = ColorDepth.Depth32Bit };

          System.Drawing.Icon icon = Utility.ExtractIconFromFile(file);
          if (icon != null)
          {
            images.Images.Add(icon);
          }
          attachmentTable.Rows.Add(new object[] { icon != null ? images.Images[0] : Resources.Image_Command_ApplicationNotFound, Path.GetFileName(file), file });
          images.Dispose();
          // Unlike btnAttachFile_Click, this rebinds the grid and refreshes the details after each
          // file that is added.
          dgvAttachment.DataSource = attachmentTable;

          ShowDetails();
        }
      }
      // This is set even when every pick was a duplicate.
      Modified = true;
    }

    private void btnRemove_Click(object sender, EventArgs e)
    {
      // MultiSelect is off, so one selected row is the normal case. With no selection, nothing
      // happens.
      if (dgvAttachment.SelectedRows.Count == 1)
      {
        string path = dgvAttachment.SelectedRows[0].Cells["PATH"].Value.ToString();
        // Counts list entries up to the match and is used as the table row index too, because both
        // stores share one order.
        int foundIndex = 0;
        foreach (AttachmentInfo attachment in attachments)
        {
          if (attachment.Path.Equals(path, StringComparison.OrdinalIgnoreCase))
          {
            if (attachment.AttachmentType == AttachmentType.Embedded)
            {
              try
              {
                // Only embedded copies are deleted from disk; linked files are left alone. A
                // failed delete is ignored and the entry is still removed.
                File.Delete(attachment.Path);
              }
              catch
              {
              }
            }
            // The break below ends the foreach before the changed list is enumerated again, which
            // would throw.
            attachments.RemoveAt(foundIndex);
            attachmentTable.Rows.RemoveAt(foundIndex);
            dgvAttachment.DataSource = attachmentTable;
            // Steps the remembered index back one row and selects that row. At 0 it is left for
            // ShowDetails to clamp.
            if (m_SelectedRow > 0)
            {
              m_SelectedRow--;
              dgvAttachment.Rows[m_SelectedRow].Selected = true;
            }

            ShowDetails();
            break;
          }
          foundIndex++;
        }
        Modified = true;
      }
    }

    private void dgvAttachment_RowEnter(object sender, DataGridViewCellEventArgs e)
    {
      // Apart from btnRemove_Click, this is where the index follows the grid. The pane is
      // refreshed on every row entry.
      m_SelectedRow = e.RowIndex;
      ShowDetails();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the grid, labels, read-only text boxes and buttons, and wires RowEnter and the three
    /// Click handlers. Layout and text come from the resource file.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(Attachments));
      DataGridViewCellStyle rowsCellStyle = new DataGridViewCellStyle();
      this.dgvAttachment = new DataGridView();
      this.panel2 = new Panel();
      this.label10 = new Label();
      this.label2 = new Label();
      this.label6 = new Label();
      this.label4 = new Label();
      this.label1 = new Label();
      this.btnRemove = new Button();
      this.btnAttachLink = new Button();
      this.btnAttachFile = new Button();
      this.lblAttachmentType = new TextBox();
      this.lblLocation = new TextBox();
      this.lblSize = new TextBox();
      this.lblName = new TextBox();
      this.lblMediaType = new TextBox();
      this.toolTip1 = new ToolTip(this.components);
      ((ISupportInitialize)(this.dgvAttachment)).BeginInit();
      this.SuspendLayout();
      // 
      // dgvAttachment
      // 
      this.dgvAttachment.AllowUserToAddRows = false;
      this.dgvAttachment.AllowUserToDeleteRows = false;
      this.dgvAttachment.AllowUserToOrderColumns = true;
      this.dgvAttachment.AllowUserToResizeColumns = false;
      this.dgvAttachment.AllowUserToResizeRows = false;
      this.dgvAttachment.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      this.dgvAttachment.BackgroundColor = Color.White;
      this.dgvAttachment.BorderStyle = BorderStyle.Fixed3D;
      this.dgvAttachment.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvAttachment.ColumnHeadersVisible = false;
      defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
      defaultCellStyle.BackColor = SystemColors.Window;
      defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      defaultCellStyle.ForeColor = SystemColors.ControlText;
      defaultCellStyle.SelectionBackColor = Color.FromArgb(224, 224, 224);
      defaultCellStyle.SelectionForeColor = SystemColors.ControlText;
      defaultCellStyle.WrapMode = DataGridViewTriState.False;
      this.dgvAttachment.DefaultCellStyle = defaultCellStyle;
      resources.ApplyResources(this.dgvAttachment, "dgvAttachment");
      this.dgvAttachment.MultiSelect = false;
      this.dgvAttachment.Name = "dgvAttachment";
      this.dgvAttachment.ReadOnly = true;
      this.dgvAttachment.RowHeadersVisible = false;
      rowsCellStyle.SelectionBackColor = Color.FromArgb(224, 224, 224);
      rowsCellStyle.SelectionForeColor = Color.Black;
      this.dgvAttachment.RowsDefaultCellStyle = rowsCellStyle;
      this.dgvAttachment.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.dgvAttachment.TabStop = false;
      this.dgvAttachment.RowEnter += new DataGridViewCellEventHandler(this.dgvAttachment_RowEnter);
      // 
      // panel2
      // 
      this.panel2.BackColor = SystemColors.ControlDark;
      this.panel2.BorderStyle = BorderStyle.Fixed3D;
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.Name = "panel2";
      // 
      // label10
      // 
      resources.ApplyResources(this.label10, "label10");
      this.label10.Name = "label10";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // btnRemove
      // 
      resources.ApplyResources(this.btnRemove, "btnRemove");
      this.btnRemove.Name = "btnRemove";
      this.btnRemove.UseVisualStyleBackColor = true;
      this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
      // 
      // btnAttachLink
      // 
      resources.ApplyResources(this.btnAttachLink, "btnAttachLink");
      this.btnAttachLink.Name = "btnAttachLink";
      this.btnAttachLink.UseVisualStyleBackColor = true;
      this.btnAttachLink.Click += new EventHandler(this.btnAttachLink_Click);
      // 
      // btnAttachFile
      // 
      resources.ApplyResources(this.btnAttachFile, "btnAttachFile");
      this.btnAttachFile.Name = "btnAttachFile";
      this.btnAttachFile.UseVisualStyleBackColor = true;
      this.btnAttachFile.Click += new EventHandler(this.btnAttachFile_Click);
      // 
      // lblAttachmentType
      // 
      this.lblAttachmentType.BorderStyle = BorderStyle.None;
      resources.ApplyResources(this.lblAttachmentType, "lblAttachmentType");
      this.lblAttachmentType.Name = "lblAttachmentType";
      this.lblAttachmentType.ReadOnly = true;
      // 
      // lblLocation
      // 
      this.lblLocation.BorderStyle = BorderStyle.None;
      resources.ApplyResources(this.lblLocation, "lblLocation");
      this.lblLocation.Name = "lblLocation";
      this.lblLocation.ReadOnly = true;
      // 
      // lblSize
      // 
      this.lblSize.BorderStyle = BorderStyle.None;
      resources.ApplyResources(this.lblSize, "lblSize");
      this.lblSize.Name = "lblSize";
      this.lblSize.ReadOnly = true;
      // 
      // lblName
      // 
      this.lblName.BorderStyle = BorderStyle.None;
      resources.ApplyResources(this.lblName, "lblName");
      this.lblName.Name = "lblName";
      this.lblName.ReadOnly = true;
      // 
      // lblMediaType
      // 
      this.lblMediaType.BorderStyle = BorderStyle.None;
      resources.ApplyResources(this.lblMediaType, "lblMediaType");
      this.lblMediaType.Name = "lblMediaType";
      this.lblMediaType.ReadOnly = true;
      // 
      // Attachments
      // 
      this.AutoScaleMode = AutoScaleMode.Inherit;
      this.Controls.Add(this.lblMediaType);
      this.Controls.Add(this.lblName);
      this.Controls.Add(this.lblSize);
      this.Controls.Add(this.lblLocation);
      this.Controls.Add(this.lblAttachmentType);
      this.Controls.Add(this.dgvAttachment);
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.label10);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.btnRemove);
      this.Controls.Add(this.btnAttachLink);
      this.Controls.Add(this.btnAttachFile);
      this.Name = "Attachments";
      resources.ApplyResources(this, "$this");
      ((ISupportInitialize)(this.dgvAttachment)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
