using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using torneTec.Common.Wizard;
using torneTec.Common.HelpAccess;

using torneTec.PlatformObjects.PropertyPages;

namespace torneTec.PlatformObjects.Controls
{
    /// <summary>
    /// This Wizard Control lists the vehicles of the vehicle selection, marks the selected one and
    /// lets the user choose another one.
    /// </summary>
    public class VehicleSelectionControl : UserControl, IWizardPane, IWizardCaptionStringProvider, IWizardInhibitNextPage, IHelpIDSupporter
    {
        private PmECUDiagnosticsVehicleSelection vehicleSelection;
        private DiagnosticsWizardPagesHelper wizardPagesHelper;

        private DataGridView vehiclesDataGridView;
        private DataGridViewRadioButtonColumn selectedColumn;
        private DataGridViewTextBoxColumn shortNameColumn;
        private DataGridViewTextBoxColumn longNameColumn;
        private DataGridViewTextBoxColumn descriptionColumn;

        /// <summary>
        /// Short name of the vehicle chosen on the page; empty while none is chosen.
        /// </summary>
        private string selectedVehicleShortName;

        /// <summary>
        /// While true, value changes of the radio cells are not taken as a choice of the user.
        /// </summary>
        private bool initializing;

        /// <summary>
        /// Initializes a new instance of the VehicleSelectionControl class with the given vehicle
        /// selection and the given wizardPagesHelper.
        /// </summary>
        /// <param name="vehicleSelection">The vehicle selection whose vehicles are listed.</param>
        /// <param name="wizardPagesHelper">A DiagnosticsWizardPagesHelper object.</param>
        public VehicleSelectionControl(PmECUDiagnosticsVehicleSelection vehicleSelection, DiagnosticsWizardPagesHelper wizardPagesHelper)
        {
            this.InitializeComponent();

            this.vehicleSelection = vehicleSelection;
            this.wizardPagesHelper = wizardPagesHelper;
            this.selectedVehicleShortName = string.Empty;

            this.InitData();
        }

