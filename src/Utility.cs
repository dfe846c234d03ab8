       using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using MelteRel.ApplicationBase.Win32;
using StringComparison = System.StringComparison;
using System.Runtime.InteropServices;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using MelteRel.ApplicationBase.Common.Properties;

namespace MelteRel.ApplicationBase.Common
{
    /// <summary>
    /// Holds only static helpers; the dialog methods share one remembered folder through
    /// application settings.
    /// </summary>
    public sealed class Utility
    {
       #region Member Variable
            private static readonly Size thumbSizeSmall = new Size(48, 48);
        const int minImageWidth = 48;

        /// <summary>
        /// Key that contains the mime type name in the ClassesRoot key.
        /// </summary>
        private const string MIMETYPE_REGISTRY_KEY = "Content Type";
        /// <summary>
        /// Mimtype name for any unknown extensions
        /// </summary>
        private const string UNKNOWN_MIMETYPE = "Unknown";
        /// <summary>
        /// Key containing a mime type name for a file extension name.
        /// </summary>
        private const string REGISTRY_CLASSPATH = @"SOFTWARE\CLASSES\";

        /// <summary>
        /// Binary units: 2^30, 2^20 and 2^10 bytes.
        /// </summary>
        private const int GB_BYTES = 1073741824;
        private const int MB_BYTES = 1048576;
        private const int KB_BYTES = 1024;
        #endregion Member Variable

        #region Constructors and Destructors

        #endregion Constructors and Destructors

        #region Public Methods and Operators
        
        /// <summary>
        /// GetThumbnailImage
        /// </summary>
        /// <param name="image">image </param>
        /// <returns>Image</returns>
        public static Image GetThumbnailImage(Image img)
        {
             // GetThumbnailImage requires an abort delegate; this one never asks for an abort.
             Image.GetThumbnailImageAbort myCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);
            Size ImageSize = thumbSizeSmall;
            // Only images wider than 48 keep their aspect ratio. For example, 96x64 gives a height
            // of 48*64/96 = 32, so the result is 48x32. Images 48 wide or narrower are always
            // scaled to exactly 48x48.
            if (img.Size.Width > minImageWidth && img.Width > 0 && img.Height > 0)
            {
                // Resize the Image.
                int imagHeightSmall = (int)(minImageWidth * ((float)img.Height / img.Width));
                ImageSize = new Size(minImageWidth, imagHeightSmall);
            }
            return img.GetThumbnailImage(ImageSize.Width, ImageSize.Height, myCallback, IntPtr.Zero);
        }

            /// <summary>
            /// Returning false means the thumbnail operation is never aborted.
            /// </summary>
            private static bool ThumbnailCallback()
        {
            return false;
        }
       
        /// <summary>
        /// Request the user for a file.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="filter">File filter, example: "Bitmaps(*.png;*.gif;*.jpg)|*.png;*.gif;*.jpg|All Files(*.*)|*.*"</param>
        /// <returns>File path or <c>null</c> on user abort.</returns>
        public static string RequestUserForFile(IWin32Window owner, string filter)
        {
            return RequestUserForFile(owner,filter,string.Empty);
        }
		
        /// <summary>
        /// Request the user for a file.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="filter">File filter, example: "Bitmaps(*.png;*.gif;*.jpg)|*.png;*.gif;*.jpg|All Files(*.*)|*.*"</param>
        /// <param name="title">string title</param>
        /// <returns>File path or <c>null</c> on user abort.</returns>
        public static string RequestUserForFile(IWin32Window owner, string filter, string title)
        {
            string retVal = null;

            Cursor oldCursor = Cursor.Current;

            try
            {
                using (OpenFileDialog requestUserDialog = new OpenFileDialog())
                {
                    requestUserDialog.InitialDirectory = GetInitialDirectory();
                    if (!string.IsNullOrEmpty(title))
                    {
                        requestUserDialog.Title = title;
                    }
                    requestUserDialog.Filter = filter;
                    requestUserDialog.FilterIndex = 1;
                    // RestoreDirectory puts the process working directory back after the dialog
                    // closes. The last folder is remembered through settings instead.
                    requestUserDialog.RestoreDirectory = true;

                    DialogResult result = requestUserDialog.ShowDialog(owner);

                    if (result == DialogResult.OK && !string.IsNullOrEmpty(requestUserDialog.FileName))
                    {
                        retVal = requestUserDialog.FileName;
                        SetCurrentFolder(Path.GetDirectoryName(retVal));
                    }
                }
            }
            finally
            {
                // Restored in finally so an exception from the dialog does not leave the cursor
                // changed.
                Cursor.Current = oldCursor;
            }

            return retVal;
        }

