using System;
using System.Windows.Forms;
using System.Xml;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Xml;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using MelteRel.ApplicationBase.Interface.Services;

namespace MelteRel.ApplicationBase.Module.Commands
{
    /// <summary>
    /// Builds the device menu from a menu template and a DTM's functions. The template's root
    /// element holds, in menu order, &lt;StandardFunctions/&gt; for one item per standard function
    /// of the DTM, &lt;Functions/&gt; for one item per device function and &lt;Separator/&gt; for
    /// a separator. Clicking an item runs its function on the project's active device.
    /// </summary>
    public class DevicemenuBuilder
    {
        private readonly string text;
        private readonly string menuTemplate;
        private readonly IProjectService projectService;

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicemenuBuilder"/> class.
        /// </summary>
        /// <param name="text">Text of the menu.</param>
        /// <param name="menuTemplate">The menu template XML.</param>
        /// <param name="projectService">The project service whose active device runs the functions.</param>
        public DevicemenuBuilder(string text, string menuTemplate, IProjectService projectService)
        {
            this.text = text;
            this.menuTemplate = menuTemplate;
            this.projectService = projectService;
        }

        /// <summary>
        /// Returns the menu, with its items in the drop-down.
        /// </summary>
        public ToolStripMenuItem GetMenuFromDTM(IDTMProxy dtm)
        {
            ToolStripMenuItem menu = new ToolStripMenuItem(text);
            XmlDocument template = new XmlDocument();
            template.LoadXml(menuTemplate);
            foreach (XmlNode node in template.DocumentElement.ChildNodes)
            {
                if (node.Name == "Separator")
                {
                    menu.DropDownItems.Add(new ToolStripSeparator());
                }
                else if (node.Name == "StandardFunctions")
                {
                    foreach (DTMStandardFunction function in dtm.DTMFunctions.StandardFunctions)
                    {
                        AddFunctionItem(menu, function.Name, function.FunctionID.ToString());
                    }
                }
                else if (node.Name == "Functions")
                {
                    foreach (DTMFunction function in dtm.DTMFunctions.Functions)
                    {
                        AddFunctionItem(menu, function.Name, function.FunctionID.ToString());
                    }
                }
            }
            return menu;
        }

        private void AddFunctionItem(ToolStripMenuItem menu, string name, string functionId)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(name);
            item.Tag = functionId;
            item.Click += FunctionItemClick;
            menu.DropDownItems.Add(item);
        }

        private void FunctionItemClick(object sender, EventArgs e)
        {
            ((IDeviceBase)projectService.ActiveNode).ExecuteFunction((string)((ToolStripItem)sender).Tag);
        }
    }
}
