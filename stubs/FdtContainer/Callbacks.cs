// Stand-in for the FDT container's frame callbacks (OEMFDTContainer.Runtime.Callbacks): the GUI
// services a DTM asks the frame application for (windows, dialogs, message boxes).
using System.Windows.Forms;

namespace OEMFDTContainer.Runtime.Callbacks
{
    /// <summary>
    /// Message box values of FDT; each has the value of its Windows Forms counterpart.
    /// </summary>
    public static class DTMDialog
    {
        public enum ResultMessageEnum
        {
            resultNone = 0,
            resultOk = 1,
            resultCancel = 2,
            resultAbort = 3,
            resultRetry = 4,
            resultIgnore = 5,
            resultYes = 6,
            resultNo = 7
        }

        public enum MessageButtonsEnum
        {
            buttonsOk = 0,
            buttonsOkCancel = 1,
            buttonsAbortRetryIgnore = 2,
            buttonsYesNoCancel = 3,
            buttonsYesNo = 4,
            buttonsRetryCancel = 5
        }

        public enum MessageTypeEnum
        {
            typeNone = 0,
            typeError = 16,
            typeQuestion = 32,
            typeWarning = 48,
            typeInformation = 64
        }

        public enum DefaultMessageButtonsEnum
        {
            defaultButton1 = 0,
            defaultButton2 = 256,
            defaultButton3 = 512
        }
    }

    /// <summary>
    /// A window the frame opened for a DTM.
    /// </summary>
    public interface IEnvironmentWindow
    {
    }

    /// <summary>
    /// A dialog the frame opened for a DTM.
    /// </summary>
    public interface IEnvironmentDialog
    {
    }

    /// <summary>
    /// The DTM's side of a window or dialog that the frame opens for it.
    /// </summary>
    public interface IEnvironmentWindowCallback
    {
        /// <summary>
        /// The DTM's user interface, to be shown in the window.
        /// </summary>
        Control GetUserInterface();

        /// <summary>
        /// Tells the DTM that the frame closed the window.
        /// </summary>
        void OnWindowClosed();
    }

    /// <summary>
    /// The frame application's GUI, through which a DTM opens windows, dialogs and message boxes.
    /// </summary>
    public interface IEnvironmentGui
    {
        string GetWindowCaption(string dtmID, string defaultCaption, bool defaultCaptionIsApplicationID);

        IEnvironmentDialog OpenDialog(string dtmID, string caption, bool captionIsApplicationID, bool sizable, IEnvironmentWindowCallback callback);

        IEnvironmentWindow OpenWindow(string dtmID, string caption, bool captionIsApplicationID, bool sizable, IEnvironmentWindowCallback callback);

        DTMDialog.ResultMessageEnum ShowDialog(string dtmID, string text, string caption, DTMDialog.MessageButtonsEnum buttons,
            DTMDialog.MessageTypeEnum icon, DTMDialog.DefaultMessageButtonsEnum defaultButton, string helpFile, string helpContext);
    }

    /// <summary>
    /// The frame's environment callback: hands the DTMs' GUI requests to the current GUI, which
    /// is the default one unless another was set for a while.
    /// </summary>
    public partial class EnvironmentCallBack : IEnvironmentGui
    {
        private readonly IEnvironmentGui defaultGui;
        private IEnvironmentGui gui;

        /// <param name="defaultGui">The frame's own GUI, or null: then window and dialog requests
        /// are refused (null) and message boxes are shown with <see cref="MessageBox"/>.</param>
        public EnvironmentCallBack(IEnvironmentGui defaultGui = null)
        {
            this.defaultGui = defaultGui;
            gui = defaultGui;
        }

        public void SetEnviromentGUICallback(IEnvironmentGui environmentGui)
        {
            gui = environmentGui;
        }

        public void RevertToDefaultCallback()
        {
            gui = defaultGui;
        }

        public string GetWindowCaption(string dtmID, string defaultCaption, bool defaultCaptionIsApplicationID)
        {
            return gui == null ? defaultCaption : gui.GetWindowCaption(dtmID, defaultCaption, defaultCaptionIsApplicationID);
        }

        public IEnvironmentDialog OpenDialog(string dtmID, string caption, bool captionIsApplicationID, bool sizable, IEnvironmentWindowCallback callback)
        {
            return gui == null ? null : gui.OpenDialog(dtmID, caption, captionIsApplicationID, sizable, callback);
        }

        public IEnvironmentWindow OpenWindow(string dtmID, string caption, bool captionIsApplicationID, bool sizable, IEnvironmentWindowCallback callback)
        {
            return gui == null ? null : gui.OpenWindow(dtmID, caption, captionIsApplicationID, sizable, callback);
        }

        public DTMDialog.ResultMessageEnum ShowDialog(string dtmID, string text, string caption, DTMDialog.MessageButtonsEnum buttons,
            DTMDialog.MessageTypeEnum icon, DTMDialog.DefaultMessageButtonsEnum defaultButton, string helpFile, string helpContext)
        {
            if (gui != null)
            {
                return gui.ShowDialog(dtmID, text, caption, buttons, icon, defaultButton, helpFile, helpContext);
            }
            return (DTMDialog.ResultMessageEnum)MessageBox.Show(text, caption, (MessageBoxButtons)buttons, (MessageBoxIcon)icon, (MessageBoxDefaultButton)defaultButton);
        }
    }
}
