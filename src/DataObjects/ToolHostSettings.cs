/*
 * Keeps one tool entry (an id, name, tooltip, path and parameter) as user-scoped application
 * settings. Each property reads and writes the ApplicationSettingsBase indexer, which handles
 * storage and loading.
 */
using System;
using System.Configuration;


namespace MelteRel.ApplicationBase.Common.DataObjects
{
    /// <summary>
    ///  Data Object that holds Tool Information items. (GUID,NAME,TOOLTIP,PATH,PARAMETER).
    /// </summary>
    public class ToolHostSettings : System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Each property uses the upper-case form of its own name as the indexer key and casts the
        /// stored value to string; until a value is saved, the default is an empty string.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string Guid
        {
            get { return ((string)(this["GUID"])); }
            set { this["GUID"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string Name
        {
            get { return ((string)(this["NAME"])); }
            set { this["NAME"] =  value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string Tooltip
        {
            get { return ((string)(this["TOOLTIP"])); }
            set { this["TOOLTIP"] = value; }
        }    

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string Path
        {
            get { return ((string)(this["PATH"])); }
            set { this["PATH"] = value; }
        }    

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string Parameter
        {
            get { return ((string)(this["PARAMETER"])); }
            set { this["PARAMETER"] = value; }
        }      
    }
}
