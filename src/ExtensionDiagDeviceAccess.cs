/*
 * Wraps a diagnostics device that sits behind a platform extension object and converts between
 * managed extension objects and the device's COM interfaces. Those objects are database files,
 * vehicles, logical links and parameterized services. Most device methods first cast
 * platform.Device to the interface they need and throw NullReferenceException if the cast gives
 * null. Lists cross the boundary as unmanaged arrays of structs that are marshalled element by
 * element and freed in finally blocks, with a caught COMException held back and rethrown after
 * cleanup. Setters and selection calls raise modification flags, which ExecuteCommandFinish or
 * ExecuteCommandCancel hand to the device and then reset. A nesting counter decides whether
 * HandleCOMException reports errors, and it sends each error to a message stack, to GUI handling,
 * or back to the caller under automation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement;
using torneTec.Common.InterfaceDefinitions.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using torneTec.Common.Automation;
using torneTec.Common;
using torneTec.Common.Configuration;


namespace torneTec.PlatformObjects
{
    /// <summary>
    /// Main diagnostics device access class. Is used by the device extension to handle the settings.
    /// Is responsible for getting and setting settings from and to the actual Implementation being the Diagnostics
    /// device without explicit casting to a specific device.
    /// </summary>
    public class ExtensionDiagDeviceAccess : IDisposable
    {
        #region Fields

        /// <summary>
        /// Holds the interface for the current platform. 
        /// </summary>
        private DeviceExtensionBase platform;

        /// <summary>
        /// Session flags for changes that affect the variable description; they are set through the
        /// public properties (the database flag also by CheckVarDescReloadNeeded) and all cleared
        /// together by ExecuteCommandCancel and ExecuteCommandFinish.
        /// </summary>
        private bool vehicleVarDescChange;
        private bool generalVarDescChange;
        private bool logicalLinkVarDescChange;
        private bool varDescFlagChange;
        private bool databaseVarDescChange;
        /// <summary>
        /// Raised by SetDatabaseInfoToDevice, SelectVehicle and SetLogicalLinksInfoToDevice when
        /// their change flag is true; ExecuteCommandFinish passes it to the device and, if it was
        /// true, raises ParametrizedServicesCreated after the command.
        /// </summary>
        private bool parametrizedServicesNeedToBeReloaded;
        /// <summary>
        /// Stored and returned through PropertyGridOpenedInWizardPage; no other member of this
        /// class reads it.
        /// </summary>
        private bool propertyGridOpenedInWizardPage;

        /// <summary>
        /// Source of the platform lists that PlatformIsProjectGlobal and PlatformIsInExperiment
        /// search.
        /// </summary>
        private IExperimentPlatformAccess experimentPlatformAccess;

        /// <summary>
        /// Determines if error messages should be suppressed.
        /// </summary>
        private int suppressDeviceErrorMessagesCalls;
        /// <summary>
        /// Both settings objects may be null; the configuration helpers then return the default
        /// value or skip the write.
        /// </summary>
        private IReadSettings settingsReader;
        private IWriteSettings settingsWriter;

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the collaborators as given, without checks; every device method later goes
        /// through platform.Device, so platform must be non-null until Dispose.
        /// </summary>
        public ExtensionDiagDeviceAccess(DeviceExtensionBase platform, IExperimentPlatformAccess experimentAccess, IReadSettings settingsReader, IWriteSettings settingsWriter)
        {
            this.platform = platform;
            this.experimentPlatformAccess = experimentAccess;
            this.vehicleVarDescChange = false;
            this.logicalLinkVarDescChange = false;
            this.varDescFlagChange = false;
            this.databaseVarDescChange = false;
            this.parametrizedServicesNeedToBeReloaded = false;
            this.propertyGridOpenedInWizardPage = false;
            this.suppressDeviceErrorMessagesCalls = 0;
            this.settingsReader = settingsReader;
            this.settingsWriter = settingsWriter;
        }

        #endregion

        #region SettingsAccess

        /// <summary>
        /// Reads from the "Platforms\Diagnostic" section; for example, with no reader,
        /// ReadIntConfigurationValue("X", 5) returns 5 without touching any store.
        /// </summary>
        public int ReadIntConfigurationValue(string name, int defaultValue)
        {
            if (this.settingsReader != null)
            {
                return this.settingsReader.ReadInt32("Platforms\\Diagnostic", name, defaultValue);
            }
            return defaultValue;
        }

        /// <summary>
        /// Writes to the same section that ReadIntConfigurationValue reads; without a writer the
        /// value is silently dropped.
        /// </summary>
        public void WriteIntConfigurationValue(string name, int value)
        {
            if (this.settingsWriter != null)
            {
                this.settingsWriter.WriteInt32("Platforms\\Diagnostic", name, value);
            }
        }

        #endregion

        #region ErrorMessageSuppression

        /// <summary>
        /// Provides information if error messages shall be suppressed.
        /// </summary>
        public bool SuppressErrorMessages
        {
            get
            {
                // The counter makes suppression nest: after two SuppressDeviceErrorMessages calls,
                // one ShowDeviceErrorMessages call leaves the count at 1, so messages stay
                // suppressed until the second call.
                return (this.suppressDeviceErrorMessagesCalls > 0);
            }
        }

        /// <summary>
        /// Allows to suppress device error messages.
        /// </summary>
        public void SuppressDeviceErrorMessages()
        {
            // Each call should be paired with one ShowDeviceErrorMessages call, or messages stay
            // suppressed for the rest of this object's life.
            this.suppressDeviceErrorMessagesCalls++;
        }

        /// <summary>
        /// Shows device error messages
        /// </summary>
        public void ShowDeviceErrorMessages()
        {
            // The guard keeps the counter at zero or above, so a surplus Show call cannot cancel
            // out a later Suppress call.
            if (this.suppressDeviceErrorMessagesCalls > 0)
            {
                this.suppressDeviceErrorMessagesCalls--;
            }
        }

        /// <summary>
        /// Does nothing while messages are suppressed. Custom HRESULTs carry a message stack ID.
        /// Under automation, that stack is handed to the platform. In GUI mode, HandleStackForGUI
        /// is tried first, and the raw HRESULT goes to HandleHresultForGUI only when it returns
        /// false. Any other HRESULT is shown through the GUI, or rethrown under automation. The GUI
        /// paths cast the platform to DiagPlatform.
        /// </summary>
        public void HandleCOMException(COMException ex, string functionName)
        {
            if (!this.SuppressErrorMessages)
            {
                if (DiagDeviceExtensionConstants.IsCustomHresult(ex.ErrorCode))
                {
                    if (AutomationFlag.IsAutomated)
                        platform.HandleStack(DiagDeviceExtensionConstants.GetMessageStackIDFromCustomHresult(ex.ErrorCode));
                    else
                    {
                        // The same stack ID that the automated branch uses is extracted again here
                        // from the custom HRESULT.
                        if (!(this.platform as DiagPlatform).HandleStackForGUI(DiagDeviceExtensionConstants.GetMessageStackIDFromCustomHresult(ex.ErrorCode)))
                        {
                            (this.platform as DiagPlatform).HandleHresultForGUI(ex.ErrorCode, functionName);
                        }
                    }
                }
                else
                {
                    // error -> deviceErrorStack is not transparent!
                    if (!AutomationFlag.IsAutomated)
                    {
                        (this.platform as DiagPlatform).HandleHresultForGUI(ex.ErrorCode, functionName);
                    }
                    else
                        throw ex;
                }
            }
        }

        #endregion

        #region ModificationFlags

        /// <summary>
        /// Queried fresh on each read by a linear Equals search over the project-stage platforms;
        /// IsDeviceConfigurable may read it twice, costing two platform listings.
        /// </summary>
        public bool PlatformIsProjectGlobal
        {
            get
            {
                IEnumerable<IPlatformObject> platformsInProject
                    = this.experimentPlatformAccess.GetPlatforms(ExperimentPlatformAccessScope.ProjectStage);

                foreach (IPlatformObject platformInProject in platformsInProject)
                {
                    if (platformInProject.Equals(this.platform)) { return true; }
                }

                return false;
            }
        }

        /// <summary>
        /// Same search as PlatformIsProjectGlobal, but over the experimental-stage platforms.
        /// </summary>
        public bool PlatformIsInExperiment
        {
            get
            {
                IEnumerable<IPlatformObject> platformsInExperiment
                    = this.experimentPlatformAccess.GetPlatforms(ExperimentPlatformAccessScope.ExperimentalStage);

                foreach (IPlatformObject platformInExperiment in platformsInExperiment)
                {
                    if (platformInExperiment.Equals(this.platform)) { return true; }
                }

                return false;
            }
        }

        /// <summary>
        /// Plain flag accessor; reset to false by ExecuteCommandCancel and ExecuteCommandFinish.
        /// </summary>
        public bool VehicleVarDescModification
        {
            get
            {
                return this.vehicleVarDescChange;
            }
            set
            {
                this.vehicleVarDescChange = value;
            }
        }

        /// <summary>
        /// Also set by CheckVarDescReloadNeeded when a modified, relevant database file is sent
        /// while the device has a variable description.
        /// </summary>
        public bool DatabaseVarDescModification
        {
            get
            {
                return this.databaseVarDescChange;
            }
            set
            {
                this.databaseVarDescChange = value;
            }
        }

        /// <summary>
        /// Plain flag accessor for logical link changes; cleared by both execute commands.
        /// </summary>
        public bool LogicalLinkVarDescModification
        {
            get
            {
                return this.logicalLinkVarDescChange;
            }
            set
            {
                this.logicalLinkVarDescChange = value;
            }
        }

        /// <summary>
        /// Plain flag accessor; cleared by both execute commands like the other modification flags.
        /// </summary>
        public bool VarDescFlagModification
        {
            get
            {
                return this.varDescFlagChange;
            }
            set
            {
                this.varDescFlagChange = value;
            }
        }

        /// <summary>
        /// Unlike the other modification flags, this one is read by ExecuteCommandFinish, where a
        /// true value forces the variable-description choice passed to the device.
        /// </summary>
        public bool GeneralVarDescModification
        {
            get
            {
                return this.generalVarDescChange;
            }
            set
            {
                this.generalVarDescChange = value;
            }
        }

        /// <summary>
        /// Sets the database flag only when all four conditions hold: the device reports a variable
        /// description, the flag is not yet set, the file's extension is relevant, and its
        /// ModificationType is not Nothing. A COM failure in DeviceHasVariableDescription counts as
        /// false here, unless HandleCOMException rethrows it under automation.
        /// </summary>
        private void CheckVarDescReloadNeeded(PmECUDiagnosticsDatabaseFile file)
        {
            if (DeviceHasVariableDescription()
                && !this.databaseVarDescChange
                && DiagDeviceExtensionConstants.IsVarDescRelevantFile(file.Extension)
                && file.ModificationType != ModifyOdxFileFlag.Nothing)
            {
                this.databaseVarDescChange = true;
            }
        }

        #endregion

        #region DataBaseInformations

        /// <summary>
        /// Rebuilds the full path with Path.Combine; for example, directory "C:\db" and name
        /// "a.odx" give "C:\db\a.odx". The date string is parsed by CreateDateTimeFromString, and
        /// the modification flag is copied unchanged.
        /// </summary>
        private PmECUDiagnosticsDatabaseFile GetExtensionFileFromInternalFile(tagDSTStructOdxDatabaseFile internalFile)
        {
            string completeFilePath = Path.Combine(internalFile.bstrFilePath, internalFile.bstrFileName);
            PmECUDiagnosticsDatabaseFile extensionFile = new PmECUDiagnosticsDatabaseFile(completeFilePath, DiagDeviceExtensionConstants.CreateDateTimeFromString(internalFile.bstrFileDate));
            extensionFile.ModificationType = internalFile.mododfiflModifiedFlag;
            return extensionFile;
        }

        /// <summary>
        /// Reads the ODX database name and its file list for the device named by the property page.
        /// The results are only assigned on the success path, so any exception leaves the caller's
        /// out variables unset.
        /// </summary>
        public void GetDatabaseInfoFromDevice(out string databaseName, out List<PmECUDiagnosticsDatabaseFile> databasefiles)
        {
            int databaseFileNumber = 0;
            string odxDatabaseName = string.Empty;
            string diagDeviceName = string.Empty;
            List<PmECUDiagnosticsDatabaseFile> fileList = new List<PmECUDiagnosticsDatabaseFile>();
            IntPtr ptr = IntPtr.Zero;
            tagDSTStructOdxDatabaseFile internalFile;
            Type internalFileType;
            COMException ex = null;

            IDSDiagDeviceDiagnostics diagDevice = platform.Device as IDSDiagDeviceDiagnostics;
            IDSCDiagMngDeviceAccess_REDEF diagMngDiagnosticsDeviceAccess = diagDevice != null ?  diagDevice.DiagnosticsManagement as IDSCDiagMngDeviceAccess_REDEF : null;
            IDSDiagDevicePropertyPage diagMngDiagnosticsPropertyPage = platform.Device as IDSDiagDevicePropertyPage;

            if (diagMngDiagnosticsDeviceAccess != null && diagMngDiagnosticsPropertyPage != null)
            {
                // A COMException from GetOdxDatabaseInfo is kept in ex so the returned buffer can
                // be freed first. Because the count starts at 0, a failure that returns no count
                // skips the loop below.
                try
                {
                    diagDeviceName = diagMngDiagnosticsPropertyPage.GetDiagDeviceName();
                    diagMngDiagnosticsDeviceAccess.GetOdxDatabaseInfo(diagDeviceName, out odxDatabaseName, out databaseFileNumber, out ptr);
                }
                catch (COMException nex)
                {
                    ex = nex;
                }

                try
                {
                    // The files lie back to back; with a struct size of S bytes, file 2 (counting
                    // from zero) is read at ptr + 2 * S.
                    for (int i = 0; i < databaseFileNumber; i++)
                    {
                        long address = ptr.ToInt64();
                        internalFileType = typeof(tagDSTStructOdxDatabaseFile);
                        long structureSize = Marshal.SizeOf(internalFileType);
                        long offset = i * structureSize;
                        internalFile = (tagDSTStructOdxDatabaseFile)Marshal.PtrToStructure(
                            (IntPtr)(address + offset),
                            internalFileType);
                        fileList.Add(GetExtensionFileFromInternalFile(internalFile));
                    }
                }
                finally
                {
                    // The array is released with FreeCoTaskMem, so the device must allocate it
                    // with the COM task allocator; the stored COM error is rethrown only after
                    // this release.
                    if (ptr != IntPtr.Zero) { Marshal.FreeCoTaskMem(ptr); }
                    if (ex != null) throw ex;
                }
            }
            else
            {
                // Raised when the device lacks either the diagnostics management access or the
                // property page interface; the message ends with the IDSCDiagMngDeviceAccess_REDEF
                // type name.
                throw new NullReferenceException(DiagDeviceExtensionResources.ERROR_MESSAGE_INTERNAL_INTERFACE_NOT_OBTAINED + " " + typeof(IDSCDiagMngDeviceAccess_REDEF));
            }

            // Reached only when no exception occurred, so the out values always describe a
            // completed read.
            databaseName = odxDatabaseName;
            databasefiles = fileList;
        }

        /// <summary>
        /// With dirtyFlag false this only verifies that the interfaces exist and sends nothing.
        /// With true, it marks services for reload, converts each file to a struct, lets
        /// CheckVarDescReloadNeeded inspect it, marshals the array into an HGlobal block and passes
        /// it to SetOdxDatabaseInfo.
        /// </summary>
        public void SetDatabaseInfoToDevice(bool dirtyFlag, string databaseName, List<PmECUDiagnosticsDatabaseFile> completeFileList)
        {
            if (dirtyFlag)
                this.parametrizedServicesNeedToBeReloaded = true;

            IDSDiagDeviceDiagnostics diagDevice = platform.Device as IDSDiagDeviceDiagnostics;
            IDSCDiagMngDeviceAccess_REDEF diagMngDiagnosticsDeviceAccess = diagDevice != null ? diagDevice.DiagnosticsManagement as IDSCDiagMngDeviceAccess_REDEF : null;
            IDSDiagDevicePropertyPage diagMngDiagnosticsPropertyPage = platform.Device as IDSDiagDevicePropertyPage;

            if (diagMngDiagnosticsDeviceAccess != null && diagMngDiagnosticsPropertyPage != null)
            {
                if (dirtyFlag)
                {
                    tagDSTStructOdxDatabaseFile[] structArray = new tagDSTStructOdxDatabaseFile[completeFileList.Count];
                    bool valid;
                    for (int i = 0; i < completeFileList.Count; i++)
                    {
                        // The file's Valid value is saved, set to true while its fields are read,
                        // and restored afterwards, so the call leaves each file's Valid state as
                        // it found it.
                        valid = completeFileList[i].Valid;
                        completeFileList[i].Valid = true;
                        structArray[i].bstrFileDate = DiagDeviceExtensionConstants.CreateStringFromDateTime(completeFileList[i].Date);
                        // Splits SourcePath back into directory and name, the reverse of the
                        // Path.Combine in GetExtensionFileFromInternalFile.
                        structArray[i].bstrFilePath = Path.GetDirectoryName(completeFileList[i].SourcePath);
                        structArray[i].bstrFileType = completeFileList[i].Extension;
                        structArray[i].bstrFileName = completeFileList[i].Name;
                        structArray[i].mododfiflModifiedFlag = completeFileList[i].ModificationType;

                        CheckVarDescReloadNeeded(completeFileList[i]);
                        completeFileList[i].Valid = valid;
                    }

                    // The structures are copied contiguously into one HGlobal block;
                    // StructureToPtr is called with fDeleteOld false because the block is fresh,
                    // and it allocates unmanaged copies of the string fields that DestroyStructure
                    // frees below.
                    int structureSize = Marshal.SizeOf(typeof(tagDSTStructOdxDatabaseFile));
                    IntPtr ptr = Marshal.AllocHGlobal(structureSize * completeFileList.Count);
                    IntPtr tmp = new IntPtr(ptr.ToInt64());

                    for (int i = 0; i < structArray.Length; i++)
                    {
                        Marshal.StructureToPtr(structArray[i], tmp, false);
                        tmp = new IntPtr(tmp.ToInt64() + structureSize);
                    }
                    COMException ex = null;
                    try
                    {
                        string diagDeviceName = diagMngDiagnosticsPropertyPage.GetDiagDeviceName();
                        // This branch runs only when dirtyFlag is true, so the flag argument is 1
                        // here.
                        diagMngDiagnosticsDeviceAccess.SetOdxDatabaseInfo(diagDeviceName, databaseName, dirtyFlag ? 1 : 0, completeFileList.Count, ptr);
                    }
                    catch (COMException nex)
                    {
                        ex = nex;
                    }
                    finally
                    {
                        // The HGlobal block and the strings of its structures are freed whether or
                        // not SetOdxDatabaseInfo succeeds; a COM error is rethrown only after this.
                        for (int i = 0; i < structArray.Length; i++)
                        {
                            Marshal.DestroyStructure(new IntPtr(ptr.ToInt64() + i * structureSize), typeof(tagDSTStructOdxDatabaseFile));
                        }
                        Marshal.FreeHGlobal(ptr);
                        if (ex != null) { throw ex; }
                    }
                }
            }
            else
            {
                throw new NullReferenceException(DiagDeviceExtensionResources.ERROR_MESSAGE_INTERNAL_INTERFACE_NOT_OBTAINED + " " + typeof(IDSCDiagMngDeviceAccess_REDEF));
            }
        }
        #endregion

        #region GeneralSettings

        /// <summary>
        /// Throws a COMException with the resource message for any connection state other than
        /// Disconnected.
        /// </summary>
        public void CheckDisconnected() 
        {
            if (this.GetConnectionState() != ConnectionState.Disconnected)
            {
                throw new COMException(DiagDeviceExtensionResources.EXCEPTION_DEVICE_NOT_DISCONNECTED);
            }
        }

        /// <summary>
        /// Checks if the current diagnostics device is configurable. If the device is not configurable this method may throw an exception
        /// </summary>
        /// <param name="throwExceptionOnFalse">flag if an exception should be thrown if the device is not configurable</param>
        /// <returns>true if the device is configurable, false if it is not and throwExceptionOnFalse is false, else throws an exception</returns>
        public bool IsDeviceConfigurable(bool throwExceptionOnFalse)
        {
            IDSDiagDeviceDiagnostics diagDevice = platform.Device as IDSDiagDeviceDiagnostics;
            IDSCDiagMngDeviceAccess_REDEF diagMngDiagnosticsDeviceAccess = diagDevice != null ? diagDevice.DiagnosticsManagement as IDSCDiagMngDeviceAccess_REDEF : null;
            IDSDiagDevicePropertyPage propertyPage = platform.Device as IDSDiagDevicePropertyPage;
            if (diagMngDiagnosticsDeviceAccess != null && propertyPage != null)
            {
                bool isConfigurable = false;
                string message = string.Empty;
                // A COM failure is passed to HandleCOMException and then returns false even when
                // throwExceptionOnFalse is true, unless HandleCOMException itself rethrows under
                // automation.
                try
                {
                    string devicename = propertyPage.GetDiagDeviceName();
                    int configurable = diagMngDiagnosticsDeviceAccess.IsDeviceConfigurable(devicename, out message);
                    // Any positive value from the device means configurable; zero or a negative
                    // value means not configurable.
                    isConfigurable = configurable > 0;
                }
                catch (COMException ex)
                {
                    HandleCOMException(ex, "IsDeviceConfigurable");
                    return false;
                }

                // A project-global platform is never reported as configurable: its message
                // replaces the device's message. For a non-global device, a positive answer
                // returns true, and a refusal keeps the device's message for the exception.
                if (isConfigurable && !this.PlatformIsProjectGlobal)
                {
                    return true;
                }
                else
                {
                    if (this.PlatformIsProjectGlobal)
                    {
                        message = DiagDeviceExtensionResources.ERROR_MESSAGE_CONFIGURE_PROJECT_GLOBAL_DIAG_DEVICE;
                    }
                    if (throwExceptionOnFalse)
                    {
                        // A plain Exception carrying either the device's message or the
                        // project-global message chosen above.
                        throw new Exception(message);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                throw new NullReferenceException(DiagDeviceExtensionResources.ERROR_MESSAGE_INTERNAL_INTERFACE_NOT_OBTAINED + " " + typeof(IDSCDiagMngDeviceAccess_REDEF));
            }
        }

        #endregion

        #region VehicleSettings

        /// <summary>
        /// The reload flag is raised before the interface check, so it stays set even when the
        /// method then throws for a missing interface.
        /// </summary>
        public void SelectVehicle(string vehicleName, bool vehicleChanged)
        {
            IDSDiagDevicePropertyPage_REDEF propertyPage = platform.Device as IDSDiagDevicePropertyPage_REDEF;
            if (vehicleChanged)
            {
                parametrizedServicesNeedToBeReloaded = true;
            }
            if (propertyPage != null)
            {
                propertyPage.SetSelectedVehicle(vehicleName);
            }
            else
            {
                throw new NullReferenceException(DiagDeviceExtensionResources.ERROR_MESSAGE_INTERNAL_INTERFACE_NOT_OBTAINED + " " + typeof(IDSDiagDevicePropertyPage_REDEF));
            }
        }

        /// <summary>
        /// Copies the four name strings into a PmECUDiagnosticsVehicle and passes this access
        /// object along as its back-reference.
        /// </summary>
        private PmECUDiagnosticsVehicle GetExtensionVehicleFromInternalVehicle(tagDSTStructVehicleInfo internalVehicle)
        {
            PmECUDiagnosticsVehicle extensionVehicle = new PmECUDiagnosticsVehicle(internalVehicle.bstrShortName, internalVehicle.bstrLongName,
                internalVehicle.bstrDescription, internalVehicle.bstrDisplayName, this);
            return extensionVehicle;
        }

        /// <summary>
        /// Returns the vehicle selected in the device properties, through an out parameter assigned
        /// only after a successful call.
        /// </summary>
        public void GetSelectedVehicleNameFromProperties(out string selectedVehicleName)
        {
            IDSDiagDevicePropertyPage_REDEF propertyPage = platform.Device as IDSDiagDevicePropertyPage_REDEF;
            string vehicleName = string.Empty;

            if (propertyPage != null)
            {
                propertyPage.GetSelectedVehicle(out vehicleName);
            }
            else
            {
                throw new NullReferenceException(DiagDeviceExtensionResources.ERROR_MESSAGE_INTERNAL_INTERFACE_NOT_OBTAINED + " " + typeof(IDSDiagDevicePropertyPage_REDEF));
            }
            selectedVehicleName = vehicleName;
        }

        /// <summary>
        /// Follows the database read pattern, but the unmarshalling sits in the finally block.
        /// After a COM failure, the loop still runs with vehicleAmount as it stands, which is 0
        /// unless the call set it. The buffer is then freed and the error rethrown.
        /// </summary>
        public void GetVehicleInformationsFromDevice(out string selectedVehicleName, out List<PmECUDiagnosticsVehicle> vehicleList)
        {
            IDSDiagDevicePropertyPage_REDEF propertyPage = platform.Device as IDSDiagDevicePropertyPage_REDEF;
            string selectedVehicle = string.Empty;
            List<PmECUDiagnosticsVehicle> extensionVehicleList = new List<PmECUDiagnosticsVehicle>();

            if (propertyPage != null)
            {
                int vehicleAmount = 0;

                IntPtr ptr = new IntPtr(0);
                tagDSTStructVehicleInfo internalVehicle;
                long address;
                Type internalVehicleType = typeof(tagDSTStructVehicleInfo);
                COMException ex = null;

                try
                {
                    propertyPage.GetVehicleInformations(out selectedVehicle, out vehicleAmount, out ptr);
                }
                catch (COMException nex)
                {
                    ex = nex;
                }
                finally
                {
                    try
                    {
                        int structSize = Marshal.SizeOf(internalVehicleType);

                        for (long i = 0; i < vehicleAmount; i++)
                        {
                            address = ptr.ToInt64();
                            long offset = i * structSize;
                            internalVehicle = (tagDSTStructVehicleInfo)Marshal.PtrToStructure((IntPtr)(address + offset), internalVehicleType);
                            extensionVehicleList.Add(GetExtensionVehicleFromInternalVehicle(internalVehicle));
                        }
                    }
                    finally
                    {
                        // The buffer is freed whether or not the call succeeded; FreeCoTaskMem
                        // does nothing for a zero pointer.
                        Marshal.FreeCoTaskMem(ptr);
                        if (ex != null) { throw ex; }
                    }
                }
            }
            else
            {
                throw new NullReferenceException(DiagDeviceExtensionResources.ERROR_MESSAGE_INTERNAL_INTERFACE_NOT_OBTAINED + " " + typeof(IDSDiagDevicePropertyPage_REDEF));
            }
            selectedVehicleName = selectedVehicle;
            vehicleList = extensionVehicleList;
        }
        #endregion

        #region LogicalLinkSettings

        /// <summary>
        /// Converts the struct into a PmECUDiagnosticsLogicalLink. Selection counts only for
        /// positive values, and collapsed state for any nonzero value. The connection and protocol
        /// codes go from uint to int and then into their enums, so a code of 2 becomes the enum
        /// member with value 2.
        /// </summary>
        private PmECUDiagnosticsLogicalLink GetExtensionLLFromInternalLL(tagDSTStructLogicalLinks internalLogicalLink)
        {
            PmECUDiagnosticsLogicalLink extensionLL = new PmECUDiagnosticsLogicalLink(this,
                internalLogicalLink.bstrShortName, internalLogicalLink.bstrLongName, internalLogicalLink.bstrDescription,
                internalLogicalLink.bstrDisplayName, internalLogicalLink.bstrParentShortName, (internalLogicalLink.bIsSelected > 0),
                internalLogicalLink.ulIsLogicalLinkCollapsed != 0, (ECUDiagnosticsPhysicalConnection)(int)internalLogicalLink.ulPhysicalVehicleLinkType,
                (ECUDiagnosticsProtocol)(int)internalLogicalLink.ulProtocolType, internalLogicalLink.dloctyLocationType,
                internalLogicalLink.bstrCANInterface, internalLogicalLink.bstrCOMInterface, internalLogicalLink.bstrOfflineUserId,
                internalLogicalLink.ulCANChannel, internalLogicalLink.ulCANInterfaceType, internalLogicalLink.ulCOMPort);

            return extensionLL;
        }

        /// <summary>
        /// Reads two device flags and the list of logical links; each flag becomes true only for a
        /// positive value, and all out values are assigned only after the buffer has been freed
        /// without error.
        /// </summary>
        public void GetLogicalLinksInfoFromDevice(out bool hideProtocolFunctionalGroup, out bool createVarDesc, out List<PmECUDiagnosticsLogicalLink> logicalLinks)
        {
            IDSDiagDevicePropertyPage_REDEF propertyPage = platform.Device as IDSDiagDevicePropertyPage_REDEF;
            List<PmECUDiagnosticsLogicalLink> extensionLLs = new List<PmECUDiagnosticsLogicalLink>();
            int hideFunctionalGroupFlag = 0;
            int createVarDescFlag = 0;
            int numberOfLogicalLinks = 0;

            if (propertyPage != null)
            {
                IntPtr ptr = IntPtr.Zero;
                long address;
                tagDSTStructLogicalLinks internalLogicalLink;
                COMException ex = null;
                try
                {
                    propertyPage.GetLogicalLinksDataBaseInfo(out hideFunctionalGroupFlag, out createVarDescFlag, out numberOfLogicalLinks, out ptr);
                }
                catch (COMException nex)
                {
                    ex = nex;
                }
                finally
                {
                    try
                    {
                        Type internalLLType = typeof(tagDSTStructLogicalLinks);
                        int structSize = Marshal.SizeOf(internalLLType);

                        // Same offset arithmetic as the database read: link i is read at ptr + i *
                        // SizeOf(tagDSTStructLogicalLinks).
                        for (long i = 0; i < numberOfLogicalLinks; i++)
                        {
                            address = ptr.ToInt64();
                            long offset = i * structSize;
                            internalLogicalLink = (tagDSTStructLogicalLinks)Marshal.PtrToStructure((IntPtr)(address + offset), internalLLType);
                            extensionLLs.Add(GetExtensionLLFromInternalLL(internalLogicalLink));
                        }
                    }
                    finally
                    {
                        Marshal.FreeCoTaskMem(ptr);
                        if (ex != null) { throw ex; }
                    }
                }
            }
            else
            {
                throw new NullReferenceException(DiagDeviceExtensionResources.ERROR_MESSAGE_INTERNAL_INTERFACE_NOT_OBTAINED + " " + typeof(IDSDiagDevicePropertyPage_REDEF));
            }

            hideProtocolFunctionalGroup = hideFunctionalGroupFlag > 0;
            createVarDesc = createVarDescFlag > 0;
            logicalLinks = extensionLLs;
        }

        /// <summary>
        /// True only when the device reports a positive value. A COM error is passed to
        /// HandleCOMException and the method then returns false, unless the error is rethrown under
        /// automation.
        /// </summary>
        public bool DeviceHasVariableDescription()
        {
            IDSDiagDevicePropertyPage_REDEF propertyPage = platform.Device as IDSDiagDevicePropertyPage_REDEF;
            int hasVarDesc;
            if (propertyPage != null)
            {
                try
                {
                    propertyPage.ExistVariableDescription(out hasVarDesc);
                    if (hasVarDesc > 0) { return true; }
                }
                catch (COMException ex)
                {
                    this.HandleCOMException(ex, "ExistVariableDescription");
                }
            }
            else
            {
                throw new NullReferenceException(DiagDeviceExtensionResources.ERROR_MESSAGE_INTERNAL_INTERFACE_NOT_OBTAINED + " " + typeof(IDSDiagDevicePropertyPage_REDEF));
            }

            return false;
        }

        /// <summary>
        /// A true logicalLinksSelectionChanged marks the parameterized services for reload. Each
        /// link is then converted into a struct: bools become 1 or 0 and enums become uint. The
        /// array is marshalled into an HGlobal block and sent with the two flags.
        /// </summary>
        public void SetLogicalLinksInfoToDevice(PmECUDiagnosticsLogicalLinks logicalLinksList,  bool hideFunctionalGroupFlag, bool createVarDescFlag, bool logicalLinksSelectionChanged)
        {
            if (logicalLinksSelectionChanged)
            {
                this.parametrizedServicesNeedToBeReloaded = true;
            }
            IDSDiagDevicePropertyPage_REDEF propertyPage = platform.Device as IDSDiagDevicePropertyPage_REDEF;
            if (propertyPage != null)
            {
                tagDSTStructLogicalLinks[] structArray = new tagDSTStructLogicalLinks[logicalLinksList.Count];
                for (int i = 0; i < structArray.Length; i++)
                {
                    structArray[i].bIsSelected = logicalLinksList.Item(i).IsSelected ? 1 : 0;
                    structArray[i].bstrDescription = logicalLinksList.Item(i).Description;
                    structArray[i].bstrLongName = logicalLinksList.Item(i).LongName;
                    // A link without a parent sends an empty parent short name, which the device
                    // later returns as bstrParentShortName.
                    structArray[i].bstrParentShortName = logicalLinksList.Item(i).Parent != null ? logicalLinksList.Item(i).Parent.ShortName : string.Empty;
                    structArray[i].bstrShortName = logicalLinksList.Item(i).ShortName;
                    structArray[i].dloctyLocationType = logicalLinksList.Item(i).Type;
                    structArray[i].ulPhysicalVehicleLinkType = (uint)logicalLinksList.Item(i).PhysicalConnection;
                    structArray[i].ulProtocolType = (uint)logicalLinksList.Item(i).Protocol;
                    structArray[i].bstrDisplayName = logicalLinksList.Item(i).DisplayName;
                    structArray[i].ulIsLogicalLinkCollapsed = (uint)(logicalLinksList.Item(i).LogicalLinkCollapsed ? 1 : 0);
                    structArray[i].bstrCANInterface = logicalLinksList.Item(i).CANChannelAndSerialNumber;
                    structArray[i].bstrOfflineUserId = logicalLinksList.Item(i).CANOfflineUserId;
                    structArray[i].ulCANChannel = logicalLinksList.Item(i).CANChannel;
                    structArray[i].ulCANInterfaceType = logicalLinksList.Item(i).CANInterfaceType;
                    structArray[i].bstrCOMInterface = logicalLinksList.Item(i).COMPortAndSerialNumber;
                    structArray[i].ulCOMPort = logicalLinksList.Item(i).COMPort;
                }
                int structureSize = Marshal.SizeOf(typeof(tagDSTStructLogicalLinks));
                IntPtr ptr = Marshal.AllocHGlobal(structureSize * structArray.Length);
                IntPtr tmp = new IntPtr(ptr.ToInt64());

                for (int i = 0; i < structArray.Length; i++)
                {
                    Marshal.StructureToPtr(structArray[i], tmp, false);
                    tmp = new IntPtr(tmp.ToInt64() + structureSize);
                }
                COMException ex = null;
                try
                {
                    propertyPage.SetLogicalLinksDataBaseInfo(hideFunctionalGroupFlag ? 1 : 0, createVarDescFlag ? 1 : 0, structArray.Length, ptr);
                }
                catch (COMException nex)
                {
                    ex = nex;
                }
                finally
                {
                    // The block and the strings of its structures are released on both success
                    // and failure of SetLogicalLinksDataBaseInfo, and the COM error is rethrown
                    // afterwards.
                    for (int i = 0; i < structArray.Length; i++)
                    {
                        Marshal.DestroyStructure(new IntPtr(ptr.ToInt64() + i * structureSize), typeof(tagDSTStructLogicalLinks));
                    }
                    Marshal.FreeHGlobal(ptr);
                    if (ex != null) { throw ex; }
                }
            }
            else
            {
                throw new NullReferenceException(DiagDeviceExtensionResources.ERROR_MESSAGE_INTERNAL_INTERFACE_NOT_OBTAINED + " " + typeof(IDSDiagDevicePropertyPage_REDEF));
            }
        }

        /// <summary>
        /// isSupported starts at 0, so a COM error handled without rethrow makes the method return
        /// false.
        /// </summary>
        public bool CANInterfaceSupportsUserId(uint canInterfaceType)
        {
            IDSDiagDevicePropertyPage_REDEF propertyPage = platform.Device as IDSDiagDevicePropertyPage_REDEF;
            int isSupported = 0;
            try
            {
                propertyPage.GetSupportsUserIdFromCANAPI(canInterfaceType, out isSupported);
            }
            catch (COMException ex)
            {
                HandleCOMException(ex, "GetSupportsUserIdFromCANAPI");
            }
            return (isSupported > 0);
        }

        /// <summary>
        /// Returns 0 when the COM call fails and HandleCOMException does not rethrow.
        /// </summary>
        public uint GetCANInterfaceType(string vendorName, string interfaceName)
        {
            IDSDiagDevicePropertyPage_REDEF propertyPage = platform.Device as IDSDiagDevicePropertyPage_REDEF;
            uint interfaceType = 0;
            try
            {
                propertyPage.GetIntefaceTypeFromCANAPI(vendorName, interfaceName, out interfaceType);
            }
            catch (COMException ex)
            {
                HandleCOMException(ex, "GetInterfaceTypeFromCANAPI");
            }
            return interfaceType;
        }

        /// <summary>
        /// Returns an empty string when the lookup fails and the error is handled without rethrow.
        /// </summary>
        public string GetCANVendorName(uint interfaceType)
        {
            IDSDiagDevicePropertyPage_REDEF propertyPage = platform.Device as IDSDiagDevicePropertyPage_REDEF;
            string vendorName = string.Empty;
            try
            {
                propertyPage.GetVendorNameFromCANAPI(interfaceType, out vendorName);
            }
            catch (COMException ex)
            {
                HandleCOMException(ex, "GetVendorNameFromCANAPI");
            }
            return vendorName;
        }

        /// <summary>
        /// Returns an empty string when the lookup fails and the error is handled without rethrow.
        /// </summary>
        public string GetCANInterfaceName(uint interfaceType)
        {
            IDSDiagDevicePropertyPage_REDEF propertyPage = platform.Device as IDSDiagDevicePropertyPage_REDEF;
            string interfaceName = string.Empty;
            try
            {
                propertyPage.GetInterfaceNameFromCANAPI(interfaceType, out interfaceName);
            }
            catch (COMException ex)
            {
                HandleCOMException(ex, "GetInterfaceNameFromCANAPI");
            }
            return interfaceName;
        }

        /// <summary>
        /// The result is first initialised by InitData, and Valid is set only when the device call
        /// returns status 0; on a nonzero status or a handled COM error, the caller gets the struct
        /// with Valid as InitData left it.
        /// </summary>
        public LogicalLinkConnectionInfo GetConnectedInterfaceInfos(string logicalLinkName)
        {
            LogicalLinkConnectionInfo logicalLinkConnectionInfo;
            LogicalLinkConnectionInfo.InitData(out logicalLinkConnectionInfo);
            IDSDiagDevicePropertyPage_REDEF propertyPage = platform.Device as IDSDiagDevicePropertyPage_REDEF;
            try
            {
                int returnStatus = propertyPage.GetConnectedInterfaceInfos(logicalLinkName, out logicalLinkConnectionInfo.ComPort,
                                    out logicalLinkConnectionInfo.SelectedComPort, out logicalLinkConnectionInfo.CanChannel,
                                        out logicalLinkConnectionInfo.OfflineUserID, out logicalLinkConnectionInfo.CanInterface,
                                        out logicalLinkConnectionInfo.CanInterfaceType, out logicalLinkConnectionInfo.CanCardIndex);
                if (returnStatus == 0)
                {
                    logicalLinkConnectionInfo.Valid = true;
                }
            }
            catch (COMException ex)
            {
                HandleCOMException(ex, "GetConnectedInterfaceInfos");
            }
            return logicalLinkConnectionInfo;
        }

        /// <summary>
        /// Collects the COM port names the device offers. Each returned BSTR is copied into a
        /// managed string and freed, and then the pointer array itself is released. A COM error is
        /// passed to HandleCOMException, and the list gathered so far is returned.
        /// </summary>
        public void GetAvailableKLineInterfaces(out List<string> interfaceList)
        {
            IDSDiagDevicePropertyPage_REDEF propertyPage = platform.Device as IDSDiagDevicePropertyPage_REDEF;
            List<string> returnList = new List<string>();
            if (propertyPage != null)
            {
                try
                {
                    int itemCount;
                    IntPtr list;
                    propertyPage.GetAvailableComPorts(0, out itemCount, out list);

                    Type internalIntType = typeof(IntPtr);

                    // The device returns an array of BSTR pointers whose element width depends on
                    // the process: 4 bytes in a 32 bit process and 8 bytes in a 64 bit one.
                    // Element i is read at i * pointerSize; for example, the third entry in a 64
                    // bit process is at offset 16.
                    int pointerSize = Marshal.SizeOf(internalIntType);

                    for (int i = 0; i < itemCount; i++)
                    {
                        IntPtr ptr = IntPtr.Zero;
                        if (pointerSize == 4)
                        {
                            ptr = new IntPtr(Marshal.ReadInt32(list, i * pointerSize));
                        }
                        else
                        {
                            ptr = new IntPtr(Marshal.ReadInt64(list, i * pointerSize));
                        }

                        // The string must be copied before FreeBSTR releases the device's
                        // allocation; reversing these two lines would read freed memory.
                        returnList.Add(Marshal.PtrToStringBSTR(ptr));
                        Marshal.FreeBSTR(ptr);
                    }
                    Marshal.FreeCoTaskMem(list);
                }
                catch (COMException ex)
                {
                    HandleCOMException(ex, "GetAvailableComPorts");
                }
            }
            else
            {
                throw new NullReferenceException(DiagDeviceExtensionResources.ERROR_MESSAGE_INTERNAL_INTERFACE_NOT_OBTAINED + " " + typeof(IDSDiagDevicePropertyPage_REDEF));
            }

            interfaceList = returnList;
        }
        #endregion

        #region Parameterized Services
        /// <summary>
        /// Returns an empty string when no logical link has this short name.
        /// </summary>
        public string GetDefaultParametrizedService(string logicalLinkName)
        {
            IDSLogicalLink ll = GetInternalLLInterface(logicalLinkName);
            if (ll != null)
            {
                return ll.ParameterizedServices.DefaultItem;
            }
            return string.Empty;
        }

        /// <summary>
        /// Does nothing when no logical link has this short name.
        /// </summary>
        public void SetDefaultParametrizedService(string logicalLinkName, string defaultService)
        {
            IDSLogicalLink ll = GetInternalLLInterface(logicalLinkName);
            if (ll != null)
            {
                ll.ParameterizedServices.DefaultItem = defaultService;
            }
        }

        /// <summary>
        /// Returns the first logical link whose ShortName equals the argument in a case-sensitive,
        /// ordinal comparison, or null if none matches; the device must implement IDSDiagDevice.
        /// </summary>
        private IDSLogicalLink GetInternalLLInterface(string logicalLinkName)
        {
            IDSDiagDevice diagDevice = platform.Device as IDSDiagDevice;
            IDSLogicalLinks logicalLinks = diagDevice.LogicalLinks;

            foreach (IDSLogicalLink ll in logicalLinks)
            {
                if (ll.ShortName.Equals(logicalLinkName))
                {
                    return ll;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds one entry per parameterized service of the link, tagged with the link name and
        /// this object; an unknown link yields an empty list rather than null.
        /// </summary>
        public List<PmECUDiagnosticsFaultreadService> GetFaultReadServices(string logicalLinkName)
        {
            List<PmECUDiagnosticsFaultreadService> returnList = new List<PmECUDiagnosticsFaultreadService>();
            IDSLogicalLink ll = GetInternalLLInterface(logicalLinkName);
            if (ll != null)
            {
                foreach (IDSParameterizedService service in ll.ParameterizedServices)
                {
                    PmECUDiagnosticsFaultreadService pmecudf = new PmECUDiagnosticsFaultreadService(
                        service.ShortName,
                        service.LongName,
                        service.ParameterizedServiceUniqueName,
                        service.Description,
                        service.DisplayName,
                        service.Selected > 0,
                        logicalLinkName,
                        this);
                    returnList.Add(pmecudf);
                }
            }
            return returnList;
        }

        /// <summary>
        /// Matches on ParameterizedServiceUniqueName and returns null when nothing matches; the Get
        /// and Select methods below use the result directly, so they need an existing link and
        /// service name.
        /// </summary>
        private IDSParameterizedService GetParametrizedService(string logicalLinkName, string parametrizedService)
        {
            IDSLogicalLink ll = GetInternalLLInterface(logicalLinkName);
            foreach (IDSParameterizedService service in ll.ParameterizedServices)
            {
                if (service.ParameterizedServiceUniqueName.Equals(parametrizedService))
                {
                    return service;
                }
            }
            return null;
        }

        /// <summary>
        /// Lists the envread entries of one parameterized service; Selected counts as true only for
        /// positive values.
        /// </summary>
        public List<PmECUDiagnosticsEnvread> GetEnvreadServices(string logicalLinkName, string parametrizedService)
        {
            List<PmECUDiagnosticsEnvread> returnList = new List<PmECUDiagnosticsEnvread>();
            IDSParameterizedService service = this.GetParametrizedService(logicalLinkName, parametrizedService);
            foreach (IDSParameterizedEnvread envread in service.ParameterizedEnvreads)
            {
                PmECUDiagnosticsEnvread pmecuenv = new PmECUDiagnosticsEnvread(
                    envread.ShortName,
                    envread.LongName,
                    envread.UniqueName,
                    envread.Description,
                    envread.DisplayName,
                    envread.Selected > 0);
                returnList.Add(pmecuenv);
            }
            return returnList;
        }

        /// <summary>
        /// Lists the single fault-clear entries of one parameterized service, mapped the same way
        /// as the envreads.
        /// </summary>
        public List<PmECUDiagnosticsFaultclearSingle> GetFaultClearSingleServices(string logicalLinkName, string parametrizedService)
        {
            List<PmECUDiagnosticsFaultclearSingle> returnList = new List<PmECUDiagnosticsFaultclearSingle>();
            IDSParameterizedService service = this.GetParametrizedService(logicalLinkName, parametrizedService);
            foreach (IDSParameterizedFaultclearSingle faultclear in service.ParameterizedFaultclearSingles)
            {
                PmECUDiagnosticsFaultclearSingle faultClearSingle = new PmECUDiagnosticsFaultclearSingle(
                    faultclear.ShortName,
                    faultclear.LongName,
                    faultclear.UniqueName,
                    faultclear.Description,
                    faultclear.DisplayName,
                    faultclear.Selected > 0);
                returnList.Add(faultClearSingle);
            }
            return returnList;
        }

        /// <summary>
        /// Lists the clear-all entries of one parameterized service, mapped the same way as the
        /// envreads.
        /// </summary>
        public List<PmECUDiagnosticsFaultclearAll> GetFaultClearAllServices(string logicalLinkName, string parametrizedService)
        {
            List<PmECUDiagnosticsFaultclearAll> returnList = new List<PmECUDiagnosticsFaultclearAll>();
            IDSParameterizedService service = this.GetParametrizedService(logicalLinkName, parametrizedService);
            foreach (IDSParameterizedFaultclearAll faultclear in service.ParameterizedFaultclearAlls)
            {
                PmECUDiagnosticsFaultclearAll faultClearAll = new PmECUDiagnosticsFaultclearAll(
                    faultclear.ShortName,
                    faultclear.LongName,
                    faultclear.UniqueName,
                    faultclear.Description,
                    faultclear.DisplayName,
                    faultclear.Selected > 0);
                returnList.Add(faultClearAll);
            }
            return returnList;
        }

        /// <summary>
        /// Selects the first single fault-clear entry with the given unique name and stops; an
        /// unknown name changes nothing, and no reload flag is touched.
        /// </summary>
        public void SelectFaultClearSingle(string logicalLink, string parametrizedService, string faultClearSingleName)
        {
            IDSParameterizedService service = this.GetParametrizedService(logicalLink, parametrizedService);
            foreach (IDSParameterizedFaultclearSingle faultClearSingle in service.ParameterizedFaultclearSingles)
            {
                if (faultClearSingle.UniqueName.Equals(faultClearSingleName))
                {
                    faultClearSingle.Select();
                    return;
                }
            }
        }

        /// <summary>
        /// Same lookup as SelectFaultClearSingle, applied to the clear-all entries.
        /// </summary>
        public void SelectFaultClearAll(string logicalLink, string parametrizedService, string faultClearAllName)
        {
            IDSParameterizedService service = this.GetParametrizedService(logicalLink, parametrizedService);
            foreach (IDSParameterizedFaultclearAll faultClearAll in service.ParameterizedFaultclearAlls)
            {
                if (faultClearAll.UniqueName.Equals(faultClearAllName))
                {
                    faultClearAll.Select();
                    return;
                }
            }
        }

        /// <summary>
        /// Same lookup as SelectFaultClearSingle, applied to the envread entries.
        /// </summary>
        public void SelectEnvread(string logicalLink, string parametrizedService, string envreadName)
        {
            IDSParameterizedService service = this.GetParametrizedService(logicalLink, parametrizedService);
            foreach (IDSParameterizedEnvread envread in service.ParameterizedEnvreads)
            {
                if (envread.UniqueName.Equals(envreadName))
                {
                    envread.Select();
                    return;
                }
            }
        }
        #endregion

        #region Sharing
        /// <summary>
        /// Delegates to the platform and returns whatever value its out parameter delivers.
        /// </summary>
        public object GetPropertyValueFromDevice(string propertyName)
        {
            object retVal;
            platform.GetDevicePropertyValue(propertyName, out retVal);
            return retVal;
        }

        /// <summary>
        /// Passes the value to the platform unchanged, without checking the property name.
        /// </summary>
        public void SetPropertyValueToDevice(string propertyName, object value)
        {
            platform.SetDevicePropertyValue(propertyName, value);
        }
        #endregion

        #region ExecuteCommands
        /// <summary>
        /// Clears every modification flag and the reload flag before notifying the device, so the
        /// next wizard session starts clean. The device gets the wizard-closed command with the
        /// cancel ID and valuesChanged, and the last two arguments are null.
        /// </summary>
        public void ExecuteCommandCancel(bool valuesChanged)
        {
            object ecommand = DiagDeviceExtensionConstants.ExecuteCommandIDCancel;
            object bvalue = valuesChanged;
            object na = null;
            object choice = null;
            this.GeneralVarDescModification = false;
            this.VehicleVarDescModification = false;
            this.DatabaseVarDescModification = false;
            this.LogicalLinkVarDescModification = false;
            this.VarDescFlagModification = false;
            this.parametrizedServicesNeedToBeReloaded = false;
            platform.Device.ExecuteCommand(DiagDeviceExtensionConstants.ExecuteCommandConfigurationWizardClosed, ref ecommand, ref bvalue, ref na, ref choice);
        }

        /// <summary>
        /// The variable-description choice is true when the caller reports a relevant change or the
        /// general flag is set. All flags are cleared before ExecuteCommand, so they are already
        /// reset if the command throws, and the event is not raised then.
        /// </summary>
        public void ExecuteCommandFinish(bool varDescRelevantModification)
        {
            int ecommand = DiagDeviceExtensionConstants.ExecuteCommandConfigurationWizardClosed;
            object nvalue = DiagDeviceExtensionConstants.ExecuteCommandIDFinish;
            object bvalue = true;
            object choice = varDescRelevantModification || this.GeneralVarDescModification;
            object reloadChoice = this.parametrizedServicesNeedToBeReloaded;
            // Copied because the field is reset just below, yet the event decision must use the
            // value from before the reset.
            bool reload = this.parametrizedServicesNeedToBeReloaded;
            this.GeneralVarDescModification = false;
            this.VehicleVarDescModification = false;
            this.DatabaseVarDescModification = false;
            this.LogicalLinkVarDescModification = false;
            this.VarDescFlagModification = false;
            this.parametrizedServicesNeedToBeReloaded = false;
            platform.Device.ExecuteCommand(ecommand, ref nvalue, ref bvalue, ref choice, ref reloadChoice);
            if (reload)
            {
                FireParametrizedServicesChanged();
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Delegate type of ParametrizedServicesCreated; it takes no arguments, so subscribers must
        /// query the device themselves.
        /// </summary>
        public delegate void NotifyParametrizedServicesCreated();

        /// <summary>
        /// This event is fired after finish where the parametrized services technically need to be reloaded. Using this event
        /// the device can determine what to do
        /// </summary>
        public event NotifyParametrizedServicesCreated ParametrizedServicesCreated;

        /// <summary>
        /// The null check lets the method run with no subscribers; subscribers run synchronously
        /// inside ExecuteCommandFinish.
        /// </summary>
        protected void FireParametrizedServicesChanged()
        {
            if (ParametrizedServicesCreated != null)
                ParametrizedServicesCreated();
        }
        #endregion Events

        #region IDisposable Members

        /// <summary>
        /// Only drops the platform reference; any later call that reaches platform, including
        /// GetConnectionState, then throws NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            this.platform = null;
        }

        #endregion

        #region Others

        /// <summary>
        /// Returns the connection state of the platform.
        /// </summary>
        /// <returns>The connection state of the platform.</returns>
        public ConnectionState GetConnectionState()
        {
            // Read live from the platform on each call; CheckDisconnected relies on it.
            return this.platform.ConnectionState;
        }

        /// <summary>
        /// Returns the platform object.
        /// </summary>
        /// <returns>The platform object.</returns>
        public DeviceExtensionBase GetPlatform()
        {
            return this.platform;
        }

        /// <summary>
        /// Stored for callers only; nothing in this class changes its behaviour based on this flag.
        /// </summary>
        public bool PropertyGridOpenedInWizardPage
        {
            get
            {
                return this.propertyGridOpenedInWizardPage;
            }
            set
            {
                this.propertyGridOpenedInWizardPage = value;
            }
        }

        #endregion
    }
}
