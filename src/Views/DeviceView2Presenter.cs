using System;
using OEMFDTContainer.Runtime.Callbacks;
using MelteRel.Infrastructure.Interface;

namespace MelteRel.ApplicationBase.Common.Views
{
    /// <summary>
    /// A DTM's window as the frame hands it to the DTM. It shows the DTM's user interface in the
    /// view and tells the DTM, then its own listeners, when the view closes.
    /// </summary>
    public class DeviceView2Presenter : Presenter<DeviceView2>, IEnvironmentWindow
    {
        private IEnvironmentWindowCallback closeCallBack;

        /// <summary>
        /// Raised after the view has closed and the DTM has been told.
        /// </summary>
        public event EventHandler ViewClosed;

        /// <summary>
        /// The DTM's side of the window. Setting it shows the DTM's user interface in the view.
        /// </summary>
        public IEnvironmentWindowCallback CloseCallBack
        {
            set
            {
                this.closeCallBack = value;
                if (this.closeCallBack != null)
                {
                    this.View.ShowUserInterface(this.closeCallBack.GetUserInterface());
                }
            }
        }

        internal void OnViewClosed()
        {
            if (this.closeCallBack != null)
            {
                this.closeCallBack.OnWindowClosed();
                this.closeCallBack = null;
            }
            if (this.ViewClosed != null)
            {
                this.ViewClosed(this, EventArgs.Empty);
            }
        }
    }
}
