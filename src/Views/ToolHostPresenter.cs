/*
 * Attaches to the tool hosting view, asks it to load and show the stored tool list once the view
 * is set, and closes that view when asked.
 */
namespace MelteRel.ApplicationBase.Common.Views
{
    using Microsoft.Practices.CompositeUI;

    using MelteRel.ApplicationBase.Common.Properties;
    using MelteRel.Infrastructure.Interface;
    using MelteRel.Infrastructure.Interface.Services;

    /// <summary>
    /// Presenter class for the Tool Host menu item 
    /// </summary>
    public class ToolHostPresenter : Presenter<IToolHostingView>
    {
        private IMessageBoxService messageService;

        [ServiceDependency]
        public IMessageBoxService MessageService
        {
            set { messageService = value; }
        }

        protected override void OnViewSet()
        {
            base.OnViewSet();

            // The stored tools are loaded as soon as this presenter receives its view, which the
            // view's Presenter setter assigns.
            View.DisplayInfo();
        }

        internal void Close()
        {
            CloseView();
        }
    }
}
