using MelteRel.Infrastructure.Interface;

namespace MelteRel.ApplicationBase.Interface
{
    /// <summary>
    /// Arguments of the project events; Data is the project's file path.
    /// </summary>
    public class ProjectEventArgs : EventArgs<string>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectEventArgs"/> class.
        /// </summary>
        /// <param name="projectPath">The project's file path.</param>
        public ProjectEventArgs(string projectPath)
            : base(projectPath)
        {
        }
    }
}
