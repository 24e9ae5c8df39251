// Stand-in for the host automation library's platform enums (torneTec.PlatformManagement.Automation):
// the states and settings a platform reports to scripts and the host.
using System;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Connection state of a platform; configuration is editable only while disconnected.
    /// </summary>
    [ComVisible(true)]
    public enum ConnectionState
    {
        Disconnected = 0,
        Connected = 1
    }

    /// <summary>
    /// Kind of platform.
    /// </summary>
    [ComVisible(true)]
    public enum PlatformType
    {
        DiagnosticsManagement = 0
    }

    /// <summary>
    /// What a platform can do beyond connecting.
    /// </summary>
    [ComVisible(true)]
    [Flags]
    public enum Capabilities
    {
        None = 0
    }

    /// <summary>
    /// Calibration state of a platform.
    /// </summary>
    [ComVisible(true)]
    public enum PlatformCalibrationState
    {
        Offline = 0,
        Online = 1
    }

    /// <summary>
    /// Calibration state a platform proposes to go to.
    /// </summary>
    [ComVisible(true)]
    public enum PlatformProposedCalibrationState
    {
        Offline = 0,
        Online = 1
    }

    /// <summary>
    /// Whether the platform's hardware is plugged.
    /// </summary>
    [ComVisible(true)]
    public enum PlugState
    {
        Unplugged = 0,
        Plugged = 1
    }

    /// <summary>
    /// Measurement state of a platform.
    /// </summary>
    [ComVisible(true)]
    public enum MeasurementState
    {
        Stopped = 0,
        Running = 1
    }

    /// <summary>
    /// When a platform reconnects by itself after losing the connection.
    /// </summary>
    [ComVisible(true)]
    public enum AutomaticReconnectBehavior
    {
        dsAutomaticReconnectOncePerSession = 0,
        dsAutomaticReconnectOnlineOnly = 1,
        dsAutomaticReconnectOff = 2
    }

    /// <summary>
    /// What happens to the calibration data when online calibration starts or resumes.
    /// </summary>
    [ComVisible(true)]
    public enum OnlineCalibrationBehavior
    {
        Ask = 0,
        Download = 1,
        Upload = 2
    }
}
