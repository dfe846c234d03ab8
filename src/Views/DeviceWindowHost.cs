using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.Infrastructure.Interface.Services;
using MelteRel.Infrastructure.Libraries.UI.SmartPartInfos;
using OEMFDTContainer.Runtime.Callbacks;

namespace MelteRel.ApplicationBase.Common.Views
{
    /// <summary>
    /// The frame's default GUI for the DTMs, which the project wizard replaces while it runs: a
    /// DTM's window is a <see cref="DeviceView2"/> shown in the "ModalWindows" workspace until the
    /// user closes it, and a DTM's message uses the application's message box.
    /// </summary>
    public class DeviceWindowHost : IEnvironmentGui
    {
        private const int WINDOW_WIDTH = 640;
        private const int WINDOW_HEIGHT = 420;
        private readonly WorkItem workItem;

        public DeviceWindowHost(WorkItem workItem)
        {
            this.workItem = workItem;
        }

        public string GetWindowCaption(string dtmID, string defaultCaption, bool defaultCaptionIsApplicationID)
        {
            return defaultCaption;
        }

        /// <summary>
        /// DTM dialogs are not offered, as in the project wizard.
        /// </summary>
        public IEnvironmentDialog OpenDialog(string dtmID, string caption, bool captionIsApplicationID, bool sizable, IEnvironmentWindowCallback callback)
        {
            throw new Exception(Resources.DT_Exception_NotImplemented);
        }

        /// <summary>
        /// Returns when the user has closed the window; the DTM is then told that it closed.
        /// </summary>
        public IEnvironmentWindow OpenWindow(string dtmID, string caption, bool captionIsApplicationID, bool sizable, IEnvironmentWindowCallback callback)
        {
            DeviceView2 view = workItem.SmartParts.AddNew<DeviceView2>("DeviceView" + Interface.Helper.GenerateUniqueId("W"));
            DeviceView2Presenter window = view.Presenter;
            window.CloseCallBack = callback;
            FormSmartPartInfo info = FormSmartPartInfo.CreateModalDialog(caption, caption);
            info.Width = WINDOW_WIDTH;
            info.Height = WINDOW_HEIGHT;
            info.AllowResize = sizable;
            workItem.Workspaces["ModalWindows"].Show(view, info);
            workItem.SmartParts.Remove(view);
            view.Dispose();
            return window;
        }

        public DTMDialog.ResultMessageEnum ShowDialog(string dtmID, string text, string caption, DTMDialog.MessageButtonsEnum buttons, DTMDialog.MessageTypeEnum icon, DTMDialog.DefaultMessageButtonsEnum defaultButton, string helpFile, string helpContext)
        {
            return (DTMDialog.ResultMessageEnum)workItem.Services.Get<IMessageBoxService>().Show(text, caption, (MessageBoxButtons)buttons, (MessageBoxIcon)icon);
        }
    }
}
