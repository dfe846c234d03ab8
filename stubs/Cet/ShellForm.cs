// Stand-in for the JaldeMex CET shell library (JaldeMex.Cet.Shell): the host's main window base
// class with its menu, tool and status strips, and the tool's path constants.
using System;
using System.IO;
using System.Windows.Forms;

namespace JaldeMex.Cet.Shell
{
    /// <summary>
    /// Main window base: a menu strip (File, View, Tools, Help) set as <see cref="Form.MainMenuStrip"/>,
    /// a main tool strip in the top tool strip panel, a bottom tool strip panel and a status strip.
    /// Controls added later are brought to the front, so a docked-fill workspace takes the space
    /// left between the strips.
    /// </summary>
    public class ShellForm : Form
    {
        private readonly ToolStripPanel topToolStripPanel = new ToolStripPanel();
        private readonly ToolStripPanel bottomToolStripPanel = new ToolStripPanel();
        private readonly ToolStrip mainToolStrip = new ToolStrip();
        private readonly StatusStrip mainStatusStrip = new StatusStrip();
        private readonly ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
        private readonly ToolStripMenuItem viewMenu = new ToolStripMenuItem("&View");
        private readonly ToolStripMenuItem toolsMenu = new ToolStripMenuItem("&Tools");
        private readonly ToolStripMenuItem helpMenu = new ToolStripMenuItem("&Help");
        private readonly bool built;

        public ShellForm()
        {
            SuspendLayout();
            MenuStrip mainMenu = new MenuStrip();
            mainMenu.Name = "MainMenuStrip";
            fileMenu.Name = "FileToolStripMenuItem";
            viewMenu.Name = "ViewToolStripMenuItem";
            toolsMenu.Name = "ToolsToolStripMenuItem";
            helpMenu.Name = "HelpToolStripMenuItem";
            mainMenu.Items.AddRange(new ToolStripItem[] { fileMenu, viewMenu, toolsMenu, helpMenu });
            mainToolStrip.Name = "MainToolStrip";
            mainStatusStrip.Name = "MainStatusStrip";
            topToolStripPanel.Dock = DockStyle.Top;
            bottomToolStripPanel.Dock = DockStyle.Bottom;
            // The menu is the first row of the top panel and the tool strip the second one.
            topToolStripPanel.Join(mainMenu, 0);
            topToolStripPanel.Join(mainToolStrip, 1);

            // The last added control is docked first: the status strip below the bottom panel.
            Controls.Add(topToolStripPanel);
            Controls.Add(bottomToolStripPanel);
            Controls.Add(mainStatusStrip);
            MainMenuStrip = mainMenu;
            built = true;
            ResumeLayout(false);
            PerformLayout();
        }

        public ToolStripPanel TopToolStripPanel
        {
            get { return topToolStripPanel; }
        }

        public ToolStripPanel BottomToolStripPanel
        {
            get { return bottomToolStripPanel; }
        }

        public ToolStrip MainToolStrip
        {
            get { return mainToolStrip; }
        }

        public StatusStrip MainStatusStrip
        {
            get { return mainStatusStrip; }
        }

        public ToolStripMenuItem FileMenu
        {
            get { return fileMenu; }
        }

        public ToolStripMenuItem ViewMenu
        {
            get { return viewMenu; }
        }

        public ToolStripMenuItem ToolsMenu
        {
            get { return toolsMenu; }
        }

        public ToolStripMenuItem HelpMenu
        {
            get { return helpMenu; }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (built)
            {
                e.Control.BringToFront();
            }
        }
    }

    /// <summary>
    /// Path constants of the running tool.
    /// </summary>
    public static class ShellConstants
    {
        /// <summary>
        /// The folder of the tool's executable, without a trailing separator.
        /// </summary>
        public static readonly string TOOL_EXE_DIR =
            AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
    }
}
