/*
 * Shows the files of a PmECUDiagnosticsDatabase in a grid as one wizard pane, lets the user add,
 * remove and reload them and rename the database, and pushes the result into the database when the
 * wizard moves on. PaneEntered and every user action end in InitData, which rebuilds the grid from
 * database.DatabaseFiles, re-sorts it, recomputes the button states and raises
 * PaneConfigurationChanged. The sort column, sort direction and the show-removed flag live in
 * fields and in int settings kept by wizardPagesHelper; the constructor restores them and the menu
 * and header handlers write them back. IsSwitchToNextPageAllowed commits the typed name and, when
 * files or name changed, runs UpdateFromWizard under a wait state. Each Action cell stores a
 * ModifyOdxFileFlag, which cell formatting draws as an icon with a tooltip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Text;

using torneTec.Common.HelpAccess;
using torneTec.Common.Wizard;
using torneTec.Common.InterfaceDefinitions.Diagnostics;
using torneTec.DiagDevice;
using torneTec.DiagDevice.Messages;

using torneTec.Common.MessageHandler;

namespace torneTec.PlatformObjects.Controls
{
    public partial class DatabaseFilesControl : UserControl, IWizardPane, IWizardPaneFlowControl, IWizardInhibitNextPage, IWizardCaptionStringProvider, IHelpIDSupporter
    {                          
        #region fields           
        
        /// <summary>
        /// Serves both as the ID this pane writes into wizardPagesHelper.ActiveWizardPageID while
        /// it is shown and as the context help ID returned by HelpID.
        /// </summary>
        private const int FilesPageWizardPageID = 11178;
        /// <summary>
        /// Written to ActiveWizardPageID by PaneLeft, so the helper no longer reports this pane as
        /// the active page.
        /// </summary>
        private const int UnknownWizardPageID = 0;

        /// <summary>
        /// Database whose file list the grid mirrors; every add, remove and reload goes through its
        /// DatabaseFiles collection. It stays null with the parameterless constructor, and InitData
        /// then leaves the grid empty.
        /// </summary>
        private PmECUDiagnosticsDatabase database;
        /// <summary>
        /// Supplies the persisted int settings, message display and the wizard-wide flags this pane
        /// updates (ConfigurationChanged, LogicalLinkRelevantChange, ActiveWizardPageID).
        /// </summary>
        private PropertyPages.DiagnosticsWizardPagesHelper wizardPagesHelper;

        /// <summary>
        /// Icons substituted for ModifyOdxFileFlag values in OnFilesGridViewCellFormatting; the
        /// replace icon is the same Reload resource the Reload button shows.
        /// </summary>
        private Bitmap replaceIcon;
        private Bitmap unchangedIcon;
        private Bitmap newIcon;
        private Bitmap deleteIcon;
        
        /// <summary>
        /// True until InitData has copied the database name into the name text box once; Reset sets
        /// it again, so the next InitData overwrites whatever the user had typed.
        /// </summary>
        private bool firstInit;
        /// <summary>
        /// Result of the last IsSwitchToNextPageAllowed check: true when files were dirty or the
        /// name had changed; PaneEntered and Reset clear it.
        /// </summary>
        private bool databaseChanged;

        /// <summary>
        /// Index of the sort column: Action 0, File Name 1, File Type 2, following the order in
        /// which the designer adds the columns. InitData applies it together with sortingType after
        /// every rebuild.
        /// </summary>
        private int sortedColumnIndex;
        private PropertyPages.DiagnosticsWizardPagesHelper.SortingType sortingType;
        
        #endregion fields

        #region constructors

        /// <summary>
        /// Creates the controls and replaces the designer texts with resource strings; no database
        /// is attached by this constructor alone.
        /// </summary>
        public DatabaseFilesControl()
        {
            InitializeComponent();

            firstInit = true;
            databaseChanged = false;

            this.replaceIcon = DiagDeviceExtensionResources.Reload;
            this.unchangedIcon = DiagDeviceExtensionResources.unchangedIcon;
            this.newIcon = DiagDeviceExtensionResources.newIcon;
            this.deleteIcon = DiagDeviceExtensionResources.removeIcon;

            this.FilenameColumn.HeaderText = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_COLUMN_FILENAME;
            this.ExtensionColumn.HeaderText = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_COLUMN_EXTENSION;

            lblODXDBName.Text = DiagDeviceExtensionResources.PROPERTY_DIAG_DATABASE_NAME_DISPLAY_NAME;
            btnImport.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_BTN_IMPORT;
            btnRemove.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_BTN_REMOVE;
            this.btnRemoveAll.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_BTN_REMOVE_ALL;
            this.BtnReload.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_BTN_RELOAD;

            this.stripMenuAddFiles.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_CONTEXT_MENU_ADD_FILES;
            this.stripMenuRemoveFiles.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_CONTEXT_MENU_REMOVE_SELECTED_FILES;
            this.stripMenuRemoveAll.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_CONTEXT_MENU_REMOVE_ALL;

            this.stripMenuSort.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_CONTEXT_MENU_SORT_BY_SUBMENU_TITLE;
            this.stripMenuSortByAction.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_CONTEXT_MENU_SORT_BY_SUBMENU_ITEM_BY_FILEACTION_ASCENDING;
            this.stripMenuSortByActionDescending.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_CONTEXT_MENU_SORT_BY_SUBMENU_ITEM_BY_FILEACTION_DESCENDING;
            this.stripMenuSortByName.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_CONTEXT_MENU_SORT_BY_SUBMENU_ITEM_BY_FILENAME_ASCENDING;
            this.stripMenuSortByNameDescending.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_CONTEXT_MENU_SORT_BY_SUBMENU_ITEM_BY_FILENAME_DESCENDING;
            this.stripMenuSortByType.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_CONTEXT_MENU_SORT_BY_SUBMENU_ITEM_BY_FILETYPE_ASCENDING;
            this.stripMenuSortByTypeDescending.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_CONTEXT_MENU_SORT_BY_SUBMENU_ITEM_BY_FILETYPE_DESCENDING;

            this.stripMenuShowRemoved.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_CONTEXT_MENU_SHOW_REMOVED_FILES;
            this.stripMenuReload.Text = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_CONTEXT_MENU_RELOAD_FILES;

            // The designer leaves Remove all and Reload enabled; they are switched off here so no
            // action is offered before ButtonsEnabledCheck has looked at a selection and at the
            // database.
            this.btnRemoveAll.Enabled = false;
            this.BtnReload.Enabled = false;
            this.btnRemove.Enabled = false;
        }

        /// <summary>
        /// Attaches the database and helper, restores the persisted view settings and fills the
        /// grid. The helper is used right away, so it must not be null.
        /// </summary>
        public DatabaseFilesControl(PmECUDiagnosticsDatabase database, PropertyPages.DiagnosticsWizardPagesHelper wizardPagesHelper)
            : this()
        {
            this.database = database;
            this.wizardPagesHelper = wizardPagesHelper;

            // Stored 1 means removed files are shown; any other value, including the default 0,
            // hides them. Changing Checked raises CheckStateChanged, which the designer wires to
            // OnStripMenuClick, so turning it on here already writes the setting and runs InitData
            // once before the sort settings below are read.
            this.stripMenuShowRemoved.Checked = (this.wizardPagesHelper.ReadIntConfigurationValue("DatabaseFilesControlShowRemovedFiles", 0) == 1);
            // With nothing stored, the list sorts ascending on the File Name column.
            this.sortingType = (PropertyPages.DiagnosticsWizardPagesHelper.SortingType)this.wizardPagesHelper.ReadIntConfigurationValue("DatabaseFilesControlSortingType", (int)PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING);
            this.sortedColumnIndex = this.wizardPagesHelper.ReadIntConfigurationValue("DatabaseFilesControlSortingColumnIndex", this.FilenameColumn.Index);

            // Checks the one sort menu item that matches the restored column and direction; any
            // index other than Action or File Type maps to the name items. Example: stored index 2
            // with DESCENDING checks stripMenuSortByTypeDescending, and index 1 with ASCENDING
            // checks stripMenuSortByName.
            if (this.sortedColumnIndex == this.ActionColumn.Index)
            {
                if (this.sortingType == PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING)
                {
                    this.stripMenuSortByAction.Checked = true;
                }
                else
                {
                    this.stripMenuSortByActionDescending.Checked = true;
                }
            }
            else if (this.sortedColumnIndex == this.ExtensionColumn.Index)
            {
                if (this.sortingType == PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING)
                {
                    this.stripMenuSortByType.Checked = true;
                }
                else
                {
                    this.stripMenuSortByTypeDescending.Checked = true;
                }
            }
            else
            {
                if (this.sortingType == PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING)
                {
                    this.stripMenuSortByName.Checked = true;
                }
                else
                {
                    this.stripMenuSortByNameDescending.Checked = true;
                }
            }

            // First fill keeps no selection, so the first row ends up selected if any file is
            // listed.
            InitData(false);
        }
        #endregion constructors

        #region methods

        /// <summary>
        /// Fills the file list from the database, optionally keeping the current selection,
        /// and notifies listeners that the pane configuration changed.
        /// </summary>
        /// <param name="keepSelection">true to restore the selected rows after reloading the list</param>
        public void InitData(bool keepSelection)
        {
            if (this.database != null)
            {
                PmECUDiagnosticsDatabaseFiles databaseFiles = this.database.DatabaseFiles;
                // Names of the rows selected before the rebuild; rows are matched back by file
                // name because the grid is cleared and refilled below.
                HashSet<string> selectedFileNames = new HashSet<string>();

                if (keepSelection)
                {
                    foreach (DataGridViewRow row in this.filesGridView.Rows)
                    {
                        if (row.Selected)
                        {
                            selectedFileNames.Add(row.Cells[this.FilenameColumn.Index].Value.ToString());
                        }
                    }
                }

                this.filesGridView.Rows.Clear();

                // Each listed file becomes one row of ModificationType flag, name and extension;
                // the flag is the Action cell's stored value and is only drawn as an icon at
                // formatting time.
                List<PmECUDiagnosticsDatabaseFile> files = databaseFiles.GetListOfAllFiles4GUI();
                foreach (PmECUDiagnosticsDatabaseFile file in files)
                {
                    if (file.Valid)
                    {
                        int rowIndex = this.filesGridView.Rows.Add(file.ModificationType, file.Name, file.Extension);
                        this.filesGridView.Rows[rowIndex].Selected = selectedFileNames.Contains(file.Name);
                    }
                    else if (this.stripMenuShowRemoved.Checked)
                    {
                        // Valid is set to true only while ModificationType is read and is set back
                        // to false afterwards, the value it had on entering this branch.
                        file.Valid = true;

                        // Among invalid files, only those flagged Invalid (removed) are listed, even with
                        // "show removed" on.
                        if (file.ModificationType == ModifyOdxFileFlag.Invalid)
                        {
                            int rowIndex = this.filesGridView.Rows.Add(file.ModificationType, file.Name, file.Extension);
                            this.filesGridView.Rows[rowIndex].Selected = selectedFileNames.Contains(file.Name);
                        }

                        file.Valid = false;
                    }
                }

                // Clearing and refilling leaves rows in the order GetListOfAllFiles4GUI returned,
                // so the remembered column and direction are applied again; sortedColumnIndex must
                // name an existing column (0 to 2).
                this.filesGridView.Sort(this.filesGridView.Columns[this.sortedColumnIndex],
                    (this.sortingType == PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING) ? ListSortDirection.Ascending : ListSortDirection.Descending);

                // The database name reaches the text box only on the first fill after construction
                // or Reset, so later rebuilds keep what the user typed.
                if (this.firstInit)
                {
                    this.dbNameTextBox.Text = this.database.Name;
                    this.firstInit = false;
                }

                // With no remembered names, any selection the grid made while rows were added is
                // cleared and the first row, if present, is selected. The test is on the
                // remembered names, not on the rows: when names were remembered but none of them
                // is listed any more, rows keep the selection the loop gave them.
                if (selectedFileNames.Count == 0)
                {
                    foreach (DataGridViewRow row in this.filesGridView.Rows)
                    {
                        row.Selected = false;
                    }

                    if (this.filesGridView.Rows.Count > 0)
                    {
                        this.filesGridView.Rows[0].Selected = true;
                    }
                }
            }

            // Button states and the PaneConfigurationChanged notification follow every rebuild, so
            // callers of InitData do not update them separately.
            ButtonsEnabledCheck();

            if (PaneConfigurationChanged != null)
            {
                PaneConfigurationChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Lets the helper add files to the database, passing the parent window's handle, then
        /// rebuilds the list; Parent must be set. The name text box is saved and restored because
        /// InitData overwrites it while firstInit is still true, which would drop a name typed
        /// before the first fill.
        /// </summary>
        private void AddFiles()
        {
            this.wizardPagesHelper.addNewDatabaseFiles(this.database, this.Parent.Handle);
            string databaseName = this.dbNameTextBox.Text;
            InitData(false);
            this.dbNameTextBox.Text = databaseName;
        }

        private void OnImportButtonClick(object sender, EventArgs e)
        {
            AddFiles();
        }

        /// <summary>
        /// Removes each selected file that DatabaseFiles still contains. A file whose extension
        /// IsVarDescRelevantFile accepts is removed only if
        /// changeValueAlthoughVarDescReloadMayBeNeeded returns true, and that call is made once per
        /// such file; other files skip it because || stops at its first operand.
        /// </summary>
        private void RemoveSelectedFiles()
        {
            DataGridViewSelectedRowCollection selectedRows = this.filesGridView.SelectedRows;

            foreach (DataGridViewRow row in selectedRows)
            {
                string filename = row.Cells[this.FilenameColumn.Index].Value.ToString();

                if (this.database.DatabaseFiles.Contains(filename))
                {
                    if (!DiagDeviceExtensionConstants.IsVarDescRelevantFile(this.database.DatabaseFiles.Item(filename).Extension)
                        || this.wizardPagesHelper.changeValueAlthoughVarDescReloadMayBeNeeded())
                    {
                        this.database.DatabaseFiles.Remove(filename);
                    }
                }
            }

            // With removed files shown, the removed rows stay in the list, so the selection is
            // kept; with them hidden, the rebuild starts from the first row instead.
            InitData(this.stripMenuShowRemoved.Checked);
        }

        private void OnRemoveButtonClick(object sender, EventArgs e)
        {
            RemoveSelectedFiles();
        }

        /// <summary>
        /// Shows the details of the last row in SelectedRows. When Item4GUI finds no file for that
        /// name, the detail box is cleared instead.
        /// </summary>
        private void OnFileSelectionChanged(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection selectedRows = this.filesGridView.SelectedRows;

            if (selectedRows.Count > 0 && selectedRows[selectedRows.Count - 1].Cells[this.FilenameColumn.Index].Value != null)
            {
                DataGridViewRow lastSelectedRow = selectedRows[selectedRows.Count - 1];
                string filename = lastSelectedRow.Cells[this.FilenameColumn.Index].Value.ToString();
                PmECUDiagnosticsDatabaseFile file = this.database.DatabaseFiles.Item4GUI(filename);

                if (file != null)
                {
                    // Valid is forced to true only while the details are read and is then put
                    // back, so showing details leaves the file's state as it was.
                    bool wasValid = file.Valid;
                    file.Valid = true;

                    StringBuilder details = new StringBuilder();
                    // Lines are separated by CRLF, which the multiline TextBox needs to break
                    // lines; the tabs line up the values after labels of different length.
                    details.Append(DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_DETAILS_FILENAME).Append(":\t").Append(file.Name).Append("\r\n");
                    details.Append(DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_DETAILS_FILEPATH).Append(":\t").Append(file.SourcePath).Append("\r\n");
                    details.Append(DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_DETAILS_FILEDATE).Append(":\t\t").Append(file.Date).Append("\r\n");
                    details.Append(DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_DETAILS_FILETYPE).Append(":\t\t").Append(file.Extension);

                    this.fileDetailTextBox.Text = details.ToString();
                    file.Valid = wasValid;

                    ButtonsEnabledCheck();
                }
                else
                {
                    this.fileDetailTextBox.Text = string.Empty;

                    if (this.filesGridView.SelectedRows.Count == 0)
                    {
                        this.btnRemove.Enabled = false;
                        this.BtnReload.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Derives the button states from the selection and the file count. Reload needs any
        /// selected row; Remove needs at least one selected file that is Valid, so selecting only
        /// rows shown as removed leaves Remove off and Reload on. Remove all needs
        /// DatabaseFiles.Count above zero.
        /// </summary>
        private void ButtonsEnabledCheck()
        {
            DataGridViewSelectedRowCollection selectedRows = this.filesGridView.SelectedRows;

            if (selectedRows.Count == 0)
            {
                this.btnRemove.Enabled = false;
                this.BtnReload.Enabled = false;
            }
            else
            {
                this.BtnReload.Enabled = true;

                bool validFileSelected = false;
                // Scanning stops at the first Valid file, since one is enough to enable Remove.
                foreach (DataGridViewRow row in selectedRows)
                {
                    PmECUDiagnosticsDatabaseFile file = this.database.DatabaseFiles.Item4GUI(row.Cells[this.FilenameColumn.Index].Value.ToString());
                    if (file.Valid)
                    {
                        validFileSelected = true;
                        break;
                    }
                }

                this.btnRemove.Enabled = validFileSelected;
            }

            this.btnRemoveAll.Enabled = this.database.DatabaseFiles.Count > 0;
        }

        private void OnShowRemovedCheckBoxCheckChanged(object sender, EventArgs e)
        {
            InitData(false);
        }

        private void DatabaseFilesControl_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unlike RemoveSelectedFiles, a single call to changeValueAlthoughVarDescReloadMayBeNeeded
        /// covers the whole collection and is made whatever the file types are; when it returns
        /// false nothing is removed and the list is not rebuilt.
        /// </summary>
        private void removeAll()
        {
            if (this.wizardPagesHelper.changeValueAlthoughVarDescReloadMayBeNeeded())
            {
                this.database.DatabaseFiles.RemoveAll();
                InitData(false);
            }
        }

        private void btnRemoveAll_Click(object sender, EventArgs e)
        {
            removeAll();
        }

        /// <summary>
        /// Sets the active wizard page ID and initializes the control.
        /// </summary>
        public void PaneEntered()
        {
            // Each visit starts with no recorded change; IsSwitchToNextPageAllowed sets the flag
            // again when the wizard tries to move on.
            this.databaseChanged = false;

            wizardPagesHelper.ActiveWizardPageID = FilesPageWizardPageID;

            this.fileDetailTextBox.Text = "";

            // Leaving the wait state first re-enables the controls IsSwitchToNextPageAllowed may
            // have disabled. It also enables Remove and Reload without looking at the selection,
            // and InitData afterwards sets them right through ButtonsEnabledCheck.
            this.returnFromWaitState();
            this.InitData(false);
        }


        /// <summary>
        /// Resets the cursor and unsets the active wizard page.
        /// </summary>
        public void PaneLeft()
        {
            // Parent must be set; its cursor may still show the wait cursor set by showWaitState.
            this.Parent.Cursor = Cursors.Default;

            wizardPagesHelper.ActiveWizardPageID = UnknownWizardPageID;
        }

        public void WizardCanceled()
        {
            // Folds the files' Dirty state into ConfigurationChanged with ||, so an earlier true
            // is never cleared here.
            wizardPagesHelper.ConfigurationChanged = wizardPagesHelper.ConfigurationChanged || database.DatabaseFiles.Dirty;
        }

        public void WizardFinished()
        {
        }

        /// <summary>
        /// Gets the caption string of the control
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), XmlIgnore()]
        public string CaptionString
        {
            get
            {
                return DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_TITLE_WIZARD_PAGE;
            }
        }
        
        /// <summary>
        /// Gets the help ID required to support context sensitive help.
        /// </summary>
        [XmlIgnore]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HelpID
        {
            get
            {
                // Same ID that PaneEntered sets as the active wizard page.
                return FilesPageWizardPageID;
            }
        }

        /// <summary>
        /// Occurs when the pane configuration changed.
        /// </summary>
        public event EventHandler PaneConfigurationChanged;

        /// <summary>
        /// Gets a value representing if the configuration of the pane is complete.
        /// As long as this value is false the finish button will be disabled.
        /// </summary>      
        public bool PaneConfigurationComplete
        {
            get 
            {
                // Zero files gives false, any file count above zero gives true.
                return this.database.DatabaseFiles.Count > 0 ;
            }
        }
        
        /// <summary>
        /// Returns true, if the database has been changed 
        /// by this DatabaseFilesControl, else false.
        /// 
        /// </summary>
        public bool DatabaseChanged 
        { 
            get 
            {
                return this.databaseChanged;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a configuration of the pane is complete to allow switching to the next
        /// wizard page.
        /// True to indicate that the configuration of the pane is complete to allow switching to the next
        /// wizard page; false to inhibit switching to the next wizard page.
        /// </summary>
        public bool IsSwitchToNextPageAllowed 
        {
            get
            {
                // This getter has side effects: it commits the typed name, may push all changes
                // into the database through UpdateFromWizard and updates the helper's flags. A
                // rejected name returns false before anything else is touched.
                if (!this.SetDBName())
                {
                    return false;
                }

                // Recomputed on every call, so a later check with nothing dirty clears an earlier
                // true.
                this.databaseChanged = this.database.DatabaseFiles.Dirty || this.database.DatabaseNameChanged;

                // On success this getter does not leave the wait state; PaneEntered does so on the
                // next visit and PaneLeft resets the parent's cursor.
                if (this.databaseChanged)
                {
                    this.showWaitState();
                    // ConfigurationChanged can only be raised here, never cleared, while
                    // LogicalLinkRelevantChange is overwritten with the current Dirty state.
                    this.wizardPagesHelper.ConfigurationChanged = this.wizardPagesHelper.ConfigurationChanged || this.database.DatabaseFiles.Dirty || this.database.DatabaseNameChanged;
                    this.wizardPagesHelper.LogicalLinkRelevantChange = this.database.DatabaseFiles.Dirty;

                    // A failed update returns false and leaves the wait state so the user can keep
                    // editing the list.
                    if (!this.database.UpdateFromWizard())
                    {
                        returnFromWaitState();
                        return false;
                    }
                }

                // The vehicle check runs whether or not anything changed, so a database without
                // vehicles never lets the wizard move on; the wait state is left only if this call
                // entered it.
                if (this.database.VehicleSelection.Vehicles.Count == 0)
                {
                    IDS_ERROR_NO_VI_FOR_ODX messageNoVehicle = new IDS_ERROR_NO_VI_FOR_ODX();
                    this.wizardPagesHelper.showErrorMessage(messageNoVehicle);
                    if (this.databaseChanged)
                    {
                        returnFromWaitState();
                    }

                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Disables every input and shows the wait cursor on the control, its parent and the main
        /// child controls while the database update runs; Parent must be set.
        /// </summary>
        private void showWaitState()
        {
            this.Cursor = Cursors.WaitCursor;
            this.dbNameTextBox.Cursor = Cursors.WaitCursor;
            this.fileDetailTextBox.Cursor = Cursors.WaitCursor;
            this.filesGridView.Cursor = Cursors.WaitCursor;

            this.dbNameTextBox.Enabled = false;
            this.fileDetailTextBox.Enabled = false;
            this.filesGridView.Enabled = false;
            this.btnImport.Enabled = false;
            this.btnRemove.Enabled = false;
            this.btnRemoveAll.Enabled = false;
            this.BtnReload.Enabled = false;

            this.Parent.Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// Undoes showWaitState: all controls enabled and default cursors. Remove and Reload are
        /// enabled whatever the selection, so callers that need correct states run
        /// ButtonsEnabledCheck afterwards.
        /// </summary>
        private void returnFromWaitState()
        {
            this.Cursor = Cursors.Default;

            this.dbNameTextBox.Enabled = true;
            this.dbNameTextBox.Cursor = Cursors.Default;
            this.fileDetailTextBox.Enabled = true;
            this.fileDetailTextBox.Cursor = Cursors.Default;
            this.filesGridView.Enabled = true;
            this.filesGridView.Cursor = Cursors.Default;
            this.btnImport.Enabled = true;
            this.btnRemove.Enabled = true;
            this.btnRemoveAll.Enabled = true;
            this.BtnReload.Enabled = true;

            this.Parent.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Suppresses painting of the focus rectangle of the rows.
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">any arguments to the event</param>
        private void filesGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            e.PaintParts &= ~DataGridViewPaintParts.Focus;
        }
        #endregion methods

        #region event handlers

        /// <summary>
        /// Commits the name text box to database.Name when it differs. Returns true when the name
        /// is unchanged or accepted; an empty name, or one whose setter throws ArgumentException,
        /// shows IDS_ERROR_ODX_DATABASE_NAME_INVALID, puts the current name back into the box,
        /// selects it for retyping and returns false.
        /// </summary>
        private bool SetDBName()
        {
            string name = this.dbNameTextBox.Text;

            // String equality here is ordinal and case-sensitive, so "ODX DB" against "odx db"
            // counts as a new name and goes to the setter.
            if (!name.Equals(this.database.Name))
            {
                if (this.dbNameTextBox.Text.Length == 0)
                {
                    IDS_ERROR_ODX_DATABASE_NAME_INVALID messageInvalidChars = new IDS_ERROR_ODX_DATABASE_NAME_INVALID(this.dbNameTextBox.Text);
                    this.wizardPagesHelper.showErrorMessage(messageInvalidChars);
                    this.dbNameTextBox.Text = this.database.Name;
                    this.dbNameTextBox.SelectAll();
                    return false;
                }
                try
                {
                    // The setter is where the name is validated; ArgumentException and its derived
                    // types such as ArgumentNullException are caught below, any other exception is
                    // not.
                    this.database.Name = name;
                    return true;
                }
                catch (ArgumentException)
                {
                    IDS_ERROR_ODX_DATABASE_NAME_INVALID messageInvalidChars = new IDS_ERROR_ODX_DATABASE_NAME_INVALID(this.dbNameTextBox.Text);
                    this.wizardPagesHelper.showErrorMessage(messageInvalidChars);
                    this.dbNameTextBox.Text = this.database.Name;
                    this.dbNameTextBox.SelectAll();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Insert or the numeric keypad's plus adds files; Delete or the keypad's minus removes the
        /// selection. Both tests are independent ifs on KeyUp, so the action runs when the key is
        /// released.
        /// </summary>
        void OnFilesGridViewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Insert || e.KeyCode == Keys.Add)
            {
                AddFiles();
            }

            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Subtract)
            {
                RemoveSelectedFiles();
            }
        }

        /// <summary>
        /// Turns the ModifyOdxFileFlag stored in an Action cell into an icon and a tooltip at
        /// display time. Only e.Value is replaced, so the cell's stored value stays the flag; flags
        /// outside the four cases below are left as they are.
        /// </summary>
        void OnFilesGridViewCellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == ActionColumn.Index && e.Value is ModifyOdxFileFlag)
            {
                ModifyOdxFileFlag modifyFlag = (ModifyOdxFileFlag)e.Value;
                DataGridViewCell cell = this.filesGridView[e.ColumnIndex, e.RowIndex];

                switch (modifyFlag)
                {
                    case ModifyOdxFileFlag.Add:
                        cell.ToolTipText = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_FILE_ACTION_ADD_TOOL_TIP;
                        e.Value = this.newIcon;
                        break;

                    case ModifyOdxFileFlag.AddAndExisting:
                        cell.ToolTipText = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_FILE_ACTION_REPLACE_TOOL_TIP;
                        e.Value = this.replaceIcon;
                        break;

                    case ModifyOdxFileFlag.Invalid:
                        cell.ToolTipText = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_FILE_ACTION_REMOVE_TOOL_TIP;
                        e.Value = this.deleteIcon;
                        break;

                    case ModifyOdxFileFlag.Nothing:
                        cell.ToolTipText = DiagDeviceExtensionResources.ODX_DATABASE_CONTROL_FILE_ACTION_NONE_TOOL_TIP;
                        e.Value = this.unchangedIcon;
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// One handler for all context menu items; sender is compared with each item in turn. The
        /// designer wires stripMenuShowRemoved through CheckStateChanged instead of Click, so that
        /// branch runs whenever its check mark changes, including when the constructor restores it.
        /// </summary>
        void OnStripMenuClick(object sender, EventArgs e)
        {
            if (sender.Equals(this.stripMenuAddFiles))
            {
                AddFiles();
            }

            if (sender.Equals(this.stripMenuRemoveAll))
            {
                removeAll();
            }

            if (sender.Equals(this.stripMenuRemoveFiles))
            {
                RemoveSelectedFiles();
            }

            if (sender.Equals(this.stripMenuShowRemoved))
            {
                // The check state has already changed when this runs, so the stored 1 or 0 matches
                // what is now visible; the list is then rebuilt without keeping the selection.
                this.wizardPagesHelper.WriteIntConfigurationValue("DatabaseFilesControlShowRemovedFiles", (this.stripMenuShowRemoved.Checked) ? 1 : 0);
                InitData(false);
            }

            // Each sort branch does the same steps: persist column index and direction, clear the
            // five other sort items, update the fields InitData uses, and sort the grid now.
            // CheckOnClick toggles the clicked item itself before Click is raised, so clicking an
            // already checked item unchecks it while the sort is still applied.
            if (sender.Equals(this.stripMenuSortByAction))
            {
                this.wizardPagesHelper.WriteIntConfigurationValue("DatabaseFilesControlSortingColumnIndex", this.ActionColumn.Index);
                this.wizardPagesHelper.WriteIntConfigurationValue("DatabaseFilesControlSortingType", (int)PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING);

                this.stripMenuSortByActionDescending.Checked = false;
                this.stripMenuSortByName.Checked = false;
                this.stripMenuSortByNameDescending.Checked = false;
                this.stripMenuSortByType.Checked = false;
                this.stripMenuSortByTypeDescending.Checked = false;

                this.sortedColumnIndex = this.ActionColumn.Index;
                this.sortingType = PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING;

                this.filesGridView.Sort(this.ActionColumn, ListSortDirection.Ascending);
            }

            if (sender.Equals(this.stripMenuSortByName))
            {
                this.wizardPagesHelper.WriteIntConfigurationValue("DatabaseFilesControlSortingColumnIndex", this.FilenameColumn.Index);
                this.wizardPagesHelper.WriteIntConfigurationValue("DatabaseFilesControlSortingType", (int)PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING);

                this.stripMenuSortByActionDescending.Checked = false;
                this.stripMenuSortByAction.Checked = false;
                this.stripMenuSortByNameDescending.Checked = false;
                this.stripMenuSortByType.Checked = false;
                this.stripMenuSortByTypeDescending.Checked = false;

                this.sortedColumnIndex = this.FilenameColumn.Index;
                this.sortingType = PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING;

                this.filesGridView.Sort(this.FilenameColumn, ListSortDirection.Ascending);
            }

            if (sender.Equals(this.stripMenuSortByType))
            {
                this.wizardPagesHelper.WriteIntConfigurationValue("DatabaseFilesControlSortingColumnIndex", this.ExtensionColumn.Index);
                this.wizardPagesHelper.WriteIntConfigurationValue("DatabaseFilesControlSortingType", (int)PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING);

                this.stripMenuSortByActionDescending.Checked = false;
                this.stripMenuSortByName.Checked = false;
                this.stripMenuSortByNameDescending.Checked = false;
                this.stripMenuSortByAction.Checked = false;
                this.stripMenuSortByTypeDescending.Checked = false;

                this.sortedColumnIndex = this.ExtensionColumn.Index;
                this.sortingType = PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING;

                this.filesGridView.Sort(this.ExtensionColumn, ListSortDirection.Ascending);
            }
           
            if (sender.Equals(this.stripMenuSortByActionDescending))
            {
                this.wizardPagesHelper.WriteIntConfigurationValue("DatabaseFilesControlSortingColumnIndex", this.ActionColumn.Index);
                this.wizardPagesHelper.WriteIntConfigurationValue("DatabaseFilesControlSortingType", (int)PropertyPages.DiagnosticsWizardPagesHelper.SortingType.DESCENDING);

                this.stripMenuSortByAction.Checked = false;
                this.stripMenuSortByName.Checked = false;
                this.stripMenuSortByNameDescending.Checked = false;
                this.stripMenuSortByType.Checked = false;
                this.stripMenuSortByTypeDescending.Checked = false;

                this.sortedColumnIndex = this.ActionColumn.Index;
                this.sortingType = PropertyPages.DiagnosticsWizardPagesHelper.SortingType.DESCENDING;

                this.filesGridView.Sort(this.ActionColumn, ListSortDirection.Descending);
            }

            if (sender.Equals(this.stripMenuSortByNameDescending))
            {
                this.wizardPagesHelper.WriteIntConfigurationValue("DatabaseFilesControlSortingColumnIndex", this.FilenameColumn.Index);
                this.wizardPagesHelper.WriteIntConfigurationValue("DatabaseFilesControlSortingType", (int)PropertyPages.DiagnosticsWizardPagesHelper.SortingType.DESCENDING);

                this.stripMenuSortByActionDescending.Checked = false;
                this.stripMenuSortByName.Checked = false;
                this.stripMenuSortByAction.Checked = false;
                this.stripMenuSortByType.Checked = false;
                this.stripMenuSortByTypeDescending.Checked = false;

                this.sortedColumnIndex = this.FilenameColumn.Index;
                this.sortingType = PropertyPages.DiagnosticsWizardPagesHelper.SortingType.DESCENDING;

                this.filesGridView.Sort(this.FilenameColumn, ListSortDirection.Descending);
            }

            if (sender.Equals(this.stripMenuSortByTypeDescending))
            {
                // Same steps as the other sort branches, only with the menu items cleared before
                // the settings are written; the order does not change the result.
                this.stripMenuSortByActionDescending.Checked = false;
                this.stripMenuSortByName.Checked = false;
                this.stripMenuSortByNameDescending.Checked = false;
                this.stripMenuSortByType.Checked = false;
                this.stripMenuSortByAction.Checked = false;
                this.wizardPagesHelper.WriteIntConfigurationValue("DatabaseFilesControlSortingColumnIndex", this.ExtensionColumn.Index);
                this.wizardPagesHelper.WriteIntConfigurationValue("DatabaseFilesControlSortingType", (int)PropertyPages.DiagnosticsWizardPagesHelper.SortingType.DESCENDING);

                this.sortedColumnIndex = this.ExtensionColumn.Index;
                this.sortingType = PropertyPages.DiagnosticsWizardPagesHelper.SortingType.DESCENDING;

                this.filesGridView.Sort(this.ExtensionColumn, ListSortDirection.Descending);
            }
            if(sender.Equals(this.stripMenuReload))
            {
                this.ReloadFiles();
            }
        }
        
        /// <summary>
        /// Checks if the database is in a state that a VarDesc reload will be done at 
        /// export time. If yes, tell wizardPagesHelper the warning message, returns true if user
        /// selects "OK", false if user selects "CANCEL".
        /// </summary>
        /// <returns>true - user has decided to change value, false - user canceled</returns>
        private bool CheckIfReloadAllowed()
        {
            bool retVal;

            // isVariantPart records that a VarDesc-relevant file was seen, which also keeps the
            // question from being asked more than once; changeValue holds its answer.
            bool isVariantPart = false;
            bool changeValue = false;

            foreach (DataGridViewRow row in this.filesGridView.SelectedRows)
            {
                string filename = row.Cells[this.FilenameColumn.Index].Value.ToString();
                PmECUDiagnosticsDatabaseFile file = this.database.DatabaseFiles.Item4GUI(filename);

                bool wasValidBeforeCheck = true;
                
                // A file not marked Valid is switched to Valid only for the checks below.
                // wasValidBeforeCheck records the state to put back.
                if (!file.Valid)
                {
                    file.Valid = true;
                    wasValidBeforeCheck = false;
                }

                if (DiagDeviceExtensionConstants.IsVarDescRelevantFile(file.Extension) && !isVariantPart) 
                {
                    changeValue = this.wizardPagesHelper.changeValueAlthoughVarDescReloadMayBeNeeded();
                    isVariantPart = true;
                }

                // This restores the file's earlier Valid state. A file that entered as invalid
                // gets false back (wasValidBeforeCheck false), and a valid one gets true. So the
                // method leaves the database flags as it found them.
                file.Valid = wasValidBeforeCheck;

                // Once a relevant file has been declined no later file can change the result, so
                // the scan ends.
                if (isVariantPart && !changeValue)
                {
                    break;
                }
            }

            // Allowed when no selected file is VarDesc-relevant or when the one question asked
            // returned true. Example: three selected files, the second relevant and declined: the
            // loop stops there and the result is false; with none relevant no question is asked
            // and the result is true.
            retVal = changeValue ||
                !isVariantPart;

            return retVal;
        }

        /// <summary>
        /// Re-imports each selected file from its SourcePath through DatabaseFiles.Add once
        /// CheckIfReloadAllowed agrees, collects one message per file, shows them under a summary
        /// and rebuilds the list keeping the selection.
        /// </summary>
        private void ReloadFiles()
        {
            if (this.filesGridView.SelectedRows.Count > 0)
            {
                DataGridViewSelectedRowCollection rows = this.filesGridView.SelectedRows;

                // Counted before the loop; the summary compares the number of successes against
                // it.
                int numberOfFiles = rows.Count;
                int reloadsSuccessful = 0;

                List<BaseMessage> messages = new List<BaseMessage>();

                if (this.CheckIfReloadAllowed())
                {
                    foreach (DataGridViewRow row in rows)
                    {
                        string filename = row.Cells[this.FilenameColumn.Index].Value.ToString();
                        PmECUDiagnosticsDatabaseFile file = this.database.DatabaseFiles.Item4GUI(filename);

                        // A file shown as removed is made Valid before being re-added, and this is
                        // not undone whatever the reload below does.
                        if (!file.Valid)
                        {
                            file.Valid = true;
                        }

                        // A missing source file is reported with its path and is not counted as a
                        // success. Only ArgumentException from Add is caught and reported; any
                        // other exception ends ReloadFiles without a summary.
                        if (File.Exists(file.SourcePath))
                        {
                            try
                            {
                                this.database.DatabaseFiles.Add(file.SourcePath);
                                reloadsSuccessful++;
                                IDS_FILE_RELOAD_SUCCESSFUL message = new IDS_FILE_RELOAD_SUCCESSFUL(file.Name);
                                messages.Add(message);
                            }
                            catch (System.ArgumentException e)
                            {
                                IDS_FILE_RELOAD_FAILED_BECAUSE_OF_ERROR message = new IDS_FILE_RELOAD_FAILED_BECAUSE_OF_ERROR(file.Name, e.Message);
                                messages.Add(message);
                            }
                        }
                        else
                        {
                            IDS_FILE_RELOAD_FAILED message = new IDS_FILE_RELOAD_FAILED(file.Name, file.SourcePath);
                            messages.Add(message);
                        }

                    }
                    BaseMessage supportMessage = null;
                    // Example: 3 selected and 2 reloaded gives IDS_FILE_RELOAD_FAILED_SUMMARY(2,
                    // 3); 3 of 3 gives IDS_FILE_RELOAD_SUMMARY(3, 3).
                    if (reloadsSuccessful < numberOfFiles)
                    {
                        supportMessage = new IDS_FILE_RELOAD_FAILED_SUMMARY(reloadsSuccessful, numberOfFiles);
                    }
                    else
                    {
                        supportMessage = new IDS_FILE_RELOAD_SUMMARY(reloadsSuccessful, numberOfFiles);
                    }
                    this.wizardPagesHelper.ShowMessageTree(supportMessage, messages);
                    // Keeps the selection so the reloaded rows stay highlighted after the rebuild.
                    this.InitData(true);
                }
            }
        }

        private void OnReloadButtonClick(object sender, EventArgs e)
        {
            this.ReloadFiles();
        }

        /// <summary>
        /// Resets the DatabaseFileControl.
        /// </summary>
        public void Reset()
        {
            // The next InitData copies the database name into the text box again.
            this.firstInit = true;
            this.databaseChanged = false;
        }

        /// <summary>
        /// Updates the remembered sort from a header click and mirrors it in the context menu.
        /// Clicking the sorted column flips the direction; any other column starts ascending.
        /// Example: File Name ascending, click File Name gives descending, then click File Type
        /// gives File Type ascending. This handler does not call Sort; InitData applies the stored
        /// choice on its next rebuild, and the constructor restores it from the settings.
        /// </summary>
        private void OnColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (this.sortedColumnIndex == e.ColumnIndex)
            {
                if (this.sortingType == PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING)
                {
                    this.sortingType = PropertyPages.DiagnosticsWizardPagesHelper.SortingType.DESCENDING;
                }
                else
                {
                    this.sortingType = PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING;
                }
            }
            else
            {
                this.sortingType = PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING;
            }

            this.sortedColumnIndex = e.ColumnIndex;
            this.wizardPagesHelper.WriteIntConfigurationValue("DatabaseFilesControlSortingColumnIndex", this.sortedColumnIndex);
            this.wizardPagesHelper.WriteIntConfigurationValue("DatabaseFilesControlSortingType", (int)this.sortingType);

            // Exactly one of the six sort items ends up checked, matching the new column and
            // direction.
            if (this.sortedColumnIndex == this.ActionColumn.Index)
            {
                this.stripMenuSortByName.Checked = false;
                this.stripMenuSortByNameDescending.Checked = false;
                this.stripMenuSortByType.Checked = false;
                this.stripMenuSortByTypeDescending.Checked = false;

                if (this.sortingType == PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING)
                {
                    this.stripMenuSortByActionDescending.Checked = false;
                    this.stripMenuSortByAction.Checked = true;
                }
                else
                {
                    this.stripMenuSortByActionDescending.Checked = true;
                    this.stripMenuSortByAction.Checked = false;
                }
            }
            else if (this.sortedColumnIndex == this.ExtensionColumn.Index)
            {
                this.stripMenuSortByName.Checked = false;
                this.stripMenuSortByNameDescending.Checked = false;
                this.stripMenuSortByActionDescending.Checked = false;
                this.stripMenuSortByAction.Checked = false;

                if (this.sortingType == PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING)
                {
                    this.stripMenuSortByType.Checked = true;
                    this.stripMenuSortByTypeDescending.Checked = false;
                }
                else
                {
                    this.stripMenuSortByType.Checked = false;
                    this.stripMenuSortByTypeDescending.Checked = true;
                }
            }
            else
            {
                this.stripMenuSortByType.Checked = false;
                this.stripMenuSortByTypeDescending.Checked = false;
                this.stripMenuSortByActionDescending.Checked = false;
                this.stripMenuSortByAction.Checked = false;

                if (this.sortingType == PropertyPages.DiagnosticsWizardPagesHelper.SortingType.ASCENDING)
                {
                    this.stripMenuSortByName.Checked = true;
                    this.stripMenuSortByNameDescending.Checked = false;
                }
                else
                {
                    this.stripMenuSortByNameDescending.Checked = true;
                    this.stripMenuSortByName.Checked = false;
                }
            }
        }

        #endregion event handlers
    }
}
