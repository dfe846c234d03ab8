// Stand-in for the FDT container's access to the frame application's properties
// (OEMFDTContainer.Runtime.Callbacks), and the DTM side of it: a DTM reads the application's
// properties through the frame's "FDT" context and reports its own status and connection there.
using System.Xml;

namespace OEMFDTContainer.Runtime.Callbacks
{
    /// <summary>
    /// The frame application's property context, as the DTMs see it.
    /// </summary>
    public interface IPropertyCallback
    {
        /// <summary>
        /// The value of an application property, or null when the frame has none.
        /// </summary>
        string GetProperty(string propertyID);

        /// <summary>
        /// Reports that a property of the source (a DTM) changed.
        /// </summary>
        int NotifyChange(string source, string propertyID, string value);
    }

    public partial class EnvironmentCallBack
    {
        /// <summary>
        /// The frame's properties handed to the DTMs, or null when the frame offers none.
        /// </summary>
        public IPropertyCallback FrameProperties { get; set; }
    }
}

namespace OEMFDTContainer.Runtime
{
    public partial class DTMListItem
    {
        /// <summary>
        /// Status areas of the frame that a DTM fills.
        /// </summary>
        internal const string OperationText = "Status.CurrentOperation_Area.label.Text";
        internal const string ConnectionText = "Status.ConnexionState_Area.label.Text";
        internal const string ConnectionColor = "Status.ConnexionState_Area.label.Font.Color";

        /// <summary>
        /// The frame's application property, or null when the frame offers none.
        /// </summary>
        internal string GetFrameProperty(string propertyId)
        {
            return environment == null || environment.FrameProperties == null ? null : environment.FrameProperties.GetProperty(propertyId);
        }

        /// <summary>
        /// Reports a property of this DTM to the frame, when the frame takes it.
        /// </summary>
        internal void NotifyFrame(string propertyId, string value)
        {
            if (environment != null && environment.FrameProperties != null)
            {
                environment.FrameProperties.NotifyChange(DTMDeviceTypeInfo.DeviceTypeInfo.Id, propertyId, value);
            }
        }

        /// <summary>
        /// The value of a ShowArea entry (StatusBar, ToolBar, Navigation) the frame asks for; an
        /// area the frame does not name is shown.
        /// </summary>
        internal bool ShowsArea(string area)
        {
            string showArea = GetFrameProperty("ShowArea");
            if (string.IsNullOrEmpty(showArea))
            {
                return true;
            }
            XmlDocument document = new XmlDocument();
            document.LoadXml(showArea);
            XmlElement element = document.DocumentElement[area];
            return element == null || element.GetAttribute("value") != "false";
        }

        /// <summary>
        /// Connects the DTM to its device: the connection is pending, becomes available and is
        /// connected. There is no device traffic.
        /// </summary>
        internal void Connect()
        {
            SetState(DTMStateEnum.Offline_ConnectionPending);
            SetState(DTMStateEnum.Offline_ConnectionAvailable);
            SetState(DTMStateEnum.Offline_Connected);
            ReportConnection();
        }

        /// <summary>
        /// Ends the DTM's connection to its device.
        /// </summary>
        internal void Disconnect()
        {
            SetState(DTMStateEnum.Offline_Disconnected);
            ReportConnection();
        }

        /// <summary>
        /// Whether the DTM is connected to its device, also while it is busy running a function.
        /// </summary>
        internal bool IsConnected { get; private set; }

        /// <summary>
        /// Shows the connection state in the frame's connection area, green while connected.
        /// </summary>
        internal void ReportConnection()
        {
            IsConnected = State == DTMStateEnum.Offline_Connected || State == DTMStateEnum.Online;
            NotifyFrame(ConnectionText, IsConnected ? "Connected" : "Disconnected");
            NotifyFrame(ConnectionColor, IsConnected ? "0,128,0" : "192,0,0");
        }
    }
}
