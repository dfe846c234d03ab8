using System;
using System.Runtime.InteropServices;

namespace MelteRel.ApplicationBase.Win32
{
    /// <summary>
    /// Windows API types used with <see cref="NativeMethods"/>.
    /// </summary>
    public static class Win32Types
    {
        /// <summary>
        /// File information returned by SHGetFileInfo.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// Flags of SHGetFileInfo.
        /// </summary>
        [Flags]
        public enum ShellFileGetAttributesFlags : uint
        {
            SHGFI_SMALLICON = 0x1,
            SHGFI_ICON = 0x100
        }
    }
}
