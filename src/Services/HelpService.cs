/*
 * Opens the application's compiled help file and builds a help menu for a device. Every
 * DisplayHelp overload finds the help file through GetApplicationHelpPath, which picks a
 * language-specific file from the UI culture and falls back to English, and reports a missing file
 * through the message box service. BuildDeviceHelpLinks reads a device's help XML from the catalog
 * and turns it into a menu tree through GetHelpMenu, ConstructMenu and CreateToolStripMenu. It
 * then moves the top-level entries into the "DeviceHelpMenuHolder" extension site, and
 * RemoveDeviceHelpLinks takes the file entries out again. The menuBuilt flag links the two calls,
 * so the menu is built once until it is removed.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml.Serialization;
using Jigfdt.Fdt100;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using MelteRel.ApplicationBase.Common.DataObjects.DeviceHelpData;
using MelteRel.Infrastructure.Interface.Services;
using MelteRel.ApplicationBase.Interface.Services;
using JaldeMex.Cet.LookAndFeel;
using System.Collections;
using System.Globalization;
using OEMFDTContainer.Runtime.DTMCatalogData;

#endregion

namespace MelteRel.ApplicationBase.Common.Services
{
  [Service(typeof(IHelpService))]
  public class HelpService : IHelpService
  {
    private const string APP_HELP_PATH = "ApplicationHelpPath";
    private const string HelpFileEnglish = "XAR_SOFT_EN.chm";
    private const string HelpFileGerman = "XAR_SOFT_DE.chm";
    private const string HelpFileFrench = "XAR_SOFT_FR.chm";
    private const string HelpFileItalian = "XAR_SOFT_IT.chm";
    private const string HelpFileSpanish = "XAR_SOFT_ES.chm";
    private const string HelpFileChinese = "XAR_SOFT_CH.chm";
    private const string HelpFilePortuguese = "XAR_SOFT_PT.chm";

    #region Field Declarations
    private readonly IApplicationSettingsService appSettingsService;
    private readonly IMessageBoxService messageService;
    private readonly WorkItem workItem;
    /// <summary>
    /// Set by BuildDeviceHelpLinks and cleared by RemoveDeviceHelpLinks; while it is true, further
    /// build calls return at once, whatever dtmProgId they pass.
    /// </summary>
    private bool menuBuilt;

    #endregion

    #region Constructor
    [InjectionConstructor]
    public HelpService([ServiceDependency(Required = true)]WorkItem workItem, [ServiceDependency(Required = true)]IApplicationSettingsService appSettingsService,
        [ServiceDependency(Required = true)]IMessageBoxService messageService)
    {
        this.appSettingsService = appSettingsService;
        this.messageService = messageService;
        this.workItem = workItem;
    }

    #endregion

    #region IHelpService Members

    /// <summary>
    /// When the help setting is empty, GetApplicationHelpPath returns null and File.Exists(null) is
    /// false. The not-found message is then shown, with an empty string formatted in place of the
    /// path.
    /// </summary>
    public void DisplayHelp(Control parent, HelpNavigator helpNavigator, string helpTopic)
    {
      string path = GetApplicationHelpPath();
      if (File.Exists(path))
        Help.ShowHelp(parent, path, helpNavigator, helpTopic);
      else
          messageService.Show(string.Format(MelteRel.ApplicationBase.Common.Properties.Resources.Message_HelpFileNotFound, path), MelteRel.ApplicationBase.Common.Properties.Resources.Title_Help, MessageBoxButtons.OK, MessageBoxIcon.Stop);
    }

    public void DisplayHelp(HelpNavigator helpNavigator, string helpTopic)
    {
      string path = GetApplicationHelpPath();
      if (File.Exists(path))
      {
          Help.ShowHelp(null, path, helpNavigator, helpTopic);
      }
      else
          messageService.Show(string.Format(MelteRel.ApplicationBase.Common.Properties.Resources.Message_HelpFileNotFound, path), MelteRel.ApplicationBase.Common.Properties.Resources.Title_Help, MessageBoxButtons.OK, MessageBoxIcon.Stop);
    }

    public void DisplayHelp(string contextId, string helpTopic)
    {
      string path = GetApplicationHelpPath();

      // Choice order: a non-empty contextId opens that topic id, otherwise a non-empty helpTopic
      // is passed as a keyword, otherwise the fixed default topic page opens.
      // DisplayHelp(contextId) and DisplayHelp() reach this method with nulls.
      if (!String.IsNullOrEmpty(path) && File.Exists(path))
      {
          if (!String.IsNullOrEmpty(contextId))
          {
              Help.ShowHelp(null, path, HelpNavigator.TopicId, contextId);
          }else if (!String.IsNullOrEmpty(helpTopic))
          {
              Help.ShowHelp(null, path, helpTopic);
          }
          else
          {
              Help.ShowHelp(null, path, HelpNavigator.Topic,
                  "FDT_-_SoMove_Lite_Online_Help_D-SE-0019013.htm");
          }
      }
      else
          messageService.Show(string.Format(MelteRel.ApplicationBase.Common.Properties.Resources.Message_HelpFileNotFound, path), MelteRel.ApplicationBase.Common.Properties.Resources.Title_Help, MessageBoxButtons.OK, MessageBoxIcon.Stop);
    }

    /// <summary>
    /// In this method the help topics will be shown based on the context id's [help id]
    /// which will be obtained from the context Help file.
    /// </summary>
    /// <param name="contextId"></param>
    public void DisplayHelp(string contextId)
    {
    DisplayHelp(contextId, null);
    }

    public void DisplayHelp()
    {
        DisplayHelp(null, null);
    }

    public void BuildDeviceHelpLinks(string dtmProgId)
    {
        // The flag is set before the menu is read, so a device with no help XML, or with XML that
        // fails to parse, is not tried again until RemoveDeviceHelpLinks clears the flag.
        if (menuBuilt == true)
            return;

        menuBuilt = true;
        ToolStripMenuItem rootHelpMenu = GetHelpMenu(dtmProgId);
        if (rootHelpMenu != null)
        {
            if (rootHelpMenu.DropDownItems != null)
            {
                ToolStripItemCollection helpItems = rootHelpMenu.DropDownItems;
                if (workItem.UIExtensionSites.Contains("DeviceHelpMenuHolder"))
                {
                    // The loop always takes item 0 and ends only because each Add moves that item
                    // out of helpItems, since a ToolStripItem has one owner, so Count drops by one
                    // on each pass.
                    while (helpItems.Count > 0)
                    {
                        workItem.UIExtensionSites["DeviceHelpMenuHolder"].Add(helpItems[0]);
                    }
                }
            }
        }
    }

    public void RemoveDeviceHelpLinks(string dtmProgId)
    {
        // The flag is reset first, even when the site does not exist, so the next
        // BuildDeviceHelpLinks call builds the menu again.
        menuBuilt = false;
        if (!workItem.UIExtensionSites.Contains("DeviceHelpMenuHolder"))
            return;

        // Items are gathered first and removed in a second loop, so the site is not changed while
        // it is being enumerated. Only items with a Tag are taken, which CreateToolStripMenu gives
        // to file entries; any other item in the site stays.
        List<object> removedItems = new List<object>();
        foreach (object itemobj in workItem.UIExtensionSites["DeviceHelpMenuHolder"])
        {
            ToolStripMenuItem menuItem = itemobj as ToolStripMenuItem;
            if (menuItem != null && menuItem.Tag != null)
                removedItems.Add(menuItem);
        }

        foreach (object obj in removedItems)
        {
            workItem.UIExtensionSites["DeviceHelpMenuHolder"].Remove(obj);
        }
    }

    #endregion

    #region PRIVATE METHODS

    private string GetApplicationHelpPath()
    {
        // The setting is a composite format string whose {0} receives the help file name. For
        // example, a format of "Help\{0}" with a German UI gives "Help\XAR_SOFT_DE.chm".
        string pathFormat = appSettingsService.GetInformation<string>(APP_HELP_PATH);
        string path = String.Empty;
        
        if (String.IsNullOrEmpty(pathFormat))
        {
            return null;
        }

        CultureInfo ci = Thread.CurrentThread.CurrentUICulture;

        string helpFile;

        // The switch compares the whole LCID, so only a culture whose LCID equals a case label
        // gets that file. For example, de-DE has LCID 0x0407, not 0x0007, and takes the default
        // branch.
        switch (ci.LCID)
        {
            case 0x0409: // en-us
                helpFile = HelpFileEnglish;
                break;

            case 0x0009: // en
                helpFile = HelpFileEnglish;
                break;

            case 0x0007: //de
                helpFile = HelpFileGerman;
                break;

            case 0x000C: // fr
                helpFile = HelpFileFrench;
                break;

            case 0x0010: // it
                helpFile = HelpFileItalian;
                break;

            case 0x000A://es
                helpFile = HelpFileSpanish;
                break;

            case 0x0004: //zh-cn , zh-tw
                helpFile = HelpFileChinese;
                break;

            case 0x0016: //pt-pt
                helpFile = HelpFilePortuguese;
                break;

            default:
                helpFile = HelpFileEnglish;
                break;
        }

        string relativepath = String.Format(pathFormat, helpFile);
        string folderpath = String.Empty;
        string assemblyLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;

        if (!String.IsNullOrEmpty(assemblyLocation))
        {
            FileInfo fi = new FileInfo(assemblyLocation);
            folderpath = fi.Directory.FullName;
        }

        // Path.Combine returns relativepath unchanged when it is rooted, so the setting may hold
        // an absolute path. Otherwise the path is taken relative to this assembly's folder, or to
        // the current directory when Location is empty.
        path = Path.Combine(folderpath, relativepath);
        if (!File.Exists(path))
        {
            // The English fallback is not checked here; the callers test File.Exists and report
            // the missing file.
            path = Path.Combine(folderpath, String.Format(pathFormat, HelpFileEnglish));
        }

        return path;
    }
 
    public ToolStripMenuItem GetHelpMenu(string dtmName)
    {
        CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
        int locId = ci.LCID;
        
        // The DTM's help menu XML, kept in the FDT container's catalog.
        string helpXml = DTMCatalog.GetHelp(dtmName, locId);
        
        // When there is no help XML for this device and UI language there is no menu, and
        // BuildDeviceHelpLinks adds nothing.
        if (String.IsNullOrEmpty(helpXml))
        {
            return null;
        }

        ToolStripMenuItem rootHelpMenu = null;

        StringReader stringReader = new StringReader(helpXml);
        try
        {
            XmlSerializer deserializer = new XmlSerializer(typeof(HelpProviders));
            HelpProviders helpProviders = deserializer.Deserialize(stringReader) as HelpProviders;

            if (helpProviders != null)
            {
                // The root item has no text; BuildDeviceHelpLinks uses only its DropDownItems.
                rootHelpMenu = new ToolStripMenuItem();
                ConstructMenu(helpProviders.HelpItem, rootHelpMenu, dtmName);
            }
        }
        catch (Exception)
        {
            // Any error during deserialization or menu building is swallowed. The result is null
            // if parsing failed, or the root holding whatever items were added before the error.
            return rootHelpMenu;
        }

        return rootHelpMenu;
   }

    private void ConstructMenu(IEnumerable<HelpItemType> helpItemType, ToolStripDropDownItem parentMenu, string dtmName)
    {
        ToolStripMenuItem currentParentMenu;
        foreach (HelpItemType item in helpItemType)
        {
                // Walks the deserialized tree depth-first. A menu entry becomes a submenu that is
                // filled recursively from its own HelpItem list, a file entry becomes a clickable
                // leaf, and an item of any other type is skipped.
                if (item.Item is HelpItemTypeMenuItem)
                {
                    HelpItemTypeMenuItem helpMenuItem = item.Item as HelpItemTypeMenuItem;
                    if (helpMenuItem != null)
                    {                      
                        currentParentMenu = CreateToolStripMenu(helpMenuItem, dtmName);
                        parentMenu.DropDownItems.Add(currentParentMenu);
                        ConstructMenu(helpMenuItem.HelpItem, currentParentMenu, dtmName);
                    }
                }
                else if (item.Item is HelpItemTypeFileItem)
                {
                    HelpItemTypeFileItem helpFileItem = item.Item as HelpItemTypeFileItem;
                    currentParentMenu = CreateToolStripMenu(helpFileItem, dtmName);
                    parentMenu.DropDownItems.Add(currentParentMenu);
                }
        }
    }
    private ToolStripMenuItem CreateToolStripMenu(object menuType, string dtmName)
    {
        string helpPath = string.Empty;

        ToolStripMenuItem menuItem = new ToolStripMenuItem();
        if (menuType is HelpItemTypeMenuItem)
        {
            HelpItemTypeMenuItem helpItem = menuType as HelpItemTypeMenuItem;
            menuItem.Text = helpItem.displayedMenuName;
        }
        else if (menuType is HelpItemTypeFileItem)
        {
            HelpItemTypeFileItem helpFileItem = menuType as HelpItemTypeFileItem;
            menuItem.Text = helpFileItem.displayedName;

            // helpPath is left empty above, so the Tag holds fileName as given. A relative name is
            // later resolved by File.Exists and Process.Start against the current directory.
            if (!string.IsNullOrEmpty(helpPath))
            {
                menuItem.Tag = Path.Combine(helpPath, helpFileItem.fileName);
            }
            else
            {
                menuItem.Tag = helpFileItem.fileName;
            }
            // Only file entries get a Click handler; a submenu entry just opens its drop-down.
            menuItem.Click += DeviceMenuItemClick;

        }
        return menuItem;
    }

    #endregion

    #region EVENT HANDLERS

    private void DeviceMenuItemClick(object sender, EventArgs e)
    { 
        ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
        if (menuItem == null)
            return;

        // A missing or non-string Tag gives null, which File.Exists treats as absent, so such a
        // click is only traced.
        string helpPath = menuItem.Tag as string;
        if (File.Exists(helpPath))
        {
            try
            {
                // Process.Start with a file path opens the file in the shell's associated
                // application, in a maximized window.
                Process.Start(new ProcessStartInfo(helpPath) { WindowStyle = ProcessWindowStyle.Maximized });
            }
            catch (Win32Exception)
            {
                // The associated application is not installed even though the file exists on disk
                messageService.Show(MelteRel.ApplicationBase.Common.Properties.Resources.Message_NoApplicationIsAssociated, MelteRel.ApplicationBase.Common.Properties.Resources.Title_Help, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception)
            { // Failed to launch the file.
                // Any other launch failure reuses the not-found message, with the path filled in.
                messageService.Show(string.Format(MelteRel.ApplicationBase.Common.Properties.Resources.Message_HelpFileNotFound, helpPath), MelteRel.ApplicationBase.Common.Properties.Resources.Title_Help, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        else
        {
            Trace.WriteLine("SoMove::HelpService::HelpMenuClick::Help File Not Found::File Path=" + helpPath);
        }
    }

    #endregion

}
}
