namespace MelteRel.ApplicationBase.Interface.Helpers
{
    /// <summary>
    /// The protection and file version of a project file.
    /// </summary>
    public interface IProtectionVersionInfo
    {
        /// <summary>
        /// Gets how the project is protected.
        /// </summary>
        ProtectionType ProtectionType { get; }

        /// <summary>
        /// Gets the masked password.
        /// </summary>
        string ProtectionHash { get; }

        /// <summary>
        /// Gets the version of the project file format, e.g. "1.0.0.0".
        /// </summary>
        string ProjectFileVersion { get; }
    }
}
