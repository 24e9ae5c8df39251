// Stand-in for the host program's platform management interfaces: what a platform offers the
// host (events, calibration, measurement) and the host's experiment access service.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// Marks a platform that supports online calibration (members are supplied by DeviceExtensionBase).
    /// </summary>
    public interface IPlatformCalibration
    {
    }

    /// <summary>
    /// Marks a platform that supports measurement (members are supplied by DeviceExtensionBase).
    /// </summary>
    public interface IPlatformMeasurement
    {
    }

    /// <summary>
    /// Connection events the host subscribes to.
    /// </summary>
    public interface IConnectionEvents
    {
        event EventHandler<EventArgs> PlatformConnected;

        event EventHandler<EventArgs> PlatformDisconnected;

        event EventHandler<EventArgs> PlatformPlugged;

        event EventHandler<EventArgs> PlatformUnplugged;
    }

    /// <summary>
    /// Online calibration events the host subscribes to.
    /// </summary>
    public interface ICalibrationEvents
    {
        event EventHandler<EventArgs> PlatformOnlineCalibrationStarted;

        event EventHandler<EventArgs> PlatformOnlineCalibrationStarting;

        event EventHandler<EventArgs> PlatformOnlineCalibrationStartingFailed;

        event EventHandler<EventArgs> PlatformOnlineCalibrationStopped;
    }

    /// <summary>
    /// Measurement events the host subscribes to.
    /// </summary>
    public interface IMeasurementEvents
    {
        event EventHandler<EventArgs> PlatformMeasurementDataLost;

        event EventHandler<EventArgs> PlatformMeasurementStarted;

        event EventHandler<EventArgs> PlatformMeasurementStarting;

        event EventHandler<EventArgs> PlatformMeasurementStartingFailed;

        event EventHandler<EventArgs> PlatformMeasurementStopped;
    }

    /// <summary>
    /// A platform object as the host lists it.
    /// </summary>
    public interface IPlatformObject
    {
    }

    /// <summary>
    /// The stage of the host's project a platform is registered in.
    /// </summary>
    public enum ExperimentPlatformAccessScope
    {
        ProjectStage,
        ExperimentalStage
    }

    /// <summary>
    /// Host service listing the platforms of a stage.
    /// </summary>
    [Guid("84f645e4-7735-4463-8069-77cba31edb35")]
    public interface IExperimentPlatformAccess
    {
        IEnumerable<IPlatformObject> GetPlatforms(ExperimentPlatformAccessScope scope);
    }
}
