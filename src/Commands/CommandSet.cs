/*
 * Registers resource names for the application's menu commands by filling the inherited
 * commandMappings table in the constructor. Each entry pairs a command name with a resource name.
 * The ResourceManager passed in goes to the base provider. There is no other behaviour, so adding
 * a command means adding one entry here.
 */
using System.Resources;
using MelteRel.ApplicationBase.Interface.Commands;

namespace MelteRel.ApplicationBase.Common.Commands
{
    public class CommandSet : CommandResourceProvider
    {
        /// <summary>
        /// All registrations run at construction, so the table is complete as soon as the provider
        /// exists; each command name below appears exactly once.
        /// </summary>
        public CommandSet(ResourceManager resourceManager)
            : base(resourceManager)
        {            
            // Keys are command names with :: separators, not action provider paths such as
            // SoMove:\\Common\\SaveProjectAction; the same name strings are used for
            // WorkItem.Commands lookups, as in ProjectPropertyAction.
            commandMappings.Add("SoMove::Tools::UserPreferences", "Command_OpenProject");
            commandMappings.Add("SoMove::Device::UploadConfiguration", "Command_OpenProject");
            commandMappings.Add("SoMove::File::Loader::ToolPreferences", "Command_ToolPreferences");
            commandMappings.Add("SoMove::Device::StoreValuesToDevice", "Command_StoreValuestoDevice");
            commandMappings.Add("SoMove::Help::ShowTutorials", "Command_Tutorials");
            // For example, the Save As command name maps to the Command_SaveAsProject resource
            // name, and the Save command on the next entry maps to Command_SaveProject.
            commandMappings.Add("SoMove::File::SaveAs", "Command_SaveAsProject");
            commandMappings.Add("SoMove::File::Save", "Command_SaveProject");
            commandMappings.Add("SoMove::Help::RegisterProduct", "Command_RegisterProduct");
            commandMappings.Add("SoMove::File::RecentProjects", "Command_RecentProjects");
            // This entry, with ManageAttachments, Attachments, AttachFileLink and
            // AttachEmbeddedFile, makes up the five commands ProjectPropertyAction enables and
            // disables on project open, create and close events.
            commandMappings.Add("SoMove::File::ProjectProperties", "Command_ProjectProperties");
            commandMappings.Add("SoMove::File::PrintPreview", "Command_PrintPreview");
            commandMappings.Add("SoMove::File::PrinterSettings", "Command_PrintSettings");
            commandMappings.Add("SoMove::File::PrintCard", "Command_PrintCard");
            commandMappings.Add("SoMove::File::Print", "Command_Print");
            // Edit commands use a single-part name such as SoMove::EditPaste rather than a
            // menu::item path.
            commandMappings.Add("SoMove::EditPaste", "Command_Paste");
            commandMappings.Add("SoMove::File::PageSetup", "Command_PageSetup");
            commandMappings.Add("SoMove::File::OpenProject", "Command_OpenProject");
            commandMappings.Add("SoMove::File::NewProject", "Command_CreateProject");
            commandMappings.Add("SoMove::File::ManageAttachments", "Command_ManageAttachments");
            commandMappings.Add("SoMove::Device::LoadValuesFromDevice", "Command_LoadValuesFromDevice");
            commandMappings.Add("SoMove::Help::HelpOnTool", "Command_OpenProject");

            // Help
            commandMappings.Add("SoMove::Help::GettingStarted", "Command_GettingStarted");

            // Tools Menu 
            commandMappings.Add("SoMove::Tools::ExternalTools", "Command_ExternalTools");

            // File Menu           
            commandMappings.Add("SoMove::File::ExportToXHTMLFile", "Command_OpenProject");
            commandMappings.Add("SoMove::File::ExportToTextFile", "Command_ExportToTextFile");
            commandMappings.Add("SoMove::File::ExportToPDF", "Command_ExportToPDF");
            commandMappings.Add("SoMove::File::WiringDiagram", "Command_WiringDiagram");

            commandMappings.Add("SoMove::File::ExportFiles", "Command_OpenProject");

            commandMappings.Add("SoMove::File::ExportToExcelFile", "Command_ExportToExcelFile");
            commandMappings.Add("SoMove::File::Exit", "Command_OpenProject");
            commandMappings.Add("SoMove::Device::EditConnection", "Command_OpenProject");
            commandMappings.Add("SoMove::Device::EditConfiguration", "Command_OpenProject");
            commandMappings.Add("SoMove::Device::DownloadConfiguration", "Command_OpenProject");
          
            commandMappings.Add("SoMove::Device::DisconnectFromDevice", "Command_DisconnectFromDevice");
            commandMappings.Add("SoMove::Device::DeviceCatalog", "Command_OpenProject");
            commandMappings.Add("SoMove::EditDelete", "Command_Delete");
            commandMappings.Add("SoMove::EditCut", "Command_Cut");
            commandMappings.Add("SoMove::File::CreateProjectOnline", "Command_OpenProject");
            commandMappings.Add("SoMove::EditCopy", "Command_Copy");
            commandMappings.Add("SoMove::Device::ConnectToDevice", "Command_ConnectToDevice");
            commandMappings.Add("SoMove::File::CloseProject", "Command_CloseProject");
            commandMappings.Add("SoMove::File::Attachments", "Command_Attachments");
            commandMappings.Add("SoMove::File::AttachFileLink", "Command_AttachFileLink");
           // This name has no SoMove prefix, and any code that looks up the command must use it
           // exactly as written.
           commandMappings.Add("AttachEmbeddedFile", "Command_AttachEmbeddedFile");
            commandMappings.Add("SoMove::Window::ArrangeWindows", "Command_OpenProject");
            commandMappings.Add("SoMove::Help::ApplicationHelp", "Command_ApplicationHelp");
            commandMappings.Add("SoMove::Device::AddConnection", "Command_OpenProject");
            // Loader entries use a four-part name under SoMove::File::Loader.
            commandMappings.Add("SoMove::File::Loader::ImportLoaderFile", "Command_ImportLoaderFile");
            commandMappings.Add("SoMove::File::Loader::ExportLoaderFile", "Command_ExportLoaderFile");
            commandMappings.Add("SoMove::File::Loader::DeviceFunctionsCommand", "Command_Device");
            commandMappings.Add("SoMove::File::Loader::DeviceConversion", "Command_DeviceConversion");
            // Tools
          commandMappings.Add("SoMove::Tools::UpdateCatalog", "Command_UpdateCatalog");

            //Security
            commandMappings.Add("SoMove::File::CreatePassword", "Command_CreatePassword");
            // Password entries cover create, modify, remove and unlock, all under the File menu
            // name.
            commandMappings.Add("SoMove::File::ModifyPassword", "Command_ModifyPassword");
            commandMappings.Add("SoMove::File::RemovePassword", "Command_RemovePassword");
            commandMappings.Add("SoMove::File::UnlockProject", "Command_UnlockProject");

            // The update entries under Help and Tools map to separate resource names,
            // Command_UpdateSoftware and Command_UpdateCatalog.
            commandMappings.Add("SoMove::Help::UpdateSoftware", "Command_UpdateSoftware");
        }

    }
}
