using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.Commands;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Projects: create from the catalog, open, save, save as, close and exit.
    /// </summary>
    public class ProjectTests
    {
        [Fact]
        public void CreateMakesANewProjectOfTheDeviceTypePickedInTheWizard()
        {
            using (Harness h = new Harness())
            {
                h.CreateProject("LXM32 Servo Drive");
                Assert.True(h.Projects.IsNew);
                Assert.Equal("ZE-LXM32", ((MelteRel.ApplicationBase.Interface.ProjectManagement.IDeviceBase)h.Projects.ActiveNode).DTMListItem.DTMDeviceTypeInfo.DeviceTypeInfo.Id);
                Assert.Equal(CommandStatus.Enabled, h.Command("::File::CloseProject").Status);
                h.WaitFor(() => h.Shell.Text.EndsWith(" - NewDrive.atvp"));
            }
        }
    }
}
