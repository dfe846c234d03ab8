/*
 * Stores ad hoc string information in memory, and falls back to registered settings providers when
 * a key is not found there. Saves the tool strip layout of the main form on request and on tool
 * exit. Maintains a most-recent-first list of opened projects: it is updated on each project-open
 * event, written to a fixed history file, and rebuilt as menu items in the "RecentProjects"
 * extension site. Clicking one of those items republishes its text as the global
 * HistoryItemSelected event. RootWorkItem must be injected before any history refresh.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using MelteRel.ApplicationBase.Common.DataObjects;
using MelteRel.ApplicationBase.Interface;
using MelteRel.ApplicationBase.Interface.Services;
using JaldeMex.Cet.LookAndFeel;
using System.IO;

namespace MelteRel.ApplicationBase.Common.Services
{
    /// <summary>
    /// Service for loading and saving application settings, including UI layout.
    /// </summary>
    public class ApplicationSettingsService : IApplicationSettingsService
    {
        #region Fields

        /// <summary>
        /// Searched in the order added; the first provider holding a matching setting name wins.
        /// </summary>
        private readonly List<SettingsBase> settingsProviders = new List<SettingsBase>();
        private MelteRel.ApplicationBase.Common.DataObjects.ToolHostSettings toolHostSettings = new ToolHostSettings();
        private ILookAndFeel lookandFeelService;
        private WorkItem rootWorkItem;

        private const string historyPath = @"c:/History.txt";
        private const int maxHistoryEntries = 10;       // Maximum number of "last visited" entries to store.
        /// <summary>
        /// Null until LoadHistory finds the file or AddItemToHistoryList first runs. The newest
        /// entry is at index 0.
        /// </summary>
        private List<string> historyList;

        #endregion

        #region Constructors

        [InjectionConstructor]
        public ApplicationSettingsService()
        {
            customInformationList = new Dictionary<string, string>();
        }
        #endregion

        #region Properties

        private readonly Dictionary<string, string> customInformationList;

        /// <summary>
        /// Gets or sets the RootWorkItem (used for retrieving UIExtensionSites).
        /// </summary>
        /// <value>The RootWorkItem.</value>
        [ServiceDependency(Required = true)]
        public WorkItem RootWorkItem
        {
            // Needed only by RefreshHistoryMenus, to reach the "RecentProjects" extension site.
            set { rootWorkItem = value; }
        }

        /// <summary>
        /// Unlike RootWorkItem it carries no ServiceDependency attribute. While it is null, layout
        /// saving is skipped.
        /// </summary>
        public ILookAndFeel LookandFeelService
        {
            set { lookandFeelService = value; }
        }
        #endregion

        #region Methods

        public void AddProvider(SettingsBase settings)
        {
            settingsProviders.Add(settings);
        }

        public void SaveUILayout()
        {
            if (lookandFeelService != null && lookandFeelService.MainForm != null)
            {
                ToolStripManager.SaveSettings(lookandFeelService.MainForm);
            }
        }


        public void LoadUILayout()
        {
            if (lookandFeelService != null)
            {
            }
        }


        /// <summary>
        /// Adds a new key or overwrites an existing one, and always returns true. Adding ("a", "1")
        /// and then ("a", "2") leaves "2".
        /// </summary>
        public bool AddInformation(string key, string data)
        {
            if (!customInformationList.ContainsKey(key))
            {
                customInformationList.Add(key, data);
            }
            customInformationList[key] = data;
            return true;
        }

        public T GetInformation<T>(string key)
        {
            // A value stored with AddInformation comes before the settings providers.
            if (customInformationList.ContainsKey(key))
            {
                // Stored values are strings, so T must be string or object; any other T throws
                // InvalidCastException.
                return (T)(object)customInformationList[key];
            }
            if (settingsProviders.Count != 0)
            {
                foreach (SettingsBase set in settingsProviders)
                {
                    foreach (System.Configuration.SettingsPropertyValue value in set.PropertyValues)
                    {
                        if (value.Name == key)
                        {
                            // Unboxes or casts the provider's value directly, so T must match the
                            // setting's actual type exactly. For example, reading an int setting
                            // as long throws.
                            return (T)value.PropertyValue;
                        }
                    }
                }
            }
            // A key found nowhere gives default(T): null for string.
            return default(T);
        }

        public bool ConsistsInformation(string key)
        {
            // Checks only the values added through AddInformation, not the settings providers that
            // GetInformation also searches.
            return customInformationList.ContainsKey(key);
        }

        [EventSubscription("MainScreenActive")]
        public void ShellLoaded(object sender, EventArgs args)
        {
            if (lookandFeelService != null)
            {
                if (lookandFeelService.MainForm != null)
                {
                }
            }
        }

        [EventSubscription("topic://Tool/Exit")]
        public void ToolExit(object sender, EventArgs args)
        {
            if (lookandFeelService != null)
            {
                if (lookandFeelService.MainForm != null)
                {
                    // The same save as SaveUILayout, triggered by the tool exit topic.
                    ToolStripManager.SaveSettings(lookandFeelService.MainForm);
                }
            }
        }

        /// <summary>
        /// Raised with ProjectEventArgs carrying the clicked path, although the delegate type is
        /// the plain EventHandler.
        /// </summary>
        [EventPublication("HistoryItemSelected", PublicationScope.Global)]
        public event System.EventHandler FileHistorySelect = delegate { };

        [EventSubscription("Project.ProjectOpen")]
        public void HistoryUpdate(object sender, ProjectEventArgs e)
        {
            // Adds the entry, then persists it, then rebuilds the menu, so the file and the menu
            // always show the same list.
            AddItemToHistoryList(e.Data);
            SaveHistoryToFile();
            RefreshHistoryMenus();
        }

        /// <summary>
        /// Skips blank lines and replaces the list only when the file exists. Without the file,
        /// both the list and the menus are left unchanged.
        /// </summary>
        public void LoadHistory()
        {
            List<string> readHistoryItems = new List<string>();
            if (File.Exists(historyPath))
            {
                using (StreamReader reader = new StreamReader(historyPath))
                {
                    while (reader.Peek() >= 0)
                    {
                        string readHistoryItem = reader.ReadLine();

                        if (!string.IsNullOrEmpty(readHistoryItem))
                        {
                            readHistoryItems.Add(readHistoryItem);
                        }
                    }
                }
                historyList = readHistoryItems;
                RefreshHistoryMenus();
                return;
            }
        }

        public void SaveHistoryToFile()
        {
            // Under Mono "c:" is a folder in the working folder: it is made when missing.
            Directory.CreateDirectory(Path.GetDirectoryName(historyPath));
            // Overwrites the whole file on each save. A null or empty list leaves an empty file.
            using (StreamWriter writer = new StreamWriter(historyPath, false))
            {
                if (historyList != null && historyList.Count != 0)
                {
                    foreach (string historyItem in historyList)
                    {
                        writer.WriteLine(historyItem);
                    }
                }
            }
        }

        /// <summary>
        /// A null or empty item only ensures the list exists. Otherwise every copy of the item is
        /// removed (matching is case-sensitive), the list is trimmed to one below the limit, and
        /// the item is inserted at the front, so the list never exceeds maxHistoryEntries.
        /// </summary>
        public void AddItemToHistoryList(string historyItem)
        {
            if (historyList == null)
                historyList = new List<string>();

            if (!string.IsNullOrEmpty(historyItem))
            {
                while (historyList.Contains(historyItem))
                {
                    historyList.RemoveAt(historyList.IndexOf(historyItem));
                }

                // Maintainthe maximum history list size
                if (historyList.Count >= maxHistoryEntries)
                {
                    // With 10 entries, RemoveRange(9, 10 - 10 + 1) drops the oldest one, and the
                    // insert brings the count back to 10. Re-adding an item already in the list
                    // frees a slot, so it simply moves to the top.
                    historyList.RemoveRange((maxHistoryEntries - 1), historyList.Count - maxHistoryEntries + 1);
                }

                historyList.Insert(0, historyItem);
            }
        }

        private void RefreshHistoryMenus()
        {
            UIExtensionSite site = rootWorkItem.UIExtensionSites["RecentProjects"];

            // Clearing first prevents duplicate menu items when the list is rebuilt after each
            // project open.
            site.Clear();

            if (historyList != null)
            {
                foreach (string historyItem in historyList)
                {
                    ToolStripMenuItem menuItem = new ToolStripMenuItem(historyItem);
                    site.Add(menuItem);
                    
                    // Follow the same event path for the history items as files opened via dialog
                    // this avoids having to write extra code for this control's interface to fire 
                    // the FileHistorySelect event.
                    menuItem.Click += OnHistoryItemSelected;
                }
            }
        }

        /// <summary>
        /// The menu text is the stored history entry, so it is passed on as the project path.
        /// </summary>
        private void OnHistoryItemSelected(object sender, EventArgs args)
        {
            ToolStripMenuItem clickedMenuItem = sender as ToolStripMenuItem;

            if (clickedMenuItem != null)
            {
                FileHistorySelect(sender, new ProjectEventArgs(clickedMenuItem.Text));
            }
        }

        #endregion

    }
}
