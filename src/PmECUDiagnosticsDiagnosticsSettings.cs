/*
 * Exposes four on/off diagnostic settings of a device access object as bool properties, storing
 * each on the device as the integer 1 or 0 and reading any value above zero as true. The public
 * properties serve the property grid. The explicit interface members serve automation callers:
 * they marshal onto the invoker's thread when needed, then run under an AutomationFlag so that the
 * validity and configurability checks apply. Before writing, those setters also consult an
 * application-domain data slot that can refuse configuration. Every successful public setter
 * raises PropertyChanged, and an owner can clear Valid so that later automated access fails with a
 * disconnected COM error.
 */
using System;
using torneTec.Common.Automation;
using torneTec.PlatformManagement.Automation;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;
using torneTec.PlatformObjects.PropertyPages;
using System.ComponentModel;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// Provides diag device access related diagnostics settings.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IPmECUDiagnosticsDiagnosticsSettings))]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    public class PmECUDiagnosticsDiagnosticsSettings : IPmECUDiagnosticsDiagnosticsSettings, INotifyPropertyChanged
    {
        #region Members

        /// <summary>
        /// Each instance owns one invoker; it reports whether the current thread must be switched
        /// and runs the wrapped call on the other thread.
        /// </summary>
        STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Starts true in the constructor and only changes through the Valid setter; when false,
        /// only automated access is rejected, while grid access ignores it.
        /// </summary>
        private bool valid;
        /// <summary>
        /// Every read and write of a setting goes through this object; the constructor does not
        /// check it for null, so a null argument first fails on use.
        /// </summary>
        private ExtensionDiagDeviceAccess diagDeviceAccess = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the settings.
        /// </summary>
        /// <param name="diagDeviceAccess">current diag device access object</param>
        public PmECUDiagnosticsDiagnosticsSettings(ExtensionDiagDeviceAccess diagDeviceAccess)
        {
            this.valid = true;
            this.diagDeviceAccess = diagDeviceAccess;
        }

        #endregion

        #region hook up an INotifyPropertyChanged event for setting property notification

        /// <summary>
        /// Raised only by the public setters, after the value has been written to the device.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropertyChanged(string propertyName)
        {
            // With no subscribers nothing is raised; the argument is always the name of the
            // setter's property, which matches the device key it wrote.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));                
            }            
        }

        #endregion

        #region IDiagDeviceAccessSettings Explicit Members

        /// <summary>
        /// Hidden from the grid; an owner sets it to false to mark the object as unusable for
        /// automation.
        /// </summary>
        [Browsable(false)]
        public bool Valid
        {
            get 
            {
                return valid;
            }
            set
            {
                valid = value;
            }
        }

        /// <summary>
        /// Checks nothing unless an AutomationFlag is active, so grid edits bypass both checks. The
        /// order matters: an invalidated object fails with the disconnected HRESULT before the
        /// device is asked anything. The result of IsDeviceConfigurable(true) is ignored here, so
        /// any refusal has to come from that call itself.
        /// </summary>
        private void IsValidAndConfigurable()
        {
            if (AutomationFlag.IsAutomated)
            {
                if (!valid)
                    throw new System.Runtime.InteropServices.COMException(torneTec.Common.ManagedResources.Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
                diagDeviceAccess.IsDeviceConfigurable(true);
            }
        }

        /// <summary>
        /// Named by the DependencyInvokeBinding attribute on each editable setting below. Yields
        /// true only when the device is configurable and its connection state is Disconnected; for
        /// example, a configurable device that is Connected gives false.
        /// </summary>
        [Browsable(false)]
        public bool DeviceConfigurationPossible
        {
            get
            {
                try
                {
                    // Passes false to IsDeviceConfigurable, unlike the automation check, which
                    // passes true.
                    if (diagDeviceAccess.IsDeviceConfigurable(false) && (diagDeviceAccess.GetConnectionState() == PlatformManagement.Automation.ConnectionState.Disconnected))
                        return true;
                    else
                        return false;
                }
                catch (Exception)
                {
                    // Any exception from the device object, including a null reference, turns into
                    // false, so this getter never throws.
                    return false;
                }
            }
        }

        /// <summary>
        /// Turn on/off regular checks on communication interfaces state.
        /// </summary>
        /// <value>the value</value>
        [Browsable(true)]
        [SortOrder(80)]
        [HelpID(50409472)]
        [DependencyInvokeBindingAttribute("DeviceConfigurationPossible", true)]
        [LocalizableCategoryAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 10)]
        [LocalizableDescriptionAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_CYCLIC_CONNECTION_CHECK_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [LocalizableDisplayNameAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_CYCLIC_CONNECTION_CHECK_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        public bool CyclicConnectionStateCheck
        {
            get
            {
                // Validity and configurability are checked before the device is queried, so a
                // rejected automated read never reaches the device.
                IsValidAndConfigurable();
                // The boxed value from the device is cast directly to int, so a value of any other
                // type throws InvalidCastException. Any value above zero counts as on: 1 and 2
                // give true, while 0 and -1 give false.
                if ((int)diagDeviceAccess.GetPropertyValueFromDevice("CyclicConnectionStateCheck") > 0)
                    return true;
                else
                    return false;
            }

            set
            {
                IsValidAndConfigurable();
                // Always stores exactly 1 or 0 under a key equal to the property name.
                diagDeviceAccess.SetPropertyValueToDevice("CyclicConnectionStateCheck", (value) ? 1 : 0);
                // Raised only after the device write returns; if the write throws, no event is
                // sent.
                FirePropertyChanged("CyclicConnectionStateCheck");
            }
        }

        /// <summary>
        /// Turn on/off diag communication parameter limits checks.
        /// </summary>
        /// <value>the value</value>
        [Browsable(true)]
        [SortOrder(100)]
        [HelpID(50409473)]
        [DependencyInvokeBindingAttribute("DeviceConfigurationPossible", true)]
        [LocalizableCategoryAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 10)]
        [LocalizableDescriptionAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_DIAG_COM_PARAMETER_LIMITS_CHECK_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [LocalizableDisplayNameAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_DIAG_COM_PARAMETER_LIMITS_CHECK_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        public bool DiagComParameterLimitsCheck
        {
            get
            {
                IsValidAndConfigurable();
                // Same read rule as CyclicConnectionStateCheck, using the key
                // DiagComParameterLimitsCheck.
                if ((int)diagDeviceAccess.GetPropertyValueFromDevice("DiagComParameterLimitsCheck") > 0)
                    return true;
                else
                    return false;
            }

            set
            {
                IsValidAndConfigurable();
                // Writes 1 or 0 and then notifies, in the same order as the other setters.
                diagDeviceAccess.SetPropertyValueToDevice("DiagComParameterLimitsCheck", (value) ? 1 : 0);
                FirePropertyChanged("DiagComParameterLimitsCheck");
            }
        }

        /// <summary>
        /// Send testerpresent requests during connection check.
        /// </summary>
        /// <value>the value</value>
        [Browsable(true)]
        [SortOrder(60)]
        [HelpID(50409506)]
        [DependencyInvokeBindingAttribute("DeviceConfigurationPossible", true)]
        [LocalizableCategoryAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 10)]
        [LocalizableDescriptionAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_EXECUTE_TESTERPRESENT_DURING_CONNECTION_CHECK_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [LocalizableDisplayNameAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_EXECUTE_TESTERPRESENT_DURING_CONNECTION_CHECK_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        public bool ExecuteTesterPresentDuringConnectionCheck
        {
            get
            {
                IsValidAndConfigurable();
                // Same read rule, using the key ExecuteTesterPresentDuringConnectionCheck.
                if ((int)diagDeviceAccess.GetPropertyValueFromDevice("ExecuteTesterPresentDuringConnectionCheck") > 0)
                    return true;
                else
                    return false;
            }

            set
            {
                IsValidAndConfigurable();
                // Writes 1 or 0 and then notifies under the same name.
                diagDeviceAccess.SetPropertyValueToDevice("ExecuteTesterPresentDuringConnectionCheck", (value) ? 1 : 0);
                FirePropertyChanged("ExecuteTesterPresentDuringConnectionCheck");
            }
        }

        /// <summary>
        /// Execute StartCommunication (if DiagDeviceAccess is in Offline state) directly before testerpresent requests are sent for connection check.
        /// </summary>
        /// <value>the value</value>
        [Browsable(true)]
        [SortOrder(40)]
        [HelpID(50409507)]
        [DependencyInvokeBindingAttribute("DeviceConfigurationPossible", true)]
        [LocalizableCategoryAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 10)]
        [LocalizableDescriptionAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_EXECUTE_STARTCOMM_DURING_CONNECTION_CHECK_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [LocalizableDisplayNameAttribute("PROPERTY_DIAGNOSTICS_SETTINGS_EXECUTE_STARTCOMM_DURING_CONNECTION_CHECK_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        public bool ExecuteStartCommDuringConnectionCheck
        {
            get
            {
                IsValidAndConfigurable();
                // Same read rule, using the key ExecuteStartCommDuringConnectionCheck.
                if ((int)diagDeviceAccess.GetPropertyValueFromDevice("ExecuteStartCommDuringConnectionCheck") > 0)
                    return true;
                else
                    return false;
            }

            set
            {
                IsValidAndConfigurable();
                // Writes 1 or 0 and then notifies under the same name.
                diagDeviceAccess.SetPropertyValueToDevice("ExecuteStartCommDuringConnectionCheck", (value) ? 1 : 0);
                FirePropertyChanged("ExecuteStartCommDuringConnectionCheck");
            }
        }

        /// <summary>
        /// Interface view of CyclicConnectionStateCheck used by COM and automation clients; it adds
        /// thread marshalling, the automation flag and the configuration gate on top of the public
        /// property.
        /// </summary>
        bool IPmECUDiagnosticsDiagnosticsSettings.CyclicConnectionStateCheck
        {
            get
            {
                // The wrapper calls this same interface member again, so on the target thread
                // InvokeRequired is false and execution takes the else branch.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> call = new STAInvoker.STACallWrapper<bool>(() => ((IPmECUDiagnosticsDiagnosticsSettings)this).CyclicConnectionStateCheck);
                    return m_STAInvoker.Call(call);
                }
                else
                {
                    // The flag is active only for the duration of the read, which makes
                    // IsValidAndConfigurable enforce its checks; disposing it ends automated mode
                    // again.
                    using (new AutomationFlag(true))
                        return CyclicConnectionStateCheck;
                }
            }

            set
            {
                // The value is passed through the invoker so the re-entered setter receives it on
                // the target thread.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<bool> call = new STAInvoker.STACallWrapperVoid<bool>(v => ((IPmECUDiagnosticsDiagnosticsSettings)this).CyclicConnectionStateCheck = v);
                    m_STAInvoker.Call(call, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // The slot blocks the write only when it holds an object array of exactly
                        // two elements, with the bool false first and a string second; that string
                        // becomes the exception message. For example, {false, "busy"} throws with
                        // "busy", while {true, "busy"}, {false, null}, a three-element array or a
                        // missing slot let the write proceed.
                        object configurationAllowedData = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed");
                        object[] configState;
                        string message;
                        if (((configState = configurationAllowedData as object[]) != null) && (configState.Length == 2) && (configState[0] is bool) && ((bool)(configState[0]) == false) && ((message = (configState[1] as string)) != null))
                            throw new InvalidOperationException(message);
                        // Delegates to the public setter, which under the active flag repeats the
                        // validity and configurability check, writes to the device and raises
                        // PropertyChanged.
                        CyclicConnectionStateCheck = value;
                    }
                }
            }
        }

        /// <summary>
        /// Interface view of DiagComParameterLimitsCheck, with the same thread switch and
        /// automation flag as the other interface getters.
        /// </summary>
        bool IPmECUDiagnosticsDiagnosticsSettings.DiagComParameterLimitsCheck
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // Re-enters this interface getter on the invoker's thread, where the else
                    // branch performs the read.
                    STAInvoker.STACallWrapper<bool> call = new STAInvoker.STACallWrapper<bool>(() => ((IPmECUDiagnosticsDiagnosticsSettings)this).DiagComParameterLimitsCheck);
                    return m_STAInvoker.Call(call);
                }
                else
                {
                    // Runs the public getter under the automation flag so an invalidated or
                    // non-configurable object is rejected.
                    using (new AutomationFlag(true))
                        return DiagComParameterLimitsCheck;
                }
            }

            // Same marshalling and configuration gate as CyclicConnectionStateCheck.
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<Boolean> call = new STAInvoker.STACallWrapperVoid<Boolean>(v => ((IPmECUDiagnosticsDiagnosticsSettings)this).DiagComParameterLimitsCheck = v);
                    m_STAInvoker.Call(call, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        object configurationAllowedData = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed");
                        object[] configState;
                        string message;
                        // The same two-element {false, message} rule as in the other interface
                        // setters; any other shape of data allows the write.
                        if (((configState = configurationAllowedData as object[]) != null) && (configState.Length == 2) && (configState[0] is bool) && ((bool)(configState[0]) == false) && ((message = (configState[1] as string)) != null))
                            throw new InvalidOperationException(message);
                        // Forwards to the public setter, which writes 1 or 0 and notifies.
                        DiagComParameterLimitsCheck = value;
                    }
                }
            }
        }

        /// <summary>
        /// Interface view of ExecuteTesterPresentDuringConnectionCheck; it marshals, sets the
        /// automation flag and, for writes, applies the configuration gate.
        /// </summary>
        bool IPmECUDiagnosticsDiagnosticsSettings.ExecuteTesterPresentDuringConnectionCheck
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The wrapped call re-enters this getter on the target thread.
                    STAInvoker.STACallWrapper<bool> call = new STAInvoker.STACallWrapper<bool>(() => ((IPmECUDiagnosticsDiagnosticsSettings)this).ExecuteTesterPresentDuringConnectionCheck);
                    return m_STAInvoker.Call(call);
                }
                else
                {
                    using (new AutomationFlag(true))
                        return ExecuteTesterPresentDuringConnectionCheck;
                }
            }

            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<bool> call = new STAInvoker.STACallWrapperVoid<bool>(v => ((IPmECUDiagnosticsDiagnosticsSettings)this).ExecuteTesterPresentDuringConnectionCheck = v);
                    m_STAInvoker.Call(call, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        object configurationAllowedData = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed");
                        object[] configState;
                        string message;
                        // Throws only for a two-element array holding false and a non-null string,
                        // using that string as the message.
                        if (((configState = configurationAllowedData as object[]) != null) && (configState.Length == 2) && (configState[0] is bool) && ((bool)(configState[0]) == false) && ((message = (configState[1] as string)) != null))
                            throw new InvalidOperationException(message);
                        // Forwards to the public setter, which performs the checks, writes the
                        // value and raises the event.
                        ExecuteTesterPresentDuringConnectionCheck = value;
                    }
                }
            }
        }

        /// <summary>
        /// Interface view of ExecuteStartCommDuringConnectionCheck, built exactly like the other
        /// three interface properties.
        /// </summary>
        bool IPmECUDiagnosticsDiagnosticsSettings.ExecuteStartCommDuringConnectionCheck
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The wrapped call re-enters this getter on the target thread.
                    STAInvoker.STACallWrapper<bool> call = new STAInvoker.STACallWrapper<bool>(() => ((IPmECUDiagnosticsDiagnosticsSettings)this).ExecuteStartCommDuringConnectionCheck);
                    return m_STAInvoker.Call(call);
                }
                else
                {
                    // Under the flag the public getter checks validity and configurability before
                    // reading from the device.
                    using (new AutomationFlag(true))
                        return ExecuteStartCommDuringConnectionCheck;
                }
            }

            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<bool> call = new STAInvoker.STACallWrapperVoid<bool>(v => ((IPmECUDiagnosticsDiagnosticsSettings)this).ExecuteStartCommDuringConnectionCheck = v);
                    m_STAInvoker.Call(call, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        object configurationAllowedData = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed");
                        object[] configState;
                        string message;
                        // Reads the same data slot as the other setters; the write is refused only
                        // for the shape {false, message}.
                        if (((configState = configurationAllowedData as object[]) != null) && (configState.Length == 2) && (configState[0] is bool) && ((bool)(configState[0]) == false) && ((message = (configState[1] as string)) != null))
                            throw new InvalidOperationException(message);
                        // Forwards to the public setter, so the device write and PropertyChanged
                        // happen only after the gate has passed.
                        ExecuteStartCommDuringConnectionCheck = value;
                    }
                }
            }
        }

        #endregion
    }
}
