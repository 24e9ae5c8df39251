using torneTec.Common.Automation;
using torneTec.Common.Configuration;
using torneTec.Common.InterfaceDefinitions;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.Common.InterfaceDefinitions.Diagnostics;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.ComAdapter;
using torneTec.Common.Wizard;
using torneTec.DiagDevice.Messages;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformBase;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.PropertyPages;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// Class for providing the diagnostics device extension and platform
    /// </summary>
    [WizardPages(SupportedPages.PlatformSetupWizardPages)]
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(IPmECUDiagnosticsPlatform))]
    [Configure(false)]
    public class DiagPlatform : DeviceExtensionBase, IPlatformCalibration, IPlatformMeasurement, IPmECUDiagnosticsPlatform,
          IDiagExtensionEvents, IConnectionEvents, ICalibrationEvents, IMeasurementEvents, IConnectionDeviceEvents,
          ICalibrationDeviceEvents, IMeasurementDeviceEvents, IDtcInstrumentEvents, IWizardPane
    {
        #region member variables

        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Member variable for the ECU diagnostics database
        /// </summary>
        private PmECUDiagnosticsDatabase activeDiagnosticsDatabase = null;

        /// <summary>
        /// Member variable for the platform manager general settings
        /// </summary>
        private PmDiagnosticsPlatformGeneralSettings generalSettings = null;

        /// <summary>
        /// Member variable for the platform manager ECU diagnostics diagnostics settings
        /// </summary>
        private PmECUDiagnosticsDiagnosticsSettings diagnosticsSettings = null;

        /// <summary>
        /// Member variable connection point cookie for extension events
        /// </summary>
        private int diagExtensionEventsConnectionPointCookie = 0;

        /// <summary>
        /// Connection point interface for extension events
        /// </summary>
        private IConnectionPoint diagExtensionEventsConnectionPointInterface = null;

        /// <summary>
        /// Member variable connection point cookie for dtc instrument events
        /// </summary>
        private int dtcInstrumentEventsConnectionPointCookie = 0;

        /// <summary>
        /// Connection point interface for dtc instrument events
        /// </summary>
        private IConnectionPoint dtcInstrumentEventsConnectionPointInterface = null;

        /// <summary>
        /// Holds the diagnostics device access
        /// </summary>
        private ExtensionDiagDeviceAccess diagDeviceAccess = null;

        /// <summary>
        /// Holds the wizards pages helper
        /// </summary>
        private DiagnosticsWizardPagesHelper wizardPagesHelper = null;

        /// <summary>
        /// Holds the settings property page object
        /// </summary>
        private SettingsPropertyPage settingsPropertyPage;

        /// <summary>
        /// Indicates whether the database information was loaded from the device once
        /// </summary>
        private bool firstLoadDone;

        #endregion

        #region Constructor, destructor

        /// <summary>
        /// The default constructor
        /// </summary>
        public DiagPlatform()
          : base()
        {
            // The device exposes its event sources as COM connection points. If the device is not
            // a connection point container, no extension or DTC events are received, and both
            // cookies stay 0.
            IConnectionPointContainer cpc = this.Device as IConnectionPointContainer;
            if (cpc != null)
            {
                // FindConnectionPoint takes the IID by ref, so it needs a local copy. The same
                // local is reused for the second lookup.
                Guid eventIID = typeof(IDiagExtensionEvents).GUID;
                cpc.FindConnectionPoint(ref eventIID, out this.diagExtensionEventsConnectionPointInterface);
                if (this.diagExtensionEventsConnectionPointInterface != null)
                {
                    // Advise registers this object as the sink. The cookie is kept so that Dispose
                    // can Unadvise exactly this subscription.
                    this.diagExtensionEventsConnectionPointInterface.Advise(this, out this.diagExtensionEventsConnectionPointCookie);
                }

                eventIID = typeof(IDtcInstrumentEvents).GUID;
                // The DTC instrument connection point is looked up independently, so a device may
                // offer either event source alone.
                cpc.FindConnectionPoint(ref eventIID, out this.dtcInstrumentEventsConnectionPointInterface);
                if (this.dtcInstrumentEventsConnectionPointInterface != null)
                {
                    this.dtcInstrumentEventsConnectionPointInterface.Advise(this, out this.dtcInstrumentEventsConnectionPointCookie);
                }
            }

            IReadSettings rs = null;
            IWriteSettings ws = null;
            // The settings and experiment services are requested by interface GUID. A missing
            // service gives null, which is passed on unchanged to ExtensionDiagDeviceAccess.
            rs = this.m_serviceProvider.GetService(typeof(IReadSettings).GUID) as IReadSettings;
            ws = this.m_serviceProvider.GetService(typeof(IWriteSettings).GUID) as IWriteSettings;

            IExperimentPlatformAccess expPlatformAccess = null;
            expPlatformAccess = this.m_serviceProvider.GetService(typeof(IExperimentPlatformAccess).GUID) as IExperimentPlatformAccess;

            // this.diagDeviceAccess must be instantiated before all other member variables as it is required by the constructor
            this.diagDeviceAccess = new ExtensionDiagDeviceAccess(this, expPlatformAccess, rs, ws);

            // the order of constructor call is important !!!
            this.wizardPagesHelper = new DiagnosticsWizardPagesHelper(this.diagDeviceAccess);
            // Each of the following objects takes diagDeviceAccess, and the database also takes
            // the wizard helper. Each must be created after everything it receives, or it would be
            // given null.
            this.generalSettings = new PmDiagnosticsPlatformGeneralSettings(this, this.diagDeviceAccess);
            this.diagnosticsSettings = new PmECUDiagnosticsDiagnosticsSettings(this.diagDeviceAccess);
            this.activeDiagnosticsDatabase = new PmECUDiagnosticsDatabase(this.diagDeviceAccess, this.wizardPagesHelper);
            // The settings page wraps the two settings objects, so it must be created last.
            this.settingsPropertyPage = new SettingsPropertyPage(this.diagnosticsSettings, this.generalSettings, this);
            // The database contents are not read here. The first read is deferred to the
            // ActiveDiagnosticsDatabase getter.
            this.firstLoadDone = false;
        }

        /// <summary>
        /// Dispose this object
        /// </summary>
        /// <param name="disposing">If disposing equals true, the method has been called directly
        /// or indirectly by a user's code. Managed and unmanaged resources
        /// can be disposed.
        /// If disposing equals false, the method has been called by the
        /// runtime from inside the finalizer and you should not reference
        /// other objects. Only unmanaged resources can be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // The Disposed flag makes repeated Dispose calls, including the one from the
            // finalizer, a no-op after the first.
            if (!this.Disposed)
            {
                // The lock serialises disposal with other users of SyncRoot. Each step sits in its
                // own try, so one failing step does not stop the later ones.
                lock (this.SyncRoot)
                {
                    if (disposing)
                    {
                        try
                        {
                            // Setting Valid to false before dropping the reference marks the
                            // object as unusable for anyone who still holds it, such as the
                            // property grid.
                            this.activeDiagnosticsDatabase.Valid = false;
                            this.activeDiagnosticsDatabase = null;
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            this.generalSettings.Valid = false;
                            this.generalSettings = null;
                            this.diagnosticsSettings.Valid = false;
                            this.diagnosticsSettings = null;
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            // The device access is disposed after the objects built on it have
                            // been invalidated.
                            this.diagDeviceAccess.Dispose();
                            this.diagDeviceAccess = null;
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            this.wizardPagesHelper = null;
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Dispose unmanaged resources
                    try
                    {
                        // The connection points are released even when disposing is false, because
                        // they are COM references. Unadvise uses the cookie from the constructor.
                        // If the constructor found no connection point, the field is null and the
                        // try absorbs the failure.
                        this.diagExtensionEventsConnectionPointInterface.Unadvise(this.diagExtensionEventsConnectionPointCookie);
                        // ReleaseComObject drops the runtime callable wrapper's reference, so the
                        // field is cleared right after to avoid using a released wrapper.
                        Marshal.ReleaseComObject(this.diagExtensionEventsConnectionPointInterface);
                        this.diagExtensionEventsConnectionPointInterface = null;
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        this.dtcInstrumentEventsConnectionPointInterface.Unadvise(this.dtcInstrumentEventsConnectionPointCookie);
                        Marshal.ReleaseComObject(this.dtcInstrumentEventsConnectionPointInterface);
                        this.dtcInstrumentEventsConnectionPointInterface = null;
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        // The base class is disposed last, after this class's event subscriptions
                        // to its Device are gone.
                        base.Dispose(disposing);
                    }
                    catch (Exception)
                    {
                    }
                }
                // The object is marked disposed and removed from finalization even if some steps
                // above failed.
                this.Disposed = true;
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Handles a stack on the GUI if necessary (e.g. because gui commands were
        /// issued from a processing thread and cannot directly affect the GUI)
        /// </summary>
        /// <param name="stackID">thestackid</param>
        /// <returns>true if the stack was handled on the GUI</returns>
        public bool HandleStackForGUI(int stackID)
        {
            bool resultVal = false;

            try
            {
                // The message is fetched by stack ID from the error module. Only IComMessage
                // objects are shown, but the stack is freed for any non-null message object.
                Object messageObject = base.ErrorModuleWrapper.GetMessageObject(stackID);
                if (messageObject != null)
                {
                    IComMessage m = messageObject as IComMessage;
                    if (m != null)
                    {
                        IMessage mm = m.RawMessage;
                        this.wizardPagesHelper.showMessage(mm);
                        // True is returned only if a message was actually shown. A missing stack
                        // or any exception gives false.
                        resultVal = true;
                    }
                    // The stack is freed after showing the message. An unknown stack ID returns
                    // null, and then nothing is freed.
                    base.ErrorModuleWrapper.FreeStack(stackID);
                }
            }
            catch (Exception)
            {
            }

            return resultVal;
        }

        /// <summary>
        /// Handles an hresult of a thread on the GUI if necessary
        /// </summary>
        /// <param name="hresult">the hresult</param>
        /// <param name="functionName">the function name</param>
        public void HandleHresultForGUI(int hresult, string functionName)
        {
            // The hresult value is not used. Only the function name goes into the error message.
            IDS_FUNCTION_FAILED2 err = new IDS_FUNCTION_FAILED2(functionName);
            this.wizardPagesHelper.showErrorMessage(err);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        //lint -e{1740} We handle the unmanaged resource in the Dispose(bool) method,
        // but PC-Lint is not able detect this.
        ~DiagPlatform()
        {
            // The finalizer releases only the unmanaged part; the managed objects may already be
            // finalized.
            this.Dispose(false);
        }

        #endregion

        /// <summary>
        /// Helper class for the property pages in the wizard, but this property is invisible
        /// to the propertygrid
        /// </summary>
        [Browsable(false)]
        public DiagnosticsWizardPagesHelper WizardPagesHelper
        {
            get
            {
                return this.wizardPagesHelper;
            }
        }

        #region Dynamic PropertyGrid

        /// <summary>
        /// Gets the vehicle selection for GUI
        /// </summary>
        [LocalizableCategory("PROPERTY_SELECTED_VEHICLE_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 80),
        Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PmECUDiagnosticsVehicleSelection VehicleSelection4GUI
        {
            get
            {
                // This goes through the GUI accessor, so the first property grid read also
                // triggers the one-time database load.
                return this.ActiveDiagnosticsDatabase4GUI.VehicleSelection;
            }
        }

        /// <summary>
        /// Gets the logical link selection for GUI
        /// </summary>
        [LocalizableCategory("PROPERTY_LOGICAL_LINK_SELECTION_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 60),
        Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PmECUDiagnosticsLogicalLinkSelection LogicalLinkSelection4GUI
        {
            get
            {
                // This assumes that SelectedVehicle is never null. With no vehicle, it returns the
                // link selection of whatever object SelectedVehicle returns.
                return this.ActiveDiagnosticsDatabase4GUI.VehicleSelection.SelectedVehicle.LogicalLinkSelection;
            }
        }

        /// <summary>
        /// Gets the diagnostics settings for GUI
        /// </summary>
        [LocalizableCategory("PROPERTY_DIAGNOSTICS_SETTINGS_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", -999),
        Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PmECUDiagnosticsDiagnosticsSettings DiagnosticsSettings
        {
            get
            {
                return this.diagnosticsSettings;
            }
        }

        /// <summary>
        /// Gets the active database for the GUI
        /// </summary>
        [LocalizableCategory("PROPERTY_DIAG_DATABASE_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 100),
        Browsable(true)]
        [HelpID(50409494)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DependencyInvokeBinding("DeviceConfigurationPossible", true)]
        [SortOrder(80)]
        public PmECUDiagnosticsDatabase ActiveDiagnosticsDatabase4GUI
        {
            get
            {
                // Errors from the loading getter are swallowed. The raw field is returned so the
                // property grid can still show something.
                try
                {
                    return this.ActiveDiagnosticsDatabase;
                }
                catch (Exception)
                {
                    return this.activeDiagnosticsDatabase;
                }
            }
        }

        /// <summary>
        /// Gets the active database
        /// </summary>
        [Browsable(false)]
        public PmECUDiagnosticsDatabase ActiveDiagnosticsDatabase
        {
            get
            {
                // The database info is read from the device only on the first access, after which
                // firstLoadDone stays true even if loading failed.
                if (!this.firstLoadDone)
                {
                    try
                    {
                        this.activeDiagnosticsDatabase.GetDatabaseInfo();
                    }
                    catch (COMException e)
                    {
                        // A COM failure while reading the database info is reported, but loading
                        // continues, so the selections still get reset below.
                        this.diagDeviceAccess.HandleCOMException(e, "ActiveDiagnosticsDatabase");
                    }

                    // From this point on we need to ignore device errors
                    this.diagDeviceAccess.SuppressDeviceErrorMessages();

                    try
                    {
                        // With database files present, the vehicle and logical link values are
                        // read from the device. With none, the selections are reset to empty.
                        if (this.activeDiagnosticsDatabase.DatabaseFiles.Count > 0)
                        {
                            this.activeDiagnosticsDatabase.VehicleSelection.GetValuesFromDevice();
                            this.activeDiagnosticsDatabase.VehicleSelection.SelectedVehicle.LogicalLinkSelection.UpdateValues();
                        }
                        else
                        {
                            this.activeDiagnosticsDatabase.VehicleSelection.ResetValues();

                            // The logical link selection is reset only if the internal selected
                            // vehicle is valid, because otherwise there is no link selection to
                            // reset.
                            if (this.activeDiagnosticsDatabase.VehicleSelection.InternalSelectedVehicleObject.Valid)
                            {
                                this.activeDiagnosticsDatabase.VehicleSelection.SelectedVehicle.LogicalLinkSelection.ResetValues();
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Error messages are switched back on, and the load is marked done, even
                        // if an exception occurred, so suppression never outlives this block.
                        this.diagDeviceAccess.ShowDeviceErrorMessages();
                        this.firstLoadDone = true;
                    }
                }

                // Only automation callers, which set AutomationFlag, trigger the
                // IsDeviceConfigurable(true) check on each access.
                if (AutomationFlag.IsAutomated)
                {
                    this.diagDeviceAccess.IsDeviceConfigurable(true);
                }

                return this.activeDiagnosticsDatabase;
            }
        }

        /// <summary>
        /// Gets the general settings of the diag platform
        /// </summary>
        [LocalizableCategory("IDS_CATEGORY_GENERAL_SETTINGS", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", -10000),
        Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PmDiagnosticsPlatformGeneralSettings GeneralSettings
        {
            get
            {
                // As with the database getter, only automation access runs the configurability
                // check.
                if (AutomationFlag.IsAutomated)
                {
                    this.diagDeviceAccess.IsDeviceConfigurable(true);
                }
                return this.generalSettings;
            }
        }
        #endregion

        /// <summary>
        /// Gets the device interface of the diagnostics resource
        /// </summary>
        /// <returns>guid of the device interface</returns>
        protected override Guid GetDeviceGuid()
        {
            // This fixed GUID names the device interface that the base class binds to for this
            // extension.
            Guid diagDeviceUUID = new Guid("CE48C9B6-23EB-4172-91E5-D4CB60A1FF19");
            return diagDeviceUUID;
        }

        /// <summary>
        /// Gets the provided platform type
        /// </summary>
        [Browsable(false)]
        public override PlatformType ProvidedPlatformType
        {
            get
            {
                return PlatformType.DiagnosticsManagement;
            }
        }

        /// <summary>
        /// Gets the submodule number
        /// </summary>
        /// <returns>Submodulenumber</returns>
        protected override int GetSubModuleNumber()
        {
            // The submodule number is fixed for this extension and is used by the base class.
            return 160;
        }

        /// <summary>
        /// Gets the display name of the device extension
        /// </summary>
        [Browsable(false)]
        public override string DisplayName
        {
            get
            {
                return base.DisplayName;
            }
        }

        /// <summary>
        /// Gets the type of the platform
        /// </summary>
        [Browsable(true)]
        public override string TypeInternal
        {
            get
            {
                return base.TypeInternal;
            }
        }

        /// <summary>
        /// Gets the wizard pages that should be shown by
        /// the PLatformManager Wizards
        /// </summary>
        /// <param name="purpose">the wizard purpose</param>
        /// <param name="commandID">which command ID (PLatformManager, PlatformTree ...)</param>
        /// <returns>An array of objects that implement IWizardPane or ISelfActivePane are used as wizard pages.
        /// A null pointer indicates no wizard pages.</returns>
        public override object[] ProvideWizardPages(WizardPurpose purpose, int commandID)
        {
            // Wizard pages are offered only for a platform inside an experiment. A platform that
            // is neither project-global nor in an experiment, or a project-global one, gets a
            // warning and null, which means no pages.
            if (!this.diagDeviceAccess.PlatformIsProjectGlobal && !this.diagDeviceAccess.PlatformIsInExperiment)
            {
                this.wizardPagesHelper.showWarningMessage(
                    new IDS_EMPTY_STRING(DiagDeviceExtensionResources.ERROR_STRING_CONFIUGRE_DEVICE_NOT_FROM_PROJEXP_WIZARD));
                return null;
            }

            if (this.diagDeviceAccess.PlatformIsProjectGlobal)
            {
                this.wizardPagesHelper.showWarningMessage(
                    new IDS_EMPTY_STRING(DiagDeviceExtensionResources.ERROR_MESSAGE_CONFIGURE_PROJECT_GLOBAL_DIAG_DEVICE));
                return null;
            }

            // This returns null when the helper reports that the device cannot be configured for
            // the wizard.
            if (this.wizardPagesHelper.CheckDeviceIsConfigurableForWizardPages())
            {
                // The page order here sets the wizard order: database, vehicle, logical links,
                // settings, and then this object as the last pane. Its IWizardPane callbacks then
                // get the cancel and finish notifications.
                object[] resultVal = new object[5];
                // The helper is reset before the pages are read, so the page state from an earlier
                // wizard run does not carry over.
                this.wizardPagesHelper.reset();

                resultVal[0] = this.ActiveDiagnosticsDatabase4GUI.WizardPage;
                resultVal[1] = this.ActiveDiagnosticsDatabase4GUI.VehicleSelection.WizardPage;
                resultVal[2] = this.ActiveDiagnosticsDatabase4GUI.VehicleSelection.SelectedVehicle.LogicalLinkSelection.WizardPage;
                resultVal[3] = this.settingsPropertyPage;
                resultVal[4] = this;

                //Prepare for wizard start by storing the values of the diagnostics settings,
                //so they can be restored upon cancel.
                this.settingsPropertyPage.PrepareForWizardStart();

                // The grid and wizard flags are set only when the device is configurable. Pages
                // are returned even if it is not.
                if (this.diagDeviceAccess.IsDeviceConfigurable(false))
                {
                    // While this flag is true, DeviceConfigurationPossible returns false, which
                    // blocks editing in the property grid during the wizard.
                    this.diagDeviceAccess.PropertyGridOpenedInWizardPage = true;
                    this.wizardPagesHelper.WizardStarted = true;
                }
                return resultVal;
            }
            return null;
        }

        #region hidden general sync, async functions (general actions wheter the device is configurable)

        /// <summary>
        /// Checks whether the device is in a configurable mode.
        /// In this method a device access is used !!!!!
        /// </summary>
        [Browsable(false)]
        public bool DeviceConfigurationPossible
        {
            get
            {
                // The binding attribute on ActiveDiagnosticsDatabase4GUI reads this value, so any
                // exception is turned into false rather than reaching the grid.
                try
                {
                    // if the device is configurable and disconnected, the GUI is ready to use
                    if (this.diagDeviceAccess.IsDeviceConfigurable(false) &&
                        this.ConnectionState == ConnectionState.Disconnected &&
                        !this.diagDeviceAccess.PropertyGridOpenedInWizardPage)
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

        #endregion

        #region IPlatform

        /// <summary>
        /// This methods gets called after a device's properties change.
        /// </summary>
        /// <param name="propertyNames">Provides all the properties names changed at once.</param>
        /// <returns>Return S_OK or other E_*.</returns>
        public override int OnMultipleDevicePropertiesChanged(ref string[] propertyNames)
        {
            // Device property changes are acknowledged with S_OK and are not acted upon.
            return 0;
        }

        /// <summary>
        /// This methods gets called after a device's property changes.
        /// </summary>
        /// <param name="propertyName">Provides the property name changed.</param>
        /// <returns>Return S_OK or other E_*.</returns>
        public override int OnSingleDevicePropertyChanged(string propertyName)
        {
            return 0;
        }

        #endregion

        #region interface IDiagExtensionEvents

#pragma warning disable 67

        /// <summary>
        /// Called when a request to configure a read service should by shown by the extension.
        /// </summary>
        /// <param name="readServiceUniqueName">The unique name of the read service for which the configuration is to be shown.</param>
        /// <param name="logicalLinkShortName">The unique name of the logical link containing the read service.</param>
        public void OnConfigureReadService(string readServiceUniqueName, string logicalLinkShortName)
        {
            string LLDisplayName = "";
            // The logical link short name must exist among the active links. Item is called twice
            // for the same name to get the configuration and the display name.
            PmECUDiagnosticsFaultreadServiceConfiguration fsConf = this.ActiveDiagnosticsDatabase4GUI.VehicleSelection.SelectedVehicle.LogicalLinkSelection.ActiveLogicalLinks.Item(logicalLinkShortName).FaultreadServiceConfiguration;
            LLDisplayName = this.ActiveDiagnosticsDatabase4GUI.VehicleSelection.SelectedVehicle.LogicalLinkSelection.ActiveLogicalLinks.Item(logicalLinkShortName).DisplayName;
            FaultreadServiceConfigurationDialog faultreadServiceConDialog = new FaultreadServiceConfigurationDialog(fsConf, readServiceUniqueName, LLDisplayName);
            //Start help should be linked with the platform context help
            faultreadServiceConDialog.HelpRequested += new HelpEventHandler(this.OnStartHelp);
            faultreadServiceConDialog.ShowDialog();
            faultreadServiceConDialog.HelpRequested -= new HelpEventHandler(this.OnStartHelp);
            faultreadServiceConDialog.Dispose();
        }

        /// <summary>
        /// Called when the database is being checked for PTQ databses which should be converted
        /// into (additional) binary databases.
        /// </summary>
        /// <param name="bNewBinaryProjectWasCreated">Return TRUE if a new binary database was created because an PTQ database was found which was older
        /// than the existing binary database with the same name or if no binary database existed yet.</param>
        public void OnCheckBinaryDatabase(out UInt32 bNewBinaryProjectWasCreated)
        {
            bNewBinaryProjectWasCreated = 0;
            // The out value is set before the throw to satisfy the compiler's definite assignment
            // rule.
            throw new NotImplementedException();
        }

#pragma warning restore 67

        #endregion

        #region DiagInstrument methods

        /// <summary>
        /// Activates a specific database.
        /// </summary>
        /// <param name="bstrDatabaseName">The database to activate.</param>
        public void OnActivateDatabase(string bstrDatabaseName)
        {
            // not supported
            throw new NotImplementedException();
        }

        /// <summary>
        /// Adds a database.
        /// </summary>
        public void OnAddDatabase()
        {
            // not supported
            throw new NotImplementedException();
        }

        /// <summary>
        /// Removes a database.
        /// </summary>
        /// <param name="bstrDatabaseName">The database to be removed.</param>
        public void OnRemoveDatabase(string bstrDatabaseName)
        {
            // not supported
            throw new NotImplementedException();
        }

        /// <summary>
        /// Configures a database.
        /// </summary>
        /// <param name="bstrDatabaseName">The database to configure.</param>
        public void OnConfigureDatabase(string bstrDatabaseName)
        {
            // not supported
            throw new NotImplementedException();
        }

        /// <summary>
        /// Selects a database.
        /// </summary>
        /// <param name="bstrDatabaseName">The database to select.</param>
        public void OnSelectDatabase(string bstrDatabaseName)
        {
            // not supported
            throw new NotImplementedException();
        }

        /// <summary>
        /// Selects a logical link.
        /// </summary>
        /// <param name="bstrDatabaseName">The database containing the logical link.</param>
        /// <param name="bstrLLName">The logical link to select.</param>
        public void OnSelectLL(string bstrDatabaseName, string bstrLLName)
        {
            // not supported
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// This method starts the help system with a particular ID of a help topic.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">eventargs</param>
        private void OnStartHelp(object sender, HelpEventArgs e)
        {
            // Only HelpIdEventArgs carry a help ID. Other help requests are ignored, as is a
            // device that lacks the diagnostics interfaces.
            HelpIdEventArgs temp = e as HelpIdEventArgs;
            if (temp != null)
            {
                IDSDiagDeviceDiagnostics diagDevice = this.Device as IDSDiagDeviceDiagnostics;
                if (diagDevice != null)
                {
                    IDSCDiagMngDeviceAccess diagDeviceAccess = diagDevice.DiagnosticsManagement as IDSCDiagMngDeviceAccess;
                    if (diagDeviceAccess != null)
                    {
                        diagDeviceAccess.StartHelp(temp.HelpId);
                    }
                }
            }
        }

        #region IConnectionEvents

        /// <summary>
        /// Occurs when the platform is connected.
        /// </summary>
        public event EventHandler<EventArgs> PlatformConnected;

        /// <summary>
        /// Occurs when the platform is disconnected.
        /// </summary>
        public event EventHandler<EventArgs> PlatformDisconnected;

        /// <summary>
        /// Occurs when the platform is plugged.
        /// </summary>
        public event EventHandler<EventArgs> PlatformPlugged;

        /// <summary>
        /// Occurs when the platform is unplugged.
        /// </summary>
        public event EventHandler<EventArgs> PlatformUnplugged;

        #endregion

        #region ICalibrationEvents

        /// <summary>
        /// Occurs when the platform's online calibration has started.
        /// </summary>
        public event System.EventHandler<System.EventArgs> PlatformOnlineCalibrationStarted;

        /// <summary>
        /// Occurs when the platform's online calibration is starting.
        /// </summary>
        public event System.EventHandler<System.EventArgs> PlatformOnlineCalibrationStarting;

        /// <summary>
        /// Occurs when the platform's online calibration failed to start.
        /// </summary>
        public event System.EventHandler<System.EventArgs> PlatformOnlineCalibrationStartingFailed;

        /// <summary>
        /// Occurs when the platform's online calibration has stopped.
        /// </summary>
        public event System.EventHandler<System.EventArgs> PlatformOnlineCalibrationStopped;

        #endregion

        #region IMeasurementEvents

        /// <summary>
        /// Occurs when the platform's measurement sampled data from the
        /// platform exceeded the size of the buffer for the available
        /// memory on the host. That means, the data of the measurement is lost
        /// because it cannot be sampled anymore and because there's no memory left
        /// to buffer the values.
        /// </summary>
        public event System.EventHandler<System.EventArgs> PlatformMeasurementDataLost;

        /// <summary>
        /// Occurs when the platform's measurement has started.
        /// </summary>
        public event System.EventHandler<System.EventArgs> PlatformMeasurementStarted;

        /// <summary>
        /// Occurs when the platform's measurement is starting.
        /// </summary>
        public event System.EventHandler<System.EventArgs> PlatformMeasurementStarting;

        /// <summary>
        /// Occurs when the platform's measurement failed to start.
        /// </summary>
        public event System.EventHandler<System.EventArgs> PlatformMeasurementStartingFailed;

        /// <summary>
        /// Occurs when the platform's measurement has stopped.
        /// </summary>
        public event EventHandler<EventArgs> PlatformMeasurementStopped;

        #endregion

        #region IDeviceConnectionEvents

        /// <summary>
        /// Fired when device is connected.
        /// </summary>
        /// <returns>Return S_OK or other E_*.</returns>
        public int OnPlatformConnected()
        {
            try
            {
                LogicalLinkConnectionInfo ConnInfo;
                // The connection info starts from its initial data and is replaced for each link
                // that is refreshed.
                LogicalLinkConnectionInfo.InitData(out ConnInfo);

                PmECUDiagnosticsLogicalLinks logicalLinks = this.ActiveDiagnosticsDatabase4GUI.VehicleSelection.SelectedVehicle.LogicalLinkSelection.LogicalLinks;
                PmECUDiagnosticsActiveLogicalLinks activeLogicalLinks = this.ActiveDiagnosticsDatabase4GUI.VehicleSelection.SelectedVehicle.LogicalLinkSelection.ActiveLogicalLinks;

                foreach (PmECUDiagnosticsActiveLogicalLink aLLink in activeLogicalLinks)
                {
                    // Links with the ecudNew_Connection_6x physical connection are skipped and keep
                    // their previous connection info.
                    if (aLLink.PhysicalConnection != ECUDiagnosticsPhysicalConnection.ecudNew_Connection_6x)
                    {
                        ConnInfo = this.diagDeviceAccess.GetConnectedInterfaceInfos(aLLink.ShortName);
                        // The info is written into the matching entry of the full logical link
                        // list, keyed by the active link's short name.
                        logicalLinks.Item(aLLink.ShortName).ConnectionInfo = ConnInfo;
                    }
                }
            }
            catch (Exception)
            {
            }

            // The event is forwarded even if refreshing the connection info failed.
            return this.FireEvent(this.PlatformConnected);
        }

        /// <summary>
        /// Fired when device is disconnected.
        /// </summary>
        /// <returns>Return S_OK or other E_*.</returns>
        public int OnPlatformDisconnected()
        {
            try
            {
                LogicalLinkConnectionInfo ConnInfo;
                // On disconnect, every logical link, not only the active ones, gets the initial
                // connection info.
                LogicalLinkConnectionInfo.InitData(out ConnInfo);
                PmECUDiagnosticsLogicalLinks logicalLinks = this.ActiveDiagnosticsDatabase4GUI.VehicleSelection.SelectedVehicle.LogicalLinkSelection.LogicalLinks;
                foreach (PmECUDiagnosticsLogicalLink lLink in logicalLinks) { lLink.ConnectionInfo = ConnInfo; }
            }
            catch (Exception)
            {
            }

            // The disconnect event is forwarded regardless of whether the reset succeeded.
            return this.FireEvent(this.PlatformDisconnected);
        }

        /// <summary>
        /// Fired when device is plugged.
        /// </summary>
        /// <returns>Return S_OK or other E_*.</returns>
        public int OnPlatformPlugged()
        {
            // The plug, calibration and measurement callbacks only forward the device event to
            // this object's .NET event. FireEvent's return value becomes the HRESULT.
            return this.FireEvent(this.PlatformPlugged);
        }

        /// <summary>
        /// Fired when device is unplugged.
        /// </summary>
        /// <returns>Return S_OK or other E_*.</returns>
        public int OnPlatformUnplugged()
        {
            return this.FireEvent(this.PlatformUnplugged);
        }

        #endregion

        #region ICalibrationDeviceEvents

        /// <summary>
        /// Fired when the online calibration has been started.
        /// </summary>
        /// <returns>Return S_OK or other E_*.</returns>
        public int OnPlatformOnlineCalibrationStarted()
        {
            return this.FireEvent(this.PlatformOnlineCalibrationStarted);
        }

        /// <summary>
        /// Fired when the online calibration is starting.
        /// </summary>
        /// <returns>Return S_OK or other E_*.</returns>
        public int OnPlatformOnlineCalibrationStarting()
        {
            return this.FireEvent(this.PlatformOnlineCalibrationStarting);
        }

        /// <summary>
        /// Fired when the online calibration failed to start.
        /// </summary>
        /// <returns>Return S_OK or other E_*.</returns>
        public int OnPlatformOnlineCalibrationStartingFailed()
        {
            return this.FireEvent(this.PlatformOnlineCalibrationStartingFailed);
        }

        /// <summary>
        /// Fired when the online calibration has been stopped.
        /// </summary>
        /// <returns>Return S_OK or other E_*.</returns>
        public int OnPlatformOnlineCalibrationStopped()
        {
            return this.FireEvent(this.PlatformOnlineCalibrationStopped);
        }

        #endregion

        #region IMeasurementDeviceEvents

        /// <summary>
        /// Fired when a measurement lost data.
        /// </summary>
        /// <returns>Return S_OK or other E_*.</returns>
        public int OnPlatformMeasurementDataLost()
        {
            return this.FireEvent(this.PlatformMeasurementDataLost);
        }

        /// <summary>
        /// Fired when a measurement started.
        /// </summary>
        /// <returns>Return S_OK or other E_*.</returns>
        public int OnPlatformMeasurementStarted()
        {
            return this.FireEvent(this.PlatformMeasurementStarted);
        }

        /// <summary>
        /// Fired when a measurement is starting.
        /// </summary>
        /// <returns>Return S_OK or other E_*.</returns>
        public int OnPlatformMeasurementStarting()
        {
            return this.FireEvent(this.PlatformMeasurementStarting);
        }

        /// <summary>
        /// Fired when a measurement failed to start.
        /// </summary>
        /// <returns>Return S_OK or other E_*.</returns>
        public int OnPlatformMeasurementStartingFailed()
        {
            return this.FireEvent(this.PlatformMeasurementStartingFailed);
        }

        /// <summary>
        /// Fired when a measurement stopped.
        /// </summary>
        /// <returns>Return S_OK or other E_*.</returns>
        public int OnPlatformMeasurementStopped()
        {
            return this.FireEvent(this.PlatformMeasurementStopped);
        }

        #endregion

        #region Wizard

        /// <summary>
        /// Notifies a wizard pane that it has been entered.
        /// </summary>
        public void PaneEntered()
        {
            // Do nothing yet
        }

        /// <summary>
        /// Notifies a wizard pane that it has been left.
        /// </summary>
        public void PaneLeft()
        {
            // Do nothing yet
        }

        /// <summary>
        /// Notifies a wizard pane that the wizard has been canceled.
        /// </summary>
        public void WizardCanceled()
        {
            try
            {
                // The configuration is cancelled first, and then the device state is reloaded so
                // that the GUI objects match the device again.
                this.wizardPagesHelper.cancelConfiguration();

                // From this point on we need to ignore device errors
                this.diagDeviceAccess.SuppressDeviceErrorMessages();

                try
                {
                    // Unlike the first load, this always rereads the database info. Any failure in
                    // the reload is ignored, while error messages stay suppressed.
                    this.activeDiagnosticsDatabase.GetDatabaseInfo();
                    if (this.activeDiagnosticsDatabase.DatabaseFiles.Count > 0)
                    {
                        this.activeDiagnosticsDatabase.VehicleSelection.GetValuesFromDevice();
                        this.activeDiagnosticsDatabase.VehicleSelection.SelectedVehicle.LogicalLinkSelection.UpdateValues();
                    }
                    else
                    {
                        this.activeDiagnosticsDatabase.VehicleSelection.ResetValues();
                        // Here the link selection is reset without checking the selected vehicle,
                        // unlike the first load. An exception is absorbed by the catch.
                        this.activeDiagnosticsDatabase.VehicleSelection.SelectedVehicle.LogicalLinkSelection.ResetValues();
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Device error messages are restored before the wizard flags are cleared,
                    // whether or not the reload succeeded.
                    this.diagDeviceAccess.ShowDeviceErrorMessages();
                }

                // Clearing this flag makes DeviceConfigurationPossible able to return true again,
                // which re-enables the property grid.
                this.diagDeviceAccess.PropertyGridOpenedInWizardPage = false;
                this.wizardPagesHelper.WizardStarted = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Notifies a wizard pane that the wizard is finished.
        /// </summary>
        public void WizardFinished()
        {
            // This captures the link selection of the vehicle selected before the wizard. The
            // later steps use it even if a different vehicle is selected below.
            PmECUDiagnosticsVehicleSelection vehicleSelection = this.activeDiagnosticsDatabase.VehicleSelection;
            PmECUDiagnosticsLogicalLinkSelection logicalLinkSelection = vehicleSelection.SelectedVehicle.LogicalLinkSelection;

            // The grid flag is cleared first, so that it is cleared even on the early returns
            // below.
            this.diagDeviceAccess.PropertyGridOpenedInWizardPage = false;

            // This compares the page ID that the wizard finished on. The database is written back
            // only if the name or the file list changed, and a failed write ends the finish with
            // no further steps.
            if (WizardPagesHelper.ActiveWizardPageID == (int)DiagnosticsWizardPagesHelper.DiagDeviceExtensionWizardPageIDs.DIAG_DEVICE_EXTENSION_DATABASE_FILES_PAGE_ID)
            {
                if (this.activeDiagnosticsDatabase.DatabaseNameChanged ||
                  this.activeDiagnosticsDatabase.DatabaseFiles.Dirty)
                {
                    if (!this.ActiveDiagnosticsDatabase4GUI.UpdateFromWizard())
                    {
                        return;
                    }
                }
            }

            // Vehicle selection is applied when finishing on either of these two page IDs.
            if (WizardPagesHelper.ActiveWizardPageID == (int)DiagnosticsWizardPagesHelper.DiagDeviceExtensionWizardPageIDs.DIAG_DEVICE_EXTENSION_VEHICLE_SELECTION_PAGE_ID ||
              WizardPagesHelper.ActiveWizardPageID == (int)DiagnosticsWizardPagesHelper.DiagDeviceExtensionWizardPageIDs.DIAG_DEVICE_EXTENSION_DATABASE_FILES_PAGE_ID)
            {
                PmECUDiagnosticsVehicle vehicle = null;
                if (WizardPagesHelper.ActiveWizardPageID == (int)DiagnosticsWizardPagesHelper.DiagDeviceExtensionWizardPageIDs.DIAG_DEVICE_EXTENSION_VEHICLE_SELECTION_PAGE_ID)
                {
                    string vehicleShortName = vehicleSelection.SelectedVehicleShortNameFromWizardPage;
                    // An empty short name from the vehicle page means no vehicle was picked, so
                    // none is applied.
                    if (vehicleShortName.Length > 0)
                    {
                        vehicle = vehicleSelection.Vehicles.Item(vehicleShortName);
                    }
                }
                else if (vehicleSelection.Vehicles.Count == 1)
                {
                    vehicle = vehicleSelection.Vehicles.Item(0);
                }
                else if (vehicleSelection.SelectedVehicle.Valid && vehicleSelection.Vehicles.Contains(vehicleSelection.SelectedVehicle.ShortName))
                {
                    vehicle = vehicleSelection.Vehicles.Item(vehicleSelection.SelectedVehicle.ShortName);
                }
                if (vehicle != null)
                {
                    // If the vehicle selection fails, the command is finished with true, and
                    // WizardStarted stays set because the return skips the cleanup at the end.
                    if (!vehicle.SelectFromWizard(false))
                    {
                        this.diagDeviceAccess.ExecuteCommandFinish(true);
                        return;
                    }
                }
            }

            // Unless the wizard finished on the logical link page, the link values entered earlier in the
            // wizard are restored before they are applied.
            if (WizardPagesHelper.ActiveWizardPageID != (int)DiagnosticsWizardPagesHelper.DiagDeviceExtensionWizardPageIDs.DIAG_DEVICE_EXTENSION_LOGICAL_LINK_SELECTION_PAGE_ID)
            {
                logicalLinkSelection.RestoreValuesSetInWizard();
            }

            // In case there is no logical link selected, check if the user wants to do a phycial
            // connection via call out without selectiong a LL in advance.
            if (logicalLinkSelection.LogicalLinks.Count == 1 &&
              !logicalLinkSelection.LogicalLinks.Item(0).IsSelected &&
              logicalLinkSelection.IsProtocolPhysicalConnectionCombinationAllowed(logicalLinkSelection.LogicalLinks.Item(0), false))
            {
                // A single unselected link is selected automatically only if its protocol and
                // physical connection combination is allowed.
                logicalLinkSelection.LogicalLinks.Item(0).Select();
            }

            if (logicalLinkSelection.IsLogicalLinksUpdateable())
            {
                // If writing the links fails, the command is finished with true, and the wizard
                // state is left as it is.
                if (!logicalLinkSelection.SetLogicalLinksFromWizard())
                {
                    this.diagDeviceAccess.ExecuteCommandFinish(true);
                    return;
                }
            }

            // The argument is true if any variable description change was flagged during the
            // wizard.
            this.diagDeviceAccess.ExecuteCommandFinish(
              this.diagDeviceAccess.VehicleVarDescModification ||
              this.diagDeviceAccess.DatabaseVarDescModification ||
              this.diagDeviceAccess.LogicalLinkVarDescModification ||
              this.diagDeviceAccess.VarDescFlagModification ||
              this.diagDeviceAccess.GeneralVarDescModification);

            // The wizard state is cleared only on the successful path.
            this.wizardPagesHelper.WizardStarted = false;
            this.wizardPagesHelper.reset();
        }
        #endregion

        #region IDtcInstrumentEvents

        /// <summary>
        /// Occurs when a DTC has changed its data.
        /// </summary>
        /// <param name="logicalLinkShortName">The name of the logical link containing the DTC.</param>
        /// <param name="parameterizedServiceUniqueName">The unique parameterized name of the service the DTC belongs to.</param>
        /// <param name="troubleCode">The trouble code of the DTC.</param>
        public void OnDTCDataChanged(string logicalLinkShortName, string parameterizedServiceUniqueName, Int32 troubleCode)
        {
            //Not needed in DiagDeviceExtension
        }

        /// <summary>
        /// Occurs the properties of the instrument have changed.
        /// </summary>
        /// <param name="logicalLinkShortName">The name of the logical link containing the DTC.</param>
        /// <param name="parameterizedServiceUniqueName">The unique parameterized name of the service the DTC belongs to.</param>
        public void OnDTCPropertyChanged(string logicalLinkShortName, string parameterizedServiceUniqueName)
        {
            //Not needed in DiagDeviceExtension
        }

        /// <summary>
        /// Occurs when the number of DTCs changed.
        /// </summary>
        /// <param name="logicalLinkShortName">The name of the logical link containing the DTC.</param>
        /// <param name="parameterizedServiceUniqueName">The unique parameterized name of the service the DTC belongs to.</param>
        public void OnDTCsChanged(string logicalLinkShortName, string parameterizedServiceUniqueName)
        {
            //Not needed in DiagDeviceExtension
        }

        /// <summary>
        /// Occurs when the configuration for display default properties has changed.
        /// </summary>
        public void OnDisplayDefaultsChanged()
        {
            // All three name lists are refreshed so that the vehicles, all links and active links
            // show names under the new display configuration.
            this.ActiveDiagnosticsDatabase4GUI.VehicleSelection.Vehicles.DisplayNameConfigurationChanged();
            this.ActiveDiagnosticsDatabase4GUI.VehicleSelection.SelectedVehicle.LogicalLinkSelection.LogicalLinks.DisplayNameConfigurationChanged();
            this.ActiveDiagnosticsDatabase4GUI.VehicleSelection.SelectedVehicle.LogicalLinkSelection.ActiveLogicalLinks.DisplayNameConfigurationChanged();
        }

        /// <summary>
        /// Occurs when a logical link has changed its state.
        /// </summary>
        /// <param name="logicalLinkShortName">The name of the logical link containing the DTC.</param>
        /// <param name="parameterizedServiceUniqueName">The unique parameterized name of the service the DTC belongs to.</param>
        public void OnLogicalLinkChanged(string logicalLinkShortName, string parameterizedServiceUniqueName)
        {
            //Not needed in DiagDeviceExtension
        }

        /// <summary>
        /// Occurs when the cyclic update has been enabled or disabled.
        /// </summary>
        /// <param name="logicalLinkShortName">The name of the logical link containing the DTC.</param>
        /// <param name="parameterizedServiceUniqueName">The unique parameterized name of the service the DTC belongs to.</param>
        public void OnLogicalLinkCyclicUpdateEnabledChanged(string logicalLinkShortName, string parameterizedServiceUniqueName)
        {
            //Not needed in DiagDeviceExtension
        }

        /// <summary>
        /// Occurs when the lock state of a logical link has changed.
        /// </summary>
        /// <param name="logicalLinkShortName">The name of the logical link containing the DTC.</param>
        /// <param name="parameterizedServiceUniqueName">The unique parameterized name of the service the DTC belongs to.</param>
        public void OnLogicalLinkDTCLockStateChanged(string logicalLinkShortName, string parameterizedServiceUniqueName)
        {
            //Not needed in DiagDeviceExtension
        }

        /// <summary>
        /// Occurs when some of the logical links have changed.
        /// </summary>
        public void OnLogicalLinksChanged()
        {
            //Not needed in DiagDeviceExtension
        }

        #endregion

        #region IPmECUDiagnosticsPlatform

        #region Properties

        IPmECUDiagnosticsDatabase IPmECUDiagnosticsPlatform.ActiveDiagnosticsDatabase
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // When the caller is not on the thread that STAInvoker expects, the getter
                    // re-enters itself through STAInvoker. The delegate is bound by the explicit
                    // interface member's runtime name, so renaming the interface, its namespace or
                    // the property breaks this lookup at runtime and not at compile time.
                    STAInvoker.STACallWrapper<IPmECUDiagnosticsDatabase> delegateGetActiveDiagnosticsDatabase =
                        (STAInvoker.STACallWrapper<IPmECUDiagnosticsDatabase>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmECUDiagnosticsDatabase>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_ActiveDiagnosticsDatabase");
                    // The marshalled call re-enters this same getter on the target thread, where
                    // InvokeRequired is false, so it falls through to the AutomationFlag block
                    // below.
                    return m_STAInvoker.Call<IPmECUDiagnosticsDatabase>(delegateGetActiveDiagnosticsDatabase);
                }

                // AutomationFlag is set only for the time of the inner call, so
                // ActiveDiagnosticsDatabase sees AutomationFlag.IsAutomated as true and runs the
                // IsDeviceConfigurable(true) check that only automation calls get.
                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.ActiveDiagnosticsDatabase;
                }
            }
        }

        IPmDiagnosticsPlatformGeneralSettings IPmECUDiagnosticsPlatform.GeneralSettings
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The delegate name must match the compiled name of the explicit interface
                    // getter, or CreateDelegate fails when a cross-thread call is made.
                    STAInvoker.STACallWrapper<IPmDiagnosticsPlatformGeneralSettings> delegateGetGeneralSettings =
                        (STAInvoker.STACallWrapper<IPmDiagnosticsPlatformGeneralSettings>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmDiagnosticsPlatformGeneralSettings>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_GeneralSettings");
                    return m_STAInvoker.Call<IPmDiagnosticsPlatformGeneralSettings>(delegateGetGeneralSettings);
                }

                // The automation flag makes GeneralSettings call IsDeviceConfigurable(true) before
                // it returns the settings object.
                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.GeneralSettings;
                }
            }
        }

        IPmECUDiagnosticsDiagnosticsSettings IPmECUDiagnosticsPlatform.DiagnosticsSettings
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The delegate targets this same explicit getter by name, so the marshalled
                    // call comes back through the branch below on the STAInvoker thread.
                    STAInvoker.STACallWrapper<IPmECUDiagnosticsDiagnosticsSettings> delegateGetDiagnosticsSettings =
                        (STAInvoker.STACallWrapper<IPmECUDiagnosticsDiagnosticsSettings>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmECUDiagnosticsDiagnosticsSettings>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_DiagnosticsSettings");
                    return m_STAInvoker.Call<IPmECUDiagnosticsDiagnosticsSettings>(delegateGetDiagnosticsSettings);
                }

                // The flag is scoped by the using block, so it is cleared even if the getter
                // throws.
                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.DiagnosticsSettings;
                }
            }
        }

        string IPmECUDiagnosticsPlatform.Name
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The same marshalling pattern as the other automation members: the call is
                    // re-dispatched by member name and then runs once more on the target thread.
                    STAInvoker.STACallWrapper<string> delegategetName =
                        (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_Name");
                    return m_STAInvoker.Call<string>(delegategetName);
                }

                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.Name;
                }
            }
        }

        string IPmECUDiagnosticsPlatform.DisplayName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> delegateGetDisplayName =
                        (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_DisplayName");
                    return m_STAInvoker.Call<string>(delegateGetDisplayName);
                }

                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.DisplayName;
                }
            }
        }

        string IPmECUDiagnosticsPlatform.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> delegateGetUniqueName =
                        (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_UniqueName");
                    return m_STAInvoker.Call<string>(delegateGetUniqueName);
                }

                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.UniqueName;
                }
            }
        }

        bool IPmECUDiagnosticsPlatform.IsAssignable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> delegateGetIsAssignable =
                        (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_IsAssignable");
                    return m_STAInvoker.Call<bool>(delegateGetIsAssignable);
                }

                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.IsAssignable;
                }
            }
        }

        ConnectionState IPmECUDiagnosticsPlatform.ConnectionState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<ConnectionState> delegateGetConnectionState =
                        (STAInvoker.STACallWrapper<ConnectionState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<ConnectionState>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_ConnectionState");
                    return m_STAInvoker.Call<ConnectionState>(delegateGetConnectionState);
                }

                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.ConnectionState;
                }
            }
        }

        Capabilities IPmECUDiagnosticsPlatform.Capabilities
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<Capabilities> delegateGetCapabilities =
                        (STAInvoker.STACallWrapper<Capabilities>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<Capabilities>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_Capabilities");
                    return m_STAInvoker.Call<Capabilities>(delegateGetCapabilities);
                }

                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.Capabilities;
                }
            }
        }

        PlatformType IPmECUDiagnosticsPlatform.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<PlatformType> delegateGetType =
                        (STAInvoker.STACallWrapper<PlatformType>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<PlatformType>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_Type");
                    return m_STAInvoker.Call<PlatformType>(delegateGetType);
                }

                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.Type;
                }
            }
        }

        PlatformCalibrationState IPmECUDiagnosticsPlatform.CalibrationState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<PlatformCalibrationState> delegateGetCalibrationState =
                        (STAInvoker.STACallWrapper<PlatformCalibrationState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<PlatformCalibrationState>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_CalibrationState");
                    return m_STAInvoker.Call<PlatformCalibrationState>(delegateGetCalibrationState);
                }

                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.CalibrationState;
                }
            }
        }

        PlatformProposedCalibrationState IPmECUDiagnosticsPlatform.ProposedCalibrationState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<PlatformProposedCalibrationState> delegateGetProposedCalibrationState =
                        (STAInvoker.STACallWrapper<PlatformProposedCalibrationState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<PlatformProposedCalibrationState>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_ProposedCalibrationState");
                    return m_STAInvoker.Call<PlatformProposedCalibrationState>(delegateGetProposedCalibrationState);
                }

                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.ProposedCalibrationState;
                }
            }
        }

        PlugState IPmECUDiagnosticsPlatform.PlugState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<PlugState> delegateGetPlugState =
                        (STAInvoker.STACallWrapper<PlugState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<PlugState>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_PlugState");
                    return m_STAInvoker.Call<PlugState>(delegateGetPlugState);
                }

                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.PlugState;
                }
            }
        }

        MeasurementState IPmECUDiagnosticsPlatform.MeasurementState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<MeasurementState> delegateGetMeasurementState =
                        (STAInvoker.STACallWrapper<MeasurementState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<MeasurementState>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_MeasurementState");
                    return m_STAInvoker.Call<MeasurementState>(delegateGetMeasurementState);
                }

                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.MeasurementState;
                }
            }
        }

        object IPmECUDiagnosticsPlatform.VariableDescriptions
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<Object> delegateGetVariableDescriptions =
                        (STAInvoker.STACallWrapper<Object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<Object>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_VariableDescriptions");
                    return m_STAInvoker.Call<Object>(delegateGetVariableDescriptions);
                }

                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.VariableDescriptions;
                }
            }
        }

        object IPmECUDiagnosticsPlatform.ActiveVariableDescription
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<Object> delegateGetActiveVariableDescription =
                        (STAInvoker.STACallWrapper<Object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<Object>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.get_ActiveVariableDescription");
                    return m_STAInvoker.Call<Object>(delegateGetActiveVariableDescription);
                }

                using (AutomationFlag automationFlag = new AutomationFlag(true))
                {
                    return this.ActiveVariableDescription;
                }
            }
        }
        #endregion

        #region Methods

        bool IPmECUDiagnosticsPlatform.CanStartMeasurement()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool> delegateCanStartMeasurement =
                    (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>), this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.CanStartMeasurement");
                return m_STAInvoker.Call<bool>(delegateCanStartMeasurement);
            }

            using (AutomationFlag automationFlag = new AutomationFlag(true))
            {
                return this.CanStartMeasurement();
            }
        }

        bool IPmECUDiagnosticsPlatform.CanStopMeasurement()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool> delegateCanStopMeasurement =
                    (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>), this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.CanStopMeasurement");
                return m_STAInvoker.Call<bool>(delegateCanStopMeasurement);
            }

            using (AutomationFlag automationFlag = new AutomationFlag(true))
            {
                return this.CanStopMeasurement();
            }
        }

        void IPmECUDiagnosticsPlatform.StartMeasurement()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Void members use STACallWrapperVoid. The name string must be the explicit
                // interface method's runtime name, with no "get_" prefix.
                STAInvoker.STACallWrapperVoid delegateStartMeasurement =
                    (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.StartMeasurement");
                m_STAInvoker.Call(delegateStartMeasurement);
                return;
            }

            using (AutomationFlag automationFlag = new AutomationFlag(true))
            {
                this.StartMeasurement();
            }
        }

        void IPmECUDiagnosticsPlatform.StopMeasurement()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delegateStopMeasurement =
                    (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.StopMeasurement");
                m_STAInvoker.Call(delegateStopMeasurement);
                return;
            }

            using (AutomationFlag automationFlag = new AutomationFlag(true))
            {
                this.StopMeasurement();
            }
        }

        void IPmECUDiagnosticsPlatform.Connect()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Connect is marshalled like the other members, so the device connection is always
                // started on the STAInvoker thread when called from automation.
                STAInvoker.STACallWrapperVoid delegateConnect =
                    (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.Connect");
                m_STAInvoker.Call(delegateConnect);
                return;
            }

            using (AutomationFlag automationFlag = new AutomationFlag(true))
            {
                // This calls the class's own Connect. Connection events from the device later
                // reach OnPlatformConnected.
                this.Connect();
            }
        }

        void IPmECUDiagnosticsPlatform.Disconnect()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delegateDisconnect =
                    (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.Disconnect");
                m_STAInvoker.Call(delegateDisconnect);
                return;
            }

            using (AutomationFlag automationFlag = new AutomationFlag(true))
            {
                this.Disconnect();
            }
        }

        bool IPmECUDiagnosticsPlatform.CanStartOnlineCalibration()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool> delegateCanStartOnlineCalibration =
                    (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>), this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.CanStartOnlineCalibration");
                return m_STAInvoker.Call<bool>(delegateCanStartOnlineCalibration);
            }

            using (AutomationFlag automationFlag = new AutomationFlag(true))
            {
                return this.CanStartOnlineCalibration();
            }
        }

        bool IPmECUDiagnosticsPlatform.CanStopOnlineCalibration()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool> delegateCanStopOnlineCalibration =
                    (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>), this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.CanStopOnlineCalibration");
                return m_STAInvoker.Call<bool>(delegateCanStopOnlineCalibration);
            }

            using (AutomationFlag automationFlag = new AutomationFlag(true))
            {
                return this.CanStopOnlineCalibration();
            }
        }

        void IPmECUDiagnosticsPlatform.StartOnlineCalibration()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delegateStartOnlineCalibration =
                    (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.StartOnlineCalibration");
                m_STAInvoker.Call(delegateStartOnlineCalibration);
                return;
            }

            using (AutomationFlag automationFlag = new AutomationFlag(true))
            {
                this.StartOnlineCalibration();
            }
        }

        void IPmECUDiagnosticsPlatform.StopOnlineCalibration()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delegateStopOnlineCalibration =
                    (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsPlatform.StopOnlineCalibration");
                m_STAInvoker.Call(delegateStopOnlineCalibration);
                return;
            }

            using (AutomationFlag automationFlag = new AutomationFlag(true))
            {
                this.StopOnlineCalibration();
            }
        }
        #endregion

        #endregion
    }
}
