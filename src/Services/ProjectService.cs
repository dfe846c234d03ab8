using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using MelteRel.ApplicationBase.Common.Helpers;
using MelteRel.ApplicationBase.Common.ProjectManagement;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Common.Views;
using MelteRel.ApplicationBase.Interface;
using MelteRel.ApplicationBase.Interface.Exceptions;
using MelteRel.ApplicationBase.Interface.Helpers;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using MelteRel.ApplicationBase.Interface.PropertyManagement;
using MelteRel.ApplicationBase.Interface.Services;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;
using OEMFDTContainer.Runtime.DTMCatalogData;
using OEMFDTContainer.Runtime.Exceptions;

namespace MelteRel.ApplicationBase.Common.Services
{
    /// <summary>
    /// Registered as IProjectService. Holds the one open project: a machine with one device whose
    /// DTM the FDT container runs. The project file is XML (see ProjectStorageService); embedded
    /// attachments are kept in it and unpacked into the project's temporary folder on open.
    /// Publishes the Project.* topics with the project's file path.
    /// </summary>
    public class ProjectService : IProjectService
    {
        #region File format

        private const string ELEMENT_COMMENTS = "Comments";
        private const string ELEMENT_MACHINE = "Machine";
        private const string ELEMENT_DEVICE = "Device";
        private const string ELEMENT_ATTACHMENT = "Attachment";
        private const string ATTRIBUTE_CREATED = "created";
        private const string ATTRIBUTE_CREATED_TOOL = "createdTool";
        private const string ATTRIBUTE_CREATOR = "creator";
        private const string ATTRIBUTE_LAST_MODIFIED_BY = "lastModifiedBy";
        private const string ATTRIBUTE_LANGUAGE = "language";
        private const string ATTRIBUTE_NAME = "name";
        private const string ATTRIBUTE_TYPE_ID = "typeId";
        private const string ATTRIBUTE_CONTENT_TYPE = "contentType";
        private const string ATTRIBUTE_PATH = "path";

        #endregion

        private EnvironmentCallBack environment;
        private WorkItem workItem;
        private IContextService contextService;
        private IPropertyService propertyService;
        private Project project;
        private LogicalDevice activeNode;
        private bool isDirty;
        private bool isNew;
        private string lastDTMError;

        #region Service Dependencies

