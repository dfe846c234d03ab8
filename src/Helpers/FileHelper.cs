using System;
using System.IO;
using MelteRel.ApplicationBase.Common.Properties;

namespace MelteRel.ApplicationBase.Common.Helpers
{
    /// <summary>
    /// File and folder helpers for the project's temporary storage.
    /// </summary>
    public static class FileHelper
    {
        private const string ATTACHMENTS_FOLDER = "Attachments";

        /// <summary>
        /// Creates a new, empty folder for a project under the user's temp folder and returns its
        /// path. Every call gives a different folder.
        /// </summary>
        public static string CheckAndGetProjectTempPath()
        {
            string rootPath = Path.Combine(Path.GetTempPath(), Resources.DT_Setting_ProjectTemporaryFolderName);
            string projectTempPath = Path.Combine(rootPath, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(projectTempPath);
            return projectTempPath;
        }

        /// <summary>
        /// Returns the folder that holds the embedded attachments of the project whose temp folder
        /// is given, creating it when it is missing.
        /// </summary>
        public static string GetAttachmentsTempDirectory(string projectTempPath)
        {
            string attachmentsPath = Path.Combine(projectTempPath, ATTACHMENTS_FOLDER);
            Directory.CreateDirectory(attachmentsPath);
            return attachmentsPath;
        }

        /// <summary>
        /// Reads the whole file as text.
        /// </summary>
        public static string ReadAllText(string filePath)
        {
            return File.ReadAllText(filePath);
        }
    }
}
