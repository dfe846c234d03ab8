using System;
using System.Runtime.InteropServices;

namespace MelteRel.ApplicationBase.Win32
{
    /// <summary>
    /// Windows API functions.
    /// </summary>
    public static class NativeMethods
    {
        /// <summary>
        /// Gets information about a file from the Windows shell, e.g. its icon.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref Win32Types.SHFILEINFO psfi,
            uint cbFileInfo, Win32Types.ShellFileGetAttributesFlags uFlags);

        /// <summary>
        /// Destroys an icon handle, e.g. the one SHGetFileInfo returned.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);
    }
}
