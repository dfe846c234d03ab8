/*
 * Plain property bag describing one project file: its icon, device table, file metadata,
 * protection settings, attachments and temporary path. Sizes and dates are held as strings rather
 * than numbers or DateTime values. IsProtected, ProtectionType and ProtectionHash have the same
 * names and types as the properties on ModifyProtection. It has no logic, so every property stays
 * null, false or the enum's default until set.
 */
using System.Drawing;
using System.Data;
using System.Collections.Generic;
using MelteRel.ApplicationBase.Interface.Helpers;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
namespace MelteRel.ApplicationBase.Common
{
    public class ProjectPropertyObject
    {
        public Icon ApplicationIcon { get; set; } 
        public DataTable DeviceTable { get; set; } 
        public string FileName { get; set; } 
        public string FileType { get; set; } 
        public string FileLocation { get; set; } 
        public string FileSize { get; set; } 
        public string FileCreatedDate { get; set; } 
        public string FileModifiedDate { get; set; } 
        public string FileAccessedDate { get; set; } 
        public string FileAccessedBy { get; set; } 
        public string FileCreatedTool { get; set; } 
        public string FileAuthor { get; set; } 
        public bool IsProtected { get; set; } 
        public ProtectionType ProtectionType { get; set; } 
        public string ProtectionHash { get; set; } 
        public string FileLanguage { get; set; } 
        public string FileVersion { get; set; } 
        public string FileComments { get; set; } 
        public string MachineTitle { get; set; } 
        public List<AttachmentInfo> Attachments { get; set; }
        public string ProjectTempPath { get; set; }
    }
}
