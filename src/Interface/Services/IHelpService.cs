using System.Windows.Forms;

namespace MelteRel.ApplicationBase.Interface.Services
{
    /// <summary>
    /// Shows the application's help and the device help entries of the Help menu.
    /// </summary>
    public interface IHelpService
    {
        /// <summary>
        /// Shows the application help at the given topic.
        /// </summary>
        void DisplayHelp(HelpNavigator helpNavigator, string helpTopic);

        /// <summary>
        /// Shows the application help for a context id.
        /// </summary>
        void DisplayHelp(string contextId);

        /// <summary>
        /// Adds the help entries of a DTM to the Help menu.
        /// </summary>
        void BuildDeviceHelpLinks(string dtmProgId);

        /// <summary>
        /// Removes the help entries of a DTM from the Help menu.
        /// </summary>
        void RemoveDeviceHelpLinks(string dtmProgId);
    }
}
