using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace MelteRel.ApplicationBase.Common.Views
{
    /// <summary>
    /// Hosts the user interface of a window that a DTM asked the frame to open.
    /// </summary>
    [SmartPart]
    public class DeviceView2 : UserControl
    {
        private DeviceView2Presenter presenter;

        /// <summary>
        /// The presenter is what the DTM gets back as its window.
        /// </summary>
        [CreateNew]
        public DeviceView2Presenter Presenter
        {
            get { return this.presenter; }
            set
            {
                this.presenter = value;
                this.presenter.View = this;
            }
        }

        /// <summary>
        /// Fills the view with the DTM's user interface.
        /// </summary>
        internal void ShowUserInterface(Control userInterface)
        {
            this.Controls.Clear();
            if (userInterface != null)
            {
                userInterface.Dock = DockStyle.Fill;
                this.Controls.Add(userInterface);
            }
        }

        /// <summary>
        /// Disposing the view closes the DTM's window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.presenter != null)
            {
                DeviceView2Presenter closingPresenter = this.presenter;
                this.presenter = null;
                closingPresenter.OnViewClosed();
            }
            base.Dispose(disposing);
        }
    }
}
