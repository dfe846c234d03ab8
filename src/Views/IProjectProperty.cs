namespace MelteRel.ApplicationBase.Common.Views
{
    /// <summary>
    /// View of the project properties dialog.
    /// </summary>
    public interface IProjectProperty
    {
        /// <summary>
        /// Index of the tab to show: 0 General, 1 Summary, 2 Devices, 3 Attachments.
        /// </summary>
        int ActivePage { get; set; }

        /// <summary>
        /// Fills the tabs from the given properties. The same object receives the edits.
        /// </summary>
        void ShowProperties(ProjectPropertyObject projectPropertiesObject);
    }
}
