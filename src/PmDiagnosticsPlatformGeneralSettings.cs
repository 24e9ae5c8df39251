using System;
using System.Runtime.InteropServices;
using torneTec.PlatformManagement.Automation;
using torneTec.Common;
using torneTec.Common.Automation;
using torneTec.Common.ManagedResources;

using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;
using System.ComponentModel;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// <A name="PmDiagnosticsPlatformGeneralSettings" />
    /// <para><img src='PmDiagnosticsPlatformGeneralSettings.bmp'></para>
    /// <para>The IPmDiagnosticsPlatformGeneralSettings object describes the general settings of a diagnostics device.</para>
    /// <para>The IPmDiagnosticsPlatformGeneralSettings object provides access to the general settings of a diagnostics device.
    /// </para>
    /// <para>To retrieve the IPmDiagnosticsPlatformGeneralSettings object, use the
    /// IPmDiagnosticsPlatform4::GetGeneralSettings2
    /// or
    /// IPmDiagnosticsPlatform6::GetGeneralSettings3
    /// method.</para>
    /// </summary>
    /// <seealso cref="IPmDiagnosticsPlatformGeneralSettings" />
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [ComDefaultInterface(typeof(IPmDiagnosticsPlatformGeneralSettings))]
    public class PmDiagnosticsPlatformGeneralSettings : GeneralSettingsBase, IPmDiagnosticsPlatformGeneralSettings, INotifyPropertyChanged, IRestrictEnumeration
    {
        #region private fields 

        /// <summary>
        /// Cleared by the owner to retire this object; while false, every automated access through
        /// IsValidAndConfigurable fails with 0x80010108, but property-grid access is not blocked.
        /// </summary>
        private bool valid;

        private ExtensionDiagDeviceAccess diagDeviceAccess;

        /// <summary>
        /// Every interface member checks this invoker first and, when the caller is on another
        /// thread, re-enters the same member through it, so the real work always runs on the
        /// invoker's thread.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        #endregion

        /// <summary>
        /// Construktor of the class. Sets members to default values. 
        /// </summary>
        public PmDiagnosticsPlatformGeneralSettings(DeviceExtensionBase device, ExtensionDiagDeviceAccess deviceAccess)
            : base(device)
        {
            this.diagDeviceAccess = deviceAccess;
            this.valid = true;
        }

        /// <summary>
        /// <A name="Valid" />
        /// <para>Indicates whether the object can still be used.</para>
        /// <para><b>Type:</b> bool <b>Access:</b> read-write</para>
        /// <para>In C++, C#, and IDL the names of the methods that implement the
        /// property's read and write methods are <code>get_Valid()</code> and
        /// <code>set_Valid()</code>.</para>
        /// <remarks>
        /// <para>When the property is false, any automated access causes the error 0x80010108.</para>
        /// </remarks>
        /// </summary>
        [Browsable(false)]
        public bool Valid
        {
            get
            {
                return this.valid;
            }
            set
            {
                // The guard only skips a redundant write; no change notification is raised either
                // way.
                if (value != this.valid)
                {
                    this.valid = value;
                }
            }
        }

        /// <summary>
        ///  <a name="DeviceConfigurationPossible" />
        /// </summary>
        /// <remarks>
        ///  <para>Checks if the platform parameters can be set. 
        ///  Platform parameters cannot be set for example while the active platform is online.</para>
        /// </remarks>
        [Browsable(false)]
        public bool DeviceConfigurationPossible
        {
            get
            {
                // Any failure while asking the device is reported as "not configurable" rather
                // than thrown, because this getter drives grid enablement and must not break the
                // grid.
                try
                {
                    // Both conditions are required: the device must report itself configurable and
                    // be fully disconnected; any other connection state counts as online.
                    if (this.diagDeviceAccess.IsDeviceConfigurable(false) && (this.diagDeviceAccess.GetConnectionState() == ConnectionState.Disconnected))
                    {
                        return true;
                    }
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        ///  <a name="ResumeCalibrationOnlineBehaviorEnabled" />
        /// </summary>
        /// <remarks>
        ///  <para>Checks if ResumeCalibrationOnlineBehavior can be enabled on proval of the diag device.</para>
        /// </remarks>
        [Browsable(false)]
        public bool ResumeCalibrationOnlineBehaviorEnabled
        {
            get
            {
                // Resume behavior is locked while reconnect is once per session, in addition to
                // the usual offline requirement. The grid binds ResumeOnlineCalibrationBehavior to
                // this value.
                return this.DeviceConfigurationPossible && !(this.AutomaticReconnectBehavior == AutomaticReconnectBehavior.dsAutomaticReconnectOncePerSession);
            }
        }

        /// <summary>
        /// Checks apply only inside an automated call, so the property grid and internal code can
        /// read and write an invalid or online object. The validity check must come first so a
        /// retired object reports 0x80010108 rather than a configuration error.
        /// </summary>
        private void IsValidAndConfigurable()
        {
            if (AutomationFlag.IsAutomated)
            {
                if (!this.valid)
                {
                    throw new COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
                }
                // Passing true lets the device access raise its own not-configurable error; the
                // return value is ignored.
                this.diagDeviceAccess.IsDeviceConfigurable(true);
            }
        }

        #region GeneralSetting-Properties

        /// <summary>
        /// <a name="AutomaticReconnectBehavior" />
        /// <para>Gets/sets the IPmDiagnosticsPlatformGeneralSettings.AutomaticReconnectBehavior
        /// property.</para>
        /// <para><b>Type:</b> torneTec.PlatformManagement.Automation.AutomaticReconnectBehavior <b>Access:</b> read-write</para>
        /// <para>In C++, C# and IDL the names of the methods that implement the
        /// property's read and write methods are <code>get_AutomaticReconnectBehavior()</code> and
        /// <code>set_AutomaticReconnectBehavior()</code>.</para>
        /// <para>This parameter has the following values:</para>
        /// <table Cellpadding="0" cellspacing="0" border="0">
        /// <tr><td class="paramname">dsAutomaticReconnectOnlineOnly</td><td width="100" />Automatic reconnect to the device is established only if the target platform is online.</tr>
        /// <tr><td class="paramname">dsAutomaticReconnectOncePerSession</td><td width="100" />Automatic reconnect to the device is established only once per session.
        /// This is useful when setting up the device takes a long time.</tr>
        /// </table>
        /// <para>This property is a 'Basic Setting'.</para>
        /// <para><b>Errors:</b></para>
        /// <table Cellpadding="0" cellspacing="0" border="0">
        /// <tr><td class="paramname">DSERR_OBJECTINVALID</td><td width="100" />The object is no longer valid (0x80010108)</tr>
        /// <tr><td class="paramname">PM_DEVICE_NOT_CONFIGURABLE</td><td width="100" />The device is not configurable.</tr>
        /// </table>
        /// </summary>
        /// <remarks>
        /// <para>The property cannot be set while the active platform is online
        /// (GeneralSettings.DeviceConfigurationPossible is False).</para>
        /// </remarks>
        /// <seealso cref="IPmDiagnosticsPlatformGeneralSettings.AutomaticReconnectBehavior" />
        [DependencyInvokeBinding("DeviceConfigurationPossible", true)]
        [Editor(typeof(RestrictedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor)), Browsable(true)]
        [HelpID(112)]
        public override AutomaticReconnectBehavior AutomaticReconnectBehavior
        {
            get
            {
                // The check also runs on reads, so an automated client cannot even read the
                // setting while the device is not configurable.
                IsValidAndConfigurable();
                return base.AutomaticReconnectBehavior;
            }
            set
            {
                IsValidAndConfigurable();
                base.AutomaticReconnectBehavior = value;
                // The grid is refreshed because ResumeCalibrationOnlineBehaviorEnabled depends on
                // this value and the enabled state of the resume row changes with it.
                UpdateGridProperty("AutomaticReconnectBehavior");

            }
        }

        /// <summary>
        /// <a name="StartOnlineCalibrationBehavior" />
        /// <para>Gets/sets the IPmDiagnosticsPlatformGeneralSettings.StartOnlineCalibrationBehavior
        /// property.</para>
        /// <para><b>Type:</b> torneTec.PlatformManagement.Automation.OnlineCalibrationBehavior <b>Access:</b> read-write</para>
        /// <para>In C++, C# and IDL the names of the methods that implement the
        /// property's read and write methods are <code>get_StartOnlineCalibrationBehavior()</code> and
        /// <code>set_StartOnlineCalibrationBehavior()</code>.</para>
        /// <para>This property is a 'Basic Setting'.</para>
        /// <para><b>Errors:</b></para>
        /// <table Cellpadding="0" cellspacing="0" border="0">
        /// <tr><td class="paramname">DSERR_OBJECTINVALID</td><td width="100" />The object is no longer valid (0x80010108)</tr>
        /// <tr><td class="paramname">PM_DEVICE_NOT_CONFIGURABLE</td><td width="100" />The device is not configurable.</tr>
        /// </table>
        /// </summary>
        /// <remarks>
        /// <para>The property cannot be set while the active platform is online
        /// (GeneralSettings.DeviceConfigurationPossible is False).</para>
        /// </remarks>
        /// <seealso cref="IPmDiagnosticsPlatformGeneralSettings.StartOnlineCalibrationBehavior" />
        [HelpID(112)]
        [DependencyInvokeBinding("DeviceConfigurationPossible", true)]
        [Browsable(true)]
        public override OnlineCalibrationBehavior StartOnlineCalibrationBehavior
        {
            get
            {
                IsValidAndConfigurable();
                return base.StartOnlineCalibrationBehavior;
            }
            set
            {
                IsValidAndConfigurable();
                base.StartOnlineCalibrationBehavior = value;
            }
        }

        /// <summary>
        /// <a name="ResumeOnlineCalibrationBehavior" />
        /// <para>Gets/sets the IPmDiagnosticsPlatformGeneralSettings.ResumeOnlineCalibrationBehavior
        /// property.</para>
        /// <para><b>Type:</b> torneTec.PlatformManagement.Automation.OnlineCalibrationBehavior <b>Access:</b> read-write</para>
        /// <para>In C++, C# and IDL the names of the methods that implement the
        /// property's read and write methods are <code>get_ResumeOnlineCalibrationBehavior()</code>
        /// and <code>set_ResumeOnlineCalibrationBehavior()</code>.</para>
        /// <para>These parameters have the same values as the StartOnlineCalibrationBehavior
        /// property has.</para>
        /// <para>This property is a 'Basic Setting'.</para>
        /// <para><b>Errors:</b></para>
        /// <table Cellpadding="0" cellspacing="0" border="0">
        /// <tr><td class="paramname">DSERR_OBJECTINVALID</td><td width="100" />The object is no longer valid (0x80010108)</tr>
        /// <tr><td class="paramname">PM_DEVICE_NOT_CONFIGURABLE</td><td width="100" />The device is not configurable.</tr>
        /// </table>
        /// </summary>
        /// <remarks>
        /// <para>The property cannot be set while the active platform is online
        /// (GeneralSettings.DeviceConfigurationPossible is False)</para>
        /// </remarks>
        /// <seealso cref="IPmDiagnosticsPlatformGeneralSettings.ResumeOnlineCalibrationBehavior" />
        /// <seealso cref="IPmDiagnosticsPlatformGeneralSettings.AutomaticReconnectBehavior" />
        [HelpID(112)]
        [DependencyInvokeBinding("ResumeCalibrationOnlineBehaviorEnabled", true)]
        [Browsable(true)]
        public override OnlineCalibrationBehavior ResumeOnlineCalibrationBehavior
        {
            get
            {
                IsValidAndConfigurable();
                return base.ResumeOnlineCalibrationBehavior;
            }
            set
            {
                IsValidAndConfigurable();
                base.ResumeOnlineCalibrationBehavior = value;
            }
        }

        /// <summary>
        /// <a name="DisplayStatusInformation" />
        /// <para>Gets/sets the IPmDiagnosticsPlatformGeneralSettings.DisplayStatusInformation property.</para>
        /// <para><b>Type:</b> bool <b>Access:</b> read-write</para>
        /// <para>In C++, C# and IDL the names of
        /// the methods that implement the property's read and write methods are
        /// <code>get_DisplayStatusInformation()</code> and
        /// <code>set_DisplayStatusInformation()</code>.</para>
        /// <para>This property is a 'Basic Setting'.</para>
        /// <para><b>Errors:</b></para>
        /// <table Cellpadding="0" cellspacing="0" border="0">
        /// <tr><td class="paramname">DSERR_OBJECTINVALID</td><td width="100" />The object is no longer valid (0x80010108)</tr>
        /// <tr><td class="paramname">PM_DEVICE_NOT_CONFIGURABLE</td><td width="100" />The device is not configurable.</tr>
        /// </table>
        /// </summary>
        /// <remarks>
        /// <para>The property cannot be set while the active platform is online
        /// (GeneralSettings.DeviceConfigurationPossible is False).</para>
        /// </remarks>
        /// <seealso cref="IPmDiagnosticsPlatformGeneralSettings.DisplayStatusInformation" />
        [DependencyInvokeBinding("DeviceConfigurationPossible", true)]
        [Browsable(true)]
        [HelpID(112)]
        public override bool DisplayStatusInformation
        {
            get
            {
                IsValidAndConfigurable();
                return base.DisplayStatusInformation;
            }
            set
            {
                IsValidAndConfigurable();
                base.DisplayStatusInformation = value;
            }
        }

        #endregion

        #region IRestrictEnumeration Members

        /// <summary>
        /// Supplies the choices offered by RestrictedEnumUITypeEditor for
        /// AutomaticReconnectBehavior; any enum member other than the two listed is hidden from the
        /// grid.
        /// </summary>
        bool IRestrictEnumeration.IsValidEnumValue(string propertyName, Type enumType, object enumValue)
        {
            if (propertyName.Equals("AutomaticReconnectBehavior"))
            {
                // The cast assumes the caller passes an AutomaticReconnectBehavior value for this
                // property name; a boxed value of another type throws InvalidCastException.
                if ((AutomaticReconnectBehavior)enumValue == AutomaticReconnectBehavior.dsAutomaticReconnectOncePerSession
                    || (AutomaticReconnectBehavior)enumValue == AutomaticReconnectBehavior.dsAutomaticReconnectOnlineOnly)
                {
                    return true;
                }
                return false;
            }
            
            // Other properties fall back to the base class's rules.
            return base.IsValidEnumValue(propertyName, enumType, enumValue);
        }

        #endregion

        #region IPmDiagnosticsPlatformGeneralSettings Members

        bool IPmDiagnosticsPlatformGeneralSettings.DisplayStatusInformation
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // The lambda calls back into this same interface member, which on the
                    // invoker's thread takes the direct path below.
                    return this.m_STAInvoker.Call<bool>(new STAInvoker.STACallWrapper<bool>(() => ((IPmDiagnosticsPlatformGeneralSettings)this).DisplayStatusInformation));
                }
                // The flag marks the call as automated so IsValidAndConfigurable enforces validity
                // and configurability; disposing it ends that scope.
                using (new AutomationFlag(true))
                {
                    return this.DisplayStatusInformation;
                }
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    this.m_STAInvoker.Call<bool>(new STAInvoker.STACallWrapperVoid<bool>(newValue => ((IPmDiagnosticsPlatformGeneralSettings)this).DisplayStatusInformation = newValue), value);
                    return;
                }
                using (new AutomationFlag(true))
                {
                    // A process-wide veto: the host can store a two-element array { bool allowed,
                    // string message } under this key. A missing, malformed or allowed entry, or
                    // one without a message, lets the write through.
                    object[] configurationAllowed = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if (((configurationAllowed != null) && (configurationAllowed.Length == 2)) && (configurationAllowed[0] is bool))
                    {
                        bool allowed = (bool)configurationAllowed[0];
                        string message = configurationAllowed[1] as string;
                        if (!allowed && (message != null))
                        {
                            // Checked before the class setter, so a vetoed write leaves the value
                            // unchanged.
                            throw new InvalidOperationException(message);
                        }
                    }
                    this.DisplayStatusInformation = value;
                }
            }
        }

        OnlineCalibrationBehavior IPmDiagnosticsPlatformGeneralSettings.ResumeOnlineCalibrationBehavior
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    return this.m_STAInvoker.Call<OnlineCalibrationBehavior>(new STAInvoker.STACallWrapper<OnlineCalibrationBehavior>(() => ((IPmDiagnosticsPlatformGeneralSettings)this).ResumeOnlineCalibrationBehavior));
                }
                using (new AutomationFlag(true))
                {
                    return this.ResumeOnlineCalibrationBehavior;
                }
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    this.m_STAInvoker.Call<OnlineCalibrationBehavior>(new STAInvoker.STACallWrapperVoid<OnlineCalibrationBehavior>(newValue => ((IPmDiagnosticsPlatformGeneralSettings)this).ResumeOnlineCalibrationBehavior = newValue), value);
                    return;
                }
                using (new AutomationFlag(true))
                {
                    // Same application-wide veto as for the other setters.
                    object[] configurationAllowed = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if (((configurationAllowed != null) && (configurationAllowed.Length == 2)) && (configurationAllowed[0] is bool))
                    {
                        bool allowed = (bool)configurationAllowed[0];
                        string message = configurationAllowed[1] as string;
                        if (!allowed && (message != null))
                        {
                            throw new InvalidOperationException(message);
                        }
                    }
                    this.ResumeOnlineCalibrationBehavior = value;
                }
            }
        }

        AutomaticReconnectBehavior IPmDiagnosticsPlatformGeneralSettings.AutomaticReconnectBehavior
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    return this.m_STAInvoker.Call<AutomaticReconnectBehavior>(new STAInvoker.STACallWrapper<AutomaticReconnectBehavior>(() => ((IPmDiagnosticsPlatformGeneralSettings)this).AutomaticReconnectBehavior));
                }
                using (new AutomationFlag(true))
                {
                    return this.AutomaticReconnectBehavior;
                }
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    this.m_STAInvoker.Call<AutomaticReconnectBehavior>(new STAInvoker.STACallWrapperVoid<AutomaticReconnectBehavior>(newValue => ((IPmDiagnosticsPlatformGeneralSettings)this).AutomaticReconnectBehavior = newValue), value);
                    return;
                }
                using (new AutomationFlag(true))
                {
                    // Same veto; it applies only to automated writes, not to edits made in the
                    // grid.
                    object[] configurationAllowed = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if (((configurationAllowed != null) && (configurationAllowed.Length == 2)) && (configurationAllowed[0] is bool))
                    {
                        bool allowed = (bool)configurationAllowed[0];
                        string message = configurationAllowed[1] as string;
                        if (!allowed && (message != null))
                        {
                            throw new InvalidOperationException(message);
                        }
                    }
                    this.AutomaticReconnectBehavior = value;
                }
            }
        }

        OnlineCalibrationBehavior IPmDiagnosticsPlatformGeneralSettings.StartOnlineCalibrationBehavior
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    return this.m_STAInvoker.Call<OnlineCalibrationBehavior>(new STAInvoker.STACallWrapper<OnlineCalibrationBehavior>(() => ((IPmDiagnosticsPlatformGeneralSettings)this).StartOnlineCalibrationBehavior));
                }
                using (new AutomationFlag(true))
                {
                    return this.StartOnlineCalibrationBehavior;
                }
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    this.m_STAInvoker.Call<OnlineCalibrationBehavior>(new STAInvoker.STACallWrapperVoid<OnlineCalibrationBehavior>(newValue => ((IPmDiagnosticsPlatformGeneralSettings)this).StartOnlineCalibrationBehavior = newValue), value);
                    return;
                }
                using (new AutomationFlag(true))
                {
                    // Same veto.
                    object[] configurationAllowed = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if (((configurationAllowed != null) && (configurationAllowed.Length == 2)) && (configurationAllowed[0] is bool))
                    {
                        bool allowed = (bool)configurationAllowed[0];
                        string message = configurationAllowed[1] as string;
                        if (!allowed && (message != null))
                        {
                            throw new InvalidOperationException(message);
                        }
                    }
                    this.StartOnlineCalibrationBehavior = value;
                }
            }
        }

        bool IPmDiagnosticsPlatformGeneralSettings.SupportsResumeOnlineCalibrationBehavior(OnlineCalibrationBehavior behavior)
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                // The behavior argument is passed through the invoker rather than captured, and
                // the call returns to this member on the invoker's thread.
                return this.m_STAInvoker.Call<bool, OnlineCalibrationBehavior>(new STAInvoker.STACallWrapper<bool, OnlineCalibrationBehavior>(b => ((IPmDiagnosticsPlatformGeneralSettings)this).SupportsResumeOnlineCalibrationBehavior(b)), behavior);
            }
            using (new AutomationFlag(true))
            {
                return base.SupportsResumeOnlineCalibrationBehavior(behavior);
            }
        }

        bool IPmDiagnosticsPlatformGeneralSettings.SupportsStartOnlineCalibrationBehavior(OnlineCalibrationBehavior behavior)
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                return this.m_STAInvoker.Call<bool, OnlineCalibrationBehavior>(new STAInvoker.STACallWrapper<bool, OnlineCalibrationBehavior>(b => ((IPmDiagnosticsPlatformGeneralSettings)this).SupportsStartOnlineCalibrationBehavior(b)), behavior);
            }
            using (new AutomationFlag(true))
            {
                return base.SupportsStartOnlineCalibrationBehavior(behavior);
            }
        }

        #endregion
    }
}
