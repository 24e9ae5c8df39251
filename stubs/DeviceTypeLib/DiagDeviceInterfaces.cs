// Stand-in for the diagnostics device's type library (torneTec.Common.InterfaceDefinitions.Diagnostics):
// the interfaces, collections and event sources through which the plug-in reaches the diagnostics device.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace torneTec.Common.InterfaceDefinitions.Diagnostics
{
    /// <summary>
    /// The device's access to its diagnostics management.
    /// </summary>
    public interface IDSDiagDeviceDiagnostics
    {
        /// <summary>
        /// An object implementing IDSCDiagMngDeviceAccess (and its re-declaration in the plug-in).
        /// </summary>
        object DiagnosticsManagement { get; }
    }

    /// <summary>
    /// The diagnostics management of the device.
    /// </summary>
    [Guid("7B8FAB67-D851-4450-B3E1-F7589E890F8A")]
    public interface IDSCDiagMngDeviceAccess
    {
        /// <summary>
        /// Opens the help topic with the given ID.
        /// </summary>
        void StartHelp(int helpId);
    }

    /// <summary>
    /// The device's property page (the plug-in re-declares its full form as IDSDiagDevicePropertyPage_REDEF).
    /// </summary>
    [Guid("8B69BE17-B310-454d-86C1-848154143FC1")]
    public interface IDSDiagDevicePropertyPage
    {
        string GetDiagDeviceName();
    }

    /// <summary>
    /// The diagnostics device with its runtime logical links.
    /// </summary>
    public interface IDSDiagDevice
    {
        IDSLogicalLinks LogicalLinks { get; }
    }

    /// <summary>
    /// The runtime logical links (enumerates IDSLogicalLink).
    /// </summary>
    public interface IDSLogicalLinks : IEnumerable
    {
    }

    /// <summary>
    /// A runtime logical link.
    /// </summary>
    public interface IDSLogicalLink
    {
        string ShortName { get; }

        IDSParameterizedServices ParameterizedServices { get; }
    }

    /// <summary>
    /// The parametrized (fault read) services of a logical link (enumerates IDSParameterizedService).
    /// </summary>
    public interface IDSParameterizedServices : IEnumerable
    {
        /// <summary>
        /// Unique name of the default (selected) read service.
        /// </summary>
        string DefaultItem { get; set; }
    }

    /// <summary>
    /// A parametrized fault read service.
    /// </summary>
    public interface IDSParameterizedService
    {
        string ShortName { get; }

        string LongName { get; }

        string ParameterizedServiceUniqueName { get; }

        string Description { get; }

        string DisplayName { get; }

        /// <summary>
        /// Greater than 0 when selected.
        /// </summary>
        int Selected { get; }

        /// <summary>
        /// Enumerates IDSParameterizedEnvread.
        /// </summary>
        IEnumerable ParameterizedEnvreads { get; }

        /// <summary>
        /// Enumerates IDSParameterizedFaultclearSingle.
        /// </summary>
        IEnumerable ParameterizedFaultclearSingles { get; }

        /// <summary>
        /// Enumerates IDSParameterizedFaultclearAll.
        /// </summary>
        IEnumerable ParameterizedFaultclearAlls { get; }
    }

    /// <summary>
    /// An environment data read service of a parametrized service.
    /// </summary>
    public interface IDSParameterizedEnvread
    {
        string ShortName { get; }

        string LongName { get; }

        string UniqueName { get; }

        string Description { get; }

        string DisplayName { get; }

        int Selected { get; }

        /// <summary>
        /// Makes this the selected one of its collection.
        /// </summary>
        void Select();
    }

    /// <summary>
    /// A "clear single fault" service of a parametrized service.
    /// </summary>
    public interface IDSParameterizedFaultclearSingle
    {
        string ShortName { get; }

        string LongName { get; }

        string UniqueName { get; }

        string Description { get; }

        string DisplayName { get; }

        int Selected { get; }

        void Select();
    }

    /// <summary>
    /// A "clear all faults" service of a parametrized service.
    /// </summary>
    public interface IDSParameterizedFaultclearAll
    {
        string ShortName { get; }

        string LongName { get; }

        string UniqueName { get; }

        string Description { get; }

        string DisplayName { get; }

        int Selected { get; }

        void Select();
    }

    /// <summary>
    /// Events of the device to its extension (connection point source).
    /// </summary>
    [Guid("C44F383C-3408-4896-AF30-8DF3F6969CDA")]
    public interface IDiagExtensionEvents
    {
        /// <summary>
        /// Asks the extension to show the configuration of a read service of a logical link.
        /// </summary>
        void OnConfigureReadService(string readServiceUniqueName, string logicalLinkShortName);

        void OnCheckBinaryDatabase(out uint bNewBinaryProjectWasCreated);
    }

    /// <summary>
    /// Events of the device's DTC instrument (connection point source).
    /// </summary>
    [Guid("2697F732-64AA-4207-9E31-995870144928")]
    public interface IDtcInstrumentEvents
    {
        void OnDTCDataChanged(string logicalLinkShortName, string parameterizedServiceUniqueName, int troubleCode);

        void OnDTCPropertyChanged(string logicalLinkShortName, string parameterizedServiceUniqueName);

        void OnDTCsChanged(string logicalLinkShortName, string parameterizedServiceUniqueName);

        /// <summary>
        /// The display name configuration (short or long names) has changed.
        /// </summary>
        void OnDisplayDefaultsChanged();

        void OnLogicalLinkChanged(string logicalLinkShortName, string parameterizedServiceUniqueName);

        void OnLogicalLinkCyclicUpdateEnabledChanged(string logicalLinkShortName, string parameterizedServiceUniqueName);

        void OnLogicalLinkDTCLockStateChanged(string logicalLinkShortName, string parameterizedServiceUniqueName);

        void OnLogicalLinksChanged();
    }
}