        /// <summary>
        /// Request the user for multiple file.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="filter">File filter, example: "Bitmaps(*.png;*.jpg;*.dxf;*.jpeg;*.dwg;*.vsd;*.dwf;*.bmp;*.tif)|*.png;*.jpg;*.dxf;*.jpeg;*.dwg;*.vsd;*.dwf;*.bmp;*.tif|All Files(*.*)|*.*"</param>
        /// <param name="title">string title</param>
        /// <returns>File path or <c>null</c> on user abort.</returns>
        public static string[] RequestUserForFiles(IWin32Window owner, string filter, string title)
        {
            string[] retVal = null;

            Cursor oldCursor = Cursor.Current;

            try
            {
                using (OpenFileDialog requestUserDialog = new OpenFileDialog())
                {
                    requestUserDialog.InitialDirectory = GetInitialDirectory();
                    if (!string.IsNullOrEmpty(title))
                    {
                        requestUserDialog.Title = title;
                    }
                    requestUserDialog.Filter = filter;
                    requestUserDialog.Multiselect = true;
                    requestUserDialog.RestoreDirectory = true;

                    DialogResult result = requestUserDialog.ShowDialog(owner);

                    if (result == DialogResult.OK && !string.IsNullOrEmpty(requestUserDialog.FileName))
                    {
                        // All selected files come from one folder, so the directory of FileName
                        // (the first file) is the one remembered.
                        retVal = requestUserDialog.FileNames;
                        SetCurrentFolder(Path.GetDirectoryName(requestUserDialog.FileName));
                    }
                }
            }
            finally
            {
                Cursor.Current = oldCursor;
            }

            return retVal;
        }

        /// <summary>
        /// Is the DeviceTypeInformation for zallanex or not.
        /// </summary>
        /// <param name="deviceTypeInformation">device type information</param>
        /// <returns>Boolean whether the device is of Zallanex Type or not.</returns>
        public static bool IsZallanexDevice(string deviceTypeInformation)
        {
            bool retVal = false;
            XmlDocument dtiDoc = new XmlDocument();
            // With no resolver, the XML's external DTDs and entities are not fetched while
            // loading.
            dtiDoc.XmlResolver = null;
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(dtiDoc.NameTable);
            namespaceManager.AddNamespace("fdt", "x-schema:FDTDataTypesSchema.xml");
            if (!string.IsNullOrEmpty(deviceTypeInformation))
            {
                // Malformed XML throws XmlException to the caller; null or empty input returns
                // false without parsing.
                dtiDoc.LoadXml(deviceTypeInformation);
                // The prefix maps to the namespace registered above, so the root element must be
                // in that namespace. A match needs the attribute value to begin with '#STIE'.
                XmlNode dtiXNode = dtiDoc.SelectSingleNode(@"/fdt:DtmDeviceType/@deviceTypeInformation[starts-with(.,'#STIE')]",namespaceManager);
                retVal = (null != dtiXNode);
            }

            return retVal;
        }


        /// <summary>
        /// Truncate the path to the maxCharacters input
        /// </summary>
        /// <param name="text"></param>
        /// <param name="maxCharacters"></param>
        /// <returns>Truncated text with extension appended to it</returns>
        public static string GetTruncatedText(string text, int maxCharacters)
        {
            string retString = string.Empty;
            if (!string.IsNullOrEmpty(text))
            {
                if (text.Length > maxCharacters)
                {
                    // For example, ("abcdefgh", 5) gives "abcde...". A negative maxCharacters
                    // makes Substring throw, while null or empty text gives an empty string.
                    retString = text.Substring(0, maxCharacters) + "...";
                }
                else
                {
                    retString = text;
                }
            }

            return retString;
        }

