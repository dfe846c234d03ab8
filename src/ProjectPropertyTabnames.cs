namespace MelteRel.ApplicationBase.Common
{
    /// <summary>
    /// Page indexes of the project properties dialog. The tabs run General (0), Summary (1),
    /// Devices (2) and Attachments (3), and ProjectPropertyView.ActivePage takes the index.
    /// </summary>
    public enum ProjectPropertyTabnames
    {
        TabName_Attachments = 3
    }
}
