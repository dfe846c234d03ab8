using System;
using System.Xml;
using MelteRel.ApplicationBase.Interface.Exceptions;
using MelteRel.ApplicationBase.Interface.Helpers;
using MelteRel.ApplicationBase.Interface.Services;

namespace MelteRel.ApplicationBase.Common.Services
{
    /// <summary>
    /// Registered as IProjectStorageService. Reads the protection and format version of a project
    /// file without opening the project. The file is plain XML: a Project root carrying the format
    /// version, with a Protection element; ProjectService writes and reads the rest.
    /// </summary>
    public class ProjectStorageService : IProjectStorageService
    {
        #region File format

        internal const string PROJECT_FILE_VERSION = "1.0.0.0";
        internal const string ELEMENT_PROJECT = "Project";
        internal const string ELEMENT_PROTECTION = "Protection";
        internal const string ATTRIBUTE_VERSION = "version";
        internal const string ATTRIBUTE_TYPE = "type";
        internal const string ATTRIBUTE_HASH = "hash";

        #endregion

        #region IProjectStorageService Members

        /// <summary>
        /// Returns the protection type, the masked password and the format version of the file.
        /// Throws ProjectFileFormatException when the file is not a project file.
        /// </summary>
        public IProtectionVersionInfo GetProtectionInformation(string filePath)
        {
            XmlElement project = ReadProjectElement(filePath);
            XmlElement protection = (XmlElement)project.SelectSingleNode(ELEMENT_PROTECTION);
            if (protection == null)
            {
                return null;
            }
            return new ProtectionVersionInfo(
                (ProtectionType)Enum.Parse(typeof(ProtectionType), protection.GetAttribute(ATTRIBUTE_TYPE)),
                protection.GetAttribute(ATTRIBUTE_HASH),
                project.GetAttribute(ATTRIBUTE_VERSION));
        }

        #endregion

        /// <summary>
        /// Loads the project file and returns its root element. A file that is not XML, or whose
        /// root is not a Project element, gives a ProjectFileFormatException.
        /// </summary>
        internal static XmlElement ReadProjectElement(string filePath)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            try
            {
                document.Load(filePath);
            }
            catch (XmlException e)
            {
                throw new ProjectFileFormatException(e.Message);
            }
            if (document.DocumentElement.Name != ELEMENT_PROJECT)
            {
                throw new ProjectFileFormatException(filePath);
            }
            return document.DocumentElement;
        }

        /// <summary>
        /// The protection and format version read from a project file.
        /// </summary>
        private class ProtectionVersionInfo : IProtectionVersionInfo
        {
            public ProtectionVersionInfo(ProtectionType protectionType, string protectionHash, string projectFileVersion)
            {
                ProtectionType = protectionType;
                ProtectionHash = protectionHash;
                ProjectFileVersion = projectFileVersion;
            }

            public ProtectionType ProtectionType { get; private set; }

            public string ProtectionHash { get; private set; }

            public string ProjectFileVersion { get; private set; }
        }
    }
}
