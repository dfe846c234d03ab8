namespace MelteRel.ApplicationBase.Common.Views
{
    /// <summary>
    /// View of the external tools dialog.
    /// </summary>
    public interface IToolHostingView
    {
        /// <summary>
        /// Loads and shows the saved tool entries.
        /// </summary>
        void DisplayInfo();
    }
}