        /// <summary>
        /// The DTMs' windows are shown in this work item's "ModalWindows" workspace.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                workItem = value;
                environment = new EnvironmentCallBack(new DeviceWindowHost(value));
            }
        }

        [ServiceDependency(Required = true, Type = typeof(IContextService))]
        public IContextService ContextService
        {
            set { contextService = value; }
        }

        [ServiceDependency(Required = true, Type = typeof(IPropertyService))]
        public IPropertyService PropertyService
        {
            set { propertyService = value; }
        }

        #endregion

        #region IProjectService Members

        public IProject Project
        {
            get { return project; }
        }

        public IProject ActiveProject
        {
            get { return project; }
        }

        public ILogicalDevice ActiveNode
        {
            get { return activeNode; }
        }

        /// <summary>
        /// Gets the project's device: it is its own connection point.
        /// </summary>
        public IDeviceBase DefaultConnectionPoint
        {
            get { return activeNode; }
        }

        /// <summary>
        /// Setting it while a project is open publishes "Project.ProjectModified" (true) or
        /// "Project.ProjectIsClean" (false).
        /// </summary>
        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                isDirty = value;
                if (project != null)
                {
                    Publish(value ? "Project.ProjectModified" : "Project.ProjectIsClean");
                }
            }
        }

        public bool IsNew
        {
            get { return isNew; }
        }

        /// <summary>
        /// Gets the EnvironmentCallBack through which the devices' DTMs ask for windows.
        /// </summary>
        public object Environment
        {
            get { return environment; }
        }

        public string LastDTMError
        {
            get { return lastDTMError; }
        }

        /// <summary>
        /// Creates a new project named DT_Setting_TransientProjectName in the temporary folder and
        /// publishes "Project.ProjectCreated". While a new project for the same device type is open
        /// (the wizard creates it to show the device's topology), that project is kept and true
        /// returned; with any other project open, false.
        /// </summary>
        public bool CreateProject(string projectTempPath, DeviceTypeInfo deviceTypeInfo)
        {
            if (project != null)
            {
                return isNew && activeNode.DTMListItem.DTMDeviceTypeInfo.DeviceTypeInfo.Id == deviceTypeInfo.Id;
            }
            string name = Path.Combine(projectTempPath, Resources.DT_Setting_TransientProjectName);
            Project newProject = new Project(name, projectTempPath, new Machine(Path.GetFileNameWithoutExtension(name)));
            newProject.Created = DateTime.Now;
            newProject.Creator = System.Environment.UserName;
            newProject.LastModifiedBy = System.Environment.UserName;
            newProject.Language = CultureInfo.CurrentUICulture.Name;
            newProject.Revision = ProjectStorageService.PROJECT_FILE_VERSION;
            newProject.ProtectionType = ProtectionType.None;
            Open(newProject, new LogicalDevice(deviceTypeInfo, environment, propertyService), true);
            Publish("Project.ProjectCreated");
            return true;
        }

        /// <summary>
        /// Opens the project file and publishes "Project.ProjectOpen". Throws FormatException for a
        /// file that is not a project or has no machine with a device, DTMNotInstalledException
        /// when no DTM supports its device type, DTMNotSupportedException for a device type that is
        /// no device DTM, and DTMStartException (see LastDTMError) when the DTM does not start.
        /// </summary>
        public bool OpenProject(string filePath)
        {
            XmlElement root;
            try
            {
                root = ProjectStorageService.ReadProjectElement(filePath);
            }
            catch (ProjectFileFormatException e)
            {
                throw new FormatException(e.Message, e);
            }
            XmlElement protection = (XmlElement)root.SelectSingleNode(ProjectStorageService.ELEMENT_PROTECTION);
            XmlElement machineElement = (XmlElement)root.SelectSingleNode(ELEMENT_MACHINE);
            XmlElement deviceElement = machineElement == null ? null : (XmlElement)machineElement.SelectSingleNode(ELEMENT_DEVICE);
            if (deviceElement == null)
            {
                throw new FormatException(filePath);
            }

            DeviceTypeInfo deviceTypeInfo = DTMCatalog.Find(deviceElement.GetAttribute(ATTRIBUTE_TYPE_ID));
            if (deviceTypeInfo.DTMType != DTMType.Both)
            {
                throw new DTMNotSupportedException(deviceTypeInfo.Name);
            }
            LogicalDevice device = new LogicalDevice(deviceTypeInfo, environment, propertyService);
            try
            {
                using (device.DTMListItem.OpenDTM())
                {
                }
            }
            catch (DTMStartException e)
            {
                lastDTMError = e.Message;
                throw;
            }

            string projectTempPath = FileHelper.CheckAndGetProjectTempPath();
            Project openedProject = new Project(filePath, projectTempPath, new Machine(machineElement.GetAttribute(ATTRIBUTE_NAME)));
            openedProject.Created = DateTime.Parse(root.GetAttribute(ATTRIBUTE_CREATED), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            openedProject.CreatedTool = root.GetAttribute(ATTRIBUTE_CREATED_TOOL);
            openedProject.Creator = root.GetAttribute(ATTRIBUTE_CREATOR);
            openedProject.LastModifiedBy = root.GetAttribute(ATTRIBUTE_LAST_MODIFIED_BY);
            openedProject.Language = root.GetAttribute(ATTRIBUTE_LANGUAGE);
            openedProject.Revision = root.GetAttribute(ProjectStorageService.ATTRIBUTE_VERSION);
            XmlNode comments = root.SelectSingleNode(ELEMENT_COMMENTS);
            openedProject.Comments = comments == null ? string.Empty : comments.InnerText;
            openedProject.ProtectionType = (ProtectionType)Enum.Parse(typeof(ProtectionType), protection.GetAttribute(ProjectStorageService.ATTRIBUTE_TYPE));
            openedProject.ProtectionHash = protection.GetAttribute(ProjectStorageService.ATTRIBUTE_HASH);
            openedProject.IsProtected = !string.IsNullOrEmpty(openedProject.ProtectionHash);

            foreach (XmlElement element in root.SelectNodes(ELEMENT_ATTACHMENT))
            {
                AttachmentInfo attachment = new AttachmentInfo();
                attachment.Name = element.GetAttribute(ATTRIBUTE_NAME);
                attachment.ContentType = element.GetAttribute(ATTRIBUTE_CONTENT_TYPE);
                attachment.AttachmentType = (AttachmentType)Enum.Parse(typeof(AttachmentType), element.GetAttribute(ProjectStorageService.ATTRIBUTE_TYPE));
                attachment.Path = element.GetAttribute(ATTRIBUTE_PATH);
                if (attachment.AttachmentType == AttachmentType.Embedded)
                {
                    // The embedded copy is written back under its own file name.
                    attachment.Path = Path.Combine(FileHelper.GetAttachmentsTempDirectory(projectTempPath), Path.GetFileName(attachment.Path));
                    File.WriteAllBytes(attachment.Path, Convert.FromBase64String(element.InnerText));
                }
                openedProject.Attachments.Add(attachment);
            }

            Open(openedProject, device, false);
            Publish("Project.ProjectOpen");
            return true;
        }

        /// <summary>
        /// Writes the project to the file, or to its own file when fileName is empty, and publishes
        /// "Project.ProjectIsClean". The options are not used.
        /// </summary>
        public void SaveProject(string fileName, object options)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                project.Name = fileName;
            }
            project.LastModifiedBy = System.Environment.UserName;

            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = document.CreateElement(ProjectStorageService.ELEMENT_PROJECT);
            document.AppendChild(root);
            root.SetAttribute(ProjectStorageService.ATTRIBUTE_VERSION, ProjectStorageService.PROJECT_FILE_VERSION);
            root.SetAttribute(ATTRIBUTE_CREATED, project.Created.ToString("o", CultureInfo.InvariantCulture));
            root.SetAttribute(ATTRIBUTE_CREATED_TOOL, project.CreatedTool ?? string.Empty);
            root.SetAttribute(ATTRIBUTE_CREATOR, project.Creator ?? string.Empty);
            root.SetAttribute(ATTRIBUTE_LAST_MODIFIED_BY, project.LastModifiedBy);
            root.SetAttribute(ATTRIBUTE_LANGUAGE, project.Language);
            AddElement(root, ELEMENT_COMMENTS).InnerText = project.Comments ?? string.Empty;

            XmlElement protection = AddElement(root, ProjectStorageService.ELEMENT_PROTECTION);
            protection.SetAttribute(ProjectStorageService.ATTRIBUTE_TYPE, project.ProtectionType.ToString());
            protection.SetAttribute(ProjectStorageService.ATTRIBUTE_HASH, project.ProtectionHash ?? string.Empty);

            XmlElement machine = AddElement(root, ELEMENT_MACHINE);
            machine.SetAttribute(ATTRIBUTE_NAME, project.Machine.Name);
            foreach (ILogicalDevice logicalDevice in project.Machine.Devices)
            {
                XmlElement device = AddElement(machine, ELEMENT_DEVICE);
                device.SetAttribute(ATTRIBUTE_TYPE_ID, ((DeviceBase)logicalDevice).DTMListItem.DTMDeviceTypeInfo.DeviceTypeInfo.Id);
            }

            foreach (AttachmentInfo attachment in project.Attachments)
            {
                // An embedded attachment whose copy was deleted is left out of the file.
                if (attachment.AttachmentType == AttachmentType.Embedded && !File.Exists(attachment.Path))
                {
                    continue;
                }
                XmlElement element = AddElement(root, ELEMENT_ATTACHMENT);
                element.SetAttribute(ATTRIBUTE_NAME, attachment.Name);
                element.SetAttribute(ProjectStorageService.ATTRIBUTE_TYPE, attachment.AttachmentType.ToString());
                element.SetAttribute(ATTRIBUTE_CONTENT_TYPE, attachment.ContentType ?? string.Empty);
                if (attachment.AttachmentType == AttachmentType.Embedded)
                {
                    element.SetAttribute(ATTRIBUTE_PATH, Path.GetFileName(attachment.Path));
                    element.InnerText = Convert.ToBase64String(File.ReadAllBytes(attachment.Path));
                }
                else
                {
                    element.SetAttribute(ATTRIBUTE_PATH, attachment.Path);
                }
            }

            document.Save(project.Name);
            isNew = false;
            IsDirty = false;
        }

        /// <summary>
        /// Closes the project: unregisters its device context, publishes "Project.ProjectClosed"
        /// (with no path) and deletes the temporary folder. Without force a project with unsaved changes stays open
        /// and false is returned.
        /// </summary>
        public bool CloseProject(bool force)
        {
            if (project == null)
            {
                return true;
            }
            if (!force && isDirty)
            {
                return false;
            }
            if (contextService.ContextExists(activeNode.ContextId))
            {
                contextService.UnRegisterContext(activeNode.ContextId);
            }
            activeNode.DTMListItem.StateChanged -= OnDtmStateChanged;
            string projectTempPath = project.ProjectTempPath;
            project = null;
            activeNode = null;
            isNew = false;
            isDirty = false;
            // Without a path the window title shows the program alone again.
            workItem.EventTopics["Project.ProjectClosed"].Fire(this, new ProjectEventArgs(null), workItem, PublicationScope.Global);
            if (Directory.Exists(projectTempPath))
            {
                Directory.Delete(projectTempPath, true);
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Makes the project the open one and registers its device's property context.
        /// </summary>
        private void Open(Project openedProject, LogicalDevice device, bool newProject)
        {
            ((Machine)openedProject.Machine).AddDevice(device);
            project = openedProject;
            activeNode = device;
            isNew = newProject;
            isDirty = false;
            lastDTMError = null;
            device.DTMListItem.StateChanged += OnDtmStateChanged;
            // The DTM reads and reports properties through the application's "FDT" context.
            IContext applicationContext = contextService.GetContext("FDT");
            environment.FrameProperties = applicationContext == null ? null : applicationContext.GetPropertyProvider() as IPropertyCallback;
            contextService.RegisterContext(device);
        }

        /// <summary>
        /// Passes the DTM's new state on as "DeviceMenuSyncStateChanged".
        /// </summary>
        private void OnDtmStateChanged(object sender, EventArgs e)
        {
            workItem.EventTopics["DeviceMenuSyncStateChanged"].Fire(this, new DeviceEventArgs(((DTMListItem)sender).State), workItem, PublicationScope.Global);
        }

        private void Publish(string topic)
        {
            workItem.EventTopics[topic].Fire(this, new ProjectEventArgs(project.Name), workItem, PublicationScope.Global);
        }

        private static XmlElement AddElement(XmlElement parent, string name)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            parent.AppendChild(element);
            return element;
        }
    }
}
