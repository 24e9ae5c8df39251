using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using torneTec.Common.ManagedResources;
using torneTec.Common.Automation;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.Controls;
using torneTec.PlatformObjects.PropertyPages;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// Automation-facing wrapper around the device's diagnostics database setting: a name plus a
    /// set of data files. Edits are staged here and only written to the device by Update or
    /// UpdateFromWizard, and only while the device reports Disconnected.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(IPmECUDiagnosticsDatabase))]
    [ComVisible(true)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PmECUDiagnosticsDatabase : IPmECUDiagnosticsDatabase, INotifyPropertyChanged
    {
        #region private members

        /// <summary>
        /// All device reads, writes, connection checks and error display go through this object.
        /// Most members dereference it without a null check; only GetDatabaseInfo tolerates null.
        /// </summary>
        private ExtensionDiagDeviceAccess diagDeviceAccess; // offers common functionality/possibility to access PMC interfaces

        private PmECUDiagnosticsVehicleSelection vehicleSelection;
        private PmECUDiagnosticsDatabaseFiles databaseFiles; // contains the file objects!
        private string databaseName;
        /// <summary>
        /// Set only by the Name setter after a successful validation. Cleared when values are read
        /// from the device or after a successful write. Together with databaseFiles.Dirty it
        /// decides whether anything needs writing.
        /// </summary>
        private bool databaseNameChanged;

        // the following member valid indicates whether the object is correctly configured/set valid
        /// <summary>
        /// Initially the device's configuration state is set and read, the object is set
        /// to be valid or invalid. Changes in the device configuration is affected by the
        /// member can be configured. Within an automation context, trials to change settings
        /// may result in an exception.
        /// </summary>
        private bool valid; // indicates whether the object is correctly configured/valid
        private PropertyPages.DiagnosticsWizardPagesHelper wizardPagesHelper;
        private Controls.DatabaseFilesControl wizardPage;

        // dispatches automation calls to the STA thread
        private STAInvoker m_STAInvoker = new STAInvoker();

        #endregion //private members

        #region public methods
        /// <summary>
        /// Starts valid with no changes pending. The child objects receive the same device access
        /// and wizard helper, so both share this object's device state. databaseName stays null
        /// until GetDatabaseInfo runs.
        /// </summary>
        public PmECUDiagnosticsDatabase(ExtensionDiagDeviceAccess deviceAccess,
                                        PropertyPages.DiagnosticsWizardPagesHelper wizardPagesHelper)
        {
            // Assigned to the field directly rather than through Valid, because the child objects
            // do not exist yet at this point.
            valid = true;

            diagDeviceAccess = deviceAccess;
            databaseNameChanged = false;
            this.wizardPagesHelper = wizardPagesHelper;

            databaseFiles = new PmECUDiagnosticsDatabaseFiles(this, wizardPagesHelper, diagDeviceAccess);
            vehicleSelection = new PmECUDiagnosticsVehicleSelection(diagDeviceAccess, wizardPagesHelper);
        }

        public void HandleCOMException(COMException ex, string functionName)
        {
            diagDeviceAccess.HandleCOMException(ex, functionName);
        }

        [Browsable(false)]
        public Control WizardPage
        {
            // Every access resets the wizard helper and rereads the device before the page is
            // shown. The control itself is created once and reused, with only its feedback area
            // reset.
            get
            {
                wizardPagesHelper.reset();
                
                // Prepare the Wizard page according to device information:
                PrepareForStartWizard();

                if (wizardPage == null)
                {
                    wizardPage = new Controls.DatabaseFilesControl(this, wizardPagesHelper);
                }

                wizardPage.Reset(); // reset the feedback area/attached handlers
                return wizardPage;
            }
        }

        [Browsable(false)]
        public bool Valid
        {
            get
            {
                return valid;
            }
            set
            {
                // Propagates only on an actual change, so repeated assignments of the same value
                // do not touch the children.
                if (value != valid)
                {
                    valid = value;
                    vehicleSelection.Valid = value;
                    databaseFiles.Valid = value;
                }
            }
        }

        #endregion //public methods

        #region private methods
        /// <summary>
        /// Check whether the database object is in a valid state and the communication device is
        /// in the correct connection state.
        /// </summary>
        /// <exception cref="COMException">This exception is thrown when the execution is
        /// performed within an automation context and
        /// * the database object is in a invalid state
        /// * the device configuration state doesn't allow the change of settings
        /// In a non-automation context this function has no effect.</exception>
        /// <seealso cref="ExtensionDiagDeviceAccess.IsDeviceConfigurable(bool)"/>
        private void CheckValidAndConfigurable()
        {
            // Outside automation this check is a no-op, so GUI callers can read and edit even when
            // the object is invalid. Automation callers get a COMException instead.
            if (AutomationFlag.IsAutomated)
            {
                if (!valid)
                {
                    throw new COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
                }
                // Passing true requests the throwing variant; the result is ignored, so only a
                // thrown exception matters here.
                diagDeviceAccess.IsDeviceConfigurable(true);
            }
        }

        /// <summary>
        /// Throws an InvalidOperationException if the automation host has disallowed configuration changes.
        /// </summary>
        private static void CheckConfigurationAllowed()
        {
            // The host signals a veto through AppDomain data: a two-element array of a bool and a
            // reason string. Only an explicit false together with a non-null string reason blocks
            // the call. Any other shape lets the call proceed.
            object[] configurationAllowed = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
            if ((configurationAllowed != null) && (configurationAllowed.Length == 2)
                && (configurationAllowed[0] is bool) && !(bool)configurationAllowed[0])
            {
                string reason = configurationAllowed[1] as string;
                if (reason != null)
                {
                    throw new InvalidOperationException(reason);
                }
            }
        }
        #endregion //private methods

        public override string ToString()
        {
            // Returns an empty text so the expandable property-grid row shows no summary text for
            // this object.
            return string.Empty;
        }

        #region database information handling
        /// <summary>
        /// Gets the attributes from the DiagnosticsDatabaseInfo structure, maybe depending on the selected type of database the
        /// access is done lazy (when the corresponding properties of this object are accessed).
        /// </summary>
        /// <seealso cref="SetDatabaseInfoToDevice()"/>
        public void GetDatabaseInfo()
        {
            // If the device is not configurable, the read is skipped and the empty name and empty
            // file list below replace the current values.
            String name = string.Empty;
            List<PmECUDiagnosticsDatabaseFile> files = new List<PmECUDiagnosticsDatabaseFile>();
            // override the values given by the parameter storage
            if (diagDeviceAccess != null)
            {
                try
                {
                    if (diagDeviceAccess.IsDeviceConfigurable(false))
                    {
                        diagDeviceAccess.GetDatabaseInfoFromDevice(out name, out files);
                    }

                    // Pending-change flags are cleared before the new values are applied, so the
                    // freshly read state counts as unmodified.
                    databaseNameChanged = false;
                    diagDeviceAccess.DatabaseVarDescModification = false;
                    databaseName = name;
                    FirePropertyChanged("Name4GUI");
                    // set the files initially: initialize list - call the base class's implementation
                    databaseFiles.UpdateValues(files);

                    
                }
                catch(Exception e)
                {
                    // in the case of an exception store the database name, databasefiles and rethrow
                    databaseName = name;
                    // Even on failure, whatever name and files were obtained are applied, so the
                    // GUI reflects a consistent state before the exception propagates.
                    FirePropertyChanged("Name4GUI");

                    databaseFiles.UpdateValues(files);
                    
                    // Rethrowing with "throw e" resets the stack trace to this method.
                    throw e;
                }
            }
        }

        /// <summary>
        /// Sets the attributes to the DiagnosticsDatabaseInfo structure, maybe depending on the selected type of database the
        /// access is done lazy (when the corresponding properties of this object are accessed).
        /// </summary>
        /// <seealso cref="GetDatabaseInfo()"/>
        private void SetDatabaseInfoToDevice()
        {   
            // Captured before the write because the write and the sync after it clear both flags.
            // The captured value then decides whether the vehicle selection is reread.
            bool databaseNameAndFilesChanged = databaseFiles.Dirty || databaseNameChanged;

            try
            {
                // The changed flag is passed along so the device layer can tell a pure rewrite
                // from a real change of name or files.
                diagDeviceAccess.SetDatabaseInfoToDevice(databaseNameAndFilesChanged, databaseName, databaseFiles.GetListOfAllFiles());
            }
            catch (Exception e)
            {
                // Only a failed write of a changed name or file set can leave the vehicle and
                // logical-link selections pointing into a database the device no longer uses. In
                // that case both are cleared.
                if (databaseNameAndFilesChanged)
                {
                    // the database name or file paths were changed
                    // Reset the values of the vehicle selection and logical link selection in case they are no longer valid
                    // (e.g. vehicle selection was in database B but after writing to the device the selected DLL is
                    // repaired in database A)
                    if (vehicleSelection.SelectedVehicle != null)
                    {
                        // The logical-link selection is reset before the vehicle selection, since
                        // resetting the vehicle first could drop the object that holds the links.
                        vehicleSelection.InternalSelectedVehicleObject.LogicalLinkSelection.ResetValues();
                    }
                    vehicleSelection.ResetValues();
                }
                throw e;
            }

            // write was successful!
            databaseFiles.SyncItemsAfterWriteToDevice();
            // This runs only after a successful write. On failure the dirty state is kept so a
            // retry still sees pending changes.
            databaseNameChanged = false;
            
            if ( databaseNameAndFilesChanged )
            {
                // the database name or file paths were changed: Read current configuration of device
                vehicleSelection.GetValuesFromDevice();
            }
        }

        [Browsable(false)]
        public bool VarDescRelevantModification
        {
            get
            {
                return diagDeviceAccess.DatabaseVarDescModification;
            }
        }
        #endregion

        #region PropertyGrid Properties
        [Browsable(false)]
        public torneTec.PlatformObjects.PropertyPages.DiagnosticsWizardPagesHelper WizardPagesHelper
        {
            get
            {
                return wizardPagesHelper;
            }
            set
            {
                wizardPagesHelper = value;
            }
        }


        // Methods included to be accessible from GUI only
        [SortOrder(80)]
        [Browsable(true)]
        [LocalizableDescription("PROPERTY_DIAG_DATABASE_NAME_DESCRIPTION",
            "torneTec.PlatformObjects.DiagDeviceExtensionResources",
            "torneTec.Platform.DiagDeviceExtension")]
        [LocalizableDisplayName("PROPERTY_DIAG_DATABASE_NAME_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [DependencyInvokeBindingAttribute("DeviceConfigurationPossible", true)]
        [HelpIDAttribute(50409485)]
        public string Name4GUI
        {   
            get
            {
                return Name;

            }
            // The GUI setter swallows validation failures. The rejected text is reverted because
            // the Name setter raises Name4GUI change notifications before it throws.
            set
            {
                try
                {
                    Name = value;
                }
                catch (ArgumentException)
                {
                    /* do nothing! 
                        * invalid names are rejected without changing the value.
                        */
                }
            }
        }

        public void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [Browsable(false)]
        public bool DatabaseNameChanged
        {
            get
            {
                return databaseNameChanged;
            }
        }

        public bool UpdateFromWizard()
        {
            bool success = false;

            string functionName = "SetDatabaseInfo";

            // When the device is not disconnected, the method returns false without writing and
            // without showing any message.
            if (diagDeviceAccess.GetConnectionState() == ConnectionState.Disconnected)
            {
                // disconnected -> SetDatabaseInfo
                try
                {
                    SetDatabaseInfoToDevice();

                    success = true;
                }
                catch (COMException e)
                {
                    // COM errors go through the device's own error handling; other exceptions are
                    // shown as a wizard message. Neither case propagates to the wizard.
                    diagDeviceAccess.HandleCOMException(e, functionName);

                    success = false;
                }
                catch (Exception ex)
                {
                    WizardPagesHelper.ShowExceptionMessage(ex, functionName);
                    success = false;
                }
            }
            else
            {
                return false;
            }

            return success;
        }

        /// <summary>
        /// Used prior to the startup of the wizard page in ActiveDiagnosticsDatabase.WizardPage:
        /// 1) GetDatabaseInfo
        /// 2) Get Logical links from database and attempt to select the link currently selected in the device.
        /// In case of any problem during this routine, the device's error messages are muted and the catched exception
        /// is ignored, the currently known DatabaseInfo properties remain unchanged. So in any case a state is
        /// remaining that is forwarded to the wizard page.
        /// </summary>
        public void PrepareForStartWizard()
        {
            // Device error popups are muted for the whole preparation and always restored in
            // finally. All exceptions are swallowed, so the wizard opens with whatever state was
            // reached.
            diagDeviceAccess.SuppressDeviceErrorMessages();
            try
            {
                GetDatabaseInfo();
                // preselect the configured values if files are configured currently
                if (DatabaseFiles.Count > 0)
                {
                    // This branch dereferences SelectedVehicle without a null check. If it throws,
                    // the empty catch below absorbs the failure.
                    vehicleSelection.GetValuesFromDevice();
                    vehicleSelection.SelectedVehicle.LogicalLinkSelection.UpdateValues();
                }
                else
                {
                    vehicleSelection.ResetValues();
                    vehicleSelection.SelectedVehicle.LogicalLinkSelection.ResetValues();
                }
            }
            catch (Exception) { }
            finally
            {
                diagDeviceAccess.ShowDeviceErrorMessages();
            }
        }

        /// <summary>
        /// Via PMC the device's connection state can be determined.
        /// Default value for the connection state is ConnectionState.Disconnected
        /// </summary>
        [Browsable(false)]
        public ConnectionState ConnectionState
        {
            get
            {
                // If the query throws, the state falls back to Disconnected, which still
                // allows editing.
                ConnectionState state = ConnectionState.Disconnected;
                try
                {
                    state = diagDeviceAccess.GetConnectionState();
                }
                catch (Exception){ /*ignore*/}

                return state;
            }
        }

        /// <summary>
        /// "Behaviour changing" properties can be used for runtime UI dependencies.
        /// </summary>
        [Browsable(false)]
        public bool UpdateDatabasePossible
        {
            get
            {
                try
                {
                    // True only when the device is disconnected, at least one file exists and
                    // something is pending. It drives whether the Update button is enabled.
                    if ((ConnectionState == ConnectionState.Disconnected) && (databaseFiles.Count > 0))
                    {
                        if (databaseFiles.Dirty || databaseNameChanged)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                catch (Exception) { return false; }
            }
        }

        // PROPERTY_DIAG_DATABASE_UPDATE_FILES_DISPLAY_NAME
        [LocalizableDisplayName("PROPERTY_DIAG_DATABASE_UPDATE_FILES_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [HelpIDAttribute(50409486)]
        [Browsable(true)]
        [DependencyInvokeBindingAttribute("UpdateDatabasePossible", true)]
        [LocalizableCategory("PROPERTY_DIAG_DATABASE_CATEGORY",
            "torneTec.PlatformObjects.DiagDeviceExtensionResources",
            "torneTec.Platform.DiagDeviceExtension",
            100)]
        [LocalizableDescription("PROPERTY_DIAG_DATABASE_UPDATE_FILES_DESCRIPTION",
            "torneTec.PlatformObjects.DiagDeviceExtensionResources",
            "torneTec.Platform.DiagDeviceExtension")]
        [ActionButtonAttribute("PROPERTY_DIAG_DATABASE_UPDATE_FILES_BUTTON_TEXT",
            "torneTec.PlatformObjects.DiagDeviceExtensionResources",
            "torneTec.Platform.DiagDeviceExtension")]
        [SortOrder(100)]
        public bool UpdateDatabase4GUI
        {
            get
            {
                // Action-button pseudo property: reading it always returns false. Any assignment
                // from the grid triggers Update, and errors are shown instead of thrown.
                return false;
            }
            set
            {
                try
                {
                    Update();
                }
                catch (Exception ex)
                {
                    wizardPagesHelper.ShowExceptionMessage(ex, "ActiveDiagnosticsDatabase.Update");
                }
            }
        }

        [Browsable(false)] // do not render the object graphically since it's no menaingful
        public bool DeviceConfigurationPossible
        {
            get
            {
                try
                {
                    // The IsDeviceConfigurable check uses the non-throwing variant. Editing from
                    // the grid is also blocked while the property grid is hosted inside the wizard
                    // page, so the two editors never change the values at the same time.
                    if (diagDeviceAccess.IsDeviceConfigurable(false)
                        &&
                        (ConnectionState == ConnectionState.Disconnected)
                        && !diagDeviceAccess.PropertyGridOpenedInWizardPage)
                    {
                        return true;
                    }
                    return false;
                }
                catch (Exception) { return false; }
            }
        }

        // PROPERTY_DIAG_DATABASE_DESCRIPTION
        [Browsable(true)]
        [LocalizableDescription("PROPERTY_DIAG_DATABASE_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [HelpIDAttribute(50409494)]
        [DependencyInvokeBindingAttribute("DeviceConfigurationPossible", true)]
        [LocalizableCategory("PROPERTY_DIAG_DATABASE_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 100)]
        [LocalizableDisplayName("ODX_DATABASE_CONTROL_TITLE", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [SortOrder(10000)]
        [Editor(typeof(Controls.DatabaseFilesUITypeEditor), typeof(UITypeEditor))]
        public Object SelectODXDatabasePropertyPage
        {
            // Returns this object so the UITypeEditor can open the database-files dialog against
            // it.
            get { return this; }
        }

        [HelpIDAttribute(50409484)]
        [LocalizableDisplayName("PROPERTY_DIAG_DATABASE_FILES_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [SortOrder(60)]
        [Browsable(true)]
        [DependencyInvokeBindingAttribute("ConnectionState", ConnectionState.Disconnected)]
        [LocalizableDescription("PROPERTY_DIAG_DATABASE_FILES_DESCRIPTION",
            "torneTec.PlatformObjects.DiagDeviceExtensionResources",
            "torneTec.Platform.DiagDeviceExtension")]
        public PmECUDiagnosticsDatabaseFiles DatabaseFiles
        {
            get
            {
                // In automation, getters throw when the object is invalid or the device is not
                // configurable. They do not require the device to be disconnected.
                CheckValidAndConfigurable();
                return databaseFiles;
            }
        }

        [Browsable(false)]
        public PmECUDiagnosticsVehicleSelection VehicleSelection
        {
            get
            {
                CheckValidAndConfigurable();
                return vehicleSelection;
            }
        }

        #endregion //PropertyGrid Properties
        #region data property handling

        /// <summary>
        /// General private access to database name - the set mechanism checks whether the string value is valid
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            get
            {
                CheckValidAndConfigurable();
                return databaseName;
            }
            set
            {
                // Unlike the getter, this setter also requires the device to be disconnected.
                CheckValidAndConfigurable();
                diagDeviceAccess.CheckDisconnected();

                // This line throws if GetDatabaseInfo has never set a name, because databaseName
                // is then null. Assigning the current value again is a no-op and does not mark a
                // change.
                if (!databaseName.Equals(value))
                {
                    // check for valid names:

                    //1) no empty names are allowed 
                    //2) length must be smaller 150 as documented in header
                    //3) no invalid characters must be included
                    //Every other name is valid.

                    //Valid:     characters in the documentation - 0-9, a-z, A-Z, minus "-" and underscore "_".
                    //         and space " "
                    //Invalid: all other characters,
                    //         combinations of only <underscore>/<space> or combination of both characters,
                    //         length longer than 150 characters

                    bool invalid = false;
                    // This rejects names made only of spaces, for example "   ". Underscores are
                    // not treated like spaces here, so "__" counts as a legal character.
                    bool containsLegalCharacter = false;
                    // The length must be between 1 and 149: a 150-character name is rejected, a
                    // 149-character name passes the length test.
                    if ((value != null) && (value.Length > 0) && (value.Length < 150))
                    {
                        char[] chars = value.ToCharArray();
                        HashSet<char> invalidCharacters = DiagDeviceExtensionConstants.GetInvalidDatabaseNameCharacters();

                        for (int i = 0; i < chars.Length; i++)
                        {
                            if (invalidCharacters.Contains(chars[i]))
                            {
                                invalid = true;
                                break;
                            }
                            if (chars[i] != ' ')
                            {
                                containsLegalCharacter = true;
                            }
                        }
                    }
                    else
                    {
                        invalid = true;
                    }


                    if (invalid || !containsLegalCharacter)
                    {
                        // Notifications are raised before throwing so bound views reread the
                        // unchanged value and drop the rejected input.
                        FirePropertyChanged("Name4GUI");
                        FirePropertyChanged("UpdateDatabase4GUI");
                        throw new System.ArgumentException();
                    }

                    databaseName = value;
                    databaseNameChanged = true;

                    // Fire that something is changed:
                    FirePropertyChanged("Name4GUI");
                    FirePropertyChanged("UpdateDatabase4GUI");
                }
            }
        }
        #endregion //data property handling

        [Browsable(false)]
        public void Update()
        {
            CheckValidAndConfigurable();

            if (diagDeviceAccess.GetConnectionState() == ConnectionState.Disconnected)
            {
                // disconnected -> SetDatabaseInfo

                bool databaseNameAndFilesChanged = databaseFiles.Dirty || databaseNameChanged;

                // With no pending changes, Update does nothing, including no command-finish
                // notification.
                if (databaseNameAndFilesChanged)
                {
                    try
                    {
                        SetDatabaseInfoToDevice();
                    }
                    catch (COMException ex)
                    {
                        // A COM failure here is handled without propagating, so the reselection
                        // and the ExecuteCommandFinish call below still run after a failed write.
                        diagDeviceAccess.HandleCOMException(ex, "SetDatabaseInfo");
                    }

                    // Reset the wizard helper
                    wizardPagesHelper.reset();
                    // Get all values from device, preselect the configured today stuff in the database and vehicle textboxes,
                    // the logical link and vehicle selection.
                    if (vehicleSelection.InternalSelectedVehicleObject.Valid)
                    {
                        // Reselecting by short name rebinds the vehicle against the new database.
                        // Failures are swallowed with device errors muted, leaving the selection
                        // as it was.
                        diagDeviceAccess.SuppressDeviceErrorMessages();
                        try
                        {
                            vehicleSelection.SelectVehicle(vehicleSelection.SelectedVehicle.ShortName);
                            PmECUDiagnosticsLogicalLinkSelection linkSelection = vehicleSelection.SelectedVehicle.LogicalLinkSelection;

                            if (linkSelection.IsLogicalLinksUpdateable())
                            {
                                linkSelection.SetLogicalLinks();
                            }
                        }
                        catch (Exception) { }
                        finally
                        {
                            diagDeviceAccess.ShowDeviceErrorMessages();
                        }
                    }
                    // Tells the device layer whether the change affects variable descriptions.
                    diagDeviceAccess.ExecuteCommandFinish(diagDeviceAccess.DatabaseVarDescModification);
                }
            }
            else
            {
                // Automation and GUI callers get a COMException when the device is connected.
                throw new COMException(DiagDeviceExtensionResources.EXCEPTION_DEVICE_NOT_DISCONNECTED);
            }
        }

        #region INotifyPropertyChanged Members
        // See http://msdn.microsoft.com/en-us/library/system.componentmodel.inotifypropertychanged.aspx for details
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion //INotifyPropertyChanged Members

        #region IPmECUDiagnosticsDatabase Members
        // Automation access: calls are marshalled to the STA thread and executed within an automation context.

        IPmECUDiagnosticsDatabaseFiles IPmECUDiagnosticsDatabase.DatabaseFiles
        {
            get
            {
                // Calls from another thread are re-dispatched to the STA thread by invoking this
                // same explicit interface accessor through its metadata name. The delegate name
                // must match the accessor exactly, or binding fails at runtime.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmECUDiagnosticsDatabaseFiles> call =
                        (STAInvoker.STACallWrapper<IPmECUDiagnosticsDatabaseFiles>)Delegate.CreateDelegate(
                            typeof(STAInvoker.STACallWrapper<IPmECUDiagnosticsDatabaseFiles>),
                            this,
                            "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabase.get_DatabaseFiles");
                    return m_STAInvoker.Call<IPmECUDiagnosticsDatabaseFiles>(call);
                }

                // AutomationFlag is held for the duration of the call so the validity and
                // configurability checks throw instead of being skipped.
                using (new AutomationFlag(true))
                {
                    return DatabaseFiles;
                }
            }
        }

        IPmECUDiagnosticsVehicleSelection IPmECUDiagnosticsDatabase.VehicleSelection
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmECUDiagnosticsVehicleSelection> call =
                        (STAInvoker.STACallWrapper<IPmECUDiagnosticsVehicleSelection>)Delegate.CreateDelegate(
                            typeof(STAInvoker.STACallWrapper<IPmECUDiagnosticsVehicleSelection>),
                            this,
                            "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabase.get_VehicleSelection");
                    return m_STAInvoker.Call<IPmECUDiagnosticsVehicleSelection>(call);
                }

                using (new AutomationFlag(true))
                {
                    return VehicleSelection;
                }
            }
        }

        string IPmECUDiagnosticsDatabase.Name
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call =
                        (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(
                            typeof(STAInvoker.STACallWrapper<string>),
                            this,
                            "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabase.get_Name");
                    return m_STAInvoker.Call<string>(call);
                }

                using (new AutomationFlag(true))
                {
                    return Name;
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<string> call =
                        (STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(
                            typeof(STAInvoker.STACallWrapperVoid<string>),
                            this,
                            "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabase.set_Name");
                    m_STAInvoker.Call<string>(call, value);
                    return;
                }

                using (new AutomationFlag(true))
                {
                    // Checks the host veto before validation, so a blocked host rejects every
                    // name, even an unchanged one.
                    CheckConfigurationAllowed();
                    Name = value;
                }
            }
        }

        void IPmECUDiagnosticsDatabase.Update()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid call =
                    (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapperVoid),
                        this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabase.Update");
                m_STAInvoker.Call(call);
                return;
            }

            using (new AutomationFlag(true))
            {
                CheckConfigurationAllowed();
                Update();
            }
        }
        #endregion //IPmECUDiagnosticsDatabase Members
    }
}
