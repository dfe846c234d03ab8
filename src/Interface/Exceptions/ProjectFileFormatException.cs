using System;

namespace MelteRel.ApplicationBase.Interface.Exceptions
{
    /// <summary>
    /// Thrown when a file is not a project file of a known format.
    /// </summary>
    public class ProjectFileFormatException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectFileFormatException"/> class.
        /// </summary>
        public ProjectFileFormatException(string message)
            : base(message)
        {
        }
    }
}
