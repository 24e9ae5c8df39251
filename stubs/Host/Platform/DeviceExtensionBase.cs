// Stand-in for the host program's platform base class DeviceExtensionBase: holds the device and
// the host services of a platform, routes the device's events to it and provides the platform's
// state (connection, calibration, measurement) to the host and to scripts.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.Common.MessageHandler.ComAdapter;
using torneTec.Common.MessageHandler.DotNetAdapter;
using torneTec.Common.Wizard;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// Base of a platform the host creates for a device with Create&lt;T&gt;.
    /// </summary>
    public abstract class DeviceExtensionBase : IPlatformObject, IDisposable
    {
        /// <summary>
        /// The host's services, by interface GUID.
        /// </summary>
        protected HostServiceProvider m_serviceProvider;

        [ThreadStatic]
        private static IDSDevice pendingDevice;

        [ThreadStatic]
        private static HostServiceProvider pendingServices;

        private readonly object syncRoot = new object();

        private readonly DeviceEventSink eventSink;

        private bool eventsAdvised;

        private string name;

        private ConnectionState connectionState = ConnectionState.Disconnected;

        private PlugState plugState = PlugState.Unplugged;

        private PlatformCalibrationState calibrationState = PlatformCalibrationState.Offline;

        private PlatformProposedCalibrationState proposedCalibrationState = PlatformProposedCalibrationState.Offline;

        private MeasurementState measurementState = MeasurementState.Stopped;

        /// <summary>
        /// Takes the device and the services given to Create.
        /// </summary>
        protected DeviceExtensionBase()
        {
            this.Device = pendingDevice;
            this.m_serviceProvider = pendingServices;
            pendingDevice = null;
            pendingServices = null;
            this.eventSink = new DeviceEventSink(this);
        }

        /// <summary>
        /// Creates a platform for the device and advises it the device's events.
        /// </summary>
        public static T Create<T>(IDSDevice device, HostServiceProvider services) where T : DeviceExtensionBase, new()
        {
            T platform;
            pendingDevice = device;
            pendingServices = services;
            try
            {
                platform = new T();
            }
            finally
            {
                pendingDevice = null;
                pendingServices = null;
            }
            device.AdviseDeviceEvents(platform.eventSink);
            platform.eventsAdvised = true;
            return platform;
        }

        /// <summary>
        /// Gets the device of the platform.
        /// </summary>
        [Browsable(false)]
        public IDSDevice Device { get; private set; }

        /// <summary>
        /// Gets the object to lock on for the platform.
        /// </summary>
        [Browsable(false)]
        public object SyncRoot
        {
            get
            {
                return this.syncRoot;
            }
        }

        /// <summary>
        /// Gets or sets whether the platform is disposed.
        /// </summary>
        [Browsable(false)]
        public bool Disposed { get; protected set; }

        /// <summary>
        /// Gets the device's error module holding the message stacks.
        /// </summary>
        [Browsable(false)]
        public IDSErrorModule ErrorModuleWrapper
        {
            get
            {
                return this.Device.ErrorModule;
            }
        }

        #region Identity and overridables

        /// <summary>
        /// Gets or sets the name the host gives the platform (default: the class name).
        /// </summary>
        public string Name
        {
            get
            {
                return this.name ?? this.GetType().Name;
            }
            set
            {
                this.name = value;
            }
        }

        public virtual string DisplayName
        {
            get
            {
                return this.Name;
            }
        }

        [Browsable(false)]
        public string UniqueName
        {
            get
            {
                return this.Name;
            }
        }

        public virtual string TypeInternal
        {
            get
            {
                return this.ProvidedPlatformType.ToString();
            }
        }

        public virtual PlatformType ProvidedPlatformType
        {
            get
            {
                return default(PlatformType);
            }
        }

        [Browsable(false)]
        public PlatformType Type
        {
            get
            {
                return this.ProvidedPlatformType;
            }
        }

        [Browsable(false)]
        public bool IsAssignable
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        public Capabilities Capabilities
        {
            get
            {
                return Capabilities.None;
            }
        }

        [Browsable(false)]
        public object VariableDescriptions
        {
            get
            {
                return null;
            }
        }

        [Browsable(false)]
        public object ActiveVariableDescription
        {
            get
            {
                return null;
            }
        }

        protected virtual Guid GetDeviceGuid()
        {
            return Guid.Empty;
        }

        protected virtual int GetSubModuleNumber()
        {
            return 0;
        }

        /// <summary>
        /// Returns the pages for the host's wizard, or null for none.
        /// </summary>
        public virtual object[] ProvideWizardPages(WizardPurpose purpose, int commandID)
        {
            return null;
        }

        public virtual int OnMultipleDevicePropertiesChanged(ref string[] propertyNames)
        {
            return 0;
        }

        public virtual int OnSingleDevicePropertyChanged(string propertyName)
        {
            return 0;
        }

        #endregion

        #region Device access

        public bool GetDevicePropertyValue(string propertyName, out object value)
        {
            return this.Device.GetDevicePropertyValue(propertyName, out value);
        }

        public bool SetDevicePropertyValue(string propertyName, object value)
        {
            return this.Device.SetDevicePropertyValue(propertyName, value);
        }

        /// <summary>
        /// Automation route for a device error: frees the message stack and throws a COMException
        /// with the stack's message texts for the script. Shows nothing.
        /// </summary>
        public void HandleStack(int stackId)
        {
            object messageObject = this.ErrorModuleWrapper.GetMessageObject(stackId);
            if (messageObject == null)
            {
                return;
            }
            this.ErrorModuleWrapper.FreeStack(stackId);

            IComMessage comMessage = messageObject as IComMessage;
            string text = comMessage != null && comMessage.RawMessage != null
                ? string.Join(Environment.NewLine, MessageHandlerBase.CollectTexts(comMessage.RawMessage))
                : messageObject.ToString();
            throw new COMException(text, unchecked((int)0x80004005));
        }

        /// <summary>
        /// Raises the event with this platform as sender; returns S_OK.
        /// </summary>
        protected int FireEvent(EventHandler<EventArgs> handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            return 0;
        }

        #endregion

        #region Connection, calibration, measurement

        public ConnectionState ConnectionState
        {
            get
            {
                return this.connectionState;
            }
        }

        [Browsable(false)]
        public PlugState PlugState
        {
            get
            {
                return this.plugState;
            }
        }

        [Browsable(false)]
        public PlatformCalibrationState CalibrationState
        {
            get
            {
                return this.calibrationState;
            }
        }

        [Browsable(false)]
        public PlatformProposedCalibrationState ProposedCalibrationState
        {
            get
            {
                return this.proposedCalibrationState;
            }
        }

        [Browsable(false)]
        public MeasurementState MeasurementState
        {
            get
            {
                return this.measurementState;
            }
        }

        /// <summary>
        /// Connects the device; the device reports the connection through OnPlatformConnected.
        /// </summary>
        public void Connect()
        {
            this.Device.Connect();
        }

        /// <summary>
        /// Disconnects the device; the device reports it through OnPlatformDisconnected.
        /// </summary>
        public void Disconnect()
        {
            this.Device.Disconnect();
        }

        public bool CanStartMeasurement()
        {
            return this.connectionState == ConnectionState.Connected && this.measurementState == MeasurementState.Stopped;
        }

        public bool CanStopMeasurement()
        {
            return this.measurementState == MeasurementState.Running;
        }

        public void StartMeasurement()
        {
            this.eventSink.OnPlatformMeasurementStarting();
            if (this.CanStartMeasurement())
            {
                this.eventSink.OnPlatformMeasurementStarted();
            }
            else
            {
                this.eventSink.OnPlatformMeasurementStartingFailed();
            }
        }

        public void StopMeasurement()
        {
            if (this.CanStopMeasurement())
            {
                this.eventSink.OnPlatformMeasurementStopped();
            }
        }

        public bool CanStartOnlineCalibration()
        {
            return this.connectionState == ConnectionState.Connected && this.calibrationState == PlatformCalibrationState.Offline;
        }

        public bool CanStopOnlineCalibration()
        {
            return this.calibrationState == PlatformCalibrationState.Online;
        }

        public void StartOnlineCalibration()
        {
            this.eventSink.OnPlatformOnlineCalibrationStarting();
            if (this.CanStartOnlineCalibration())
            {
                this.eventSink.OnPlatformOnlineCalibrationStarted();
            }
            else
            {
                this.eventSink.OnPlatformOnlineCalibrationStartingFailed();
            }
        }

        public void StopOnlineCalibration()
        {
            if (this.CanStopOnlineCalibration())
            {
                this.eventSink.OnPlatformOnlineCalibrationStopped();
            }
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unadvises the device's events.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.eventsAdvised)
            {
                this.eventsAdvised = false;
                this.Device.UnadviseDeviceEvents(this.eventSink);
            }
            this.Disposed = true;
        }

        #endregion

        /// <summary>
        /// The sink advised to the device: updates the platform's state, then passes each callback
        /// on to the platform's own I…DeviceEvents member.
        /// </summary>
        private sealed class DeviceEventSink : IConnectionDeviceEvents, ICalibrationDeviceEvents, IMeasurementDeviceEvents
        {
            private readonly DeviceExtensionBase platform;

            public DeviceEventSink(DeviceExtensionBase platform)
            {
                this.platform = platform;
            }

            private IConnectionDeviceEvents Connection
            {
                get
                {
                    return this.platform as IConnectionDeviceEvents;
                }
            }

            private ICalibrationDeviceEvents Calibration
            {
                get
                {
                    return this.platform as ICalibrationDeviceEvents;
                }
            }

            private IMeasurementDeviceEvents Measurement
            {
                get
                {
                    return this.platform as IMeasurementDeviceEvents;
                }
            }

            public int OnPlatformConnected()
            {
                this.platform.connectionState = ConnectionState.Connected;
                using (new AutomationFlag(false))
                {
                    return this.Connection != null ? this.Connection.OnPlatformConnected() : 0;
                }
            }

            public int OnPlatformDisconnected()
            {
                this.platform.connectionState = ConnectionState.Disconnected;
                using (new AutomationFlag(false))
                {
                    return this.Connection != null ? this.Connection.OnPlatformDisconnected() : 0;
                }
            }

            public int OnPlatformPlugged()
            {
                this.platform.plugState = PlugState.Plugged;
                return this.Connection != null ? this.Connection.OnPlatformPlugged() : 0;
            }

            public int OnPlatformUnplugged()
            {
                this.platform.plugState = PlugState.Unplugged;
                return this.Connection != null ? this.Connection.OnPlatformUnplugged() : 0;
            }

            public int OnPlatformOnlineCalibrationStarting()
            {
                this.platform.proposedCalibrationState = PlatformProposedCalibrationState.Online;
                return this.Calibration != null ? this.Calibration.OnPlatformOnlineCalibrationStarting() : 0;
            }

            public int OnPlatformOnlineCalibrationStarted()
            {
                this.platform.calibrationState = PlatformCalibrationState.Online;
                return this.Calibration != null ? this.Calibration.OnPlatformOnlineCalibrationStarted() : 0;
            }

            public int OnPlatformOnlineCalibrationStartingFailed()
            {
                this.platform.proposedCalibrationState = PlatformProposedCalibrationState.Offline;
                return this.Calibration != null ? this.Calibration.OnPlatformOnlineCalibrationStartingFailed() : 0;
            }

            public int OnPlatformOnlineCalibrationStopped()
            {
                this.platform.calibrationState = PlatformCalibrationState.Offline;
                this.platform.proposedCalibrationState = PlatformProposedCalibrationState.Offline;
                return this.Calibration != null ? this.Calibration.OnPlatformOnlineCalibrationStopped() : 0;
            }

            public int OnPlatformMeasurementDataLost()
            {
                return this.Measurement != null ? this.Measurement.OnPlatformMeasurementDataLost() : 0;
            }

            public int OnPlatformMeasurementStarting()
            {
                return this.Measurement != null ? this.Measurement.OnPlatformMeasurementStarting() : 0;
            }

            public int OnPlatformMeasurementStarted()
            {
                this.platform.measurementState = MeasurementState.Running;
                return this.Measurement != null ? this.Measurement.OnPlatformMeasurementStarted() : 0;
            }

            public int OnPlatformMeasurementStartingFailed()
            {
                return this.Measurement != null ? this.Measurement.OnPlatformMeasurementStartingFailed() : 0;
            }

            public int OnPlatformMeasurementStopped()
            {
                this.platform.measurementState = MeasurementState.Stopped;
                return this.Measurement != null ? this.Measurement.OnPlatformMeasurementStopped() : 0;
            }
        }
    }
}
