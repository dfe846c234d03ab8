using JaldeMex.Cet.Shell;

namespace MelteRel.ApplicationBase.Interface.Services
{
    /// <summary>
    /// Access to the shell window.
    /// </summary>
    public interface IShellUIService
    {
        /// <summary>
        /// Gets or sets the shell window's title.
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Returns the shell window.
        /// </summary>
        ShellForm GetShellHandle();

        /// <summary>
        /// Repaints the shell's client area.
        /// </summary>
        void RefreshMainClientArea();
    }
}
