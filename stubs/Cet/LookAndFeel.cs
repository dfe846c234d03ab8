// Stand-in for the JaldeMex and Zallanex Electric CET look-and-feel libraries
// (JaldeMex.Cet.LookAndFeel, ZallanexElectric.Cet.LookAndFeel): the running tool's identity and
// the service that knows the main form.
using System.Drawing;
using System.Windows.Forms;

namespace JaldeMex.Cet.LookAndFeel
{
    /// <summary>
    /// Identity of the running tool: name, version, copyright, data folder and icon.
    /// </summary>
    public interface IToolIdentity
    {
        string ProgramName { get; }

        string ProgramVersion { get; }

        string Copyright { get; }

        /// <summary>
        /// Folder of the tool's data files.
        /// </summary>
        string ToolDataPath { get; }

        Icon MainIcon { get; }
    }

    /// <summary>
    /// Look-and-feel service: the main form and the tool's identity.
    /// </summary>
    public interface ILookAndFeel
    {
        Form MainForm { get; }

        IToolIdentity ToolIdentity { get; }
    }

    public class ToolIdentity : IToolIdentity
    {
        public ToolIdentity(string programName, string programVersion, string copyright, string toolDataPath, Icon mainIcon)
        {
            ProgramName = programName;
            ProgramVersion = programVersion;
            Copyright = copyright;
            ToolDataPath = toolDataPath;
            MainIcon = mainIcon;
        }

        public string ProgramName { get; private set; }

        public string ProgramVersion { get; private set; }

        public string Copyright { get; private set; }

        public string ToolDataPath { get; private set; }

        public Icon MainIcon { get; private set; }
    }
}

namespace ZallanexElectric.Cet.LookAndFeel
{
    /// <summary>
    /// The vendor's look-and-feel service; the same members as the JaldeMex one.
    /// </summary>
    public interface ILookAndFeel : JaldeMex.Cet.LookAndFeel.ILookAndFeel
    {
    }

    public class LookAndFeel : ILookAndFeel
    {
        public LookAndFeel(Form mainForm, JaldeMex.Cet.LookAndFeel.IToolIdentity identity)
        {
            MainForm = mainForm;
            ToolIdentity = identity;
        }

        public Form MainForm { get; private set; }

        public JaldeMex.Cet.LookAndFeel.IToolIdentity ToolIdentity { get; private set; }
    }
}