        /// <summary>
        /// Truncate the path to the maxCharacters input
        /// </summary>
        /// <param name="text"></param>
        /// <param name="maxCharacters"></param>
        /// <returns>Truncated text with extension appended to it</returns>
        public static string GetTruncatedPath(string path, int maxCharacters)
        {
            // The extension is appended after the truncation marker. For example, ("report.xml",
            // 4) gives "repo...xml" with four dots: "repo..." followed by ".xml".
            return (GetTruncatedText(path, maxCharacters) + Path.GetExtension(path));
        }

        /// <summary>
        /// GetThumbnailImage
        /// </summary>
        /// <param name="iconPath">path of the DTM for which the Image has to be displayed</param>
        /// <returns>Image</returns>
        public static Image GetThumbnailImage(string iconPath)
        {
            Image thumbnailImage = null;
            if (!string.IsNullOrEmpty(iconPath))
            {
                try
                {
                    if (File.Exists(iconPath))
                    {
                        if (string.Compare(Path.GetExtension(iconPath), ".ico", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // The requested 96x96 picks the closest size stored in the .ico before
                            // it is reduced to the thumbnail size.
                            using (Icon dtmIcon = new Icon(iconPath, new Size(96, 96)))
                            using (Bitmap dtmBitmap = dtmIcon.ToBitmap())
                            {
                                thumbnailImage = GetThumbnailImage(dtmBitmap);
                            }
                        }
                        else
                        {
                            // Image.FromFile keeps the file locked until disposal, which is safe
                            // here because GetThumbnailImage returns a separate image.
                            using (Image dtmImage = Image.FromFile(iconPath, true))
                            {
                                thumbnailImage = GetThumbnailImage(dtmImage);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // Any missing, unreadable or unsupported file falls back to the built-in resource
            // image, so the result is never null.
            return (thumbnailImage ?? GetThumbnailImage(Resources.Image_ATV71));
        }

        /// <summary>
        /// Returns Mime type of the file passed
        /// </summary>
        /// <param name="fileName">fileName</param>
        /// <returns>string for Mimtype</returns>
        public static string GetMimeTypes(string fileName)
        {
            string mimeType = UNKNOWN_MIMETYPE;
            // fileName must not be null, because GetExtension would return null and ToLower would
            // throw.
            string fileNameExtension = Path.GetExtension(fileName).ToLower(System.Globalization.CultureInfo.CurrentCulture);

            Microsoft.Win32.RegistryKey serverIdKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(fileNameExtension);
            // The value is read from HKCR\.ext\Content Type; when the key or value is absent, the
            // initial value is returned.
            if (null != serverIdKey && serverIdKey.GetValue(MIMETYPE_REGISTRY_KEY) != null)
            {
                mimeType = serverIdKey.GetValue(MIMETYPE_REGISTRY_KEY).ToString();
            }
            if (null != serverIdKey)
                serverIdKey.Close();
            return mimeType;
        }

        /// <summary>
        /// Returns type of the file passed
        /// </summary>
        /// <param name="Filename">File name</param>
        /// <returns>string for File type</returns>
        public static string GetFileTypes(string Filename)
        {
            string fileType = UNKNOWN_MIMETYPE;
            try
            {
                string fileNameExtension = Path.GetExtension(Filename).ToLower(System.Globalization.CultureInfo.CurrentCulture);

                using (Microsoft.Win32.RegistryKey serverIdKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(fileNameExtension))
                {
                    if (serverIdKey != null)
                    {
                        // The default value of the ".ext" key is a class name, and the default
                        // value of that class key under HKLM is the readable type name. Any
                        // missing key or value ends in the catch, which leaves "Unknown".
                        using (Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REGISTRY_CLASSPATH + serverIdKey.GetValue("")))
                        {
                            if (regKey != null)
                            {
                                fileType = regKey.GetValue("").ToString();
                            }
                        }
                    }
                }
            }
            catch
            { }
            return fileType;
        }

        /// <summary>
        /// Get the icon accociated with the file.
        /// </summary>
        /// <param name="fileName">polpath of the file</param>
        /// <returns>icon</returns>
        public static Icon ExtractIconFromFile(string fileName)
        {
            Icon extractedImage = null;
            try
            {
                if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
                {
                    FileInfo fileData = new FileInfo(fileName);

                    Win32Types.SHFILEINFO shellFileInfo = new Win32Types.SHFILEINFO();
                    // The small shell icon for the file is requested; the handle is returned in
                    // hIcon.
                    NativeMethods.SHGetFileInfo(fileData.FullName, 0, ref shellFileInfo, (uint)Marshal.SizeOf(shellFileInfo), Win32Types.ShellFileGetAttributesFlags.SHGFI_ICON | Win32Types.ShellFileGetAttributesFlags.SHGFI_SMALLICON);

                    // This is null when the file is missing. The icon is copied, so the shell's
                    // handle, which the copy does not need, is destroyed.
                    extractedImage = (Icon)Icon.FromHandle(shellFileInfo.hIcon).Clone();
                    NativeMethods.DestroyIcon(shellFileInfo.hIcon);
                }
            }
            catch
            {
                // The shell call fails off Windows: the file's associated icon stands in.
                extractedImage = Icon.ExtractAssociatedIcon(fileName);
            }

            return extractedImage;
        }

        /// <summary>
        /// The directory where the executable with the current process resides.
        /// </summary>
        public static string ExecutableDirectory
        {
            get
            {
                string retVal = String.Empty;

                Assembly a = Assembly.GetExecutingAssembly();
                // This is the folder of the assembly containing this class, which may differ from
                // the host executable's folder.
                if (a != null)
                {
                    string location = a.Location;
                    if (location != null)
                    {
                        FileInfo fi = new FileInfo(location);
                        retVal = fi.DirectoryName;
                    }
                }
                return retVal;
            }
        }


        /// <summary>
        /// Get the file size formatted based on its size
        /// </summary>
        /// <param name="Fileinfo">file size in bytes</param>
        /// <returns>formatted string</returns>
        public static string GetFormattedSize(long bytes)
        {
            //Gigabytes
            if (bytes >= GB_BYTES)
            {
                decimal GB = decimal.Divide(bytes, new Decimal(GB_BYTES));

                // "##.##" shows up to two decimals and drops trailing zeros. For example, 1536
                // bytes gives "1.5 KB" and 2048 gives "2 KB"; zero or negative input gives "0
                // Bytes".
                return string.Format("{0:##.##} GB", GB);
            }
            else if (bytes >= MB_BYTES)//Megabytes
            {
                decimal MB = decimal.Divide(bytes, new Decimal(MB_BYTES));
                return string.Format("{0:##.##} MB", MB);
            }
            else if (bytes >= KB_BYTES)//Kilobytes
            {
                decimal KB = decimal.Divide(bytes, new Decimal(KB_BYTES));
                return string.Format("{0:##.##} KB", KB);
            }
            else if (bytes > 0)//Bytes
            {
                decimal B = bytes;
                return string.Format("{0:##.##} Bytes", B);
            }
            return "0 Bytes";
        }

        /// <summary>
        /// Get the file size
        /// </summary>
        /// <param name="Fileinfo">file</param>
        /// <returns>formatted string</returns>
        public static string GetFileSize(string fileName)
        {
            if (!File.Exists(fileName))
            {
                // A missing file yields "0", unlike the "0 Bytes" that GetFormattedSize returns
                // for an empty file.
                return "0";
            }
            FileInfo fileInfo = new FileInfo(fileName);
            long bytes = fileInfo.Length;
            return GetFormattedSize(bytes);
        }


       


        /// <summary>
        /// This method creates the Save As dialog box and gives the file path the user has saved the file with.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static string RequestForSaveLocation(IWin32Window owner, string filter)
        {
            return (RequestForSaveLocation(owner,filter,String.Empty, String.Empty));
        }

        /// <summary>
        /// This method creates the Save As dialog box and gives the file path the user has saved the file with.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="filter"></param>
        /// <param name="defaultExt"></param>
        /// <returns></returns>
        public static string RequestForSaveLocation(IWin32Window owner, string filter, string defaultExt)
        {
            return (RequestForSaveLocation(owner, filter, defaultExt, String.Empty));
        }

        /// <summary>
        /// This method creates the Save As dialog box and gives the file path the user has saved the file with.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="filter"></param>
        /// <param name="defaultExt"></param>
        /// <param name="dialogTitle">Save File dialog displayed with the title specified.</param>
        /// <returns></returns>
        public static string RequestForSaveLocation(IWin32Window owner, string filter, string defaultExt, string dialogTitle)
        {
            string locationFilePath = null;
            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                //Have the initial dialog path as the one set last time
                saveDialog.InitialDirectory = GetInitialDirectory();
                saveDialog.Filter = filter;
                saveDialog.DefaultExt = defaultExt;
                saveDialog.FilterIndex = 1;//Have the filter index as the first one
                saveDialog.RestoreDirectory = true;
                if (!string.IsNullOrEmpty(dialogTitle))
                {
                    saveDialog.Title = dialogTitle;
                }
                DialogResult result = saveDialog.ShowDialog(owner);

                if (result == DialogResult.OK && !string.IsNullOrEmpty(saveDialog.FileName))
                {
                    locationFilePath = saveDialog.FileName;
                    // Path.GetExtension returns the extension with its leading dot, so defaultExt
                    // must include the dot to match. For example, with ".xml", "plan.txt" becomes
                    // "plan.txt.xml" and "plan.XML" is left as it is.
                    if (!string.IsNullOrEmpty(defaultExt) && !Path.GetExtension(locationFilePath).Equals(defaultExt, StringComparison.CurrentCultureIgnoreCase))
                    {
                        locationFilePath += defaultExt;
                    }
                    // The folder is taken from the dialog's name before any extension is appended;
                    // appending does not change the directory.
                    SetCurrentFolder(Path.GetDirectoryName(saveDialog.FileName));
                }
            }
            return locationFilePath;
        }


        /// <summary>
        /// This method creates the Save As dialog box and gives the file path the user has saved the file with.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="filter"></param>
        /// <param name="defaultExt"></param>
        /// <param name="dialogtitle"></param>
        /// <returns></returns>
        public static string RequestForSaveLocation(IWin32Window owner, string filter, string[] defaultExts, string dialogtitle)
        {
            string locationFilePath = null;
            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                saveDialog.InitialDirectory = GetInitialDirectory();
                saveDialog.Filter = filter;
                // An empty or null defaultExts throws here, before the dialog is shown; the first
                // entry is only the dialog's default.
                saveDialog.DefaultExt = defaultExts[0];
                saveDialog.RestoreDirectory = true;
                if (!string.IsNullOrEmpty(dialogtitle))
                {
                    saveDialog.Title = dialogtitle;
                }

                DialogResult result = saveDialog.ShowDialog(owner);

                if (result == DialogResult.OK && !string.IsNullOrEmpty(saveDialog.FileName))
                {
                    locationFilePath = saveDialog.FileName;

                    SetCurrentFolder(Path.GetDirectoryName(locationFilePath));
                    // Get the extension based on the filter selected in the dialog
                    if (defaultExts.Length >= saveDialog.FilterIndex && !Path.GetExtension(locationFilePath).Equals(defaultExts[saveDialog.FilterIndex - 1], StringComparison.CurrentCultureIgnoreCase))
                    {                        
                        locationFilePath += defaultExts[saveDialog.FilterIndex - 1];
                    }
                }
            }
            return locationFilePath;
        }

        private static string GetInitialDirectory()
        {
            // Falls back to the user's Documents folder when nothing is stored or the stored
            // folder no longer exists, and persists that so later dialogs agree.
            if (string.IsNullOrEmpty(Settings.Default.InitialDirectory) || !Directory.Exists(Settings.Default.InitialDirectory))
            {
                Settings.Default.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                Settings.Default.Save();
                Settings.Default.Reload();
            }
            return Settings.Default.InitialDirectory;
        }
        
        private static void SetCurrentFolder(string path)
        {
            // Windows paths are case-insensitive, so a folder differing only in case does not
            // trigger another Save.
            if (!string.Equals(Settings.Default.InitialDirectory, path, System.StringComparison.OrdinalIgnoreCase))
            {
                Settings.Default.InitialDirectory = path;
                Settings.Default.Save();
                Settings.Default.Reload();
            }
        }

        /// <summary>
        /// Is it valid DtmInstance
        /// </summary>
        /// <param name="deviceTypeInfo">Device type info for that particular DTM</param>
        /// <returns>Is it valid DtmInstance</returns>
        public static bool ValidDtmInstance(OEMFDTContainer.Runtime.DTMCatalogData.DeviceTypeInfo deviceTypeInfo)
        {
            if (deviceTypeInfo == null)
            {
                return false;
            }
            OEMFDTContainer.Runtime.DTMDeviceTypeInfo dtmDeviceTypeInfo = new OEMFDTContainer.Runtime.DTMDeviceTypeInfo(deviceTypeInfo);
            // Valid means only that the DTM's ProgID is registered on this machine; no instance is
            // created.
            Type objDtm = OEMFDTContainer.Runtime.DtmRegistration.GetTypeFromProgID(dtmDeviceTypeInfo.DTMProgID);
            if (objDtm != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Closes the currently running Process
        /// </summary>
        public static void CloseProcess()
        {
            Process p = Process.GetCurrentProcess();
            // Kill ends the process at once, so no finally blocks, FormClosing handlers or
            // settings saves run afterwards.
            p.Kill();
        }

        

        #endregion Public Methods and Operators

        #region Non- Public Methods and Operators
        /// <summary>
        /// Description: Generic function to dynamically create a thumbnail of an image
        /// less than 48bpp.
        /// </summary>
        /// <param name="btnImage">image for which the thumbnail is to be extracted</param>
        /// <param name="width">width of the required image</param>
        /// <param name="height">height of the required image</param>
        /// <returns>image</returns>
      
        internal static Image ThumbNailExtraction(Image btnImage, int width, int height)
        {
            Image imgResult = btnImage;
            Image.GetThumbnailImageAbort myCallback = new
            Image.GetThumbnailImageAbort(ThumbnailCallback);

            if ((btnImage.Width > width) | (btnImage.Height > height))
            {
                //Maintain aspect ratio while scaling
                Size size = GetDimensions(width, height, btnImage.Width, btnImage.Height);
                    imgResult = btnImage.GetThumbnailImage(size.Width, size.Height, myCallback, IntPtr.Zero);
                // The caller's image is disposed only when a smaller copy is returned. When the
                // image already fits, the same instance comes back undisposed, so callers must use
                // the return value and never the argument afterwards.
                btnImage.Dispose();
            }
            return imgResult;
        }
        /// <summary>
        /// gets the new size of the image
        /// </summary>
        /// <param name="maxWidth">max width of the required image</param>
        /// <param name="maxHeight">max height of the required image</param>
        /// <param name="imgWidth">width of the current image</param>
        /// <param name="imgHeight">height of the current image</param>
        /// <returns>size</returns>
        internal static Size GetDimensions(int maxWidth, int maxHeight, int imgWidth, int imgHeight)
        {
            int newHeight = imgHeight;
            int newWidth = imgWidth;

            // An image that already fits is returned at its own size and never enlarged.
            if (newHeight <= maxHeight && newWidth <= maxWidth)
            {
                
                    return new Size(newWidth, newHeight);
                
            }

            // Width is fitted first and height only if that overflows. For a 48x48 box, 200x100
            // gives ratio 0.24, so the result is 48x24. For 100x200, 0.48 would make the height
            // 96, so height is fitted instead: 200 goes to 48 with ratio 0.24, giving 24x48.
            float ratio = ((float)maxWidth / newWidth);
            if ((newHeight * ratio) <= maxHeight)
            {
                newHeight = (int)(newHeight * ratio);
                
                    return new Size(maxWidth, newHeight);
                
            }
            ratio = ((float)maxHeight / newHeight);
            newWidth = (int)(newWidth * ratio);
            
                return new Size(newWidth, maxHeight);
        }

        /// <summary>
        /// Mask the text as byte[] converted to string by '*'
        /// </summary>
        /// <param name="text">string</param>
        /// <returns>Masked string</returns>
        public static string GetMaskedText(string text)
        {
            string maskText = null;
            if (!string.IsNullOrEmpty(text))
            {
                StringBuilder maskTextBuilder = new StringBuilder();
                System.Text.Encoding encoding = System.Text.Encoding.Unicode;
                // UTF-16 little-endian gives two bytes per char. For example, "AB" becomes
                // 65,0,66,0, which is written as "65*0*66*0".
                byte[] bytes = encoding.GetBytes(text);

                foreach (byte charbyte in bytes)
                {
                    maskTextBuilder.Append(charbyte + "*");
                }
                if (maskTextBuilder.Length > 0)
                {
                    // This drops the '*' left after the last byte, so GetClearText sees no empty
                    // trailing token.
                    maskTextBuilder.Remove(maskTextBuilder.Length - 1, 1);
                }
                maskText = maskTextBuilder.ToString();
            }
            return maskText;
        }

        /// <summary>
        /// To get clear text from the string of byte characters.
        /// </summary>
        /// <param name="stringByteArray">string of byte characters.</param>
        /// <returns>Clear text</returns>
        public static string GetClearText(string stringByteArray)
        {
            string text = null;
            if (!string.IsNullOrEmpty(stringByteArray))
            {
                string[] returnVal = stringByteArray.Split('*');
                byte[] byteArray = new byte[returnVal.Length];

                for (int index = 0; index < returnVal.Length; index++)
                {
                    byte num = 0;
                    // Any token that is not a number from 0 to 255, including an empty one from
                    // "**", makes the whole result null rather than partial text.
                    if (byte.TryParse(returnVal[index], out num))
                    {
                        byteArray[index] = num;
                    }
                    else
                    {
                        return null;
                    }
                }
                System.Text.Encoding encoding = System.Text.Encoding.Unicode;
                text = encoding.GetString(byteArray);
            }
            return text;
        }

        /// <summary>
        /// To Get the FunctionID From The FDT Library
        /// </summary>
        /// <param name="iLogicalDevice">ILogicalDevice</param>
        /// <param name="functionName">functionName</param>
        /// <returns>Retuns the FunctionID</returns>
        public static string GetFunctionId(ILogicalDevice iLogicalDevice, string functionName)
        {
            if (iLogicalDevice == null)
            {
                
                return "-1";
            }
            if (string.IsNullOrEmpty(functionName))
            {
                
                return "-1";
            }
            #region Create DTM Instance
            // The cast throws InvalidCastException if the logical device does not implement
            // IDeviceBase. The opened DTM is disposed on every path, including the early return.
            using (OEMFDTContainer.Runtime.IDTMProxy objDTMInstance = ((MelteRel.ApplicationBase.Interface.ProjectManagement.IDeviceBase)iLogicalDevice).DTMListItem.OpenDTM())
            {
                OEMFDTContainer.Runtime.Xml.DTMFunctionXml deviceLibraryFunctions = objDTMInstance.DTMFunctions;
                int deviceLibraryFunctionsCount = deviceLibraryFunctions.Functions.Length;
                for (int functionCount = 0; functionCount < deviceLibraryFunctionsCount; functionCount++)
                {
                    OEMFDTContainer.Runtime.Xml.DTMFunction DeviceLibraryFunction = deviceLibraryFunctions.Functions[functionCount];
                    

                    // Case-insensitive comparison, so that names differing only in case match.
                    if (string.Equals(DeviceLibraryFunction.Name, functionName, StringComparison.OrdinalIgnoreCase))
                    {
                        // The first function whose name matches wins; "-1" is the not-found and
                        // bad-input result for all paths.
                        return DeviceLibraryFunction.FunctionID.ToString();
                    }
                }
                #endregion
            }
            return "-1";
        }

        /// <summary>
        /// Log Exception details to trace.
        /// </summary>
        /// <param name="action">action to be performed.</param>
        /// <param name="exception">exception object.</param>
        public static void LogException(string action, Exception exception)
        {
            // Logging must never throw. A null exception, for example, is swallowed and nothing is
            // written. Only one level of inner exception is included.
            try
            {
                StringBuilder exceptionString = new StringBuilder();
                exceptionString.Append(action);
                exceptionString.Append(" Message=");
                exceptionString.Append(exception.Message);
                exceptionString.Append(" \r\nStackTrace=");
                exceptionString.Append(exception.StackTrace);
                if (exception.InnerException != null)
                {
                    exceptionString.Append("\r\nInner Exception Message=");
                    exceptionString.Append(exception.InnerException.Message);
                    exceptionString.Append(" \r\nInner Exception StackTrace=");
                    exceptionString.Append(exception.InnerException.StackTrace);
                }

                Trace.Write(exceptionString.ToString());
            }
            catch { }
        }

        /// <summary>
        /// Get MessageBox option for RightToLeft
        /// </summary>
        /// <returns>MessageBox option for RightToLeft</returns>
        internal static MessageBoxOptions GetMessageBoxOptions()
        {
            // Zero means no options, which gives the default left-to-right message box.
            MessageBoxOptions options = 0;
            if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                options = options | MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
            }
            return options;
        }
        #endregion Non-Public Methods and Operators

        #region Constructors and Destructors

        #endregion Constructors and Destructors
    }
}
