namespace torneTec.PlatformObjects
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using torneTec.Common.ManagedResources;
    using torneTec.PlatformManagement.Automation;
    using Visualization;
    using Visualization.PropertyGrid;
    using torneTec.Common.Automation;
    using torneTec.PlatformObjects.PropertyPages;

    /// <summary>
    /// Provides COM interface IPmECUDiagnosticsVehicle and access to the vehicle description from
    /// the variant description file.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch), ComVisible(true)]
    [ComDefaultInterface(typeof(IPmECUDiagnosticsVehicle))]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PmECUDiagnosticsVehicle : IPmECUDiagnosticsVehicle, INotifyPropertyChanged
    {
        // Automation objects
        private PmECUDiagnosticsVehicleSelection vehicleSelection;
        private ExtensionDiagDeviceAccess diagDeviceAccess;
        private DiagnosticsWizardPagesHelper wizardPagesHelper;
        private STAInvoker m_STAInvoker = new STAInvoker();


        // Attributes
        private string description = string.Empty;
        private string longName = string.Empty;
        private string shortName = string.Empty;
        private string displayName = string.Empty;
        private bool valid = true;

        #region Constructors

        /// <summary>
        /// Constructor for an vehicle object.
        /// </summary>
        /// <param name="newShortName">Short name of the vehicle.</param>
        /// <param name="newLongName">Long name of the vehicle.</param>
        /// <param name="newDescription">Description of the vehicle.</param>
        public PmECUDiagnosticsVehicle(string newShortName, string newLongName, string newDescription, string newDisplayName,
            ExtensionDiagDeviceAccess deviceAccess)
        {
            this.valid = true;
            this.diagDeviceAccess = deviceAccess;
            UpdateValues(newShortName, newLongName, newDescription, newDisplayName);
        }
        #endregion

        /// <summary>
        /// Set reference to DiagnosticsWizardPagesHelper object
        /// </summary>
        public DiagnosticsWizardPagesHelper WizardPagesHelper
        {
            set { wizardPagesHelper = value; }
        }

        #region public Properties

        /// <summary>
        /// Representation of the vehicle. The behavior can be configured by choosing
        /// LongName or ShortName for the variable DisplayName.
        /// </summary>
        [Browsable(false)]
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
            }
        }

        /// <summary>
        /// Connection state of the vehicle.
        /// By default vehicles are selectable
        /// </summary>
        [Browsable(false)]
        public ConnectionState ConnectionState
        {
            get
            {
                ConnectionState state = ConnectionState.Disconnected;
                try
                {
                    // Any failure while querying the device falls back to Disconnected, so the
                    // property grid never sees an exception from this getter.
                    state = this.diagDeviceAccess.GetConnectionState();
                }
                catch (Exception)
                {
                    // Intentionally nothing done
                }
                return state;
            }
        }
        #endregion
        #region public Methods

        /// <summary>
        /// Update a vehicle object.
        /// </summary>
        /// <param name="shortName">Short name of the vehicle.</param>
        /// <param name="longName">Long name of the vehicle.</param>
        /// <param name="description">Description of the vehicle.</param>
        public void UpdateValues(string shortName, string longName, string description, string displayName)
        {
            this.description = description;
            this.longName = longName;
            this.shortName = shortName;
            this.displayName = displayName;
        }

        #endregion

        #region PropertyChange Event
        /// <summary>
        /// Fires to inform PropertyGrid about a property change event.
        /// </summary>
        /// <param name="propertyName">Name of the property, which was changed.</param>
        public void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region IPmECUDiagnosticsVehicle Members

        #region Exposed properties and methods from java file

        /// <summary>
        /// Is the vehicle valid or not.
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
                this.valid = value;
            }
        }

        /// <summary>
        /// Check if the vehicle is valid.
        /// </summary>
        private void IsValid()
        {
            if (AutomationFlag.IsAutomated)
            {
                if (!valid)
                {
                    // Automated callers get a COM error once this vehicle has been invalidated by
                    // a list update or reset. Interactive (non-automated) access skips both
                    // checks, so the property grid can still read stale objects.
                    throw new COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
                }
                // Only reached under automation. The argument asks the device access to raise when
                // configuration is not currently allowed, so every guarded getter also refuses
                // while the device is locked.
                diagDeviceAccess.IsDeviceConfigurable(true);
            }
        }


        /// <summary>
        /// Set the vehicle selection to enable access of selected vehicle.
        /// </summary>
        /// <param name="selection"></param>
        public void SetVehicleSelection(PmECUDiagnosticsVehicleSelection selection)
        {
            this.vehicleSelection = selection;
        }

        /// <summary>
        /// Vehicle is selectable?
        /// </summary>
        [Browsable(false)]
        public bool IsSelectable
        {
            get
            {
                bool res = false;
                try
                {
                    // IsSelected calls IsValid, which may throw a COMException under automation;
                    // that is swallowed here and reported as not selectable.
                    if (ConnectionState == ConnectionState.Disconnected && !IsSelected && !this.diagDeviceAccess.PropertyGridOpenedInWizardPage)
                        res = true;
                }
                catch (COMException)
                {
                    // Intentionally nothing done
                }
                return res;
            }
        }
        /// <summary>
        /// Displayname of object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.displayName;
        }
        #endregion

        #region Exposed properties and methods for GUI
        /// <summary>
        /// Selection of this vehicle is only possible if the connectionstate is selectable and the vehicle is not selected.
        /// </summary>
        [Browsable(true)]
        [SortOrder(100)]
        [LocalizableDisplayName("PROPERTY_VEHICLE_SELECTION_IS_SELECTED_DISPLAY_NAME",
               "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
        LocalizableDescription("PROPERTY_VEHICLE_SELECTION_IS_SELECTED_DESCRIPTION",
               "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
        HelpID(50409482),
        DependencyInvokeBinding("IsSelectable", true)]
        public bool IsSelected4GUI
        {
            get
            {
                // Selection is matched by short name, not by reference, so a vehicle object
                // replaced or updated in the list still shows as selected if its short name
                // matches. This throws if SetVehicleSelection was never called.
                return this.vehicleSelection.SelectedVehicle != null && this.ShortName.Equals(this.vehicleSelection.SelectedVehicle.ShortName);
            }
            set
            {
                if (value)
                {
                    // The helper decides whether the user accepts a possible variant description
                    // reload; declining leaves the selection unchanged.
                    if (wizardPagesHelper.changeValueAlthoughVarDescReloadMayBeNeeded())
                    {
                        try
                        {
                            this.Select();
                        }
                        catch (Exception ex)
                        {
                            // if the current connection state does not allow the selection, 
                            // this exception will occur.
                            wizardPagesHelper.ShowExceptionMessage(ex, "Vehicle.Select");
                        }
                    }
                }
                else               
                {
                    // it is still possible to execute the Cancel button . Therefore the refresh must be done
                    // (otherwise the checkbox will still be checked)
                    this.FirePropertyChanged("IsSelected4GUI");
                }
            }
        }


        [Browsable(false)]
        public bool SelectFromWizard(bool suppressErrorMessages)
        {
            bool success = true;
            // Error messages are suppressed only for the duration of the call; the finally block
            // restores them even when selection throws.
            if (suppressErrorMessages)
            {
                diagDeviceAccess.SuppressDeviceErrorMessages();
            }
            try
            {
                this.vehicleSelection.SelectVehicle(ShortName);
            }
            catch (COMException e)
            {
                success = false;
                diagDeviceAccess.HandleCOMException(e, "Vehicle.Select");
                
            }
            catch (Exception ex)
            {
                // if the current connection state does not allow the selection, 
                // this exception will occur.
                success = false;
                wizardPagesHelper.ShowExceptionMessage(ex, "Vehicle.Select");
                   
            }
            finally
            {
                if (suppressErrorMessages)
                {
                    diagDeviceAccess.ShowDeviceErrorMessages();
                }
            }
            return success;
        }
        #endregion 

        #region IPmECUDiagnosticsVehicle Members

        /// <summary>
        /// Description of the vehicle.
        /// </summary>
        [Browsable(false)]
        public string Description
        {
            get
            {
                IsValid();
                return this.description;
            }
        }

        /// <summary>
        /// Long name of the vehicle.
        /// </summary>
        [Browsable(false)]
        public string LongName
        {
            get
            {
                IsValid();
                return this.longName;
            }
        }

        /// <summary>
        /// Select the vehicle.
        /// </summary>
        /// <returns>The selected vehicle.</returns>
        [Browsable(false)]
        public PmECUDiagnosticsSelectedVehicle Select()
        {
            IsValid();
            // Checked before the IsSelected test, so selecting the already selected vehicle still
            // fails while disconnected.
            this.diagDeviceAccess.CheckDisconnected();
            if (!IsSelected)
            {
                try
                {
                    this.vehicleSelection.SelectVehicle(ShortName);
                }
                catch (COMException ex)
                {
                    // A COMException is handed to the device access instead of propagating;
                    // execution then continues with whatever vehicle is selected afterwards.
                    this.diagDeviceAccess.HandleCOMException(ex, "Select Vehicle");
                }
                // Errors are suppressed around the logical link refresh because that refresh may
                // fail while connecting or disconnecting; the finally block re-enables them.
                this.diagDeviceAccess.SuppressDeviceErrorMessages();
                // Read after SelectVehicle, so this is the newly selected vehicle's link
                // selection.
                torneTec.PlatformObjects.PmECUDiagnosticsLogicalLinkSelection logLinkSelection = this.vehicleSelection.InternalSelectedVehicleObject.LogicalLinkSelection;
                try
                {
                    try
                    {
                        if (logLinkSelection.IsLogicalLinksUpdateable())
                        {
                            logLinkSelection.SetLogicalLinks();
                        }
                    }
                    // 'Genuine' exceptions will again be raised when accessing the logical link selection. 
                    // Always raise the exceptions when accessing the logical links. 
                    catch (Exception)
                    {                        
                        // Do nothing here, leave the non-editable declared objects even if vehicle selection during 
                        // connect or disconnect, because no access to the PmECUDiagnosticsLogicalLinkSelection is allowed. 

                    }
                }
                finally
                {
                    this.diagDeviceAccess.ShowDeviceErrorMessages();
                }


                // Because the diagnostic life cycle is only influenced by the selection of the database files, so set the diagobject needs restart parameter
                // only if some database files are loaded or unloaded.
                this.diagDeviceAccess.ExecuteCommandFinish(this.diagDeviceAccess.DatabaseVarDescModification
                    || this.diagDeviceAccess.VehicleVarDescModification);
            }

            // Runs whether or not a new selection happened, so re-selecting the current vehicle
            // still clears the wizard helper state.
            wizardPagesHelper.reset();
            return this.vehicleSelection.SelectedVehicle;
        }

        /// <summary>
        /// Is the vehicle selected?
        /// </summary>
        [Browsable(false)]
        public bool IsSelected
        {
            get
            {
                IsValid();
                return this.vehicleSelection.SelectedVehicle != null && ShortName.Equals(this.vehicleSelection.SelectedVehicle.ShortName);
            }
        }

        /// <summary>
        /// Short name of the vehicle.
        /// </summary>
        [Browsable(false)]
        public string ShortName
        {
            get
            {
                IsValid();
                return this.shortName;
            }
        }
        #endregion
        #endregion

        #region Exposed properties and methods for COM

        /// <summary>
        /// Is the vehicle selected?
        /// </summary>
        bool IPmECUDiagnosticsVehicle.IsSelected
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // Calls from a non-UI thread are re-dispatched to the STA thread through a
                    // delegate bound to this explicit interface member by its full name. Renaming
                    // the interface or namespace breaks this binding at run time.
                    var method = (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>),
                        this, "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsVehicle.get_IsSelected");
                    return this.m_STAInvoker.Call<bool>(method);
                }
                // The flag marks the call as automated, which turns on the validity and
                // configurability checks in IsValid.
                using (new torneTec.Common.Automation.AutomationFlag(true))
                {
                    return this.IsSelected;
                }
            }
        }

        /// <summary>
        /// Short name of the vehicle.
        /// </summary>
        string IPmECUDiagnosticsVehicle.ShortName
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var method = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>),
                        this, "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsVehicle.get_ShortName");
                    return this.m_STAInvoker.Call<string>(method);
                }
                using (new torneTec.Common.Automation.AutomationFlag(true))
                {
                    return this.ShortName;
                }
            }
        }

        /// <summary>
        /// Long name of the vehicle.
        /// </summary>
        string IPmECUDiagnosticsVehicle.LongName
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var method = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>),
                        this, "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsVehicle.get_LongName");
                    return this.m_STAInvoker.Call<string>(method);
                }
                using (new torneTec.Common.Automation.AutomationFlag(true))
                {
                    return this.LongName;
                }
            }
        }

        /// <summary>
        /// Description of the vehicle.
        /// </summary>
        string IPmECUDiagnosticsVehicle.Description
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var method = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>),
                        this, "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsVehicle.get_Description");
                    return this.m_STAInvoker.Call<string>(method);
                }
                using (new torneTec.Common.Automation.AutomationFlag(true))
                {
                    return this.Description;
                }
            }
        }

        /// <summary>
        /// Select the vehicle, unless configuration is currently not allowed.
        /// </summary>
        /// <returns>The selected vehicle.</returns>
        IPmECUDiagnosticsSelectedVehicle IPmECUDiagnosticsVehicle.Select()
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                var method = (STAInvoker.STACallWrapper<IPmECUDiagnosticsSelectedVehicle>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmECUDiagnosticsSelectedVehicle>),
                    this, "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsVehicle.Select");
                return this.m_STAInvoker.Call<IPmECUDiagnosticsSelectedVehicle>(method);
            }
            using (new torneTec.Common.Automation.AutomationFlag(true))
            {
                // The app-domain slot is expected to hold {bool allowed, string reason}. Selection
                // is refused only when allowed is false and a reason string is present; any other
                // shape lets the call through.
                object[] configurationAllowed = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                if (configurationAllowed != null && configurationAllowed.Length == 2 && configurationAllowed[0] is bool && !(bool)configurationAllowed[0])
                {
                    string reason = configurationAllowed[1] as string;
                    if (reason != null)
                    {
                        throw new InvalidOperationException(reason);
                    }
                }
                return this.Select();
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// PropertyChanged event for changed values.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
