// Stand-in for the diagnostics device's type library structures (torneTec.Common.InterfaceDefinitions.Diagnostics):
// the blocks exchanged with the device as arrays of structures. Strings are LPWStr, as Mono cannot marshal BSTR
// fields of structures.
using System.Runtime.InteropServices;
using torneTec.PlatformManagement.Automation;

namespace torneTec.Common.InterfaceDefinitions.Diagnostics
{
    /// <summary>
    /// Modification of a database file in the current session.
    /// </summary>
    public enum ModifyOdxFileFlag
    {
        /// <summary>Unchanged.</summary>
        Nothing = 0,
        /// <summary>Added in this session.</summary>
        Add = 1,
        /// <summary>Added again in place of a file the device already had.</summary>
        AddAndExisting = 2,
        /// <summary>Removed.</summary>
        Invalid = 3
    }

    /// <summary>
    /// A file of the ODX database.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct tagDSTStructOdxDatabaseFile
    {
        /// <summary>File name with extension.</summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrFileName;
        /// <summary>Directory of the file.</summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrFilePath;
        /// <summary>"yyyy-MM-dd HH:mm:ss".</summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrFileDate;
        /// <summary>Extension with the dot.</summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrFileType;
        public ModifyOdxFileFlag mododfiflModifiedFlag;
    }

    /// <summary>
    /// A vehicle of the database.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct tagDSTStructVehicleInfo
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrShortName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrLongName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrDescription;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrDisplayName;
    }

    /// <summary>
    /// A logical link of the selected vehicle with its configuration.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct tagDSTStructLogicalLinks
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrShortName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrLongName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrDescription;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrDisplayName;
        /// <summary>Empty when the link has no parent.</summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrParentShortName;
        /// <summary>Greater than 0 when selected.</summary>
        public int bIsSelected;
        public uint ulIsLogicalLinkCollapsed;
        /// <summary>An ECUDiagnosticsPhysicalConnection code.</summary>
        public uint ulPhysicalVehicleLinkType;
        /// <summary>An ECUDiagnosticsProtocol code.</summary>
        public uint ulProtocolType;
        public ECUDiagnosticsLogicalLinkType dloctyLocationType;
        /// <summary>e.g. "CAN3 (S/N: 100900471)".</summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrCANInterface;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrCOMInterface;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string bstrOfflineUserId;
        public uint ulCANChannel;
        public uint ulCANInterfaceType;
        public uint ulCOMPort;
    }
}
