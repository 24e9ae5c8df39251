// Stand-in for the host program's device interface library (DeviceInterfacesLib): the interfaces
// through which a platform reaches its device and the device reports back to the platform.
namespace torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib
{
    /// <summary>
    /// The device a platform is created for (declared type of DeviceExtensionBase.Device).
    /// </summary>
    public interface IDSDevice
    {
        int ExecuteCommand(int command, ref object param1, ref object param2, ref object param3, ref object param4);

        bool GetDevicePropertyValue(string name, out object value);

        bool SetDevicePropertyValue(string name, object value);

        /// <summary>
        /// The device connects, then calls OnPlatformConnected() on every advised IConnectionDeviceEvents sink.
        /// </summary>
        void Connect();

        /// <summary>
        /// The device disconnects, then calls OnPlatformDisconnected() on every advised IConnectionDeviceEvents sink.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// The sink may implement IConnectionDeviceEvents, ICalibrationDeviceEvents, IMeasurementDeviceEvents.
        /// </summary>
        void AdviseDeviceEvents(object sink);

        void UnadviseDeviceEvents(object sink);

        IDSErrorModule ErrorModule { get; }
    }

    /// <summary>
    /// The message stacks the device leaves on errors.
    /// </summary>
    public interface IDSErrorModule
    {
        /// <summary>
        /// An IComMessage (torneTec.Common.MessageHandler.ComAdapter) or null if the stack is unknown.
        /// </summary>
        object GetMessageObject(int stackId);

        void FreeStack(int stackId);
    }

    /// <summary>
    /// Connection callbacks of the device.
    /// </summary>
    public interface IConnectionDeviceEvents
    {
        int OnPlatformConnected();

        int OnPlatformDisconnected();

        int OnPlatformPlugged();

        int OnPlatformUnplugged();
    }

    /// <summary>
    /// Online calibration callbacks of the device.
    /// </summary>
    public interface ICalibrationDeviceEvents
    {
        int OnPlatformOnlineCalibrationStarted();

        int OnPlatformOnlineCalibrationStarting();

        int OnPlatformOnlineCalibrationStartingFailed();

        int OnPlatformOnlineCalibrationStopped();
    }

    /// <summary>
    /// Measurement callbacks of the device.
    /// </summary>
    public interface IMeasurementDeviceEvents
    {
        int OnPlatformMeasurementDataLost();

        int OnPlatformMeasurementStarted();

        int OnPlatformMeasurementStarting();

        int OnPlatformMeasurementStartingFailed();

        int OnPlatformMeasurementStopped();
    }
}
