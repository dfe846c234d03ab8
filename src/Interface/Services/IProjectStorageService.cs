using MelteRel.ApplicationBase.Interface.Helpers;

namespace MelteRel.ApplicationBase.Interface.Services
{
    /// <summary>
    /// Reads project files.
    /// </summary>
    public interface IProjectStorageService
    {
        /// <summary>
        /// Returns the protection and version of a project file, or null when the file cannot be
        /// read; throws ProjectFileFormatException for a file that is not a project.
        /// </summary>
        IProtectionVersionInfo GetProtectionInformation(string filePath);
    }
}
