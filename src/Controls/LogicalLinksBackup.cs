/*
 * Holds a plain struct snapshot of one logical link's selection and collapse state, connection
 * type, protocol and interface settings. The two InitData overloads fill every field through an
 * out parameter: one sets neutral defaults (empty strings, zero numbers, a CAN connection and an
 * undefined protocol), and the other reads each matching property of a
 * PmECUDiagnosticsLogicalLink.
 */
using System.Windows.Forms;
using torneTec.Common.HelpAccess;
using torneTec.PlatformObjects.Controls;
using torneTec.PlatformManagement.Automation; 

namespace torneTec.PlatformObjects.Controls
{
    /// <summary>
    /// Helper structure to store the informations of a logical link
    /// </summary>
    public struct LogicalLinksBackup
    {
        public string ShortName;
        public bool IsSelected;
        public bool IsCollapsed;
        public ECUDiagnosticsPhysicalConnection PhysicalConnection;
        public ECUDiagnosticsProtocol Protocol;
        public string CANChannelAndSerialNumber;
        public string COMPortAndSerialNumber;
        public string CANOfflineUserId;
        public uint CANChannel;
        public uint CANInterfaceType;
        public uint COMPort;
        /// <summary>
        /// Because the parameter is out, the compiler requires every field to be assigned before
        /// the method returns, so a field added to the struct must also be set in both overloads.
        /// </summary>
        public static void InitData(out LogicalLinksBackup logicalLinkBackup)
        {
            logicalLinkBackup.ShortName = string.Empty;
            logicalLinkBackup.IsSelected = false;
            logicalLinkBackup.IsCollapsed = false;
            // The empty snapshot still names a concrete connection type (CAN), while the protocol
            // is explicitly left undefined.
            logicalLinkBackup.PhysicalConnection = ECUDiagnosticsPhysicalConnection.ecudCAN;
            logicalLinkBackup.Protocol = ECUDiagnosticsProtocol.ecudPT_Undefined;
            logicalLinkBackup.CANChannelAndSerialNumber = string.Empty;
            logicalLinkBackup.COMPortAndSerialNumber = string.Empty;
            logicalLinkBackup.CANOfflineUserId = string.Empty;
            logicalLinkBackup.CANChannel = 0;
            logicalLinkBackup.CANInterfaceType = 0;
            logicalLinkBackup.COMPort = 0;
        }
        /// <summary>
        /// logicalLink must not be null, since the first property read would throw a
        /// NullReferenceException. IsCollapsed is taken from the link's LogicalLinkCollapsed
        /// property, the only field whose source name differs.
        /// </summary>
        public static void InitData(out LogicalLinksBackup logicalLinkBackup, PmECUDiagnosticsLogicalLink logicalLink)
        {
            logicalLinkBackup.ShortName = logicalLink.ShortName;
            logicalLinkBackup.IsSelected = logicalLink.IsSelected;
            logicalLinkBackup.IsCollapsed = logicalLink.LogicalLinkCollapsed;
            logicalLinkBackup.PhysicalConnection = logicalLink.PhysicalConnection;
            logicalLinkBackup.Protocol = logicalLink.Protocol;
            logicalLinkBackup.CANChannelAndSerialNumber = logicalLink.CANChannelAndSerialNumber;
            logicalLinkBackup.COMPortAndSerialNumber = logicalLink.COMPortAndSerialNumber;
            logicalLinkBackup.CANOfflineUserId = logicalLink.CANOfflineUserId;
            logicalLinkBackup.CANChannel = logicalLink.CANChannel;
            logicalLinkBackup.CANInterfaceType = logicalLink.CANInterfaceType;
            logicalLinkBackup.COMPort = logicalLink.COMPort;
        }
    }
}
