/*
 * Holds shared string constants: property names used as keys and fixed string values that go with
 * them, with booleans written as the lowercase strings true and false.
 */
namespace MelteRel.ApplicationBase.Common.Constants
{
    public class DomainProperties
    {
        public const string PROPERTY_IMPORT_EXPORT_FORMAT = "ImportExportFormat";
        public const string PROPERTY_FDT_DOMAIN_ID = "fdtDomainId";
        public const string PROPERTY_ISPS3FDT = "IsPS3Fdt";
        public const string PROPERTY_PROPERTY_LIST = "PropertyList";
        public const string PROPERTY_VALUE_LOADER_FORMAT = "Loader";
        /// <summary>
        /// Same text as PROPERTY_VALUE_BOOL_TRUE.
        /// </summary>
        public const string PROPERTY_VALUE_ISPS3FDT = "true";
        public const string PROPERTY_ACTIVE_ACTION = "ActiveAction";
        public const string PROPERTY_SHOW_AREA = "ShowArea";
        public const string PROPERTY_VALUE_BOOL_TRUE = "true";
        public const string PROPERTY_VALUE_BOOL_FALSE = "false";
        public const string PROPERTY_VALUE_CONVERSION_FORMAT = "Conversion";        
    }
}
