namespace MelteRel.ApplicationBase.Interface.Services
{
    /// <summary>
    /// The status bar of the shell.
    /// </summary>
    public interface IStatusBarService
    {
        /// <summary>
        /// Builds the status bar items; called once at the start.
        /// </summary>
        void Initialize();
    }
}
