/*
 * Extends the standard print controller so that an exception thrown while a print job starts is
 * shown to the user, logged, and turned into a cancelled job instead of leaving the print call.
 * PrintPreviewAction installs it on the document it previews.
 */
using System;
using System.Drawing.Printing;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.Infrastructure.Interface.Services;

namespace MelteRel.ApplicationBase.Common.Actions
{
    public class StandardPrintControllerEx : StandardPrintController
    {
        #region Member

        /// <summary>
        /// Used only to report a start-of-print error.
        /// </summary>
        private IMessageBoxService _messageBoxService;

        #endregion
        #region Constructors
        public StandardPrintControllerEx(IMessageBoxService messageBoxService)
        {
            _messageBoxService = messageBoxService;
        }

        #endregion
        public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
        {
            try
            {
                base.OnStartPrint(document, e);
            }
            catch (Exception exception)
            {
                _messageBoxService.Show(string.Format(Resources.Message_Print_Error, exception.Message),
                    Resources.Title_Print);
                Utility.LogException("Print Preview", exception);
                // Setting Cancel stops the print job after the error, so no pages are printed or
                // previewed.
                e.Cancel = true;
            }
        }
    }
}
