// Stand-in for the host automation library's ECU diagnostics enums (torneTec.PlatformManagement.Automation):
// physical connections, protocols and types of logical links. Connection and protocol values are the
// device codes.
using System.Runtime.InteropServices;
using torneTec.Common.PropertyGrid;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Physical connection of a logical link.
    /// </summary>
    [ComVisible(true)]
    public enum ECUDiagnosticsPhysicalConnection
    {
        [LocalizableEnumDescription("Undefined")]
        ecudUndefined = 0,
        [LocalizableEnumDescription("CAN")]
        ecudCAN = 1,
        [LocalizableEnumDescription("CAN FD")]
        ecudCAN_FD = 2,
        [LocalizableEnumDescription("CRC CAN")]
        ecudCRC_CAN = 3,
        [LocalizableEnumDescription("K-Line")]
        ecudKLINE = 4,
        [LocalizableEnumDescription("CAN and K-Line")]
        ecudCANANDKLINE = 5,
        /// <summary>Simulation (TCP/IP); only one selected link may have it.</summary>
        [LocalizableEnumDescription("Simulation")]
        ecudSIMULATION = 6,
        /// <summary>A connection whose connected interface is not queried.</summary>
        [LocalizableEnumDescription("New connection 6x")]
        ecudNew_Connection_6x = 7
    }

    /// <summary>
    /// Diagnostics protocol of a logical link.
    /// </summary>
    [ComVisible(true)]
    public enum ECUDiagnosticsProtocol
    {
        [LocalizableEnumDescription("Undefined")]
        ecudPT_Undefined = 0,
        [LocalizableEnumDescription("UDS on ICC")]
        ecudPT_UDSonICC = 1,
        [LocalizableEnumDescription("KWP2000 on CAN")]
        ecudPT_KWP2000onCAN = 2,
        [LocalizableEnumDescription("KWP2000 on CRC CAN")]
        ecudPT_KWP2000onCRCCAN = 3,
        [LocalizableEnumDescription("Standard on CAN")]
        ecudPT_StandardOnCAN = 4,
        [LocalizableEnumDescription("UDS on ISO on FlexRay")]
        ecudPT_UDSonISOonFR = 5,
        [LocalizableEnumDescription("UDS on ISO on CAN")]
        ecudPT_UDSonISOonCAN = 6,
        [LocalizableEnumDescription("ISO 9141-2")]
        ecudPT_ISO9141_2 = 7,
        [LocalizableEnumDescription("ISO 14229")]
        ecudPT_ISO14229 = 8,
        [LocalizableEnumDescription("ISO 15765")]
        ecudPT_ISO15765 = 9,
        [LocalizableEnumDescription("HMMC")]
        ecudPT_HMMC = 10,
        [LocalizableEnumDescription("HMMC 250 kbit/s")]
        ecudPT_HMMC_250kbps = 11,
        [LocalizableEnumDescription("HMMC 500 kbit/s")]
        ecudPT_HMMC_500kbps = 12,
        [LocalizableEnumDescription("Invalid")]
        ecudPT_INVALID = 13
    }

    /// <summary>
    /// Type of a logical link: its ODX kind, or for links of other sources their sort rank.
    /// </summary>
    [ComVisible(true)]
    public enum ECUDiagnosticsLogicalLinkType
    {
        /// <summary>No valid type; sorts before all others.</summary>
        [LocalizableEnumDescription("Invalid")]
        ecudtInvalid = 0,
        [LocalizableEnumDescription("Protocol")]
        ecudtProtocol = 1,
        [LocalizableEnumDescription("Functional group")]
        ecudtFunctionalGroup = 2,
        [LocalizableEnumDescription("Base variant")]
        ecudtBaseVariant = 3,
        [LocalizableEnumDescription("ECU variant")]
        ecudtDatabaseVariant = 4,
        /// <summary>Default logical link group (ODX physical routing): selecting it deselects its children.</summary>
        [LocalizableEnumDescription("Physical routing")]
        ecudtPhysicalRouting = 5,
        /// <summary>Default logical link (ODX diagnostic connection): selecting it deselects its parent and siblings.</summary>
        [LocalizableEnumDescription("Diagnostic connection")]
        ecudtDiagnosticConnection = 6,
        /// <summary>ECU link; sorts after network-layer links, before Ethernet links.</summary>
        [LocalizableEnumDescription("ECU")]
        ecudtECU = 7,
        /// <summary>Ethernet link, on module level; sorts last.</summary>
        [LocalizableEnumDescription("Ethernet")]
        ecudtEthernet = 8,
        /// <summary>Network-layer link; sorts after invalid ones.</summary>
        [LocalizableEnumDescription("Network layer")]
        ecudtNetworkLayer = 9
    }

    /// <summary>
    /// Enums of the ODX schema.
    /// </summary>
    [ComVisible(true)]
    public class OdxSchemaEnums
    {
        /// <summary>
        /// ODX logical link types; values equal the matching ECUDiagnosticsLogicalLinkType members.
        /// </summary>
        public enum ODX_LOGICAL_LINK_TYPE
        {
            ODX_PROTOCOL = (int)ECUDiagnosticsLogicalLinkType.ecudtProtocol,
            ODX_FUNCTIONAL_GROUP = (int)ECUDiagnosticsLogicalLinkType.ecudtFunctionalGroup,
            ODX_PHYSICAL_ROUTING = (int)ECUDiagnosticsLogicalLinkType.ecudtPhysicalRouting,
            ODX_DIAGNOSTIC_CONNECTION = (int)ECUDiagnosticsLogicalLinkType.ecudtDiagnosticConnection
        }
    }
}
