// Stand-in for the FDT container runtime (OEMFDTContainer.Runtime): the catalog entry wrapper,
// DTM list items and the proxies through which the frame talks to a DTM. The DTMs are plain
// stand-ins driven by the device type's catalog data; there is no device traffic.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Xml;
using Jigfdt.Fdt100;
using OEMFDTContainer.Runtime.Callbacks;
using OEMFDTContainer.Runtime.DTMCatalogData;
using OEMFDTContainer.Runtime.Xml;

namespace OEMFDTContainer.Runtime
{
    /// <summary>
    /// State of a DTM and of its connection to the device.
    /// </summary>
    public enum DTMStateEnum
    {
        Offline,
        Online,
        Busy,
        Offline_ConnectionPending,
        Offline_ConnectionAvailable,
        Offline_Connected,
        Offline_Disconnected
    }

    /// <summary>
    /// Device states that have their own bitmap.
    /// </summary>
    public enum DTMDeviceState
    {
        Offline,
        Online
    }

    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(string message, int progress)
        {
            Message = message;
            Progress = progress;
        }

        public string Message { get; private set; }

        /// <summary>
        /// Percentage done, 0 to 100.
        /// </summary>
        public int Progress { get; private set; }
    }

    /// <summary>
    /// Bitmaps of a device type per device state: the device icon, greyed when not online.
    /// </summary>
    public class DeviceBitmaps
    {
        private readonly DeviceTypeInfo deviceType;

        internal DeviceBitmaps(DeviceTypeInfo deviceType)
        {
            this.deviceType = deviceType;
        }

        public Bitmap GetBitmap(DTMDeviceState state)
        {
            Image icon = deviceType.DeviceIcon;
            Bitmap bitmap = new Bitmap(icon.Width, icon.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (ImageAttributes attributes = new ImageAttributes())
            {
                if (state != DTMDeviceState.Online)
                {
                    float[] grey = { 0.3F, 0.3F, 0.3F, 0F, 0F };
                    attributes.SetColorMatrix(new ColorMatrix(new[] { grey, grey, grey, new[] { 0F, 0F, 0F, 1F, 0F }, new[] { 0F, 0F, 0F, 0F, 1F } }));
                }
                g.DrawImage(icon, new Rectangle(0, 0, icon.Width, icon.Height), 0, 0, icon.Width, icon.Height, GraphicsUnit.Pixel, attributes);
            }
            return bitmap;
        }
    }

    /// <summary>
    /// The DTM side of a catalog entry: the DTM's ProgID, version, date and bitmaps.
    /// </summary>
    public class DTMDeviceTypeInfo
    {
        public DTMDeviceTypeInfo(DeviceTypeInfo deviceTypeInfo)
        {
            DeviceTypeInfo = deviceTypeInfo;
            DeviceBitmaps = new DeviceBitmaps(deviceTypeInfo);
        }

        public DeviceTypeInfo DeviceTypeInfo { get; private set; }

        /// <summary>
        /// The COM ProgID of the DTM.
        /// </summary>
        public string DTMProgID
        {
            get { return DeviceTypeInfo.Element.GetAttribute("progId"); }
        }

        public string Version
        {
            get { return DeviceTypeInfo.Version; }
        }

        public string Date
        {
            get { return DeviceTypeInfo.Element.GetAttribute("date"); }
        }

        public DeviceBitmaps DeviceBitmaps { get; private set; }
    }

    /// <summary>
    /// Proxy to a running DTM instance. Disposing it releases the proxy, not the DTM.
    /// </summary>
    public interface IDTMProxy : IDisposable
    {
        /// <summary>
        /// The DTM's function list.
        /// </summary>
        DTMFunctionXml DTMFunctions { get; }

        /// <summary>
        /// The DTM object itself; it implements <see cref="IDtmDocumentation"/> when the DTM can
        /// document its functions.
        /// </summary>
        object FDTDTM { get; }

        DTMStateEnum State { get; }

        /// <summary>
        /// The FDT documentation XML of a function, or an empty string when the DTM documents
        /// nothing.
        /// </summary>
        string GetDocumentation(string functionId);

        /// <summary>
        /// Runs a function of the DTM. A function with a user interface asks the frame for a
        /// window. Returns false when the DTM has no such function.
        /// </summary>
        bool ExecuteFunction(string functionId);
    }

    /// <summary>
    /// Online and offline control of a DTM proxy.
    /// </summary>
    public interface IProxyBaseOnline
    {
        void GoOffline(bool force);
    }

    /// <summary>
    /// A DTM instance in the frame's DTM list, for one device of a project. It keeps the DTM's
    /// state between the proxies opened on it.
    /// </summary>
    public partial class DTMListItem
    {
        private readonly EnvironmentCallBack environment;
        private object dtm;

        /// <param name="deviceTypeInfo">The device type the DTM handles.</param>
        /// <param name="environment">The frame's environment callback that receives the DTM's
        /// window and dialog requests, or null when the frame offers none.</param>
        public DTMListItem(DeviceTypeInfo deviceTypeInfo, EnvironmentCallBack environment)
        {
            DTMDeviceTypeInfo = new DTMDeviceTypeInfo(deviceTypeInfo);
            this.environment = environment;
            State = DTMStateEnum.Offline;
        }

        public DTMDeviceTypeInfo DTMDeviceTypeInfo { get; private set; }

        public DTMStateEnum State { get; private set; }

        /// <summary>
        /// Raised on the calling thread whenever <see cref="State"/> changes.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Starts the DTM on first use and returns a new proxy to it.
        /// </summary>
        public IDTMProxy OpenDTM()
        {
            if (dtm == null)
            {
                XmlElement element = DTMDeviceTypeInfo.DeviceTypeInfo.Element;
                dtm = element.GetAttribute("documentation") == "false" ? new object() : new DtmDocumentation(element);
            }
            return new DtmProxy(this);
        }

        private void SetState(DTMStateEnum state)
        {
            if (State != state)
            {
                State = state;
                EventHandler handler = StateChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        private sealed class DtmProxy : IDTMProxy, IProxyBaseOnline
        {
            private readonly DTMListItem item;

            public DtmProxy(DTMListItem item)
            {
                this.item = item;
            }

            public DTMFunctionXml DTMFunctions
            {
                get { return new DTMFunctionXml(item.DTMDeviceTypeInfo.DeviceTypeInfo.Element); }
            }

            public object FDTDTM
            {
                get { return item.dtm; }
            }

            public DTMStateEnum State
            {
                get { return item.State; }
            }

            public string GetDocumentation(string functionId)
            {
                IDtmDocumentation documentation = item.dtm as IDtmDocumentation;
                return documentation == null ? string.Empty : documentation.GetDocumentation(functionId);
            }

            public bool ExecuteFunction(string functionId)
            {
                DTMFunctionXml functions = DTMFunctions;
                DTMFunction function = functions.Functions.FirstOrDefault(f => f.FunctionID == functionId);
                if (function == null && !functions.StandardFunctions.Any(f => f.FunctionID == functionId))
                {
                    return false;
                }

                DTMStateEnum previous = item.State;
                item.SetState(DTMStateEnum.Busy);
                try
                {
                    if (function != null && function.OpensWindow && item.environment != null)
                    {
                        string dtmId = item.DTMDeviceTypeInfo.DeviceTypeInfo.Id;
                        string caption = item.environment.GetWindowCaption(dtmId, function.Name, false);
                        // The frame shows the running function while it opens the function's window.
                        item.NotifyFrame(OperationText, function.Name);
                        item.environment.OpenWindow(dtmId, caption, false, true, new DtmWindow(item));
                        item.NotifyFrame(OperationText, string.Empty);
                    }
                }
                finally
                {
                    // A state the function's window set (a connection) stays.
                    if (item.State == DTMStateEnum.Busy)
                    {
                        item.SetState(previous);
                    }
                }
                return true;
            }

            public void GoOffline(bool force)
            {
                if (item.State != DTMStateEnum.Offline)
                {
                    item.SetState(DTMStateEnum.Offline);
                    item.ReportConnection();
                }
            }

            public void Dispose()
            {
            }
        }
    }
}
