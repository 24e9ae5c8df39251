/*
 * A modal dialog shows two logical links, the rows passed in as the old and new selection, both
 * checked and both on ecudSIMULATION, with OK disabled at the start. Every edit in its grid is
 * written straight to the PmECUDiagnosticsLogicalLink found in the collection by the source row's
 * Tag. Checking a row toggles Select and Deselect, choosing a protocol sets Protocol and that
 * protocol's default connection, and choosing a connection sets PhysicalConnection. After a
 * checkbox or connection change, OK stays enabled unless both links are selected and both are on
 * ecudSIMULATION; a protocol change always enables it. The grid is edited only programmatically,
 * so clicks and F2 or Space start edits and open drop-downs in code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using torneTec.PlatformObjects.PropertyPages;

namespace torneTec.PlatformObjects.Controls
{
  /// <summary>
  /// Dialog over exactly two logical links, the previous and the new selection; OK stays disabled
  /// until a change leaves at most one selected link on ecudSIMULATION.
  /// </summary>
  public class InvalidPhysicalConnectionOptionDialog : System.Windows.Forms.Form
  {
    /// <summary>
    /// Source rows from the calling grid; their Cells[0] holds the link name and their Tag holds
    /// the key into the logical link collection.
    /// </summary>
    private System.Windows.Forms.DataGridViewRow oldSelection;
    private System.Windows.Forms.DataGridViewRow newSelection;
    /// <summary>
    /// This is set at the end of the constructor, and the grid handlers use it to turn a row into
    /// its logical link.
    /// </summary>
    private torneTec.PlatformObjects.PmECUDiagnosticsLogicalLinks logicalLinksCollection;
    #region Constructor

    public InvalidPhysicalConnectionOptionDialog(System.Windows.Forms.DataGridViewRow oldSelection, System.Windows.Forms.DataGridViewRow newSelection, torneTec.PlatformObjects.PmECUDiagnosticsLogicalLinks logicalLinks)
    {
      InitializeComponent();
      // Localized resource strings replace the designer's default header texts and captions.
      this.protocolColumn.HeaderText = DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_PROTOCOL_COLUMN_TITLE;
      this.nameColumn.HeaderText = DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_NAME_COLUM_TITLE;
      this.connectionColumn.HeaderText = DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_PHYSICAL_COLUMN_TITLE;
      this.Text = DiagDeviceExtensionResources.INVALID_SELECTION_DIALOG_TITLE;
      this.cancelButton.Text = DiagDeviceExtensionResources.DIAGDIALOG_CANCEL_BUTTON;
      this.okButton.Text = DiagDeviceExtensionResources.DIAGDIALOG_OK_BUTTON;
      this.errorMessageLabel.Text = DiagDeviceExtensionResources.INVALID_SELECTION_DIALOG_MESSAGE;
      // Each delegate is created once, so the same instance is attached to every editing combo box
      // and the set below can stop it being attached twice.
      this.comboboxSelectionHandler = new EventHandler(DataGridViewComboBoxDropDownClosed);
      this.comboboxesWithEventHandler = new HashSet<ComboBox>();
      this.comboboxKeyHandler = new KeyEventHandler(OnComboBoxKeyDown);
      this.oldSelection = oldSelection;
      this.newSelection = newSelection;

      // Known protocol-values
      foreach (torneTec.PlatformManagement.Automation.ECUDiagnosticsProtocol protocol in ECUDiagnosticEnumExtender.GetAllowedProtocols())
      {
        // ecudPT_Undefined is left out of the list so it cannot be chosen.
        if (protocol != torneTec.PlatformManagement.Automation.ECUDiagnosticsProtocol.ecudPT_Undefined)
        {
          this.protocolColumn.Items.Add(new DiagnosticsLocalizedEnumWrapper(protocol, ECUDiagnosticEnumExtender.GetDisplayName(protocol)));
        }
      }
      // The items are DiagnosticsLocalizedEnumWrapper objects. The cell shows DisplayString, and
      // stores Value as an ECUDiagnosticsProtocol to match the enum values passed to Rows.Add.
      protocolColumn.DisplayMember = "DisplayString";
      protocolColumn.ValueMember = "Value";
      protocolColumn.ValueType= typeof(torneTec.PlatformManagement.Automation.ECUDiagnosticsProtocol);

      // Known connection-values
      foreach (torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection connection in ECUDiagnosticEnumExtender.GetAllowedPhysicalConnections())
      {
        this.connectionColumn.Items.Add(new DiagnosticsLocalizedEnumWrapper(connection, ECUDiagnosticEnumExtender.GetDisplayName(connection)));
      }
      connectionColumn.DisplayMember = "DisplayString";
      connectionColumn.ValueMember = "Value";
      connectionColumn.ValueType = typeof(torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection);
      // populate the datagridview-rows
      if (oldSelection.Index > newSelection.Index)
      {
        // The values follow the column order: checkbox, type image, name, protocol, then
        // ecudSIMULATION for the connection.
        torneTec.PlatformManagement.Automation.ECUDiagnosticsLogicalLinkType newSelectedType = logicalLinks.Item(newSelection.Tag.ToString()).Type;
        // Both rows start checked and on ecudSIMULATION, which is the conflicting state the
        // dialog was opened for, so OK starts disabled.
        this.linkDataGridView.Rows.Add(true, ECUDiagnosticEnumExtender.GetImage(newSelectedType), newSelection.Cells[0].Value, newSelection.Cells[1].Value, torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection.ecudSIMULATION);
        torneTec.PlatformManagement.Automation.ECUDiagnosticsLogicalLinkType oldSelectedType = logicalLinks.Item(oldSelection.Tag.ToString()).Type;
        this.linkDataGridView.Rows.Add(true, ECUDiagnosticEnumExtender.GetImage(oldSelectedType), oldSelection.Cells[0].Value, oldSelection.Cells[1].Value, torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection.ecudSIMULATION);
      }
      else
      {
        torneTec.PlatformManagement.Automation.ECUDiagnosticsLogicalLinkType oldSelectedType = logicalLinks.Item(oldSelection.Tag.ToString()).Type;
        this.linkDataGridView.Rows.Add(true, ECUDiagnosticEnumExtender.GetImage(oldSelectedType), oldSelection.Cells[0].Value, oldSelection.Cells[1].Value, torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection.ecudSIMULATION);
        torneTec.PlatformManagement.Automation.ECUDiagnosticsLogicalLinkType newSelectedType = logicalLinks.Item(newSelection.Tag.ToString()).Type;
        this.linkDataGridView.Rows.Add(true, ECUDiagnosticEnumExtender.GetImage(newSelectedType), newSelection.Cells[0].Value, newSelection.Cells[1].Value, torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection.ecudSIMULATION);

      }
      // registered the ecu diagnostics logical link collection
      logicalLinksCollection = logicalLinks;
    }
    #endregion

    #region Code for DataGridView

    /// <summary>
    /// EditingControlShowing fires each time an editor is shown, and the grid can reuse the same
    /// combo box. Without the set, the handlers would be added again and would run more than once
    /// per drop-down close or key press.
    /// </summary>
    private void DataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
      // Check for unregistered DropDownClosed & KeyDown 
      ComboBox comboBox = e.Control as ComboBox;
      if (comboBox != null)
      {
        if (!comboboxesWithEventHandler.Contains(comboBox))
        {
          comboBox.DropDownClosed += comboboxSelectionHandler;
          comboBox.KeyDown += comboboxKeyHandler;
          comboboxesWithEventHandler.Add(comboBox);
        }
      }
    }


    /// <summary>
    /// EventHandler for ComboBoxes - shows the Dropdown-List like a normal combobox when pressing special keys
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnComboBoxKeyDown(object sender, KeyEventArgs e)
    {
      ComboBox comboBox = sender as ComboBox;
      // check for envoking-keys
      if (comboBox != null)
      {
        // Space and F2 open or close the list, as in a plain combo box, and the key is marked
        // handled.
        if (e.KeyCode == Keys.Space || e.KeyCode == Keys.F2)
        {
          comboBox.DroppedDown = !comboBox.DroppedDown;
          e.Handled = true;
        }
      }
    }


    /// <summary>
    /// EventHandler for clicking any Cell
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnLinkDataGridViewCellClick(object sender, DataGridViewCellEventArgs e)
    {
      // if the Protocol- or Physical Connection-Column is clicked - enter edit-mode and open-the-combobox
      if (e.ColumnIndex == this.selectedColumn.Index || e.ColumnIndex == this.protocolColumn.Index || e.ColumnIndex == this.connectionColumn.Index)
      {
        // EditMode is EditProgrammatically, so a click does not start editing by itself;
        // BeginEdit(true) starts the edit and selects the cell content.
        linkDataGridView.BeginEdit(true);
        // if the clicked cell is a combobox and in Editmode - open the combobox
        if (linkDataGridView.EditingControl is ComboBox)
          ((ComboBox)linkDataGridView.EditingControl).DroppedDown = true;
        // if the clicked cell is a checkbox and in Editmode - toggle the checkbox
        else if (linkDataGridView.EditingControl is CheckBox)
          ((CheckBox)linkDataGridView.EditingControl).Checked = !((CheckBox)linkDataGridView.EditingControl).Checked;
      }
    }

    /// <summary>
    /// EventHandler for pressing Keys while a Cell is selected
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnLinkDataGridViewKeyDown(object sender, KeyEventArgs e)
    {
      // MultiSelect is off, so SelectedCells[0] is the single selected cell.
      if (linkDataGridView.SelectedCells.Count > 0)
      {
        // if functionkeys are pressed in specific columns - show the dropdown
        if (e.KeyCode == Keys.F2 || e.KeyCode == Keys.Space)
        {
          // Only the two combo box columns open a drop-down on F2 or Space; Space in the checkbox
          // column is handled separately below.
          if (linkDataGridView.SelectedCells[0].ColumnIndex == this.protocolColumn.Index || linkDataGridView.SelectedCells[0].ColumnIndex == this.connectionColumn.Index)
          {
            linkDataGridView.BeginEdit(true);
            if (linkDataGridView.EditingControl is ComboBox)
              ((ComboBox)linkDataGridView.EditingControl).DroppedDown = true;
          }
        }
        // if the Space key is pressed in the select-column toggle the checkbox
        if (e.KeyCode == Keys.Space && linkDataGridView.SelectedCells[0].ColumnIndex == this.selectedColumn.Index)
        {
          linkDataGridView.BeginEdit(true);
          if (linkDataGridView.EditingControl is CheckBox)
            ((CheckBox)linkDataGridView.EditingControl).Checked = !((CheckBox)linkDataGridView.EditingControl).Checked;
        }
      }
    }

    /// <summary>
    /// Eventhandler when a combobox is closed by the user
    /// </summary>
    /// <param name="sender">The closed combobox</param>
    /// <param name="e"></param>
    private void DataGridViewComboBoxDropDownClosed(object sender, EventArgs e)
    {
      // Runs each time an editing combo box's list closes, whether or not the selection changed.
      ComboBox comboboxView = sender as ComboBox;
      if (comboboxView == null || linkDataGridView.SelectedCells.Count == 0)
        return;

      // get the clicked cell
      DataGridViewCell clickedCell = linkDataGridView.SelectedCells[linkDataGridView.SelectedCells.Count - 1];
      // is there a change in the protocol column
      if (clickedCell.ColumnIndex == this.protocolColumn.Index)
      {
        DataGridViewRow changedRow = this.linkDataGridView.Rows[clickedCell.RowIndex];
        // SelectedItem is one of the wrappers added in the constructor, and its Value is the
        // chosen enum value.
        torneTec.PlatformManagement.Automation.ECUDiagnosticsProtocol changedProtocol = (torneTec.PlatformManagement.Automation.ECUDiagnosticsProtocol)(comboboxView.SelectedItem as DiagnosticsLocalizedEnumWrapper).Value;
        torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection oldConnection = (torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection)changedRow.Cells[connectionColumn.Index].Value;
        torneTec.PlatformObjects.PmECUDiagnosticsLogicalLink changedLogicalLink = null;
        // protocol change of old or new selection
        if (changedRow.Cells[nameColumn.Index].Value.ToString().Equals(oldSelection.Cells[0].Value.ToString()))
          changedLogicalLink = this.logicalLinksCollection.Item(oldSelection.Tag.ToString());
        else
          changedLogicalLink = this.logicalLinksCollection.Item(newSelection.Tag.ToString());
        // Closing the list on the protocol it already had changes nothing and leaves the OK button
        // as it was.
        if (changedLogicalLink.Protocol != changedProtocol)
        {
          // execute property changes by setter
          changedLogicalLink.Protocol = changedProtocol;
          // update GUI
          changedRow.Cells[protocolColumn.Index].Value = changedProtocol;
          // set default PhysicalConnection-Type
          torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection defaultConnection = torneTec.PlatformObjects.PropertyPages.ECUDiagnosticEnumExtender.GetDefaultPhysicalConnection(changedProtocol);
          // The connection is replaced only when the new protocol's default differs from the row's
          // current connection. The grid cell and the link are updated together so they stay in
          // step.
          if (oldConnection != defaultConnection)
          {
            // update GUI for default PhysicalConnection-Type
            changedRow.Cells[connectionColumn.Index].Value = defaultConnection;
            changedLogicalLink.PhysicalConnection = defaultConnection;
          }
          // A protocol change enables OK without checking the connections of the two links.
          this.okButton.Enabled = true;
        }
      }
      else if (clickedCell.ColumnIndex == this.connectionColumn.Index)
      {
        DataGridViewRow changedRow = this.linkDataGridView.Rows[clickedCell.RowIndex];
        torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection changedConnection = (torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection)(comboboxView.SelectedItem as DiagnosticsLocalizedEnumWrapper).Value;
        torneTec.PlatformObjects.PmECUDiagnosticsLogicalLink changedLogicalLink = null;
        // The other link is needed to decide whether the new connection leaves two selected links
        // on ecudSIMULATION.
        torneTec.PlatformObjects.PmECUDiagnosticsLogicalLink otherLogicalLink = null;
        // connection change of old or new selection
        if (changedRow.Cells[nameColumn.Index].Value.ToString().Equals(oldSelection.Cells[0].Value.ToString()))
        {
          changedLogicalLink = this.logicalLinksCollection.Item(oldSelection.Tag.ToString());
          otherLogicalLink = this.logicalLinksCollection.Item(newSelection.Tag.ToString());
        }
        else
        {
          changedLogicalLink = this.logicalLinksCollection.Item(newSelection.Tag.ToString());
          otherLogicalLink = this.logicalLinksCollection.Item(oldSelection.Tag.ToString());
        }

        //execute property changes by setter
        changedLogicalLink.PhysicalConnection = changedConnection;
        // update GUI
        changedRow.Cells[connectionColumn.Index].Value = changedConnection;

        // is the resultierende configuration valid, enable the okButton
        // only ecudSIMULATION is an exclusive connection
        if (changedConnection != torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection.ecudSIMULATION)
          this.okButton.Enabled = true;
        // check the only case when the configuration is invalid
        else if (changedLogicalLink.IsSelected && otherLogicalLink.IsSelected && otherLogicalLink.PhysicalConnection == torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection.ecudSIMULATION)
          this.okButton.Enabled = false;
        else
          this.okButton.Enabled = true;
      }
      // end editing mode
      linkDataGridView.EndEdit();
    }


    // Current dirty cell changed, commit the edit
    private void linkDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
    {
      // Committing as soon as the cell is dirty makes a checkbox click raise CellValueChanged at
      // once, not only when the user leaves the cell.
      if (linkDataGridView.IsCurrentCellDirty)
        linkDataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    // Cell value changed, toggle the selection of the logical link
    private void linkDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      // CellValueChanged also fires when the combo box handlers set protocol or connection cells
      // in code; those columns fall past the checkbox test below.
      if (linkDataGridView.SelectedCells.Count == 0)
        return;
      DataGridViewCell currentcell = linkDataGridView.SelectedCells[0];

      // selection column has been checked
      if (e.ColumnIndex == this.selectedColumn.Index)
      {
        // get the checked row and cell
        DataGridViewRow checkedRow = linkDataGridView.Rows[e.RowIndex];
        DataGridViewCell checkedCell = checkedRow.Cells[e.ColumnIndex];
        DataGridViewCheckBoxCell checkedCheckbox = checkedCell as DataGridViewCheckBoxCell;
        object isChecked = checkedCheckbox.EditingCellFormattedValue;
        // get the corresponding logicallink
        torneTec.PlatformObjects.PmECUDiagnosticsLogicalLink checkedLogicalLink = null;
        // The link's own IsSelected is flipped rather than read from the checkbox. OK is then
        // disabled only when both links end up selected and both are on ecudSIMULATION. For
        // example, unchecking either conflicting row enables OK, and checking it again disables
        // OK.
        torneTec.PlatformObjects.PmECUDiagnosticsLogicalLink otherLogicalLink = null;
        // This uses the same name comparison as the combo box handler to tell the old row from the
        // new one.
        if (checkedRow.Cells[nameColumn.Index].Value.ToString().Equals(oldSelection.Cells[0].Value.ToString()))
        {
          checkedLogicalLink = this.logicalLinksCollection.Item(oldSelection.Tag.ToString());
          otherLogicalLink = this.logicalLinksCollection.Item(newSelection.Tag.ToString());
        }
        else
        {
          checkedLogicalLink = this.logicalLinksCollection.Item(newSelection.Tag.ToString());
          otherLogicalLink = this.logicalLinksCollection.Item(oldSelection.Tag.ToString());
        }
        //toggle the logicallink
        if (checkedLogicalLink.IsSelected)
          checkedLogicalLink.Deselect();
        else
          checkedLogicalLink.Select();
        
        // is the resultierende configuration valid, enable the okButton
        if(!checkedLogicalLink.IsSelected)
          this.okButton.Enabled = true;
        // only ecudSIMULATION is an exclusive connection
        else if (checkedLogicalLink.PhysicalConnection != torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection.ecudSIMULATION || otherLogicalLink.PhysicalConnection != torneTec.PlatformManagement.Automation.ECUDiagnosticsPhysicalConnection.ecudSIMULATION || !otherLogicalLink.IsSelected)
          this.okButton.Enabled = true;
        // check the only case when the configuration is invalid
        else
          this.okButton.Enabled = false;
      }
    }

    // Cell content click (unused)
    private void DataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
    }
    #endregion

    #region Windows Forms Designer generated code

    /// <summary>
    /// component container for the form
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Label which displays the invalid selection message
    /// </summary>
    private System.Windows.Forms.Label errorMessageLabel;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    /// <summary>
    /// Datagridview for the logical links
    /// </summary>
    private System.Windows.Forms.DataGridView linkDataGridView;
    private System.Windows.Forms.DataGridViewImageColumn pictureColumn;
    private System.Windows.Forms.DataGridViewCheckBoxColumn selectedColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn;
    private System.Windows.Forms.DataGridViewComboBoxColumn protocolColumn;
    /// <summary>
    /// A custom physical connection column whose items and value type are set in the constructor.
    /// </summary>
    private DataGridViewECUPhysicalConnectionComboBoxColumn connectionColumn;
    private EventHandler comboboxSelectionHandler;
    /// <summary>
    /// Holds every combo box that already has the DropDownClosed and KeyDown handlers, so that each
    /// one gets them only once.
    /// </summary>
    private HashSet<ComboBox> comboboxesWithEventHandler;
    private KeyEventHandler comboboxKeyHandler;


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // components is only disposed when it was created; otherwise only the base form is disposed.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.errorMessageLabel = new System.Windows.Forms.Label();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.linkDataGridView = new System.Windows.Forms.DataGridView();
      this.pictureColumn = new System.Windows.Forms.DataGridViewImageColumn();
      this.selectedColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.nameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.protocolColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.connectionColumn = new DataGridViewECUPhysicalConnectionComboBoxColumn();
      ((System.ComponentModel.ISupportInitialize)(this.linkDataGridView)).BeginInit();
      this.SuspendLayout();
      // 
      // errorMessageLabel
      // 
      this.errorMessageLabel.AutoSize = true;
      this.errorMessageLabel.Location = new System.Drawing.Point(12, 9);
      this.errorMessageLabel.Name = "errorMessageLabel";
      this.errorMessageLabel.Size = new System.Drawing.Size(416, 13);
      this.errorMessageLabel.TabIndex = 0;
      this.errorMessageLabel.Text = "Your new selection is invalid. You can not select more than one simulated Logical" +
          " Link.";
      // 
      // okButton
      // 
      this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Enabled = false;
      this.okButton.Location = new System.Drawing.Point(486, 98);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.TabIndex = 1;
      this.okButton.Text = "OK";
      this.okButton.UseVisualStyleBackColor = true;
      // 
      // cancelButton
      // 
      this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(567, 98);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 2;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // linkDataGridView
      // 
      this.linkDataGridView.AllowUserToAddRows = false;
      this.linkDataGridView.AllowUserToDeleteRows = false;
      this.linkDataGridView.AllowUserToOrderColumns = false;
      this.linkDataGridView.AllowUserToResizeColumns = true;
      this.linkDataGridView.AllowUserToResizeRows = false;
      this.linkDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.linkDataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
      this.linkDataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
      this.linkDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.linkDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.selectedColumn,
            this.pictureColumn,
            this.nameColumn,
            this.protocolColumn,
            this.connectionColumn});
      this.linkDataGridView.Location = new System.Drawing.Point(12, 25);
      this.linkDataGridView.MultiSelect = false;
      this.linkDataGridView.Name = "linkDataGridView";
      this.linkDataGridView.RowHeadersVisible = false;
      this.linkDataGridView.RowTemplate.DefaultCellStyle.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
      this.linkDataGridView.ScrollBars = System.Windows.Forms.ScrollBars.None;
      this.linkDataGridView.Size = new System.Drawing.Size(630, 67);
      this.linkDataGridView.StandardTab = true;
      this.linkDataGridView.TabIndex = 4;
      this.linkDataGridView.CellContentClick += new DataGridViewCellEventHandler(DataGridView_CellContentClick);
      this.linkDataGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(DataGridView_EditingControlShowing);
      this.linkDataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.linkDataGridView_CurrentCellDirtyStateChanged);
      this.linkDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.linkDataGridView_CellValueChanged);
      this.linkDataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
      this.linkDataGridView.KeyDown += new KeyEventHandler(OnLinkDataGridViewKeyDown);
      this.linkDataGridView.CellClick += new DataGridViewCellEventHandler(OnLinkDataGridViewCellClick);
      
      // 
      // pictureColumn
      // 
      this.pictureColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.pictureColumn.HeaderText = "";
      this.pictureColumn.Name = "pictureColumn";
      this.pictureColumn.Width = 5;
      // 
      // selectedColumn
      // 
      this.selectedColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.selectedColumn.HeaderText = "";
      this.selectedColumn.Name = "selectedColumn";
      this.selectedColumn.Width = 5;
      // 
      // nameColumn
      // 
      this.nameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.nameColumn.FillWeight = 100F;
      this.nameColumn.HeaderText = "Logical Link Name";
      this.nameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.nameColumn.Name = "nameColumn";
      this.nameColumn.Width = 120;
      this.nameColumn.ReadOnly = true;
      this.nameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // protocolColumn
      // 
      this.protocolColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.protocolColumn.FillWeight = 75F;
      this.protocolColumn.HeaderText = "Protocol";
      this.protocolColumn.Name = "protocolColumn";
      this.protocolColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.protocolColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      this.protocolColumn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.protocolColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
      this.protocolColumn.Width = 100;
      this.protocolColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
      // 
      // connectionColumn
      // 
      this.connectionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.connectionColumn.FillWeight = 50F;
      this.connectionColumn.HeaderText = "Physical Connection";
      this.connectionColumn.Name = "connectionColumn";
      this.connectionColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.connectionColumn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.connectionColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
      this.connectionColumn.SortMode = DataGridViewColumnSortMode.Automatic;
      this.connectionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
      // 
      // InvalidPhysicalConnectionOptionDialog
      // 
      this.AcceptButton = this.okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(654, 133);
      this.Controls.Add(this.linkDataGridView);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.errorMessageLabel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "InvalidPhysicalConnectionOptionDialog";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Invalid Selection";
      ((System.ComponentModel.ISupportInitialize)(this.linkDataGridView)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    

    #endregion
  }
}