        /// <summary>
        /// Builds the grid: a radio button column for the choice and read-only columns for short
        /// name, long name and description.
        /// </summary>
        private void InitializeComponent()
        {
            this.vehiclesDataGridView = new DataGridView();
            this.selectedColumn = new DataGridViewRadioButtonColumn();
            this.shortNameColumn = new DataGridViewTextBoxColumn();
            this.longNameColumn = new DataGridViewTextBoxColumn();
            this.descriptionColumn = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)(this.vehiclesDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // selectedColumn
            // 
            this.selectedColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.selectedColumn.HeaderText = DiagDeviceExtensionResources.PROPERTY_VEHICLE_SELECTION_SELECT_DISPLAY_NAME;
            this.selectedColumn.ToolTipText = DiagDeviceExtensionResources.PROPERTY_VEHICLE_SELECTION_SELECT_DESCRIPTION;
            this.selectedColumn.Name = "selectedColumn";
            this.selectedColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // shortNameColumn
            // 
            this.shortNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.shortNameColumn.HeaderText = DiagDeviceExtensionResources.VEHICLE_SELECTION_CONTROL_SN_COLUMN;
            this.shortNameColumn.Name = "shortNameColumn";
            this.shortNameColumn.ReadOnly = true;
            this.shortNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // longNameColumn
            // 
            this.longNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.longNameColumn.HeaderText = DiagDeviceExtensionResources.VEHICLE_SELECTION_CONTROL_LN_COLUMN;
            this.longNameColumn.ToolTipText = DiagDeviceExtensionResources.PROPERTY_VEHICLE_SELECTION_LONG_NAME_DESCRIPTION;
            this.longNameColumn.Name = "longNameColumn";
            this.longNameColumn.ReadOnly = true;
            this.longNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // descriptionColumn
            // 
            this.descriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionColumn.HeaderText = DiagDeviceExtensionResources.VEHICLE_SELECTION_CONTROL_DESC_COLUMN;
            this.descriptionColumn.Name = "descriptionColumn";
            this.descriptionColumn.ReadOnly = true;
            this.descriptionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // vehiclesDataGridView
            // 
            this.vehiclesDataGridView.AllowUserToAddRows = false;
            this.vehiclesDataGridView.AllowUserToDeleteRows = false;
            this.vehiclesDataGridView.AllowUserToResizeRows = false;
            this.vehiclesDataGridView.BackgroundColor = SystemColors.Window;
            this.vehiclesDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.vehiclesDataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.selectedColumn,
            this.shortNameColumn,
            this.longNameColumn,
            this.descriptionColumn});
            this.vehiclesDataGridView.Dock = DockStyle.Fill;
            this.vehiclesDataGridView.MultiSelect = false;
            this.vehiclesDataGridView.Name = "vehiclesDataGridView";
            this.vehiclesDataGridView.RowHeadersVisible = false;
            this.vehiclesDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.vehiclesDataGridView.TabIndex = 0;
            this.vehiclesDataGridView.CellClick += new DataGridViewCellEventHandler(this.OnVehiclesDataGridViewCellClick);
            this.vehiclesDataGridView.CellValueChanged += new DataGridViewCellEventHandler(this.OnVehiclesDataGridViewCellValueChanged);
            // 
            // VehicleSelectionControl
            // 
            this.Controls.Add(this.vehiclesDataGridView);
            this.Name = "VehicleSelectionControl";
            this.Size = new Size(578, 296);
            ((ISupportInitialize)(this.vehiclesDataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Fills the list with the vehicles and marks the vehicle selected in the configuration
        /// (none if no valid vehicle is selected).
        /// </summary>
        public void InitData()
        {
            this.initializing = true;
            this.vehiclesDataGridView.Rows.Clear();
            foreach (PmECUDiagnosticsVehicle vehicle in this.vehicleSelection.Vehicles)
            {
                this.vehiclesDataGridView.Rows.Add(false, vehicle.ShortName, vehicle.LongName, vehicle.Description);
            }
            this.initializing = false;

            PmECUDiagnosticsSelectedVehicle selectedVehicle = this.vehicleSelection.SelectedVehicle;
            if (selectedVehicle.Valid && this.vehicleSelection.Vehicles.Contains(selectedVehicle.ShortName))
            {
                this.selectedVehicleShortName = selectedVehicle.ShortName;
            }
            else
            {
                this.selectedVehicleShortName = string.Empty;
            }
            this.MarkSelectedVehicle();
        }

        /// <summary>
        /// Marks exactly the row of the chosen vehicle.
        /// </summary>
        private void MarkSelectedVehicle()
        {
            this.initializing = true;
            foreach (DataGridViewRow row in this.vehiclesDataGridView.Rows)
            {
                row.Cells[this.selectedColumn.Index].Value = this.selectedVehicleShortName.Equals(row.Cells[this.shortNameColumn.Index].Value);
            }
            this.initializing = false;
        }

        /// <summary>
        /// A radio button set on another vehicle makes it the choice, once the user accepts a
        /// possible reload of the variable description. The radio cells toggle on their own, so
        /// afterwards the marks are set again to show exactly the chosen vehicle.
        /// </summary>
        private void OnVehiclesDataGridViewCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (this.initializing || e.RowIndex < 0 || e.ColumnIndex != this.selectedColumn.Index)
                return;

            DataGridViewRow row = this.vehiclesDataGridView.Rows[e.RowIndex];
            string shortName = (string)row.Cells[this.shortNameColumn.Index].Value;
            if (true.Equals(row.Cells[e.ColumnIndex].Value) &&
                !shortName.Equals(this.selectedVehicleShortName) &&
                this.wizardPagesHelper.changeValueAlthoughVarDescReloadMayBeNeeded())
            {
                this.selectedVehicleShortName = shortName;
            }
            this.MarkSelectedVehicle();
        }

        /// <summary>
        /// A click on the names or the description sets the row's radio button, as a click on the
        /// button itself does.
        /// </summary>
        private void OnVehiclesDataGridViewCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex != this.selectedColumn.Index)
            {
                this.vehiclesDataGridView.Rows[e.RowIndex].Cells[this.selectedColumn.Index].Value = true;
            }
        }

        /// <summary>
        /// Short name of the vehicle chosen on the page; empty if none is chosen.
        /// </summary>
        public string SelectedVehicleShortName
        {
            get
            {
                return this.selectedVehicleShortName;
            }
        }

        /// <summary>
        /// Starts the page again from the vehicles and the selection of the configuration.
        /// </summary>
        public void Reset()
        {
            this.InitData();
        }

        #region methods from IWizardPane interface

        /// <summary>
        /// Called when the page is entered by the wizard.
        /// </summary>
        public void PaneEntered()
        {
            this.wizardPagesHelper.ActiveWizardPageID = (int)DiagnosticsWizardPagesHelper.DiagDeviceExtensionWizardPageIDs.DIAG_DEVICE_EXTENSION_VEHICLE_SELECTION_PAGE_ID;

            // The vehicles may have changed on the database page.
            this.InitData();
        }

        /// <summary>
        /// Called when the page is left by the wizard.
        /// </summary>
        public void PaneLeft()
        {
            this.wizardPagesHelper.ActiveWizardPageID = (int)DiagnosticsWizardPagesHelper.DiagDeviceExtensionWizardPageIDs.DIAG_DEVICE_EXTENSION_NO_PAGE_ACTIVE;
        }

        /// <summary>
        /// Nothing to restore: a chosen vehicle reaches the device only through Next or finish,
        /// and the cancel of the configuration undoes it there.
        /// </summary>
        public void WizardCanceled()
        {
        }

        /// <summary>
        /// The chosen vehicle is read by the finishing side through SelectedVehicleShortName.
        /// </summary>
        public void WizardFinished()
        {
        }

        #endregion

        #region methods from IWizardCaptionStringProvider interface

        /// <summary>
        /// Gets a valid caption string for this wizard page.
        /// </summary>
        public string CaptionString
        {
            get
            {
                return DiagDeviceExtensionResources.VEHICLE_SELECTION_CONTROL_TITLE;
            }
        }

        #endregion

        #region methods from IWizardInhibitNextPage interface

        /// <summary>
        /// Gets a value indicating whether it is allowed to call the next pane of the wizard: not
        /// while the list has vehicles and none is chosen. In the configuration wizard a newly
        /// chosen vehicle is selected here, so the logical link page shows its links; the grid's
        /// own dialog selects it after OK.
        /// </summary>
        public bool IsSwitchToNextPageAllowed
        {
            get
            {
                if (this.selectedVehicleShortName.Length == 0)
                {
                    return this.vehicleSelection.Vehicles.Count == 0;
                }

                PmECUDiagnosticsVehicle vehicle = this.vehicleSelection.Vehicles.Item(this.selectedVehicleShortName);
                if (this.wizardPagesHelper.WizardStarted && !vehicle.IsSelected)
                {
                    this.wizardPagesHelper.ConfigurationChanged = true;
                    this.wizardPagesHelper.LogicalLinkRelevantChange = true;
                    return vehicle.SelectFromWizard(false);
                }
                return true;
            }
        }

        #endregion

        #region IHelpIDSupporter member implementation

        /// <summary>
        /// Gets the help ID of the vehicle selection page.
        /// </summary>
        public int HelpID
        {
            get
            {
                return DiagDeviceExtensionConstants.HelpIDVehicleSelectionDialog;
            }
        }

        #endregion
    }
}
