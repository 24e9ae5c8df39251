/*
 * Keeps the set of ODX and PDX database files for one ECU diagnostics database as staged edits:
 * Add and Remove only change per-file flags and two containers, and no file is deleted at once.
 * allFilesDictionary holds every known file by lowercase name, removed ones included.
 * activeFileList holds only the files not flagged Invalid, and it is what Count, Item, enumeration
 * and the property grid see. newFileNames records the names added since the last sync, so a file
 * that comes back after a remove can be flagged Add or AddAndExisting. SyncItemsAfterWriteToDevice
 * and UpdateValues reset that staged state by rebuilding the containers and clearing dirty. COM
 * callers enter through the explicit interface wrappers, which move to the STA thread and open the
 * automation scope that turns on the validity checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Threading;
using torneTec.Visualization.PropertyGrid;
using torneTec.PlatformManagement.Automation;
using torneTec.Common.Types.Automation;
using System.IO;
using torneTec.PlatformObjects.PropertyPages;
using torneTec.Visualization;
using torneTec.Common.InterfaceDefinitions.Diagnostics;
using torneTec.Common.Automation;

namespace torneTec.PlatformObjects 
{
    /// <summary>
    /// CLR representation of platform manager object PmECUDiagnosticsDatabaseFiles. (See platform manager help!)
    /// This object encapsulates a class that implements all functionality of its corresponding COM object.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles))]
    [HelpID(0x301300C)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [LocalizableDisplayName("PROPERTY_DIAG_DATABASE_FILES_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
    public class PmECUDiagnosticsDatabaseFiles : torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles, IPropertyGridBaseList, INotifyListChanged, IComparer<PmECUDiagnosticsDatabaseFile>, IProvideAddEx,IProvideAdd, IProvideRemoveEx, IProvideRemove
    {  
        /// <summary>
        /// Every file known to this collection, keyed by its lowercase name. Removed files stay
        /// here flagged Invalid, so a later Add can reuse the same object and its flag history.
        /// </summary>
        private Dictionary<string,PmECUDiagnosticsDatabaseFile> allFilesDictionary;
        /// <summary>
        /// Files not flagged removed, in the order users see. It is sorted by Compare each time a
        /// list-changed notification actually fires.
        /// </summary>
        private List<PmECUDiagnosticsDatabaseFile> activeFileList;
        /// <summary>
        /// Names, in their original case, of files first added since the last sync. Add reads it to
        /// choose between the Add and AddAndExisting flags when a file comes back after a remove.
        /// </summary>
        private HashSet<string> newFileNames;
        /// <summary>
        /// Set by Add, Remove and RemoveAll when they change something, and cleared by the two sync
        /// methods. It is exposed through the Dirty property.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// While false, fireListChangedEvent neither sorts nor notifies, which lets batch
        /// operations raise a single notification at the end.
        /// </summary>
        private bool fireListChangedEvents;
        /// <summary>
        /// When false and the call is automated, IsValidAndConfigurable throws. The Valid setter
        /// copies every change of this flag to all files.
        /// </summary>
        private bool valid;
        private PmECUDiagnosticsDatabase database;
        private DiagnosticsWizardPagesHelper wizarPagesHelper;
        private ExtensionDiagDeviceAccess diagDeviceAccess;
        /// <summary>
        /// Set by the first file whose extension starts with .pdx or .odx, and reset to undefined
        /// when no active file of that kind remains. AvoidMixOfODXAndPDX reads it to reject mixed
        /// databases.
        /// </summary>
        private ODXDatabaseType databaseType;
        /// <summary>
        /// Subscribers of ListChanged. The event accessors update this field without a lock.
        /// </summary>
        private EventHandler fListChangedHandlers;

        

        /// <summary>
        /// Keeps the parent database, wizard helper and device access for later calls, and starts
        /// empty, valid and clean, with notifications on and no database type.
        /// </summary>
        public PmECUDiagnosticsDatabaseFiles(PmECUDiagnosticsDatabase parent, DiagnosticsWizardPagesHelper wizardPagesHelper, ExtensionDiagDeviceAccess diagDeviceAccess)
        {

            this.dirty = false;
            this.fireListChangedEvents = true;
            this.valid = true;
            this.allFilesDictionary = new Dictionary<String,PmECUDiagnosticsDatabaseFile>();
            this.activeFileList = new List<PmECUDiagnosticsDatabaseFile>();
            this.newFileNames = new HashSet<String>();
            this.database = parent;
            this.wizarPagesHelper = wizardPagesHelper;
            this.diagDeviceAccess = diagDeviceAccess;
            this.databaseType = ODXDatabaseType.undefined;
          
        }
        
        /// <summary>
        /// encapsulates the IPmECUDiagnosticsDatabaseFiles-Interface
        /// </summary>
        public PmECUDiagnosticsDatabaseFile Add(string fullPath)
		{
            // Both checks run before any state changes, so a rejected call leaves the collection
            // exactly as it was.
            this.IsValidAndConfigurable();
            this.diagDeviceAccess.CheckDisconnected();

            if (File.Exists(fullPath))
            {
                PmECUDiagnosticsDatabaseFile newDatabaseFile;

                // The lookup uses the lowercase file name without its directory. C:\a\Foo.odx and
                // D:\b\foo.ODX therefore count as the same file, and the second Add only replaces
                // the path and date of the first.
                if (this.allFilesDictionary.ContainsKey(System.IO.Path.GetFileName(fullPath).ToLowerInvariant()))
                {
                    // File added after a remove, simply the state flags are changed
                    newDatabaseFile = this.allFilesDictionary[System.IO.Path.GetFileName(fullPath).ToLowerInvariant()];
                    // Only a removed file comes back into the list; reloading an active one is no
                    // further file.
                    if (newDatabaseFile.ModificationType == ModifyOdxFileFlag.Invalid)
                    {
                        // An active file that is added again skips this check. Re-adding a.pdx in
                        // a pdx database therefore passes, while bringing back a removed file must
                        // pass the mix check.
                        AvoidMixOfODXAndPDX(Path.GetExtension(fullPath));
                    }
                    // This has an effect only while the type is undefined, for example after the
                    // last file of the current kind was removed.
                    DetermineDatabaseTypeFromFileExtension(Path.GetExtension(fullPath));
                    newDatabaseFile.Valid = true;
                    // SourcePath, Location and Date
                    newDatabaseFile.UpdateValues(fullPath, File.GetLastWriteTime(fullPath));

                    // only active files are in the list
                    if(newDatabaseFile.ModificationType == ModifyOdxFileFlag.Invalid)
                    {
                      // A removed file still carries its Invalid flag at this point, so this test
                      // must come before the flag is rewritten below. Otherwise the file would
                      // never reappear in the active list.
                      this.activeFileList.Add(newDatabaseFile);
                    }

                    // Example: a file read from the device, removed and then added again gets
                    // AddAndExisting. A file first added in this session, removed, and added again
                    // keeps Add.
                    if (!this.newFileNames.Contains(newDatabaseFile.Name))
                    {
                        // if a file was added after a remove and is still in the one time deleted list
                        // means that the file existed before, not new file
                        // remove and Add of same name of an existing file
                        newDatabaseFile.ModificationType = ModifyOdxFileFlag.AddAndExisting;
                    }                    
                    else
                    {
                        // file added after remove, but was removed again before the write
                        // the file still is new 
                        newDatabaseFile.ModificationType = ModifyOdxFileFlag.Add;
                    }

                }
                else
                {
                    // normal add -> new file which is added
                    newDatabaseFile = new PmECUDiagnosticsDatabaseFile(fullPath, File.GetLastWriteTime(fullPath));
                    // A brand-new file is flagged Add, and its name goes into newFileNames so that
                    // a later remove and re-add keeps it flagged Add.
                    newDatabaseFile.ModificationType = ModifyOdxFileFlag.Add;

                    // This runs before the list and the dictionary change, so a rejected file
                    // leaves the collection untouched.
                    AvoidMixOfODXAndPDX(newDatabaseFile.Extension);
                    DetermineDatabaseTypeFromFileExtension(newDatabaseFile.Extension);

                    // The list and the dictionary are updated together, so the object is both
                    // active and findable under its lowercase name.
                    this.activeFileList.Add(newDatabaseFile);
                    this.allFilesDictionary.Add(newDatabaseFile.Name.ToLowerInvariant(), newDatabaseFile);
                    this.newFileNames.Add(newDatabaseFile.Name);
                }

                // Runs on both branches, so the reused object is also marked valid again and
                // linked to this collection.
                newDatabaseFile.Valid = true;
                newDatabaseFile.SetParentFilesCollection(this);
                // Even re-adding an already active file marks the collection dirty. The
                // notification re-sorts the list, so indexes taken before this call may point to
                // other files afterwards.
                this.dirty = true;
                this.fireListChangedEvent();
                return newDatabaseFile;
            }
            else
            {
                // A missing file is rejected before either container is touched, so nothing is
                // staged.
                throw new FileNotFoundException(DiagDeviceExtensionResources.ERROR_MESSAGE_FILE_NOT_EXIST, fullPath);
             
            }
        }

        private void DetermineDatabaseTypeFromFileExtension(string fileExtension)
        {
            // Once set, the type is kept. Extensions with neither prefix, such as .txt, leave it
            // undefined, and because of StartsWith a longer extension such as .odx-d sets odx.
            if (this.databaseType == ODXDatabaseType.undefined)
            {
                string compareText = fileExtension.ToLowerInvariant();
                if (compareText.StartsWith(".pdx"))
                {
                    this.databaseType = ODXDatabaseType.pdx;
                }
                else if (compareText.StartsWith(".odx"))
                {                    
                    this.databaseType = ODXDatabaseType.odx;
                }
            }
        }

        private void AvoidMixOfODXAndPDX(string fileExtension)
        {
            // With no active file there is nothing to clash with, so any first file is accepted
            // whatever the stored type.
            if (this.activeFileList.Count > 0)
            {
                // if a file type is already set check for the right extension
                string compareText = fileExtension.ToLowerInvariant();
                bool addingODXFile = compareText.StartsWith(".odx");
                bool addingPDXFile = compareText.StartsWith(".pdx");

                // A pdx database accepts no second .pdx or .odx file at all, while files of other
                // extensions still pass. Example: with a.pdx active, adding b.odx-d throws here.
                if (this.databaseType == ODXDatabaseType.pdx && (addingPDXFile || addingODXFile))
                {
                    throw new ArgumentOutOfRangeException(DiagDeviceExtensionResources.EXCEPTION_OTHER_FILE_ADDED_TO_PDX);
                }

                // An odx database accepts more .odx files but rejects any .pdx. When the type is
                // undefined, for instance when only .txt files are active, both checks pass.
                if (this.databaseType == ODXDatabaseType.odx && addingPDXFile)
                {
                    throw new ArgumentOutOfRangeException(DiagDeviceExtensionResources.EXCEPTION_PDX_ADDED_TO_OTHER_FILES);
                }
            }
        }

        /// <summary>
        /// encapsulates the IPmECUDiagnosticsDatabaseFiles-Interface
        /// </summary>
        public void AddFilesFromDirectory(string directoryPath)
        {
            // Checked once here and again inside every Add call made by the loop.
            this.IsValidAndConfigurable();
            this.diagDeviceAccess.CheckDisconnected();

            if (Directory.Exists(directoryPath))
            {
                // Notifications are switched off while looping, so the list is sorted and
                // observers are told only once, in the finally block.
                this.FireListChangedEvents = false;

                // Directory.GetFiles called with only a path returns the files of that directory
                // but not of its subdirectories. It does not filter by extension, so every file
                // found goes through Add.
                string[] files = System.IO.Directory.GetFiles(directoryPath);
                try
                {
                    foreach (string file in files)
                    {
                        // Each file goes through the full Add, including the mix check. If one
                        // throws, the files already added stay and notifications are switched
                        // on again in the finally.
                        this.Add(file);
                    }
                }
                finally
                {
                    this.FireListChangedEvents = true;
                    this.fireListChangedEvent();
                }
            }
            else
            {
                // The message is the resource text with the path appended directly.
                throw new DirectoryNotFoundException(DiagDeviceExtensionResources.ERROR_MESSAGE_DIRECTORY_NOT_EXIST + directoryPath);
            }
        }

        /// <summary>
        /// encapsulates the IPmECUDiagnosticsDatabaseFiles-Interface
        /// </summary>
        public bool Contains(object item)
        {
            // There are three ways to match: a file object, a string used as a key, or the
            // file-name part of a path string. A removed entry matches none of them.
            this.IsValidAndConfigurable();

            PmECUDiagnosticsDatabaseFile databaseFile = item as PmECUDiagnosticsDatabaseFile;
            if (databaseFile != null)
            {
                // A file object counts only if it is still Valid, its name is known, and it Equals
                // the stored entry. Another object with the same name is therefore judged by
                // Equals, not by the name alone.
                if (databaseFile.Valid && this.allFilesDictionary.ContainsKey(databaseFile.Name.ToLowerInvariant()))
                {
                    if ((this.allFilesDictionary[databaseFile.Name.ToLowerInvariant()].Equals(databaseFile)) &&
                        databaseFile.ModificationType != ModifyOdxFileFlag.Invalid)
                    {
                        return true;
                    }
                }
            }
            else
            {
                // Any other item is turned into lowercase text and tried first as a key as it
                // stands, which works when a bare file name is passed.
                string compareName = item.ToString().ToLowerInvariant();

                if (this.allFilesDictionary.ContainsKey(compareName) && this.allFilesDictionary[compareName].ModificationType != ModifyOdxFileFlag.Invalid)
                { 
                    return true; 
                }

                // Next only the file-name part is tried, so a full path such as C:\dir\A.ODX
                // matches the key a.odx whatever the directory.
                compareName = System.IO.Path.GetFileName(compareName);
                if (this.allFilesDictionary.ContainsKey(compareName) && this.allFilesDictionary[compareName].ModificationType != ModifyOdxFileFlag.Invalid)
                { 
                   return true; 
                }
            }
            return false;
        }
		
        /// <summary>
        /// encapsulates the IPmECUDiagnosticsDatabaseFiles-Interface
        /// </summary>
        public int Count
        {
            get 
            {
                // Counts active files only. Removed files kept in the dictionary are not included.
                this.IsValidAndConfigurable();

                return this.activeFileList.Count; 
            }
        }

        /// <summary>
        /// encapsulates the IPmECUDiagnosticsDatabaseFiles-Interface
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            this.IsValidAndConfigurable();

            // Enumerates the active list itself, in the order left by the last sort or by
            // insertion while notifications were off.
            return new GenericEnumeratorWrapper(this.activeFileList.GetEnumerator());
        }

        /// <summary>
        /// encapsulates the IPmECUDiagnosticsDatabaseFiles-Interface
        /// </summary>
        public PmECUDiagnosticsDatabaseFile Item(object index)
        {
            this.IsValidAndConfigurable();

            bool stringIndex = (index is String);

            if (stringIndex)
            {
                // A string matches the first active file whose SourcePath or Name equals it,
                // ignoring case. A removed file is never found this way.
                foreach (PmECUDiagnosticsDatabaseFile file in this.activeFileList)
                {
                    if(file.SourcePath.ToLowerInvariant().Equals(index.ToString().ToLowerInvariant()) 
                        || file.Name.ToLowerInvariant().Equals(index.ToString().ToLowerInvariant()))
                    {
                        return file;
                    }
                }
                // An unknown name throws ArgumentOutOfRangeException with the name as its
                // parameter name.
                throw new ArgumentOutOfRangeException(index.ToString());               
            }
            else
            {
                int correctindex;
                try
                {
                    // Convert.ChangeType rounds non-integer numbers to the nearest integer, with
                    // halves going to even, so 1.5 and 2.5 both select index 2. An
                    // InvalidCastException is rethrown as ArgumentException.
                    correctindex = (int) Convert.ChangeType(index, typeof(int));
                }
                catch (InvalidCastException)
                {
                    throw new ArgumentException(index.ToString());
                }

              
                // Indexes are zero-based into the active list. Out-of-range values throw from the
                // list indexer.
                return this.activeFileList[correctindex];
            }
        }


        /// <summary>
        /// encapsulates the IPmECUDiagnosticsDatabaseFiles-Interface
        /// </summary>
        public void Remove(object item)
        {
        
            // Resolves the item to a key first, then flags the file as removed without taking it
            // out of the dictionary.
            this.IsValidAndConfigurable();
            this.diagDeviceAccess.CheckDisconnected();
            
            string keyName;
            // determine key name
            if (item is PmECUDiagnosticsDatabaseFile)
            {
                PmECUDiagnosticsDatabaseFile pmDatabaseFile = item as PmECUDiagnosticsDatabaseFile;         
                // A file object that was already removed or invalidated is rejected, so removing
                // the same object twice throws.
                if (pmDatabaseFile.Valid)
                {
                    keyName = pmDatabaseFile.Name;
                }
                else
                {
                    throw new ArgumentException();
                }
            }
            else if(item is string)
            {
                // A rooted path is reduced to its file name. A relative string is used whole, so
                // sub\a.odx does not match the key a.odx and throws below.
                if(Path.IsPathRooted(item.ToString()))
                {
                    keyName = Path.GetFileName(item.ToString());
                }
                else
                {
                    // file name as parameter
                    keyName = item.ToString();
                }
            }
            else
            {
                try
                {
                    // Any other item is taken as an index into the active list. An index out of
                    // range throws ArgumentOutOfRangeException from the list, which this catch
                    // does not handle.
                    int index = (int)Convert.ChangeType(item, typeof(int));
                    keyName = this.activeFileList[index].Name;
                }
                catch (InvalidCastException)
                {
                    throw new ArgumentException();
                }
            }
                
            // Keys are stored in lowercase, so the resolved name is lowered before the lookup.
            keyName = keyName.ToLowerInvariant();
            if (this.allFilesDictionary.ContainsKey(keyName))
            {
                PmECUDiagnosticsDatabaseFile removingPmDatabaseFile = this.allFilesDictionary[keyName];
                // A known file that is already flagged removed cannot be removed again.
                if (!removingPmDatabaseFile.Valid || removingPmDatabaseFile.ModificationType == ModifyOdxFileFlag.Invalid)
                {
                    throw new ArgumentException();
                }

                // The object stays in allFilesDictionary. Count and Contains stop seeing it, while
                // GetListOfAllFiles4GUI, Item4GUI and a later Add still find it.
                this.activeFileList.Remove(removingPmDatabaseFile);

                // the remove is only saved info, really removed with write call
                removingPmDatabaseFile.ModificationType = ModifyOdxFileFlag.Invalid;
                this.dirty = true;
                // Must run after the list removal, because it inspects the active files that
                // remain.
                this.CheckDatabaseTypeAfterRemove();

                //update the valid variable so the editor cannot use the deleted file
                removingPmDatabaseFile.Valid = false;

                this.fireListChangedEvent();
            }
            else
            {
                throw new ArgumentException(); 
            }
        }

        private void CheckDatabaseTypeAfterRemove()
        {
            // Clears the type when no active file is left, or when no remaining active file has
            // the extension of the current kind. Example: with a.odx and b.txt active, removing
            // a.odx resets odx to undefined, so a .pdx can be added next.
            if (this.databaseType != ODXDatabaseType.undefined)
            {
                if (this.activeFileList.Count == 0)
                {
                    this.databaseType = ODXDatabaseType.undefined;
                }

                if ((this.databaseType == ODXDatabaseType.odx) && !this.IsFileWithExtensionInDatabase(".odx"))
                {
                    this.databaseType = ODXDatabaseType.undefined;
                }
                if ((this.databaseType == ODXDatabaseType.pdx) && !this.IsFileWithExtensionInDatabase(".pdx"))
                {
                    this.databaseType = ODXDatabaseType.undefined;
                }

            }
        }

        private bool IsFileWithExtensionInDatabase(string extension)
        {
            bool result = false;
            // Compares the lowercase extension by prefix, so .odx also matches .odx-d, and stops
            // at the first hit.
            foreach (PmECUDiagnosticsDatabaseFile dbFile in this.activeFileList)
            {
                if (dbFile.Extension.ToLowerInvariant().StartsWith(extension.ToLowerInvariant()))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// encapsulates the IPmECUDiagnosticsDatabaseFiles-Interface
        /// </summary>
        public void RemoveAll()
        {
            this.IsValidAndConfigurable();
            this.diagDeviceAccess.CheckDisconnected();

            // Notifications are switched off during the loop, and a single one is raised at the
            // end.
            this.FireListChangedEvents = false;

            // Walks the dictionary rather than the active list, but flags only entries that are
            // still Valid. Entries removed earlier keep their state, and dirty stays unchanged if
            // no entry was valid.
            foreach (PmECUDiagnosticsDatabaseFile pmDatabaseFile in this.allFilesDictionary.Values)
            {
                if (pmDatabaseFile.Valid)
                {
                    pmDatabaseFile.ModificationType = ModifyOdxFileFlag.Invalid;
                    pmDatabaseFile.Valid = false;
                    this.dirty = true;
                }
            }

            // Every file is now flagged, so the active list is simply cleared and the type reset
            // without checking any extensions.
            this.activeFileList.Clear();
            this.FireListChangedEvents = true;
            this.databaseType = ODXDatabaseType.undefined;

            this.fireListChangedEvent();
        }

        /// <summary>
        /// [Browsable(false)]
        /// used to invalidate a database files obejct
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
                // Only a real change is copied to every file in the dictionary, removed ones
                // included. Setting the same value again leaves the files untouched.
                if (!value.Equals(this.valid))
                {
                    this.valid = value;
                    foreach (PmECUDiagnosticsDatabaseFile pmDatabaseFile in this.allFilesDictionary.Values)
                    {
                        pmDatabaseFile.Valid = value;
                    }
                }
            }
        }

        /// <summary>
        /// Used to check, if parent object is valid and therefore configurable anr wheather the device is disconnected.
        /// In that case, exception is thrown.
        /// </summary>
        private void IsValidAndConfigurable()
        {
            // These checks apply only inside an automation scope, which the COM wrappers below
            // open with AutomationFlag(true). Calls made outside such a scope, such as Remove4GUI
            // calling Remove, skip them.
            if (AutomationFlag.IsAutomated)
            {
                if (!this.valid)
                {
                    // An invalid collection reports RPC_E_DISCONNECTED as the HRESULT to the COM
                    // caller.
                    throw new COMException(torneTec.Common.ManagedResources.Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
                }
                else
                {
                    // For a valid collection, the configurability check is left to
                    // diagDeviceAccess.IsDeviceConfigurable, and its return value is not read
                    // here.
                    this.diagDeviceAccess.IsDeviceConfigurable(true);
                }
            }
       }

       
        /// <summary>
        /// Gets the current connection state of the Diagnostic ECU.
        /// </summary> 
        /// <value>Type: <see cref="torneTec.PlatformManagement.Automation.ConnectionState"/>
        /// <para>The current connection state.</para> </value>
        [Browsable(false)]
        public torneTec.PlatformManagement.Automation.ConnectionState ConnectionState
        {
            get
            {

                // If the state query throws, the property reports disconnected. The property grid's
                // add and remove availability therefore falls back to allowed.
                ConnectionState result = ConnectionState.Disconnected;

                try
                {
                    result = this.diagDeviceAccess.GetConnectionState();
                }
                catch (Exception)
                {
                }

                return result;
            }
        }

        public PmECUDiagnosticsDatabaseFile Item4GUI(string name)
        {
            // Looks a name up in every known file, removed ones included, and answers null for an
            // unknown name.
            PmECUDiagnosticsDatabaseFile file;
            // Keys are lowercase, so any spelling of the name finds the entry.
            this.allFilesDictionary.TryGetValue(name.ToLowerInvariant(), out file);
            return file;
        }

        public void Remove4GUI(PmECUDiagnosticsDatabaseFile file)
        {
            // Files for which IsVarDescRelevantFile is false are removed at once. For the others
            // the wizard helper is asked first, and the file stays when it answers false.
            if (!DiagDeviceExtensionConstants.IsVarDescRelevantFile(file.Extension) ||
               this.wizarPagesHelper.changeValueAlthoughVarDescReloadMayBeNeeded())
            { 
                this.Remove(file); 
            }
        }

        /// <summary>
        /// [Browsable(false)]
        /// Handles the list changed to enable the wizard pages to validate before actual remove/add is done
        /// </summary>
        [Browsable(false)]
        public bool FireListChangedEvents
        {
            get { return this.fireListChangedEvents; }
            set { this.fireListChangedEvents = value; }
        }

        /// <summary>
        /// Handles the list changed event, just active files get notified.
        /// </summary>
        public void fireListChangedEvent()
        {
            // Sorting happens only when notifications are enabled, so during a batch the active
            // list keeps insertion order until the closing call.
            if (this.FireListChangedEvents == true)
            {
                this.activeFileList.Sort(this);
                // Handlers receive this collection as sender and empty event arguments.
                if (this.fListChangedHandlers != null)
                {
                    this.fListChangedHandlers.Invoke(this, new EventArgs());
                }
            }
        }
         

        public void SyncItemsAfterWriteToDevice()
        {
            // Rebuilds the dictionary from the active list alone, so every removed entry is
            // forgotten and each active file is reset to Nothing. A removed file that is added
            // again later becomes a new object flagged Add.
            this.newFileNames.Clear();

            this.allFilesDictionary.Clear();

            foreach (PmECUDiagnosticsDatabaseFile file in this.activeFileList)
            {
                file.ModificationType = ModifyOdxFileFlag.Nothing;
                // Dictionary.Add throws on a repeated key, so the active list must not hold two
                // files whose names differ only in case.
                this.allFilesDictionary.Add(file.Name.ToLowerInvariant(), file);
            }
            this.dirty = false;
        }

        public void UpdateValues(List<PmECUDiagnosticsDatabaseFile> fileListFromDevice)
        {
            // Replaces the whole state with the file list read from the device. Existing objects
            // are reused by name, so other references to them see the new values.
            this.dirty = false;
            this.newFileNames.Clear();

            // valid attribute of pmDbFile has to be set to true otherwise IsValidAndConfigurable throws exception
            Dictionary<string, PmECUDiagnosticsDatabaseFile> oldFileListDictionary = new Dictionary<string, PmECUDiagnosticsDatabaseFile>();
            foreach (PmECUDiagnosticsDatabaseFile dbFile in this.allFilesDictionary.Values)
            {
                dbFile.Valid = true;
                oldFileListDictionary.Add(dbFile.Name.ToLowerInvariant(), dbFile);
                // Every old object ends up invalid. Only those found again in the device list are
                // made valid below, and the rest are dropped.
                dbFile.Valid = false;
            }
            this.allFilesDictionary.Clear();
            this.activeFileList.Clear();
            this.databaseType = ODXDatabaseType.undefined;

            // valid attribute of pmDbFile has to be set to true otherwise IsValidAndConfigurable throws exception
            foreach (PmECUDiagnosticsDatabaseFile dbFile in fileListFromDevice)
            {
                PmECUDiagnosticsDatabaseFile pmDatabaseFile;
                // Matching is by lowercase name, and each match is taken out of the old dictionary
                // so it is reused only once.
                if (oldFileListDictionary.ContainsKey(dbFile.Name.ToLowerInvariant()))
                {
                     pmDatabaseFile = oldFileListDictionary[dbFile.Name.ToLowerInvariant()];
                     oldFileListDictionary.Remove(dbFile.Name.ToLowerInvariant());
                    // SourcePath, Location and Date
                     pmDatabaseFile.UpdateValues(dbFile.SourcePath, dbFile.Date);
                    // set the modification type on the PmECUDiagnosticsDatabaseFile that was in the list, otherwise a "delete" added by the editor will be lost.
                    // the "invalid" state (when deleted in editor) will be replaced by the modification type from the device.
                    // -> delete will not performend but a new add is done, to avoid this the type is set to the correct state here.
                     pmDatabaseFile.ModificationType = dbFile.ModificationType;
                }
                else
                {
                    // A name not seen before takes the device's own object.
                    pmDatabaseFile = dbFile;
                }

                pmDatabaseFile.Valid = true;
                pmDatabaseFile.SetParentFilesCollection(this);
                // Two device entries whose names differ only in case make Dictionary.Add throw.
                this.allFilesDictionary.Add(pmDatabaseFile.Name.ToLowerInvariant(), pmDatabaseFile);                
                // every file that not exist in the device are only in AllFilesList
                if (pmDatabaseFile.ModificationType != ModifyOdxFileFlag.Invalid)
                {
                    this.activeFileList.Add(pmDatabaseFile);
                }

                // Every device file feeds the type detection, including those flagged Invalid, and
                // the first .pdx or .odx extension decides the type.
                this.DetermineDatabaseTypeFromFileExtension(dbFile.Extension);
            }
     
            // A single notification after the rebuild, which also sorts the new active list.
            this.fireListChangedEvent();
        }

        public List<PmECUDiagnosticsDatabaseFile> GetListOfAllFiles()
        {
            List<PmECUDiagnosticsDatabaseFile> fileList = new List<PmECUDiagnosticsDatabaseFile>();
            foreach (PmECUDiagnosticsDatabaseFile file in this.allFilesDictionary.Values)
            {
                // Leaves out an entry only when it is flagged Invalid and its ToString() text is
                // in newFileNames. Entries removed before the last sync stay in the result with
                // their Invalid flag, and active entries are always included.
                if (!(file.ModificationType == ModifyOdxFileFlag.Invalid && this.newFileNames.Contains(file.ToString())))
                {
                    fileList.Add(file);
                }              
               
            }

            return fileList;
        }

        public List<PmECUDiagnosticsDatabaseFile> GetListOfAllFiles4GUI()
        {
            List<PmECUDiagnosticsDatabaseFile> fileList = new List<PmECUDiagnosticsDatabaseFile>();
            foreach (PmECUDiagnosticsDatabaseFile file in this.allFilesDictionary.Values)
            {
                // Unlike GetListOfAllFiles, this returns every known entry, including files added
                // and removed again since the last sync.
                fileList.Add(file);
            }

            return fileList;
        }

        /// <summary>
        /// [Browsable(false)]
        /// used to detect if the device flash is dirty
        /// </summary>
        [Browsable(false)]
        public bool Dirty
        {
            // The setter lets other code clear or force the flag, and the collection itself sets
            // it whenever it changes.
            get { return this.dirty; }
            set { this.dirty = value; }
        }

        /// <summary>
        /// encapsulates the IPropertyGridBaseList interface
        /// </summary>
        public event EventHandler ListChanged
        {
            add
            {
                // Subscribes without a lock: it reads the delegate, combines it with the new
                // handler, and stores the result only if the field still holds what was read.
                // CompareExchange returns the current value, so a mismatch means another thread
                // changed the field, and the loop retries.
                var h = this.fListChangedHandlers;
                EventHandler d;
                do
                {
                    d = h;

                    EventHandler h2 = (EventHandler)Delegate.Combine(d, value);

                    h = Interlocked.CompareExchange(ref fListChangedHandlers, h2, d);
                } while (h != d);
            }

            remove
            {
                // The same retry loop for unsubscribing. Removing a handler that is not subscribed
                // leaves the delegate unchanged.
                var h = this.fListChangedHandlers;
                EventHandler d;
                do
                {
                    d = h;

                    EventHandler h2 = (EventHandler)(Delegate.Remove(d, value));

                    h = Interlocked.CompareExchange(ref fListChangedHandlers, h2, d);
                } while (h != d);
            }
        }


        /// <summary>
        /// Implementation of IComparer interface (for sorting)
        /// </summary>
        /// <param name="x">Object to compare</param>
        /// <param name="y">Object to compare</param>
        /// <returns>-1 if x &lt; y; 0 if x == y; 1 if x &gt; y</returns>
        public int Compare(PmECUDiagnosticsDatabaseFile x, PmECUDiagnosticsDatabaseFile y)
        {
            // 1. Sort by extension
            int compare = string.Compare(x.Extension, y.Extension);
            // string.Compare is culture-sensitive. Example: b.odx sorts before a.pdx because .odx
            // comes before .pdx, and files with equal extensions fall through to the name.
            if (compare != 0)
            {
                return compare;
            }

            // 2. Sort by filename name
            return string.Compare(x.Name, y.Name);
        }

        event EventHandler IProvideAddEx.AddStateChanged
        {
            // Subscriptions are accepted and discarded, so this event is never raised.
            add { }
            remove { }
        }

        [Browsable(false)]
        bool IProvideAddEx.IsAddPossible
        {
            get 
            {
                // Add and remove are offered only while disconnected and while the grid is not shown
                // inside a wizard page.
                return this.ConnectionState == ConnectionState.Disconnected &&
                       !this.diagDeviceAccess.PropertyGridOpenedInWizardPage; 
            }
        }

        void IProvideAdd.Add()
        {
            // Opens the wizard for adding files only when the helper reports the device
            // configurable for wizard pages; otherwise nothing happens.
            if (this.wizarPagesHelper.CheckDeviceIsConfigurableForWizardPages())
            {
                this.wizarPagesHelper.addNewDatabaseFiles(this.database);
            }
        }

        [Browsable(false)]
        bool IProvideRemoveEx.IsRemovePossible
        {
            get
            {
                // The same condition as IsAddPossible.
                return this.ConnectionState == ConnectionState.Disconnected &&
                       !this.diagDeviceAccess.PropertyGridOpenedInWizardPage;
            }
        }

        event EventHandler IProvideRemoveEx.RemoveStateChanged
        {
            add { }
            remove { }
        }

        void IProvideRemove.Remove(int index)
        {
            // The grid index addresses the active list, and the removal goes through the
            // Remove4GUI confirmation.
            this.Remove4GUI(this.activeFileList[index]);
        }

        [Browsable(false)]
        int IPropertyGridBaseList.Count
        {
            // Unlike the public Count, these grid members do not call IsValidAndConfigurable.
            get { return this.activeFileList.Count; }
        }

        object IPropertyGridBaseList.Item(int index)
        {
            return this.activeFileList[index];
        }

        [Browsable(false)]
        Type IPropertyGridBaseList.ListItemType
        {
            get { return typeof(PmECUDiagnosticsDatabaseFile); }
        }


        #region Interface Implementations (called from COM)
    

        int torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.Count
        {
            get
            {

                // Each COM entry below follows one pattern. Off the STA thread, it builds a
                // delegate to this same explicit member by its full name and runs it through
                // m_STAInvoker. On the right thread, it opens an automation scope so
                // IsValidAndConfigurable applies. The name strings must match the explicit member
                // names exactly, or CreateDelegate throws at run time.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> wrappedMethod = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<int>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.get_Count");

                    return m_STAInvoker.Call<int>(wrappedMethod);
                }
                else
                {
                    using (new torneTec.Common.Automation.AutomationFlag(true))
                    {
                        return Count;
                    }
                }
            }
        }

        System.Collections.IEnumerator torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.GetEnumerator()
        {

            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IEnumerator> wrappedMethod = (STAInvoker.STACallWrapper<IEnumerator>)Delegate.CreateDelegate(
                    typeof(STAInvoker.STACallWrapper<IEnumerator>), this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.GetEnumerator");

                return m_STAInvoker.Call<IEnumerator>(wrappedMethod);
            }
            else
            {
                using (new torneTec.Common.Automation.AutomationFlag(true))
                {
                    return this.GetEnumerator();
                }
            }
        }

        torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.Add(string SourcePath)
        {

            if (m_STAInvoker.InvokeRequired)
            {

                STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile, string> wrappedMethod =
                    (STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile, string>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile, string>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.Add");

                return m_STAInvoker.Call<torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile, string>(wrappedMethod, SourcePath);
            }
            else
            {
                using (new torneTec.Common.Automation.AutomationFlag(true))
                {
                    // Mutating calls first read the AppDomain value ConfigurationAllowed. A
                    // two-element array whose first item is false and whose second is a string
                    // blocks the call, with that string as the message. If the second item is not
                    // a string, the call proceeds.
                    object[] aParams = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if ((aParams != null) && (aParams.Length == 2) && (aParams[0] is bool) && (false == (bool)aParams[0]))
                    {
                        string message = aParams[1] as string;

                        if (null != message)
                        {
                            throw new InvalidOperationException(message);
                        }

                    }

                    // The public Add runs inside the automation scope, so its validity check is
                    // enforced for COM callers.
                    return this.Add(SourcePath);

                }
            }
        }

        void torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.AddFilesFromDirectory(string DirectoryPath)
        {

            if (m_STAInvoker.InvokeRequired)
            {

                STAInvoker.STACallWrapperVoid<string> wrappedMethod =
                    (STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapperVoid<string>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.AddFilesFromDirectory");

                m_STAInvoker.Call<string>(wrappedMethod, DirectoryPath);

                return;
            }
            else
            {
                using (new torneTec.Common.Automation.AutomationFlag(true))
                {
                    // The same configuration gate as Add, checked once for the whole directory
                    // rather than per file.
                    object[] aParams = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if ((aParams != null) && (aParams.Length == 2) && (aParams[0] is bool) && (false == (bool)aParams[0]))
                    {
                        string message = aParams[1] as string;

                        if (null != message)
                        {
                            throw new InvalidOperationException(message);
                        }

                    }

                    this.AddFilesFromDirectory(DirectoryPath);

                    return;
                }
            }

        }

        void torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.Remove(object Item)
        {

            if (m_STAInvoker.InvokeRequired)
            {

                STAInvoker.STACallWrapperVoid<object> wrappedMethod =
                    (STAInvoker.STACallWrapperVoid<object>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapperVoid<object>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.Remove");

                m_STAInvoker.Call<object>(wrappedMethod, Item);

                return;
            }
            else
            {
                using (new torneTec.Common.Automation.AutomationFlag(true))
                {

                    // The same configuration gate, applied before Remove.
                    object[] aParams = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if ((aParams != null) && (aParams.Length == 2) && (aParams[0] is bool) && (false == (bool)aParams[0]))
                    {
                        string message = aParams[1] as string;

                        if (null != message)
                        {
                            throw new InvalidOperationException(message);
                        }

                    }

                    this.Remove(Item);

                    return;
                }
            }

        }

        bool torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.Contains(object Item)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool, object> wrappedMethod = (STAInvoker.STACallWrapper<bool, object>)Delegate.CreateDelegate(
                    typeof(STAInvoker.STACallWrapper<bool, object>), this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.Contains");

                return m_STAInvoker.Call<bool, object>(wrappedMethod, Item);
            }
            else
            {
                using (new torneTec.Common.Automation.AutomationFlag(true))
                {
                    // Read-only entries such as Count, GetEnumerator, Contains and Item skip the
                    // configuration gate.
                    return this.Contains(Item);
                }
            }
        }

        torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.Item(object Index)
        {

            if (m_STAInvoker.InvokeRequired)
            {

                STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile, object> wrappedMethod =
                    (STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile, object>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile, object>), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.Item");

                return m_STAInvoker.Call<torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFile, object>(wrappedMethod, Index);
            }
            else
            {

                using (new torneTec.Common.Automation.AutomationFlag(true))
                {
                    return this.Item(Index);
                }
            }
        }

        void torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.RemoveAll()
        {

            if (m_STAInvoker.InvokeRequired)
            {

                STAInvoker.STACallWrapperVoid wrappedMethod =
                    (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapperVoid), this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsDatabaseFiles.RemoveAll");

                m_STAInvoker.Call(wrappedMethod);

                return;
            }
            else
            {

                using (new torneTec.Common.Automation.AutomationFlag(true))
                {

                    // RemoveAll is gated the same way as Add and Remove.
                    object[] aParams = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if ((aParams != null) && (aParams.Length == 2) && (aParams[0] is bool) && (false == (bool)aParams[0]))
                    {
                        string message = aParams[1] as string;

                        if (null != message)
                        {
                            throw new InvalidOperationException(message);
                        }

                    }

                    this.RemoveAll();

                    return;
                }
            }
        }


        #endregion

        /// <summary>
        /// One invoker per collection, created with the object. The COM members ask it whether the
        /// call must be marshalled.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();


        /// <summary>
        /// undefined means no kind has been chosen yet, so the next .pdx or .odx file can set it.
        /// </summary>
        private enum ODXDatabaseType   {undefined, pdx, odx};
    }    
}
