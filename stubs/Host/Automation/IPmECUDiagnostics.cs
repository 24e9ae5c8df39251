// Stand-in for the host automation library's ECU diagnostics interfaces (torneTec.PlatformManagement.Automation):
// what scripts see of a diagnostics platform. The plug-in binds its explicit members by name, so each
// interface declares its members itself.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// A diagnostics platform.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsPlatform
    {
        IPmECUDiagnosticsDatabase ActiveDiagnosticsDatabase { get; }
        IPmDiagnosticsPlatformGeneralSettings GeneralSettings { get; }
        IPmECUDiagnosticsDiagnosticsSettings DiagnosticsSettings { get; }
        string Name { get; }
        string DisplayName { get; }
        string UniqueName { get; }
        bool IsAssignable { get; }
        ConnectionState ConnectionState { get; }
        Capabilities Capabilities { get; }
        PlatformType Type { get; }
        PlatformCalibrationState CalibrationState { get; }
        PlatformProposedCalibrationState ProposedCalibrationState { get; }
        PlugState PlugState { get; }
        MeasurementState MeasurementState { get; }
        object VariableDescriptions { get; }
        object ActiveVariableDescription { get; }
        bool CanStartMeasurement();
        bool CanStopMeasurement();
        void StartMeasurement();
        void StopMeasurement();
        void Connect();
        void Disconnect();
        bool CanStartOnlineCalibration();
        bool CanStopOnlineCalibration();
        void StartOnlineCalibration();
        void StopOnlineCalibration();
    }

    /// <summary>
    /// General settings every platform has.
    /// </summary>
    [ComVisible(true)]
    public interface IPmDiagnosticsPlatformGeneralSettings
    {
        bool DisplayStatusInformation { get; set; }
        OnlineCalibrationBehavior ResumeOnlineCalibrationBehavior { get; set; }
        AutomaticReconnectBehavior AutomaticReconnectBehavior { get; set; }
        OnlineCalibrationBehavior StartOnlineCalibrationBehavior { get; set; }
        bool SupportsResumeOnlineCalibrationBehavior(OnlineCalibrationBehavior behavior);
        bool SupportsStartOnlineCalibrationBehavior(OnlineCalibrationBehavior behavior);
    }

    /// <summary>
    /// Switches of the diagnostics device.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsDiagnosticsSettings
    {
        bool CyclicConnectionStateCheck { get; set; }
        bool DiagComParameterLimitsCheck { get; set; }
        bool ExecuteTesterPresentDuringConnectionCheck { get; set; }
        bool ExecuteStartCommDuringConnectionCheck { get; set; }
    }

    /// <summary>
    /// The diagnostics database of a platform.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsDatabase
    {
        IPmECUDiagnosticsDatabaseFiles DatabaseFiles { get; }
        IPmECUDiagnosticsVehicleSelection VehicleSelection { get; }
        string Name { get; set; }
        void Update();
    }

    /// <summary>
    /// The ODX files of a database.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsDatabaseFiles
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        IPmECUDiagnosticsDatabaseFile Add(string SourcePath);
        void AddFilesFromDirectory(string DirectoryPath);
        void Remove(object Item);
        bool Contains(object Item);
        IPmECUDiagnosticsDatabaseFile Item(object Index);
        void RemoveAll();
    }

    /// <summary>
    /// An ODX file of a database.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsDatabaseFile
    {
        string SourcePath { get; }
        string Name { get; }
        string Extension { get; }
        DateTime Date { get; }
    }

    /// <summary>
    /// The vehicles of a database and the one selected.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsVehicleSelection
    {
        IPmECUDiagnosticsSelectedVehicle SelectedVehicle { get; }
        IPmECUDiagnosticsVehicles Vehicles { get; }
    }

    /// <summary>
    /// The vehicles of a database.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsVehicles
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        IPmECUDiagnosticsVehicle Item(object Index);
        bool Contains(object Item);
    }

    /// <summary>
    /// A vehicle of a database.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsVehicle
    {
        bool IsSelected { get; }
        string ShortName { get; }
        string LongName { get; }
        string Description { get; }
        IPmECUDiagnosticsSelectedVehicle Select();
    }

    /// <summary>
    /// The selected vehicle.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsSelectedVehicle
    {
        IPmECUDiagnosticsLogicalLinkSelection LogicalLinkSelection { get; }
        string ShortName { get; }
        string LongName { get; }
        string Description { get; }
    }

    /// <summary>
    /// The logical links of the selected vehicle and the active ones.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsLogicalLinkSelection
    {
        bool CreateVariableDescriptionForSelectedLogicalLinks { get; set; }
        IPmECUDiagnosticsLogicalLinks LogicalLinks { get; }
        IPmECUDiagnosticsActiveLogicalLinks ActiveLogicalLinks { get; }
        void Update();
    }

    /// <summary>
    /// The logical links of the selected vehicle.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsLogicalLinks
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        bool Contains(object Item);
        IPmECUDiagnosticsLogicalLink Item(object Index);
    }

    /// <summary>
    /// A logical link of the selected vehicle.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsLogicalLink
    {
        ECUDiagnosticsLogicalLinkType Type { get; }
        bool IsSelected { get; }
        string DisplayName { get; }
        IPmECUDiagnosticsLogicalLink Parent { get; }
        ECUDiagnosticsProtocol Protocol { get; set; }
        ECUDiagnosticsPhysicalConnection PhysicalConnection { get; set; }
        IPmCANInterfaceSelection CANInterfaceSelection { get; }
        IPmKLineInterfaceSelection KLineInterfaceSelection { get; }
        string ShortName { get; }
        string LongName { get; }
        string Description { get; }
        void Select();
        void Deselect();
    }

    /// <summary>
    /// The logical links written to the device.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsActiveLogicalLinks
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        bool Contains(object Item);
        IPmECUDiagnosticsActiveLogicalLink Item(object Index);
    }

    /// <summary>
    /// A logical link written to the device.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsActiveLogicalLink
    {
        ECUDiagnosticsLogicalLinkType Type { get; }
        string ParentShortName { get; }
        ECUDiagnosticsProtocol Protocol { get; }
        ECUDiagnosticsPhysicalConnection PhysicalConnection { get; }
        IPmECUDiagnosticsFaultreadServiceConfiguration FaultreadServiceConfiguration { get; }
        string ShortName { get; }
        string LongName { get; }
        string Description { get; }
    }

    /// <summary>
    /// The fault-read services of an active link.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsFaultreadServiceConfiguration
    {
        IPmECUDiagnosticsFaultreadServices FaultreadServices { get; }
    }

    /// <summary>
    /// The fault-read services of an active link.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsFaultreadServices
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        bool Contains(object Item);
        IPmECUDiagnosticsFaultreadService Item(object Index);
    }

    /// <summary>
    /// A fault-read service; the selected one is the link's default.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsFaultreadService
    {
        string DisplayName { get; }
        string Description { get; }
        string UniqueName { get; }
        string ShortName { get; }
        string LongName { get; }
        bool IsSelected { get; }
        void Select();
        IPmECUDiagnosticsEnvreads EnvreadServices { get; }
        IPmECUDiagnosticsFaultclearSingles FaultclearSingleServices { get; }
        IPmECUDiagnosticsFaultclearAlls FaultclearAllServices { get; }
    }

    /// <summary>
    /// The environment-read services of a fault-read service.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsEnvreads
    {
        int Count { get; }
        bool Contains(object Item);
        IEnumerator GetEnumerator();
        IPmECUDiagnosticsEnvread Item(object Index);
        IPmECUDiagnosticsEnvread GetSelectedEnvread();
    }

    /// <summary>
    /// An environment-read service.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsEnvread
    {
        string DisplayName { get; }
        string Description { get; }
        string UniqueName { get; }
        string ShortName { get; }
        string LongName { get; }
        bool IsSelected { get; }
        void Select();
    }

    /// <summary>
    /// The single fault-clear services of a fault-read service.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsFaultclearSingles
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        bool Contains(object Item);
        IPmECUDiagnosticsFaultclearSingle Item(object Index);
        IPmECUDiagnosticsFaultclearSingle GetSelectedFaultclearSingle();
    }

    /// <summary>
    /// A single fault-clear service.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsFaultclearSingle
    {
        string DisplayName { get; }
        string Description { get; }
        string UniqueName { get; }
        string ShortName { get; }
        string LongName { get; }
        bool IsSelected { get; }
        void Select();
    }

    /// <summary>
    /// The clear-all fault services of a fault-read service.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsFaultclearAlls
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        bool Contains(object Item);
        IPmECUDiagnosticsFaultclearAll Item(object Index);
        IPmECUDiagnosticsFaultclearAll GetSelectedFaultclearAll();
    }

    /// <summary>
    /// A clear-all fault service.
    /// </summary>
    [ComVisible(true)]
    public interface IPmECUDiagnosticsFaultclearAll
    {
        string DisplayName { get; }
        string Description { get; }
        string UniqueName { get; }
        string ShortName { get; }
        string LongName { get; }
        bool IsSelected { get; }
        void Select();
    }
}
