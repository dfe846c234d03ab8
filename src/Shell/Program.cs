/*
 * Builds the root work item around the shell form and registers the services the modules need. It
 * maps the shell's strips and menus to named extension sites, loads the modules from this
 * assembly, and ties form events to global event topics. Everything is registered before the
 * module load so that it already exists when module code runs. Main performs this setup before the
 * message loop. Start returns the root, so the setup can also be driven without Application.Run.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using MelteRel.Infrastructure.Interface.Services;
using MelteRel.Infrastructure.Interface.UIElements;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.ApplicationBase.Common.Layouts;
using MelteRel.ApplicationBase.Common.Services;
using JaldeMex.Cet.LookAndFeel;

namespace MelteRel.ApplicationBase.Common.Shell
{
    /// <summary>
    /// Starts the program: the root work item, the shell form, the services the module needs
    /// before it loads, the shell's extension sites and the module itself.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // Visual styles must be enabled before the first control is created, so this call
            // precedes constructing the shell.
            Application.EnableVisualStyles();
            MelteRelShell shell = new MelteRelShell();
            Start(shell);
            Application.Run(shell);
        }

        /// <summary>
        /// Everything Main does before the message loop runs.
        /// </summary>
        /// <param name="shell">The main window.</param>
        /// <returns>The root work item.</returns>
        public static WorkItem Start(MelteRelShell shell)
        {
            WorkItem root = new WorkItem();

            IToolIdentity identity = new ToolIdentity(Application.ProductName, Application.ProductVersion, "Copyright (c) MelteRel",
                                                      Path.Combine(Application.StartupPath, "Data"), shell.Icon);
            ZallanexElectric.Cet.LookAndFeel.LookAndFeel lookAndFeel = new ZallanexElectric.Cet.LookAndFeel.LookAndFeel(shell, identity);
            root.Services.Add<IToolIdentity>(identity);
            root.Services.Add<ILookAndFeel>(lookAndFeel);
            // The same look-and-feel instance is registered under both interface types, so a
            // lookup by either returns the one object.
            root.Services.Add<ZallanexElectric.Cet.LookAndFeel.ILookAndFeel>(lookAndFeel);

            root.Services.AddNew<ActionCatalogService, IActionCatalogService>();
            root.Services.AddNew<MessageBoxService, IMessageBoxService>();
            root.Services.AddNew<UIElementCreationService, IUIElementCreationService>();
            root.Services.Add<IShellUIService>(new ShellUIService(shell));

            // The concrete reference is kept for AddProvider, LookandFeelService and LoadHistory
            // below.
            ApplicationSettingsService settings = (ApplicationSettingsService)root.Services.AddNew<ApplicationSettingsService, IApplicationSettingsService>();
            settings.AddProvider(new ShellSettings());
            settings.LookandFeelService = lookAndFeel;

            root.Services.AddNew<ContextService, IContextService>();
            root.Services.AddNew<PropertyService, IPropertyService>();
            root.Services.AddNew<CatalogService, ICatalogService>();
            root.Services.AddNew<CommunicationProtocolService, ICommunicationProtocolService>();
            root.Services.AddNew<ProjectStorageService, IProjectStorageService>();
            root.Services.AddNew<ProjectService, IProjectService>();

            root.UIExtensionSites.RegisterSite("MainToolStrip", shell.MainToolStrip);
            // File and Help are wrapped in TopMenuUIAdapter, while View and Tools take their
            // drop-down collections directly. The site names are the keys under which items are
            // later added.
            root.UIExtensionSites.RegisterSite("FileToolStripMenuItemTOPSUBMENU", new TopMenuUIAdapter(shell.FileMenu.DropDownItems));
            root.UIExtensionSites.RegisterSite("ViewToolStripMenuItem", shell.ViewMenu.DropDownItems);
            root.UIExtensionSites.RegisterSite("ToolsToolStripMenuItemDROPDOWN", shell.ToolsMenu.DropDownItems);
            root.UIExtensionSites.RegisterSite("HelpToolStripMenuItemTOPSUBMENU", new TopMenuUIAdapter(shell.HelpMenu.DropDownItems));
            root.UIExtensionSites.RegisterSite("MainStatusStrip", shell.MainStatusStrip);

            // Modules load only after every service and site exists, and the settings history is
            // loaded after the modules.
            new ModuleLoaderService().Load(root, typeof(Program).Assembly);
            settings.LoadHistory();

            // The handlers capture root, so both topics fire on this work item long after Start
            // has returned. FormClosing passes its cancellable FormClosingEventArgs to Tool/Exit
            // subscribers.
            shell.Shown += delegate(object sender, EventArgs e)
            {
                root.EventTopics["topic://ShellFormLoaded"].Fire(shell, e, root, PublicationScope.Global);
            };
            shell.FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                root.EventTopics["topic://Tool/Exit"].Fire(shell, e, root, PublicationScope.Global);
            };
            return root;
        }
    }
}
