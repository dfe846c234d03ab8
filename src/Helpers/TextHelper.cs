/*
 * Formats byte counts as short, readable sizes and shortens long text with an ellipsis. Both are
 * static functions with no shared state.
 */
using MelteRel.ApplicationBase.Common.Properties;

namespace MelteRel.ApplicationBase.Common.Helpers
{
    public static class TextHelper
    {
        /// <summary>
        /// The optional ## digits round to two decimals and drop trailing zeros, so 1.999 prints as
        /// "2". The trailing space separates the number from the unit suffix. The decimal separator
        /// follows the current culture.
        /// </summary>
        private const string SIZE_FORMAT = "{0:##.##} ";
        private const int GB_BYTES = 1073741824;    // 1024 * 1024 * 1024
        private const int MB_BYTES = 1048576;       // 1024 * 1024
        private const int KB_BYTES = 1024;
        
        /// <summary>
        /// Picks the largest unit the count reaches and divides exactly with decimal. For example,
        /// 1536 bytes is at least KB_BYTES, gives 1.5, and yields "1.5 " plus the short kilobyte
        /// text. Zero and negative counts both fall through to "0 " plus the bytes text.
        /// </summary>
        public static string GetFormattedSize(long bytes)
        {
            string returnValue;
            
            if (bytes >= GB_BYTES)
            {
                decimal gigBytes = System.Decimal.Divide(bytes, GB_BYTES);
                returnValue = string.Format(SIZE_FORMAT, gigBytes) + Properties.Resources.Message_GigaBytes_Short;
            }
            else if (bytes >= MB_BYTES)
            {
                decimal megaBytes = System.Decimal.Divide(bytes, MB_BYTES);
                returnValue = string.Format(SIZE_FORMAT, megaBytes) + Properties.Resources.Message_MegaBytes_Short;
            }
            else if (bytes >= KB_BYTES)
            {
                decimal kiloBytes = System.Decimal.Divide(bytes, KB_BYTES);
                returnValue = string.Format(SIZE_FORMAT, kiloBytes) + Properties.Resources.Message_KiloBytes_Short;
            }
            else if (bytes > 0)
            {
                decimal someBytes = bytes;
                returnValue = string.Format(SIZE_FORMAT, someBytes) + Properties.Resources.Message_Bytes;
            }
            else
            {
                returnValue = "0 " + Properties.Resources.Message_Bytes;
            }

            return returnValue;
                        
        }

        /// <summary>
        /// Null or empty text gives an empty string. Longer text keeps its first maxCharacters
        /// characters and gains "...", so "abcdef" with 4 gives "abcd...", three characters over
        /// the limit. A negative limit makes Substring throw.
        /// </summary>
        public static string GetTruncatedText(string text, int maxCharacters)
        {
            string returnValue = string.Empty;

            if (!string.IsNullOrEmpty(text))
            {
                if (text.Length > maxCharacters)
                {
                    returnValue = text.Substring(0, maxCharacters) + "...";
                }
                else
                {
                    returnValue = text;
                }
            }

            return returnValue;
        }
    }
}
