/*
 * Presents a wizard page where the user picks which diagnostic logical links to use, and the
 * protocol and physical connection for each one, in a checkable tree grid with a Configure button
 * per row. InitData rebuilds the tree from a PmECUDiagnosticsLogicalLinkSelection. Each node's Tag
 * is a link short name, and the handlers use it to find the link they write check, expand and
 * combo changes back to. Two flags keep programmatic changes from being taken as user edits:
 * m_initializing covers tree rebuilds, and handlingContextMenuClick covers menu-driven expansion.
 * The wizard calls PaneLeft to snapshot the links and unhook combo handlers, and PaneEntered to
 * clear the wait state, restore that snapshot and refill the tree. IsSwitchToNextPageAllowed sets
 * the wait state when the page is left through Next. The chosen tree-expansion mode is kept as an
 * integer setting through the wizard helper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using torneTec.Common.Wizard;
using torneTec.Common.HelpAccess;
using torneTec.Common.Types.DataGridTreeView;

using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.PropertyPages;
using torneTec.PlatformObjects.CAN;

namespace torneTec.PlatformObjects.Controls
{
    /// <summary>
    /// This Wizard Control provides possibility to select the physical connections types
    /// that should be used for the specified logical links.
    /// </summary>
    public class LogicalLinkSelectionControl : UserControl, IWizardPane, IWizardCaptionStringProvider, IWizardInhibitNextPage, IHelpIDSupporter
    {
        /// <summary>
        /// This method can be called to clean up resources
        /// used by the control.
        /// </summary>
        /// <param name="disposing">True if unmanaged resources should be disposed.</param>    
        protected override void Dispose(bool disposing)
        {
            // components is the container the context menu is created with in InitializeComponent,
            // so disposing it also releases that menu before the base control disposes its child
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
                        
        /// <summary>
        /// The container created in InitializeComponent; only the context menu is registered with
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The tree grid that shows one row per displayed logical link. CreateLinkNode sets each
        /// node's Tag to the link's short name, and every handler passes that string to
        /// LogicalLinks.Item to reach the automation object.
        /// </summary>
        private DataGridTreeView logicalLinksDataGridTreeView;
        private CheckBox createVarDescCheckBox;
        private TextBox logicalLinkDescTextBox;
        /// <summary>
        /// The grid's column order is name, protocol, physical connection, configure. Some handlers
        /// read cells by the fixed indexes 1 and 2 instead of through these fields, so changing the
        /// order also changes what those handlers read.
        /// </summary>
        private DataGridTreeViewColumn logicalLinkColumn;
        private DataGridViewProtocolComboboxColumn protocolColumn;
        private DataGridViewECUPhysicalConnectionComboBoxColumn physicalConnectionColumn;
        private DataGridViewDisableButtonColumn configurationColumn;
        /// <summary>
        /// The first three check items act as mutually exclusive tree-expansion modes, and the
        /// fourth toggles hiding protocol and functional-group links. All four are wired to
        /// OnStripMenuClick through CheckStateChanged, so code that sets Checked runs the handler
        /// too.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private ToolStripMenuItem stripMenuExpandAll;
        private ToolStripMenuItem stripMenuCollapseAll;
        private ToolStripMenuItem stripMenuExpandSelected;
        private ToolStripMenuItem stripMenuHidePRAndFG;
        private ToolStripSeparator toolStripSeparator1;


        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor.
        /// The Forms designer might not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenu = new ContextMenuStrip(this.components);
            this.stripMenuExpandAll = new ToolStripMenuItem();
            this.stripMenuExpandSelected = new ToolStripMenuItem();
            this.stripMenuCollapseAll = new ToolStripMenuItem();
            this.stripMenuHidePRAndFG = new ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenu.SuspendLayout();
            this.createVarDescCheckBox = new System.Windows.Forms.CheckBox();
            this.logicalLinkDescTextBox = new System.Windows.Forms.TextBox();
            this.logicalLinksDataGridTreeView = new torneTec.Common.Types.DataGridTreeView.DataGridTreeView();
            this.logicalLinkColumn = new torneTec.Common.Types.DataGridTreeView.DataGridTreeViewColumn();
            this.protocolColumn = new DataGridViewProtocolComboboxColumn();
            this.physicalConnectionColumn = new DataGridViewECUPhysicalConnectionComboBoxColumn();
            this.configurationColumn = new DataGridViewDisableButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.logicalLinksDataGridTreeView)).BeginInit();
            this.SuspendLayout();
            // 
            // createVarDescCheckBox
            // 
            this.createVarDescCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.createVarDescCheckBox.AutoSize = true;
            this.createVarDescCheckBox.Checked = true;
            this.createVarDescCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.createVarDescCheckBox.Location = new System.Drawing.Point(0, 193);
            this.createVarDescCheckBox.Name = "createVarDescCheckBox";
            this.createVarDescCheckBox.Size = new System.Drawing.Size(266, 17);
            this.createVarDescCheckBox.TabIndex = 2;
            this.createVarDescCheckBox.Text = "Create variable description for selected logical links";
            this.createVarDescCheckBox.UseVisualStyleBackColor = true;
            this.createVarDescCheckBox.CheckedChanged += new System.EventHandler(this.OnCreateVardescCheckChanged);
            // 
            // logicalLinkDescTextBox
            // 
            this.logicalLinkDescTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logicalLinkDescTextBox.Location = new System.Drawing.Point(0, 213);
            this.logicalLinkDescTextBox.Multiline = true;
            this.logicalLinkDescTextBox.Name = "logicalLinkDescTextBox";
            this.logicalLinkDescTextBox.ReadOnly = true;
            this.logicalLinkDescTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.logicalLinkDescTextBox.Size = new System.Drawing.Size(578, 83);
            this.logicalLinkDescTextBox.TabIndex = 3;
            // 
            // logicalLinksDataGridTreeView
            // 
            this.logicalLinksDataGridTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logicalLinksDataGridTreeView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.logicalLinksDataGridTreeView.CheckBoxes = true;
            this.logicalLinksDataGridTreeView.CheckMode = torneTec.Common.Types.DataGridTreeView.DataGridTreeViewCheckMode.CheckTree;
            this.logicalLinksDataGridTreeView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.logicalLinksDataGridTreeView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.logicalLinkColumn,
            this.protocolColumn,
            this.physicalConnectionColumn,
            this.configurationColumn});
            this.logicalLinksDataGridTreeView.ImageList = null;
            this.logicalLinksDataGridTreeView.LineColor = System.Drawing.SystemColors.ControlDark;
            this.logicalLinksDataGridTreeView.Location = new System.Drawing.Point(0, 0);
            this.logicalLinksDataGridTreeView.Name = "logicalLinksDataGridTreeView";
            this.logicalLinksDataGridTreeView.RootCustomCheckMode = torneTec.Common.Types.DataGridTreeView.DataGridTreeViewNodeCustomCheckMode.None;
            this.logicalLinksDataGridTreeView.RowHeadersVisible = false;
            this.logicalLinksDataGridTreeView.Size = new System.Drawing.Size(578, 188);
            this.logicalLinksDataGridTreeView.TabIndex = 0;
            this.logicalLinksDataGridTreeView.BeforeCheck += new System.EventHandler<torneTec.Common.Types.DataGridTreeView.DataGridTreeViewCancelEventArgs>(this.OnDataGridTreeViewBeforeCheck);
            this.logicalLinksDataGridTreeView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellContentClick);
            this.logicalLinksDataGridTreeView.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.OnlogicalLinkGridViewRowPrePaint);
            this.logicalLinksDataGridTreeView.SelectionChanged += new System.EventHandler(this.OnLogicalLinkGridViewSelectionChanged);
            this.logicalLinksDataGridTreeView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.logicalLinksDataGridTreeView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnLogicalLinksDataGridTreeViewCellClick);
            this.logicalLinksDataGridTreeView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.OnLogicalLinksDataGridViewEditingControlShowing);
            this.logicalLinksDataGridTreeView.AfterCheck += new System.EventHandler<torneTec.Common.Types.DataGridTreeView.DataGridTreeViewNodeEventArgs>(this.OnLogicalLinksDataGridTreeViewAfterCheck);
            this.logicalLinksDataGridTreeView.BeforeCollapse += new System.EventHandler<torneTec.Common.Types.DataGridTreeView.DataGridTreeViewCancelEventArgs>(this.OnLogicalLinksDataGridTreeViewBeforeCollapse);
            this.logicalLinksDataGridTreeView.BeforeExpand += new System.EventHandler<torneTec.Common.Types.DataGridTreeView.DataGridTreeViewCancelEventArgs>(this.OnLogicalLinksDataGridTreeViewBeforeExpand);
            this.logicalLinksDataGridTreeView.CurrentCellDirtyStateChanged += new System.EventHandler(this.OnLogicalLinksDataGridTreeViewCurrentCellDirtyStateChanged);
            this.logicalLinksDataGridTreeView.MultiSelect = false;
            this.logicalLinksDataGridTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnLogicalLinksDataGridTreeViewKeyDown);
            this.logicalLinksDataGridTreeView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnLogicalLinksDataGridTreeViewKeyPress);
            this.logicalLinksDataGridTreeView.CellBorderStyle = DataGridViewCellBorderStyle.None;
            // 
            // logicalLinkColumn
            // 
            this.logicalLinkColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.logicalLinkColumn.FillWeight = 100F;
            this.logicalLinkColumn.HeaderText = "Logical Link Name";
            this.logicalLinkColumn.Name = "logicalLinkColumn";
            this.logicalLinkColumn.ReadOnly = true;
            this.logicalLinkColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.logicalLinkColumn.Width = 241;
            // 
            // protocolColumn
            // 
            this.protocolColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.protocolColumn.FillWeight = 100F;
            this.protocolColumn.HeaderText = "Protocol";
            this.protocolColumn.Name = "protocolColumn";
            this.protocolColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;           
            this.protocolColumn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.protocolColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;            
            // 
            // physicalConnectionColumn
            // 
            this.physicalConnectionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.physicalConnectionColumn.FillWeight = 50F;
            this.physicalConnectionColumn.HeaderText = "Physical Connection";
            this.physicalConnectionColumn.Name = "physicalConnectionColumn";
            this.physicalConnectionColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.physicalConnectionColumn.Width = 135;            
            this.physicalConnectionColumn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.physicalConnectionColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;            
            // 
            // configurationColumn
            // 
            this.configurationColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.configurationColumn.HeaderText = "Configuration";
            this.configurationColumn.Name = "configurationColumn";
            this.configurationColumn.Text = "Configure";
            this.configurationColumn.UseColumnTextForButtonValue = true;
            this.configurationColumn.DefaultCellStyle.BackColor = configurationColumn.HeaderCell.InheritedStyle.BackColor;
            this.configurationColumn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.stripMenuExpandAll,
            this.stripMenuExpandSelected,
            this.stripMenuCollapseAll,
            this.toolStripSeparator1,
            this.stripMenuHidePRAndFG});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.ShowCheckMargin = true;
            this.contextMenu.ShowImageMargin = false;
            this.contextMenu.Size = new System.Drawing.Size(261, 148);
            // 
            // stripMenuExpandAll
            // 
            this.stripMenuExpandAll.Name = "stripMenuExpandAll";
            this.stripMenuExpandAll.Size = new System.Drawing.Size(260, 22);
            this.stripMenuExpandAll.Text = "Expand All";
            this.stripMenuExpandAll.CheckOnClick = true;
            this.stripMenuExpandAll.CheckStateChanged += new System.EventHandler(this.OnStripMenuClick);
            // 
            // stripMenuExpandSelected
            // 
            this.stripMenuExpandSelected.Name = "stripMenuExpandSelected";
            this.stripMenuExpandSelected.Size = new System.Drawing.Size(260, 22);
            this.stripMenuExpandSelected.Text = "Expand Selected Logical Links";
            this.stripMenuExpandSelected.CheckOnClick = true;
            this.stripMenuExpandSelected.CheckStateChanged += new System.EventHandler(this.OnStripMenuClick);
            // 
            // stripMenuCollapseAll
            // 
            this.stripMenuCollapseAll.Name = "stripMenuExpandAll";
            this.stripMenuCollapseAll.Size = new System.Drawing.Size(260, 22);
            this.stripMenuCollapseAll.Text = "Collapse All";
            this.stripMenuCollapseAll.CheckOnClick = true;
            this.stripMenuCollapseAll.CheckStateChanged += new System.EventHandler(this.OnStripMenuClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(257, 6);
            // 
            // stripMenuHidePRAndFG
            //
            this.stripMenuHidePRAndFG.Name = "stripMenuHidePRAndFG";
            this.stripMenuHidePRAndFG.CheckOnClick = true;
            this.stripMenuHidePRAndFG.Size = new System.Drawing.Size(198, 22);
            this.stripMenuHidePRAndFG.Text = "Hide Logical Links of Type protocol and function group";
            this.stripMenuHidePRAndFG.CheckStateChanged += new System.EventHandler(this.OnStripMenuClick);
            //
            // LogicalLinkSelectionControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenu;
            this.Controls.Add(this.logicalLinkDescTextBox);
            this.Controls.Add(this.createVarDescCheckBox);
            this.Controls.Add(this.logicalLinksDataGridTreeView);
            this.Name = "LogicalLinkSelectionControl";
            this.Size = new System.Drawing.Size(578, 299);
            ((System.ComponentModel.ISupportInitialize)(this.logicalLinksDataGridTreeView)).EndInit();
            this.contextMenu.ResumeLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// True while InitData rebuilds the tree and while the AfterCheck handler reverts a
        /// declined check. Handlers that write back to links, or that react to expand, collapse,
        /// check or menu changes, test it so that these programmatic changes are ignored.
        /// </summary>
        private bool m_initializing;
        /// <summary>
        /// Selection whose links the grid mirrors; only the two-argument constructor sets it.
        /// InitData receives a selection argument, but checkExpanding and every event handler look
        /// links up through this field, so both must refer to the same object.
        /// </summary>
        private PmECUDiagnosticsLogicalLinkSelection m_logicalLinkSelection;
        /// <summary>
        /// Wizard-wide helper used for stored integer settings and message boxes, and for the
        /// shared ConfigurationChanged, LogicalLinkRelevantChange and ActiveWizardPageID values
        /// that other pages also see.
        /// </summary>
        private torneTec.PlatformObjects.PropertyPages.DiagnosticsWizardPagesHelper m_wizardPagesHelper;
        /// <summary>
        /// Editing combo boxes that already carry the drop-down and key handlers. The grid hands
        /// the same editing control out again for later cells, and the set stops a second
        /// subscription that would run each handler twice.
        /// </summary>
        HashSet<ComboBox> comboboxesWithEventHandler;
        /// <summary>
        /// The delegate instances are created once in the constructor, so PaneLeft can remove
        /// exactly these instances again with -=.
        /// </summary>
        EventHandler eventHandler;
        KeyEventHandler comboboxKeyHandler;
        /// <summary>
        /// While true, the menu handler's unchecked branches skip re-running checkExpanding or
        /// rebuilding the tree, and the Before-Expand/Collapse handlers skip recording per-link
        /// flags. It is raised around programmatic menu and expansion changes to stop them from
        /// feeding back.
        /// </summary>
        private bool handlingContextMenuClick;
        /// <summary>
        /// Per-link snapshot taken in PaneLeft in LogicalLinks index order. RestorePreviousValues
        /// matches it by position and then by short name. An empty list means there is no snapshot,
        /// and the restore is then skipped entirely.
        /// </summary>
        List<LogicalLinksBackup> logicalLinksBackup;
        /// <summary>
        /// The checkbox and hide-menu states are saved together with the link snapshot and restored
        /// only when that snapshot exists.
        /// </summary>
        bool createVarDescStateBackup;
        bool hidePrAndFGStateBackup;        
        /// <summary>
        /// Initializes a new instance of the LogicalLinkSelectionControl class with default settings.
        /// </summary>
        public LogicalLinkSelectionControl()
            : base()
        {            
            // This must run first, because every following statement sets text, items or handlers
            // on controls that InitializeComponent creates.
            InitializeComponent();   
        
            // Fill the internal lists
            comboboxesWithEventHandler = new HashSet<ComboBox>();
            // Kept as fields so that PaneLeft can unsubscribe the very same delegates that
            // OnLogicalLinksDataGridViewEditingControlShowing subscribes.
            eventHandler = new EventHandler(OnDataGridViewComboboxDropDownClosed);
            comboboxKeyHandler = new KeyEventHandler(this.OnComboBoxKeyDown);

            // Localize
            logicalLinkColumn.HeaderText = DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_NAME_COLUM_TITLE;
            protocolColumn.HeaderText = DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_PROTOCOL_COLUMN_TITLE;
            physicalConnectionColumn.HeaderText = DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_PHYSICAL_COLUMN_TITLE;
            configurationColumn.HeaderText = DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_CONFIGURE_COLUMN_TITLE;
            configurationColumn.Text = DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_CONFIGURE_BTN;
            createVarDescCheckBox.Text = DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CREATE_VARDESC_CHECKBOX_TEXT;
            stripMenuCollapseAll.Text = DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_CONTEXT_MENU_COLLAPSE_ALL;
            stripMenuExpandAll.Text = DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_CONTEXT_MENU_EXPAND_ALL;
            stripMenuExpandSelected.Text = DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_CONTEXT_MENU_EXPAND_SELECTED;
            stripMenuHidePRAndFG.Text = DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_CONTEXT_MENU_HIDE_PR_AND_FG_LOGICAL_LINKS;
          

            //Fill the combobox with the available protocols for each connection type
            int maxWidth = 0;
            // Each protocol enum value is wrapped with its localized display name. The widest
            // text, measured in this control's font, becomes the drop-down width so that no entry
            // is cut off.
            foreach (ECUDiagnosticsProtocol enumValue in Enum.GetValues(typeof(ECUDiagnosticsProtocol)))
            {
                string displayName = ECUDiagnosticEnumExtender.GetDisplayName(enumValue);
                Size textSize = TextRenderer.MeasureText(displayName, this.Font);
                maxWidth = Math.Max(textSize.Width, maxWidth);
                protocolColumn.Items.Add(new DiagnosticsLocalizedEnumWrapper(enumValue, displayName));
            }
            // DisplayMember and ValueMember name properties of the wrapper, so a cell shows the
            // localized text but holds the enum. Setting ValueType makes the cell's Value an enum,
            // which the direct casts of Cells[...].Value elsewhere depend on.
            protocolColumn.DisplayMember = "DisplayString";
            protocolColumn.DropDownWidth = maxWidth;
            protocolColumn.ValueMember = "Value";
            protocolColumn.ValueType = typeof(ECUDiagnosticsProtocol);

            //Fill the combobox with the available physical connections for each logical link
            maxWidth = 0;
            foreach (ECUDiagnosticsPhysicalConnection enumValue in Enum.GetValues(typeof(ECUDiagnosticsPhysicalConnection)))
            {
                string displayName = ECUDiagnosticEnumExtender.GetDisplayName(enumValue);
                Size textSize = TextRenderer.MeasureText(displayName, this.Font);
                maxWidth = Math.Max(textSize.Width, maxWidth);
                physicalConnectionColumn.Items.Add(new DiagnosticsLocalizedEnumWrapper(enumValue, displayName));
            }
            physicalConnectionColumn.DisplayMember = "DisplayString";
            physicalConnectionColumn.DropDownWidth = maxWidth;
            physicalConnectionColumn.ValueMember = "Value";
            physicalConnectionColumn.ValueType = typeof(ECUDiagnosticsPhysicalConnection);

           
            handlingContextMenuClick = false; 
            logicalLinksBackup = new List<LogicalLinksBackup>();
        }
      
        /// <summary>
        /// Initializes a new instance of the LogicalLinkSelectionControl class with the given logicalLinkSelection and
        /// the given wizardPagesHelper.
        /// </summary>
        /// <param name="logicalLinkSelection">A PmECUDiagnosticsLogicalLinkSelection object.</param>
        /// <param name="wizardPagesHelper">A DiagnosticsWizardPagesHelper object.</param>
        /// <remarks>
        /// <para>See <see langword="PmECUDiagnosticsLogicalLinkSelection"/> documentation
        /// to know more about the current limitations for the diagnostics ECU logical links
        /// selection.</para>
        /// </remarks>
        public LogicalLinkSelectionControl(PmECUDiagnosticsLogicalLinkSelection logicalLinkSelection, DiagnosticsWizardPagesHelper wizardPagesHelper)
            : this()
        {
            m_logicalLinkSelection = logicalLinkSelection;
            m_wizardPagesHelper = wizardPagesHelper;
                         
            // The stored int is cast straight to the enum. NONE or any unknown value
            // leaves all three mode items unchecked, and checkExpanding then falls back to the
            // per-link collapse flags.
            DiagnosticsWizardPagesHelper.TreeCollapseSetting treeSetting = (DiagnosticsWizardPagesHelper.TreeCollapseSetting)m_wizardPagesHelper.ReadIntConfigurationValue("LogicalLinkSelectionControlTreeCollapseSetting", (int)DiagnosticsWizardPagesHelper.TreeCollapseSetting.NONE);            
            // At most one mode item becomes checked. Its CheckStateChanged reaches
            // OnStripMenuClick with m_initializing false, which unchecks the others, walks the
            // still empty tree, and writes the same setting back to the configuration.
            switch (treeSetting)
            {
                default:
                    return;
                case DiagnosticsWizardPagesHelper.TreeCollapseSetting.EXPANDALL:
                    this.stripMenuExpandAll.Checked = true;
                    break;
                case DiagnosticsWizardPagesHelper.TreeCollapseSetting.EXPAND_SELECTED:
                    this.stripMenuExpandSelected.Checked = true;
                    break;
                case DiagnosticsWizardPagesHelper.TreeCollapseSetting.COLLAPSE_ALL:
                    this.stripMenuCollapseAll.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// This method initializes the logical links selection control with the given logical links selection.
        /// </summary>
        /// <param name="logicalLinkSelection">A PmECUDiagnosticsLogicalLinkSelection object.</param>
        /// <remarks>If the given logical links selection is null, nothing is done.</remarks>
        public void InitData(PmECUDiagnosticsLogicalLinkSelection logicalLinkSelection)
        {
            // Stays true until the rebuild ends, so the node checks, ExpandAll and checkExpanding
            // calls below do not write back to links or reset the mode menu. Setting the hide item
            // below also raises OnStripMenuClick, which this flag makes ignore.
            m_initializing = true;            

            if (logicalLinkSelection != null)
            {                
                #region Filling Tree                
                // there should be at least one selected 
                // logical link
                if (logicalLinkSelection.LogicalLinks.Count == 1 && !logicalLinkSelection.LogicalLinks.Item(0).IsSelected)
                {
                    logicalLinkSelection.LogicalLinks.Item(0).Select();
                }

                // This starting value holds only for an empty link list, because any non-empty
                // list recomputes Checked below.
                stripMenuHidePRAndFG.Checked = logicalLinkSelection.HideFunctionalGroup;

                if (logicalLinkSelection.LogicalLinks.Count >= 1)
                {
                    bool functionalGroupSelected = false;
                    bool hasPROrDCLinks = false;

                    foreach (PmECUDiagnosticsLogicalLink logicalLink in logicalLinkSelection.LogicalLinks)
                    {
                        // Protocol links fall through to the functional-group case, so
                        // functionalGroupSelected becomes true when any selected link is of either
                        // type. Routing and connection links only record that rows would remain
                        // after filtering.
                        switch (logicalLink.Type)
                        {
                            // Check if at least one functional group is selected
                            case (ECUDiagnosticsLogicalLinkType)(OdxSchemaEnums.ODX_LOGICAL_LINK_TYPE.ODX_FUNCTIONAL_GROUP):
                            case (ECUDiagnosticsLogicalLinkType)(OdxSchemaEnums.ODX_LOGICAL_LINK_TYPE.ODX_PROTOCOL):
                                if (logicalLink.IsSelected)
                                {
                                    functionalGroupSelected = true;
                                }
                                break;
                            // Check if there is at least one physical routing and/or diagnostic connection link   
                            case (ECUDiagnosticsLogicalLinkType)(OdxSchemaEnums.ODX_LOGICAL_LINK_TYPE.ODX_PHYSICAL_ROUTING):
                            case (ECUDiagnosticsLogicalLinkType)(OdxSchemaEnums.ODX_LOGICAL_LINK_TYPE.ODX_DIAGNOSTIC_CONNECTION):
                                hasPROrDCLinks = true;
                                break;
                        }
                    }
                    stripMenuHidePRAndFG.Enabled = true;
                    // Hiding applies only if it is stored as wanted, no protocol or
                    // functional-group link is selected, and routing or connection links exist.
                    // Example: stored true and one selected protocol link gives Checked false, so
                    // a selected link is never filtered out of view.
                    stripMenuHidePRAndFG.Checked = logicalLinkSelection.HideFunctionalGroup && !functionalGroupSelected && hasPROrDCLinks;
                    // The item can be clicked only when hiding would leave some rows, that is,
                    // when at least one routing or connection link exists.
                    stripMenuHidePRAndFG.Enabled = hasPROrDCLinks;
                }

                // The tree is rebuilt from scratch on every call, so node checks, cell values and
                // button states always come fresh from the link objects.
                logicalLinksDataGridTreeView.Nodes.Clear();
                if (!stripMenuHidePRAndFG.Checked)
                {
                    foreach (PmECUDiagnosticsLogicalLink logicalLink in logicalLinkSelection.LogicalLinks)
                    {
                        // CreateLinkNode builds parents first, so a link listed before its parent
                        // still ends up beneath it. When the parent comes up later in the loop,
                        // IndexOfLinkNode finds its existing row and no duplicate is added.
                        CreateLinkNode(logicalLink, false);                    
                    }
                }
                else
                {
                    // In hide mode only routing and connection links start a node. Passing true
                    // makes CreateLinkNode put a link whose parent is a protocol or functional
                    // group at the root, instead of creating that parent row.
                    foreach (PmECUDiagnosticsLogicalLink logicalLink in logicalLinkSelection.LogicalLinks)
                    {
                        switch (logicalLink.Type)
                        {
                            case(ECUDiagnosticsLogicalLinkType)(OdxSchemaEnums.ODX_LOGICAL_LINK_TYPE.ODX_PHYSICAL_ROUTING):
                            case (ECUDiagnosticsLogicalLinkType)(OdxSchemaEnums.ODX_LOGICAL_LINK_TYPE.ODX_DIAGNOSTIC_CONNECTION):
                                CreateLinkNode(logicalLink, true);
                                break;
                        }                        
                    }
                }

                // Every node is expanded first. checkExpanding then decides per root subtree from
                // the mode items and link flags, and because m_initializing is still true, the
                // Before-Expand/Collapse handlers do not record any of these changes.
                logicalLinksDataGridTreeView.ExpandAll();
                foreach (DataGridTreeViewNode node in logicalLinksDataGridTreeView.Nodes)
                {
                    checkExpanding(node);
                }
                
                #endregion

                // Assigning the checkbox raises OnCreateVardescCheckChanged when the value
                // differs. That handler has no m_initializing test, so it writes the value back to
                // the selection, and when the box is turned off it may show its warning.
                createVarDescCheckBox.Checked = logicalLinkSelection.CreateVariableDescriptionForSelectedLogicalLinks;
          
            }

            m_initializing = false;

            // Runs after m_initializing is cleared, because the selection handler ignores calls
            // made while it is set. This fills the description box for whatever row is now
            // selected.
            OnLogicalLinkGridViewSelectionChanged(this, new EventArgs());
        }

        /// <summary>
        /// Post-order walk: children are processed first, so a parent knows whether any descendant
        /// is selected. It returns true when this link or any descendant is selected. Example: an
        /// unselected root, an unselected child and a selected grandchild give true up the chain,
        /// so under Expand Selected both the root and the child expand.
        /// </summary>
        private bool checkExpanding(DataGridTreeViewNode node)
        {
            bool selectedChild = false;
            foreach (DataGridTreeViewNode childNode in node.Nodes)
            {
                // The recursive call is placed before the || so that it runs for every child, even
                // after one child has already returned true.
                selectedChild = checkExpanding(childNode) || selectedChild;
            }

            string nodePath = node.Tag.ToString();
            PmECUDiagnosticsLogicalLink link = m_logicalLinkSelection.LogicalLinks.Item(nodePath);

            // The checks run in the order Collapse All, Expand All, Expand Selected, then per-link
            // flags. OnStripMenuClick keeps at most one mode checked, and this order decides the
            // outcome if more than one were.
            if(stripMenuCollapseAll.Checked)
                node.Collapse();

            else if(stripMenuExpandAll.Checked)
                node.Expand();

            else if(stripMenuExpandSelected.Checked)
            {
                if(!selectedChild)                
                    node.Collapse();              
                else
                    node.Expand();
            }

            else
            {
                // With no mode checked, a node whose link is not flagged collapsed keeps its
                // current state, which after InitData is expanded. A flagged node stays collapsed
                // unless a descendant is selected.
                if(link.LogicalLinkCollapsed)
                {
                    if(!selectedChild)                    
                        node.Collapse();
                    else
                    {
                        node.Expand();

                        // Keep this case for: ECU ID found to be
                        // reported from older torneTec installation.
                        link.LogicalLinkCollapsed = false;
                    }                     
                }                  
            }
             
            // A selected link marks its own subtree as selected, so its ancestors expand under
            // Expand Selected even when no descendant is selected.
            return link.IsSelected ? true : selectedChild; 
        }
        
        /// <summary>
        /// Scans the displayed rows from the top and returns the index of the first row whose link
        /// has this short name, or -1. CreateLinkNode calls it for every link and every ancestor,
        /// so the cost of a rebuild grows with the square of the row count.
        /// </summary>
        private int IndexOfLinkNode(string shortName)
        {                       
            int cnt = logicalLinksDataGridTreeView.RowCount;
            for (int i = 0; i < cnt; i++)
            {
                string path = logicalLinksDataGridTreeView.GetNodeForRow(i).Tag.ToString();
                PmECUDiagnosticsLogicalLink temp = m_logicalLinkSelection.LogicalLinks.Item(path);
                // A row whose tag no longer resolves to a link is skipped rather than matched.
                if ((temp != null) && shortName.Equals(temp.ShortName))
                {                       
                    return i;
                }
            }
            return -1;
        }
          
        /// <summary>
        /// A collapse done by the user is recorded on the link, and Expand All and Expand Selected
        /// are unchecked because the tree no longer matches them; Collapse All is left as it is.
        /// With handlingContextMenuClick raised, OnStripMenuClick only stores NONE for an item that
        /// really changes state, without walking the tree.
        /// </summary>
        private void OnLogicalLinksDataGridTreeViewBeforeCollapse(object sender, DataGridTreeViewCancelEventArgs e)
        {
            if (!m_initializing && !handlingContextMenuClick)
            {
                string path = e.Node.Tag.ToString();
                PmECUDiagnosticsLogicalLink logicalLink = m_logicalLinkSelection.LogicalLinks.Item(path);
                logicalLink.LogicalLinkCollapsed = true;

                handlingContextMenuClick = true;
                stripMenuExpandAll.Checked = false;
                stripMenuExpandSelected.Checked = false;
                handlingContextMenuClick = false;
            }
        }
        
        /// <summary>
        /// The mirror of the collapse handler. A user expansion clears the link's collapsed flag
        /// and unchecks Collapse All and Expand Selected, while Expand All keeps its state.
        /// </summary>
        private void OnLogicalLinksDataGridTreeViewBeforeExpand(object sender, DataGridTreeViewCancelEventArgs e)
        {
            if (!m_initializing && !handlingContextMenuClick)
            {
                string path = e.Node.Tag.ToString();
                PmECUDiagnosticsLogicalLink logicalLink = m_logicalLinkSelection.LogicalLinks.Item(path);
                logicalLink.LogicalLinkCollapsed = false;

                handlingContextMenuClick = true;
                stripMenuCollapseAll.Checked = false;
                stripMenuExpandSelected.Checked = false;
                handlingContextMenuClick = false;
            }
        }

        /// <summary>
        /// Returns the existing row if the link is already shown. Otherwise it builds the parent
        /// chain recursively and adds the link under it. Example with ignore set: connection C
        /// under routing R under protocol P. C recurses to R, R sees that its parent is P and goes
        /// to the root, and C is added under R.
        /// </summary>
        private DataGridTreeViewNode CreateLinkNode(PmECUDiagnosticsLogicalLink link, bool ignoreProtocolAndFunction)
        {
            int nodeIndex = IndexOfLinkNode(link.ShortName);
            if (nodeIndex == -1)
            {                
                DataGridTreeViewNodeCollection parentNodeCollection = null;
                
                if(link.Parent != null)
                {
                    if (!ignoreProtocolAndFunction 
                        || (link.Parent.Type != (ECUDiagnosticsLogicalLinkType)(OdxSchemaEnums.ODX_LOGICAL_LINK_TYPE.ODX_PROTOCOL) 
                        && link.Parent.Type != (ECUDiagnosticsLogicalLinkType)(OdxSchemaEnums.ODX_LOGICAL_LINK_TYPE.ODX_FUNCTIONAL_GROUP)))
                    {
                        // The recursion always returns a node here, because a parent either
                        // already exists or is created with a non-null collection.
                        parentNodeCollection = CreateLinkNode(link.Parent, ignoreProtocolAndFunction).Nodes;
                    }
                    else
                    {
                        parentNodeCollection = logicalLinksDataGridTreeView.Nodes;
                    }
                }
                else
                {
                    parentNodeCollection = logicalLinksDataGridTreeView.Nodes;
                }

                DataGridTreeViewNode node = null;
                if (parentNodeCollection != null)
                {
                    // Cell values are given in column order: name, protocol enum, physical
                    // connection enum, button text.
                    node = parentNodeCollection.Add(link.DisplayName,
                                                    link.Protocol,
                                                    link.PhysicalConnection,
                                                    DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_CONFIGURE_BTN);
                    // Setting Checked happens while InitData holds m_initializing, so the check
                    // handlers ignore it.
                    node.Checked = link.IsSelected;
                    node.Image = ECUDiagnosticEnumExtender.GetImage(link.Type);
                    // The short name is the lookup key that every other handler passes to
                    // LogicalLinks.Item.
                    node.Tag = link.ShortName;

                    // The Configure button is disabled for simulation and undefined connections,
                    // and is usable for every other connection.
                    if (!CheckEnableConfigurationButtonCell(link.PhysicalConnection))
                    {
                        DataGridViewDisableButtonCell cell = node.Cells[configurationColumn.Index] as DataGridViewDisableButtonCell;
                        if (cell != null)
                        {
                            cell.Enabled = false;
                        }
                    }
                }
                
                return node;
            }
            return logicalLinksDataGridTreeView.GetNodeForRow(nodeIndex);
        }
        
        private void OnLogicalLinksDataGridViewEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Only combo editing controls are hooked, and each one only once. Hooking is skipped
            // during InitData, but the grid raises this event again when the next edit begins
            // after the rebuild.
            ComboBox comboBox = e.Control as ComboBox;
            if (comboBox != null)
            {
                // Default eventhandler DropdownCloded, not effected by contextmenu click events
                if (!m_initializing && !comboboxesWithEventHandler.Contains(comboBox))
                {
                    // After this, choosing a value and closing the list runs
                    // OnDataGridViewComboboxDropDownClosed, which is where protocol and connection
                    // changes reach the link.
                    comboBox.DropDownClosed += eventHandler;
                    comboBox.KeyDown += comboboxKeyHandler;
                    comboboxesWithEventHandler.Add(comboBox);
                }
            }
        }

        private void OnLogicalLinksDataGridTreeViewCellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The grid is in EditProgrammatically mode, so a click does not start editing by
            // itself. This handler begins the edit and drops the list open, so one click shows the
            // choices.
            if (e.ColumnIndex == protocolColumn.Index || e.ColumnIndex == physicalConnectionColumn.Index)
            {
                logicalLinksDataGridTreeView.BeginEdit(true);
                ComboBox combobox = logicalLinksDataGridTreeView.EditingControl as ComboBox;
                if (combobox != null)
                {
                    combobox.DroppedDown = true;
                }
            }
        }

        /// <summary>
        /// Eventhandler to open the annoying cell handled ComboBox with space or f2.. it wouldnt open with keydown event but keyup..
        /// </summary>
        public void OnComboBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Space or F2 toggles the open list. Setting Handled keeps the key from reaching the
            // combo's default handling.
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                if (e.KeyCode == Keys.Space || e.KeyCode == Keys.F2)
                {
                    comboBox.DroppedDown = !comboBox.DroppedDown;
                    e.Handled = true;
                }
            }
        }

        private void OnLogicalLinksDataGridTreeViewKeyPress(object sender, KeyPressEventArgs e)
        {
            // Acts on the node of the first selected cell. Typing '-' collapses an expanded node
            // and '+' expands a collapsed one; otherwise the key passes through.
            if (logicalLinksDataGridTreeView.SelectedCells.Count > 0)
            {
                int rowIndex = logicalLinksDataGridTreeView.SelectedCells[0].RowIndex;
                DataGridTreeViewNode node = logicalLinksDataGridTreeView.GetNodeForRow(rowIndex);
                if (node.IsExpanded)
                {
                    if (e.KeyChar == '-')
                    {
                        node.Collapse();
                        e.Handled = true;
                    }                    
                }
                else
                {
                    if (e.KeyChar == '+')
                    {
                        node.Expand();
                        e.Handled = true;
                    }
                }
            }
        }

        private void OnLogicalLinksDataGridTreeViewKeyDown(object sender, KeyEventArgs e)
        {  
            // Keys.Add and Keys.Subtract are the numeric keypad keys. SuppressKeyPress also stops
            // the KeyPress handler from seeing the same key, so a node is not toggled twice.
            if (logicalLinksDataGridTreeView.SelectedCells.Count > 0)
            {
                int rowIndex = logicalLinksDataGridTreeView.SelectedCells[0].RowIndex;
                DataGridTreeViewNode node = logicalLinksDataGridTreeView.GetNodeForRow(rowIndex);
                if (node.IsExpanded)
                {
                    if (e.KeyCode == Keys.Subtract)
                    {
                        node.Collapse();
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                    }                    
                }
                else
                {
                    if (e.KeyCode == Keys.Add)
                    {
                        node.Expand();
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                    }
                }

                // Right in the name column moves the selection to the protocol cell instead of
                // leaving it to the grid's default handling. Left in the name column is swallowed
                // completely.
                if (e.KeyCode == Keys.Right && logicalLinksDataGridTreeView.SelectedCells[0].ColumnIndex == 0)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    node.Cells[1].Selected = true;
                }

                if (e.KeyCode == Keys.Left && logicalLinksDataGridTreeView.SelectedCells[0].ColumnIndex == 0)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;                   
                }

                // F2 or Space on a protocol or connection cell starts the edit and opens the list,
                // just like a mouse click on that cell.
                if(e.KeyCode == Keys.F2 || e.KeyCode == Keys.Space)
                {
                    if (logicalLinksDataGridTreeView.SelectedCells[0].ColumnIndex == protocolColumn.Index || 
                        logicalLinksDataGridTreeView.SelectedCells[0].ColumnIndex == physicalConnectionColumn.Index)
                    {
                        logicalLinksDataGridTreeView.BeginEdit(true);
                        ComboBox combobox = logicalLinksDataGridTreeView.EditingControl as ComboBox;
                        if (combobox != null)
                        {
                            combobox.DroppedDown = true;
                        }
                    }                    
                }
            }          
        }

        private void OnCreateVardescCheckChanged(object sender, EventArgs e)
        {
            // Turning the box on is written straight through. Turning it off asks for confirmation
            // only if the device already has a variable description, and a device without one just
            // stores false.
            if (this.createVarDescCheckBox.Checked)
                m_logicalLinkSelection.CreateVariableDescriptionForSelectedLogicalLinks = true;
            else
            {
                // Check if device has variable description
                if (m_wizardPagesHelper.DeviceHasVarDesc())
                {
                    var message = new torneTec.DiagDevice.Messages.IDS_WARN_VAR_DESCR_WILL_BE_DELETED();
                    var result = m_wizardPagesHelper.showAnyMessageWithResult(message.MessageCode, torneTec.Common.MessageHandler.Severity.Warning, torneTec.Common.MessageHandler.DialogFormat.YesNo, message.Parameters);
                    // Cancel
                    if (result == torneTec.Common.MessageHandler.DialogResultCode.No)
                    {
                        this.createVarDescCheckBox.Checked = true;
                        return;
                    }
                    else
                    {
                        m_logicalLinkSelection.CreateVariableDescriptionForSelectedLogicalLinks = false;
                    }
                }
                else
                {
                    m_logicalLinkSelection.CreateVariableDescriptionForSelectedLogicalLinks = false;
                }
            }
        }           

        private void Hide_BeforeCheck(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!checkHidePRandFG())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns false only if the user cancels the warning. The first pass looks for any
        /// protocol or functional-group row that is checked or whose link is selected, and stops at
        /// the first one. If there is none, it returns true with no dialog.
        /// </summary>
        private bool checkHidePRandFG()
        {
            bool dialogRequired = false;
            int cnt = logicalLinksDataGridTreeView.RowCount;
            for (int i = 0; i < cnt; i++)
            {
                DataGridTreeViewNode node = logicalLinksDataGridTreeView.GetNodeForRow(i);
                string path = node.Tag.ToString();
                PmECUDiagnosticsLogicalLink logicalLink = m_logicalLinkSelection.LogicalLinks.Item(path);
                if (logicalLink.Type == (ECUDiagnosticsLogicalLinkType)(OdxSchemaEnums.ODX_LOGICAL_LINK_TYPE.ODX_FUNCTIONAL_GROUP) || logicalLink.Type == (ECUDiagnosticsLogicalLinkType)(OdxSchemaEnums.ODX_LOGICAL_LINK_TYPE.ODX_PROTOCOL))
                {
                    dialogRequired |= (node.Checked || logicalLink.IsSelected);                    
                }

                if (dialogRequired)
                {
                    break;
                }
            }
            
            if (dialogRequired)
            {
                var message = new torneTec.DiagDevice.Messages.IDS_WARN_PR_AND_FG_WILL_BE_DESELECTED();
                var result = m_wizardPagesHelper.showAnyMessageWithResult(message.MessageCode, torneTec.Common.MessageHandler.Severity.Warning, torneTec.Common.MessageHandler.DialogFormat.OkCancel, message.Parameters);
                if (result != torneTec.Common.MessageHandler.DialogResultCode.OK)
                {
                        return false;
                }

                // After OK, every protocol and functional-group row is unchecked and its link
                // deselected, so nothing selected is hidden by the filter.
                for (int i = 0; i < cnt; i++)
                {
                    DataGridTreeViewNode node = logicalLinksDataGridTreeView.GetNodeForRow(i);
                    string path = node.Tag.ToString();
                    PmECUDiagnosticsLogicalLink logicalLink = m_logicalLinkSelection.LogicalLinks.Item(path);
                    if (logicalLink.Type == (ECUDiagnosticsLogicalLinkType)(OdxSchemaEnums.ODX_LOGICAL_LINK_TYPE.ODX_FUNCTIONAL_GROUP) || logicalLink.Type == (ECUDiagnosticsLogicalLinkType)(OdxSchemaEnums.ODX_LOGICAL_LINK_TYPE.ODX_PROTOCOL))
                    {
                        node.Checked = false;
                        logicalLink.Deselect();
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// Stores the menu state on the selection and rebuilds the tree so that the filter is
        /// applied or removed. Inside InitData, which sets this menu item itself, the rebuild is
        /// skipped so it does not recurse.
        /// </summary>
        private void hidePRandFG()
        {
            m_logicalLinkSelection.HideFunctionalGroup = stripMenuHidePRAndFG.Checked;               
            if (!m_initializing)
            {
                InitData(m_logicalLinkSelection);
            }
        }

        private void Hide_CheckChanged(object sender, EventArgs e)
        {
            hidePRandFG();
        }
        
        private void OnLogicalLinksDataGridTreeViewAfterCheck(object sender, DataGridTreeViewNodeEventArgs e)
        {
            if (!m_initializing)
            {
                // If the helper declines the change, the node is flipped back under m_initializing
                // so this handler is not re-entered. The code below then sets the link from the
                // node's final state, which re-applies the previous selection.
                if (!m_wizardPagesHelper.changeValueAlthoughVarDescReloadMayBeNeeded())
                {
                    m_initializing = true;
                    if (e.Node.Checked == false)
                    {
                        e.Node.Checked = true;
                    }
                    else
                    {
                        e.Node.Checked = false;
                    }
                    m_initializing = false;
                }

                string path = e.Node.Tag.ToString();
                PmECUDiagnosticsLogicalLink logicalLink = m_logicalLinkSelection.LogicalLinks.Item(path);

                // The link always follows the node after any revert, so checked means Select() and
                // unchecked means Deselect().
                if (e.Node.Checked)
                {
                    logicalLink.Select();
                }
                else
                {
                    logicalLink.Deselect();
                }
            }
        }

        private void OnLogicalLinksDataGridTreeViewCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // OK now this is really crazy, but if the current cell is dirty (ie, some provate value has changed due to an event like this)
            // then we will COMMIT the change
            // ref: http://msdn.microsoft.com/en-us/library/system.windows.forms.datagridview.currentcelldirtystatechanged(VS.8).aspx
            //
            // I'd call that politically unhandy

            if (logicalLinksDataGridTreeView.IsCurrentCellDirty)
            {
                logicalLinksDataGridTreeView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        
        private void OnDataGridTreeViewBeforeCheck(object sender, DataGridTreeViewCancelEventArgs e)
        {
            if (m_initializing)
            {
                return;
            }
            // Only a node about to become checked is processed, and unchecking passes straight
            // through. Conflicting checks are cleared by link type first, then the
            // single-simulation rule is tested, which may cancel the check.
            if (!e.Node.Checked)
            {
                string path = e.Node.Tag.ToString();
                PmECUDiagnosticsLogicalLink logicalLink = m_logicalLinkSelection.LogicalLinks.Item(path);
                if (logicalLink != null)
                {
                    switch (logicalLink.Type)
                    {
                        // Deselect subchildren if a PR Link has been selected manually
                        case (ECUDiagnosticsLogicalLinkType)(OdxSchemaEnums.ODX_LOGICAL_LINK_TYPE.ODX_PHYSICAL_ROUTING):                            
                            if (!e.Node.Checked)
                            {
                                // All direct children are unchecked, so a routing link and the
                                // connections beneath it are not checked together.
                                foreach (DataGridTreeViewNode childNode in e.Node.Nodes)
                                {
                                    childNode.Checked = false;
                                }
                            }
                            break;

                        // Deselect all diag connections of the same node
                        // control selecting the same con of the same node
                        case (ECUDiagnosticsLogicalLinkType)(OdxSchemaEnums.ODX_LOGICAL_LINK_TYPE.ODX_DIAGNOSTIC_CONNECTION):
                            if (!e.Node.Checked)
                            {
                                // The parent and every sibling are unchecked, so from this path at
                                // most one connection per parent stays checked, and never together
                                // with its parent.
                                if (e.Node.Parent != null)
                                {
                                    e.Node.Parent.Checked = false;
                                    foreach (DataGridTreeViewNode childNode in e.Node.Parent.Nodes)
                                    {
                                        if (childNode.Index != e.Node.Index)
                                        {
                                            childNode.Checked = false;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }

                // The link is selected before the check takes effect. The simulation branch below
                // may deselect it again or cancel the check.
                logicalLink.Select();

                // Prevents selection of more than one logical link with a physical connection of type
                // ECUDiagnosticsPhysicalConnection.ecudSIMULATION
                if ((ECUDiagnosticsPhysicalConnection)e.Node.Cells[physicalConnectionColumn.Index].Value == ECUDiagnosticsPhysicalConnection.ecudSIMULATION)
                {
                    DataGridTreeViewNode selectedNode = e.Node;
                    // Scans every row for another checked link whose connection cell holds
                    // simulation. Each hit opens the conflict dialog, which gets both nodes and
                    // the link collection and decides what stays selected.
                    for (int i = 0; i < logicalLinksDataGridTreeView.RowCount; i++)
                    {
                        DataGridTreeViewNode item = logicalLinksDataGridTreeView.GetNodeForRow(i);
                        if (e.Node.Equals(item) == false
                            && (ECUDiagnosticsPhysicalConnection)item.Cells[physicalConnectionColumn.Index].Value == ECUDiagnosticsPhysicalConnection.ecudSIMULATION
                            && item.Checked == true)
                        {
                            InvalidPhysicalConnectionOptionDialog dlg = new InvalidPhysicalConnectionOptionDialog(item, e.Node, m_logicalLinkSelection.LogicalLinks);

                            // On OK, both rows are refreshed from their links: the other row's
                            // check and cells, and the new row's cells and button. If the new link
                            // ended up unselected, the pending check is cancelled.
                            if (dlg.ShowDialog() == DialogResult.OK)
                            {
                                path = item.Tag.ToString();
                                logicalLink = m_logicalLinkSelection.LogicalLinks.Item(path);

                                item.Checked = logicalLink.IsSelected;
                                item.Cells[protocolColumn.Index].Value = logicalLink.Protocol;
                                item.Cells[physicalConnectionColumn.Index].Value = logicalLink.PhysicalConnection;
                                DataGridViewDisableButtonCell configurationCell = item.Cells[configurationColumn.Index] as DataGridViewDisableButtonCell;
                                configurationCell.Enabled = CheckEnableConfigurationButtonCell(logicalLink.PhysicalConnection);
                                logicalLinksDataGridTreeView.InvalidateCell(configurationCell);

                                path = e.Node.Tag.ToString();                 
                                logicalLink = m_logicalLinkSelection.LogicalLinks.Item(path);

                                selectedNode.Cells[protocolColumn.Index].Value = logicalLink.Protocol;
                                selectedNode.Cells[physicalConnectionColumn.Index].Value = logicalLink.PhysicalConnection;
                                configurationCell = selectedNode.Cells[configurationColumn.Index] as DataGridViewDisableButtonCell;
                                configurationCell.Enabled = CheckEnableConfigurationButtonCell(logicalLink.PhysicalConnection);
                                logicalLinksDataGridTreeView.InvalidateCell(configurationCell);

                                logicalLinksDataGridTreeView.InvalidateCell(selectedNode.Cells[protocolColumn.Index]);
                                logicalLinksDataGridTreeView.InvalidateCell(selectedNode.Cells[physicalConnectionColumn.Index]);                            

                                if (logicalLink.IsSelected)                               
                                {
                                    selectedNode.Checked = logicalLink.IsSelected;
                                }
                                else
                                {
                                    e.Cancel = true;
                                }                                
                            }
                            else
                            {
                                // Closing the conflict dialog without OK keeps the earlier TCP/IP
                                // link, deselects the new one again and cancels this check.
                                logicalLink.Deselect();
                                e.Cancel = true;
                            }  
                            // The dialog is disposed on both paths once its result has been
                            // applied to the rows.
                            dlg.Dispose();
                        }
                    }
                }
            }
        }

        private void DataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only the Configure column and a valid row index are handled, and only while that
            // row's button is enabled.
            if (e.ColumnIndex == configurationColumn.Index && e.RowIndex >= 0 && e.RowIndex < logicalLinksDataGridTreeView.Rows.Count)
            {
                DataGridViewDisableButtonCell configurationCell = logicalLinksDataGridTreeView.GetNodeForRow(e.RowIndex).Cells[e.ColumnIndex] as DataGridViewDisableButtonCell;
                if (configurationCell != null && configurationCell.Enabled)
                {
                    // The connection is read from column 2 and written to the link before any
                    // dialog opens, so the link matches what the row shows. K-Line and CAN open
                    // their own dialogs, and any other connection does nothing more.
                    ECUDiagnosticsPhysicalConnection connection = (ECUDiagnosticsPhysicalConnection)logicalLinksDataGridTreeView.Rows[e.RowIndex].Cells[2].Value;
                    DataGridTreeViewNode node = logicalLinksDataGridTreeView.GetNodeForRow(e.RowIndex);
                    string nodePath = node.Tag.ToString();
                    PmECUDiagnosticsLogicalLink logicalLink = m_logicalLinkSelection.LogicalLinks.Item(nodePath);
                    logicalLink.PhysicalConnection = connection;

                    if (connection == ECUDiagnosticsPhysicalConnection.ecudKLINE)
                    {
                        IPmKLineInterfaceSelection klineInterfaceSelection = logicalLink.KLineInterfaceSelection;
                        KLine.KLineInterfaceSelectionDialog dlg = new KLine.KLineInterfaceSelectionDialog(klineInterfaceSelection);
                        dlg.ShowDialog();
                        dlg.Dispose();
                    }

                    if (connection == ECUDiagnosticsPhysicalConnection.ecudCAN)
                    {
                        var diagDeviceCANInterfaceSelection = logicalLink.CANInterfaceSelection as PmDiagDeviceCANInterfaceSelection;
                        DSCANInterfaceSelectionDialog dlg = new DSCANInterfaceSelectionDialog(diagDeviceCANInterfaceSelection);
                        DialogResult dlgResult = dlg.ShowDialog();

                        // The chosen CAN channel is written back only when the dialog returns OK;
                        // any other result leaves the stored channel as it was.
                        if (dlgResult == DialogResult.OK)
                        {
                            CANSelectedChannelIdentity selectedChannel = dlg.GetSelectedChannel();
                            diagDeviceCANInterfaceSelection.WriteSelectedChannel(selectedChannel);
                        }
                        dlg.Dispose();
                    }
                }
            }
        }
        
        private void OnLogicalLinkGridViewSelectionChanged(object sender, EventArgs e)
        {
            if (!m_initializing)
            {
                DataGridViewSelectedCellCollection cells = logicalLinksDataGridTreeView.SelectedCells;
                if (cells.Count > 0)
                {
                    // Uses the last selected cell. With MultiSelect off, that cell belongs to the
                    // current row.
                    int rowIndex = cells[cells.Count - 1].RowIndex;
                    if (rowIndex > -1)
                    {
                        DataGridTreeViewNode node = logicalLinksDataGridTreeView.GetNodeForRow(rowIndex);
                        string path = node.Tag.ToString();
                        PmECUDiagnosticsLogicalLink logicalLink = m_logicalLinkSelection.LogicalLinks.Item(path);
                        if (logicalLink != null)
                        {
                            // Explicit control characters give tab-separated lines joined by CR
                            // LF. Example: the short-name label, a TAB, the short name, CR LF,
                            // then the long-name and description lines in the same form.
                            const char tab = '\x0009';
                            const char lf = '\x000A';
                            const char cr = '\x000D';

                            StringBuilder description = new StringBuilder();
                            description.Append(DiagDeviceExtensionResources.VEHICLE_SELECTION_CONTROL_SN_COLUMN);
                            description.Append(tab);
                            description.Append(logicalLink.ShortName);
                            description.Append(cr);
                            description.Append(lf);
                            description.Append(DiagDeviceExtensionResources.VEHICLE_SELECTION_CONTROL_LN_COLUMN);
                            description.Append(tab);
                            description.Append(logicalLink.LongName);
                            description.Append(cr);
                            description.Append(lf);
                            description.Append(DiagDeviceExtensionResources.VEHICLE_SELECTION_CONTROL_DESC_COLUMN);
                            description.Append(tab);
                            description.Append(logicalLink.Description);

                            logicalLinkDescTextBox.Text = description.ToString();
                        }
                    }
                }
                else
                {
                    // An empty selection clears the box. A selected row whose link is not found
                    // leaves the previous text in place.
                    logicalLinkDescTextBox.Text = String.Empty;
                }
            }
        }

        private void OnlogicalLinkGridViewRowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // Prevents painting of the focus rectangle
            e.PaintParts &= ~DataGridViewPaintParts.Focus;
        }

        /// <summary>
        /// Used both when rows are built and after a connection changes, so all these paths share
        /// the same rule for when Configure is usable.
        /// </summary>
        private bool CheckEnableConfigurationButtonCell(ECUDiagnosticsPhysicalConnection connection)
        {
            if (connection == ECUDiagnosticsPhysicalConnection.ecudSIMULATION ||
                connection == ECUDiagnosticsPhysicalConnection.ecudUndefined)
            {
                return false;
            }
            return true;
        }
                
        #region Individual PropertyGrid Control Missing ValueAccessPath consumption Workaround
        private void OnDataGridViewComboboxDropDownClosed(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            DataGridViewSelectedCellCollection cells = logicalLinksDataGridTreeView.SelectedCells;
            // Works on the last selected cell, which is the cell being edited. Nothing happens
            // with no selection, a non-combo sender, or during InitData.
            if (cells.Count == 0 || comboBox == null || m_initializing)
                return;

            DataGridViewCell cell = cells[cells.Count - 1];
            
            if (cell.ColumnIndex == physicalConnectionColumn.Index)
            {
                DataGridTreeViewNode node = logicalLinksDataGridTreeView.GetNodeForRow(cell.RowIndex);
                string path = node.Tag.ToString();
                PmECUDiagnosticsLogicalLink logicalLink = null;
                // A failed lookup ends the handler quietly, leaving both the link and the cell
                // unchanged.
                try
                {
                    logicalLink = m_logicalLinkSelection.LogicalLinks.Item(path);
                }
                catch (Exception)
                {
                    // ignore something went wrong, this may be an item that is  not present in automation
                    return;
                }
                ComboBox.ObjectCollection comboValues = comboBox.Items;
                ECUDiagnosticsPhysicalConnection currentConnection = ECUDiagnosticsPhysicalConnection.ecudUndefined;
                // A closed list with no wrapper item selected maps to ecudUndefined, which also
                // disables the Configure button.
                DiagnosticsLocalizedEnumWrapper enumWrapper = comboBox.SelectedItem as DiagnosticsLocalizedEnumWrapper;

                if(enumWrapper != null)
                {
                    currentConnection = (ECUDiagnosticsPhysicalConnection)enumWrapper.Value;
                }
                                
                logicalLink.PhysicalConnection = currentConnection;
                DataGridViewDisableButtonCell configurationCell = node.Cells[configurationColumn.Index] as DataGridViewDisableButtonCell;
                if (configurationCell != null)
                {
                    configurationCell.Enabled = CheckEnableConfigurationButtonCell(currentConnection);
                    logicalLinksDataGridTreeView.InvalidateCell(configurationCell);
                }
                // The TCPIP connection allows to have only on item in treeview
                if (currentConnection == ECUDiagnosticsPhysicalConnection.ecudSIMULATION)
                {
                    // The cell is written before the scan so that this row holds the new value.
                    // The scan then skips this row by its index.
                    node.Cells[physicalConnectionColumn.Index].Value = currentConnection;
                    if (node.Checked)
                    {
                        // check if this node is checked, if yes deselect all other nodes and ask for custom option!
                        int rowCnt = logicalLinksDataGridTreeView.RowCount;
                        // Every other checked row that also shows simulation causes a conflict
                        // dialog, with the other row as the first argument and the edited row as
                        // the second.
                        for (int i = 0; i < rowCnt; i++)
                        {
                            if (i != cell.RowIndex)
                            {
                                node = logicalLinksDataGridTreeView.GetNodeForRow(i);
                                if (node.Checked && (ECUDiagnosticsPhysicalConnection)node.Cells[2].Value == ECUDiagnosticsPhysicalConnection.ecudSIMULATION)
                                {
                                    DataGridTreeViewNode nodeOrgin = logicalLinksDataGridTreeView.GetNodeForRow(cell.RowIndex);
                                    InvalidPhysicalConnectionOptionDialog dlg = new InvalidPhysicalConnectionOptionDialog(node, nodeOrgin, m_logicalLinkSelection.LogicalLinks);

                                    // On OK, both rows are refreshed from their links. The editing
                                    // combo is then refilled with the connections available for
                                    // the edited link's protocol, with its current one selected;
                                    // if that connection is not in the list, selIndex stays -1 and
                                    // the combo shows nothing.
                                    if (dlg.ShowDialog() == DialogResult.OK)
                                    {
                                        path = node.Tag.ToString();
                                        logicalLink = m_logicalLinkSelection.LogicalLinks.Item(path);

                                        node.Checked = logicalLink.IsSelected;
                                        node.Cells[protocolColumn.Index].Value = logicalLink.Protocol;
                                        node.Cells[physicalConnectionColumn.Index].Value = logicalLink.PhysicalConnection;
                                        configurationCell = node.Cells[configurationColumn.Index] as DataGridViewDisableButtonCell;
                                        configurationCell.Enabled = CheckEnableConfigurationButtonCell(logicalLink.PhysicalConnection);
                                        logicalLinksDataGridTreeView.InvalidateCell(configurationCell);

                                        node.Cells[protocolColumn.Index].Value = logicalLink.Protocol;
                                        node.Cells[physicalConnectionColumn.Index].Value = logicalLink.PhysicalConnection;

                                        path = nodeOrgin.Tag.ToString();
                                        logicalLink = m_logicalLinkSelection.LogicalLinks.Item(path);

                                        nodeOrgin.Checked = logicalLink.IsSelected;
                                        nodeOrgin.Cells[protocolColumn.Index].Value = logicalLink.Protocol;
                                        nodeOrgin.Cells[physicalConnectionColumn.Index].Value = logicalLink.PhysicalConnection;
                                        configurationCell = nodeOrgin.Cells[configurationColumn.Index] as DataGridViewDisableButtonCell;
                                        configurationCell.Enabled = CheckEnableConfigurationButtonCell(logicalLink.PhysicalConnection);
                                        logicalLinksDataGridTreeView.InvalidateCell(configurationCell);

                                        nodeOrgin.Cells[protocolColumn.Index].Value = logicalLink.Protocol;
                                        nodeOrgin.Cells[physicalConnectionColumn.Index].Value = logicalLink.PhysicalConnection;

                                        // Update the combobox
                                        comboValues.Clear();
                                        int selIndex = -1;                                        
                                        foreach (ECUDiagnosticsPhysicalConnection conn in ECUDiagnosticEnumExtender.GetAvailablePhysicalConnections(logicalLink.Protocol))
                                        {
                                            string displayName = ECUDiagnosticEnumExtender.GetDisplayName(conn);
                                            int index = comboValues.Add(new DiagnosticsLocalizedEnumWrapper(conn, displayName));
                                            if (conn == logicalLink.PhysicalConnection)
                                              selIndex = index;
                                        }

                                        comboBox.SelectedIndex = selIndex;

                                    }
                                    else
                                    {
                                        // On any other result, the edited row falls back to its
                                        // protocol's default connection in both the cell and the
                                        // link. The combo moves to that entry if it is listed, and
                                        // the button is re-evaluated.
                                        nodeOrgin.Cells[physicalConnectionColumn.Index].Value = 
                                            ECUDiagnosticEnumExtender.GetDefaultPhysicalConnection((ECUDiagnosticsProtocol)nodeOrgin.Cells[protocolColumn.Index].Value);
                                        
                                        path = nodeOrgin.Tag.ToString();
                                        logicalLink = m_logicalLinkSelection.LogicalLinks.Item(path);
                                        logicalLink.PhysicalConnection = 
                                            ECUDiagnosticEnumExtender.GetDefaultPhysicalConnection((ECUDiagnosticsProtocol)nodeOrgin.Cells[protocolColumn.Index].Value);
                                        foreach (DiagnosticsLocalizedEnumWrapper value in comboValues)
                                        {
                                            ECUDiagnosticsPhysicalConnection diagConnection = (ECUDiagnosticsPhysicalConnection)value.Value;
                                            
                                            if (diagConnection == logicalLink.PhysicalConnection)
                                            {

                                                comboBox.SelectedItem = value;

                                                break;
                                            }
                                        }
                                        
                                        configurationCell = nodeOrgin.Cells[configurationColumn.Index] as DataGridViewDisableButtonCell;
                                        configurationCell.Enabled = CheckEnableConfigurationButtonCell(logicalLink.PhysicalConnection);
                                        logicalLinksDataGridTreeView.InvalidateCell(configurationCell);
                                    }                                    
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Connections other than simulation need no conflict check and are just shown
                    // in the cell.
                    node.Cells[physicalConnectionColumn.Index].Value = currentConnection;
                }
            }
            else if (cell.ColumnIndex == protocolColumn.Index)
            {
                DataGridTreeViewNode node = logicalLinksDataGridTreeView.GetNodeForRow(cell.RowIndex);
                string path = node.Tag.ToString();
                PmECUDiagnosticsLogicalLink link = null;
                try
                {
                    // Same quiet exit as the connection branch when the link cannot be found.
                    link = m_logicalLinkSelection.LogicalLinks.Item(path);                    
                }
                catch (Exception)
                {
                    // ignore something went wrong, this may be an item that is  not present in automation                 
                    return;
                }

                ECUDiagnosticsProtocol currentProtocol = ECUDiagnosticsProtocol.ecudPT_Undefined;
                DiagnosticsLocalizedEnumWrapper enumWrapper = comboBox.SelectedItem as DiagnosticsLocalizedEnumWrapper;

                if (enumWrapper != null)
                {
                    currentProtocol = (ECUDiagnosticsProtocol)enumWrapper.Value;
                }

                // Only a real protocol change touches the link. Example: the cell shows connection
                // A and the new protocol's default is B, so the cell and link become B and the
                // button is re-evaluated. If the default is A, only the protocol changes.
                if (currentProtocol != link.Protocol)
                {                    
                    link.Protocol = currentProtocol;

                    // Change physical connection when protocol is changed
                    // To check if the current node has a physical connection ECUDiagnosticsPhysicalConnection.ecudSIMULATION,
                    // which allows to have only one selected physical connection per logical link
                    ECUDiagnosticsPhysicalConnection currentlyCon = (ECUDiagnosticsPhysicalConnection)node.Cells[physicalConnectionColumn.Index].Value;
                    DataGridViewDisableButtonCell configurationCell = node.Cells[configurationColumn.Index] as DataGridViewDisableButtonCell;
                    
                    ECUDiagnosticsPhysicalConnection newCon = ECUDiagnosticEnumExtender.GetDefaultPhysicalConnection(currentProtocol);

                    if(currentlyCon != newCon)
                    {
                        node.Cells[physicalConnectionColumn.Index].Value = newCon;

                        link.PhysicalConnection = newCon;

                        if(configurationCell != null)
                        {
                            configurationCell.Enabled = link.PhysicalConnection != ECUDiagnosticsPhysicalConnection.ecudSIMULATION;
                            logicalLinksDataGridTreeView.InvalidateCell(configurationCell);
                        }
                    }                     
                }
                
                // The protocol cell is written even without a change so that the shown value
                // follows the combo.
                node.Cells[protocolColumn.Index].Value = currentProtocol; 
            }
            // The edited cell is repainted in both branches so that its new value shows at once.
            logicalLinksDataGridTreeView.InvalidateCell(cell);
        }

        #endregion        

        private void OnStripMenuClick(object sender, EventArgs e)
        {
            // Runs on CheckStateChanged, so programmatic changes reach it as well as user clicks.
            // Nothing happens during InitData, which sets the hide item itself.
            if(!m_initializing)
            {
                if(sender.Equals(stripMenuExpandAll))
                {
                    if(stripMenuExpandAll.Checked)
                    {
                        // The raised flag also stops the Before-Expand/Collapse handlers from
                        // recording per-link flags while checkExpanding works. Unchecking the
                        // other modes here reaches their unchecked branches, which write NONE
                        // before the EXPANDALL write below replaces it.
                        this.handlingContextMenuClick = true;
                        stripMenuExpandSelected.Checked = false;
                        stripMenuCollapseAll.Checked = false;

                        foreach (DataGridTreeViewNode childNode in logicalLinksDataGridTreeView.Nodes)
                        {                            
                            checkExpanding(childNode);
                        }
                        this.handlingContextMenuClick = false;                        

                        m_wizardPagesHelper.WriteIntConfigurationValue("LogicalLinkSelectionControlTreeCollapseSetting", (int)DiagnosticsWizardPagesHelper.TreeCollapseSetting.EXPANDALL);
                    }                    
                    else
                    {
                        // This branch is reached when the user unchecks the active mode. The tree
                        // then falls back to the per-link collapse flags, and NONE is
                        // stored.
                        if(!this.handlingContextMenuClick)
                        {
                            // Call all individual nodes to manage their expand setting
                            foreach (DataGridTreeViewNode childNode in logicalLinksDataGridTreeView.Nodes)
                            {                            
                                checkExpanding(childNode);
                            }                                                        
                        }                                         

                        m_wizardPagesHelper.WriteIntConfigurationValue("LogicalLinkSelectionControlTreeCollapseSetting", (int)DiagnosticsWizardPagesHelper.TreeCollapseSetting.NONE);
                    }
                }

                if (sender.Equals(stripMenuExpandSelected))
                {
                    if (stripMenuExpandSelected.Checked)
                    {
                        // Same pattern as Expand All: the other modes are cleared quietly, the
                        // tree is reapplied once, and the final write stores EXPAND_SELECTED.
                        this.handlingContextMenuClick = true;
                        stripMenuExpandAll.Checked = false;
                        stripMenuCollapseAll.Checked = false;

                        foreach (DataGridTreeViewNode childNode in logicalLinksDataGridTreeView.Nodes)
                        {
                            checkExpanding(childNode);
                        }
                        this.handlingContextMenuClick = false;

                        m_wizardPagesHelper.WriteIntConfigurationValue("LogicalLinkSelectionControlTreeCollapseSetting", (int)DiagnosticsWizardPagesHelper.TreeCollapseSetting.EXPAND_SELECTED);
                    }                    
                    else
                    {
                        if(!this.handlingContextMenuClick)
                        {
                            // Call all individual nodes to manage their expand setting
                            foreach (DataGridTreeViewNode childNode in logicalLinksDataGridTreeView.Nodes)
                            {
                                checkExpanding(childNode);
                            }                            
                        }                        
                        
                        m_wizardPagesHelper.WriteIntConfigurationValue("LogicalLinkSelectionControlTreeCollapseSetting", (int)DiagnosticsWizardPagesHelper.TreeCollapseSetting.NONE);
                    }
                }

                if (sender.Equals(stripMenuCollapseAll))
                {
                    if (stripMenuCollapseAll.Checked)
                    {
                        // Same pattern again for Collapse All. Any earlier NONE writes from the
                        // cleared items are replaced by COLLAPSE_ALL at the end.
                        this.handlingContextMenuClick = true;
                        stripMenuExpandAll.Checked = false;
                        stripMenuExpandSelected.Checked = false;

                        foreach(DataGridTreeViewNode childNode in logicalLinksDataGridTreeView.Nodes)
                        {
                            checkExpanding(childNode);
                        }
                        this.handlingContextMenuClick = false;

                        m_wizardPagesHelper.WriteIntConfigurationValue("LogicalLinkSelectionControlTreeCollapseSetting", (int)DiagnosticsWizardPagesHelper.TreeCollapseSetting.COLLAPSE_ALL);
                    }
                    else
                    {
                        if(!this.handlingContextMenuClick)
                        {
                            // Call all individual nodes to manage their expand setting
                            foreach(DataGridTreeViewNode childNode in logicalLinksDataGridTreeView.Nodes)
                            {
                                checkExpanding(childNode);
                            }
                        }

                        m_wizardPagesHelper.WriteIntConfigurationValue("LogicalLinkSelectionControlTreeCollapseSetting", (int)DiagnosticsWizardPagesHelper.TreeCollapseSetting.NONE);
                    }
                }

                if(sender.Equals(stripMenuHidePRAndFG))
                {
                    // Checking asks checkHidePRandFG; OK applies the filter and rebuilds, and
                    // Cancel reverts the item. The revert runs under the raised flag, so the
                    // unchecked branch does not rebuild a second time.
                    if(stripMenuHidePRAndFG.Checked)
                    {
                        handlingContextMenuClick = true;

                        if(checkHidePRandFG())
                        {                          
                            // Checked is already true at this point, so this assignment raises no
                            // new event.
                            this.stripMenuHidePRAndFG.Checked = true;
                            hidePRandFG();
                        }
                        else
                        {
                            this.stripMenuHidePRAndFG.Checked = false;
                        }
                        handlingContextMenuClick = false;
                    }
                    else
                    {
                        // Only a user uncheck rebuilds the tree with every link shown. A revert
                        // made under the flag is skipped here.
                        if(!handlingContextMenuClick)
                        {
                            this.stripMenuHidePRAndFG.Checked = false;
                            hidePRandFG();
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// Compares a link with its snapshot. A change in selection always counts, and an
        /// unselected link counts for nothing else. For a selected link, protocol and connection
        /// are compared first, then CAN channel details for CAN or COM port details for K-Line.
        /// Example: a selected CAN link whose CANChannel alone changed gives true; the same change
        /// on an unselected link gives false.
        /// </summary>
        private bool LogicalLinkSettingsChanged(PmECUDiagnosticsLogicalLink logicalLink, LogicalLinksBackup logicalLinkBackup)
        {
            if (logicalLinkBackup.IsSelected != logicalLink.IsSelected)
                return true;

            if (logicalLink.IsSelected)
            {
                // Check for physical connection 
                if (logicalLink.PhysicalConnection != logicalLinkBackup.PhysicalConnection ||
                    logicalLinkBackup.Protocol != logicalLink.Protocol)
                {
                    return true;
                }

                if (logicalLink.PhysicalConnection == ECUDiagnosticsPhysicalConnection.ecudCAN)
                {
                    if (logicalLink.CANChannel != logicalLinkBackup.CANChannel || 
                        logicalLink.CANInterfaceType != logicalLinkBackup.CANInterfaceType || 
                        !logicalLink.CANChannelAndSerialNumber.Equals(logicalLinkBackup.CANChannelAndSerialNumber) ||
                        !logicalLink.CANOfflineUserId.Equals(logicalLinkBackup.CANOfflineUserId))
                    {
                        return true;
                    }
                    return false;
                }
                else if (logicalLink.PhysicalConnection == ECUDiagnosticsPhysicalConnection.ecudKLINE)
                {
                    if (logicalLink.COMPort != logicalLinkBackup.COMPort ||
                        !logicalLink.COMPortAndSerialNumber.Equals(logicalLinkBackup.COMPortAndSerialNumber))
                    {
                        return true;
                    }
                    return false;
                }                
                return false;
            }
            return false;
        }

        #region methods from IWizardPane interface

        /// <summary>
        /// Restore the values that were present in the configuration when the page was entered.
        /// </summary>
        public void RestorePreviousValues()
        {
            // Runs only when a snapshot exists, meaning PaneLeft ran and Reset has not cleared it
            // since. The two option flags are always restored; link settings are restored only if
            // the helper reports no relevant change and the link count still matches.
            if (logicalLinksBackup.Count > 0)
            {
                m_logicalLinkSelection.CreateVariableDescriptionForSelectedLogicalLinks = createVarDescStateBackup;
                m_logicalLinkSelection.HideFunctionalGroup = hidePrAndFGStateBackup;

                //Only restore logical link settings if no logical link is "missing" or more logical links are selected
                if (!m_wizardPagesHelper.LogicalLinkRelevantChange && (logicalLinksBackup.Count == m_logicalLinkSelection.LogicalLinks.Count))
                {
                    bool changed = false;
                    // The snapshot is matched by index. A link whose short name differs from the
                    // snapshot entry at the same position keeps its current settings.
                    for (int i = 0; i < m_logicalLinkSelection.LogicalLinks.Count; i++)
                    {
                        LogicalLinksBackup backup = logicalLinksBackup[i];
                        PmECUDiagnosticsLogicalLink link = m_logicalLinkSelection.LogicalLinks.Item(i);

                        if (backup.ShortName.Equals(link.ShortName))
                        {                            
                            changed |= LogicalLinkSettingsChanged(link,backup);                            
                            // Identity fields such as names, parent and type come from the link,
                            // and the user-editable settings come from the snapshot.
                            link.UpdateValues(link.ShortName,
                                link.LongName,
                                link.Description,
                                link.DisplayName,
                                link.ParentShortName,
                                backup.IsSelected,
                                backup.IsCollapsed,
                                backup.PhysicalConnection,
                                backup.Protocol,
                                link.Type,
                                backup.CANChannelAndSerialNumber,
                                backup.COMPortAndSerialNumber,
                                backup.CANOfflineUserId,
                                backup.CANChannel,
                                backup.CANInterfaceType,
                                backup.COMPort);
                        }
                    }

                    if (changed)
                        m_logicalLinkSelection.LogicalLinks.Dirty = true; //Set dirty if any setting changed

                    // ConfigurationChanged is only ever raised here and never cleared, so a change
                    // reported by another page survives this call.
                    m_wizardPagesHelper.ConfigurationChanged = m_wizardPagesHelper.ConfigurationChanged || changed || m_logicalLinkSelection.CreateVarDescChanged;
                }
            }            
        }

        /// <summary>
        /// Called when the page is entered by the wizard.
        /// </summary>
        public void PaneEntered()
        {
            // The order matters. The wait state from IsSwitchToNextPageAllowed is cleared first,
            // then the snapshot is written into the links, then the tree is rebuilt from those
            // links.
            m_wizardPagesHelper.ActiveWizardPageID = (int)DiagnosticsWizardPagesHelper.DiagDeviceExtensionWizardPageIDs.DIAG_DEVICE_EXTENSION_LOGICAL_LINK_SELECTION_PAGE_ID;
            
            // handle waiting state!
            returnFromWaitState();

            RestorePreviousValues();
            
            // Fill page
            InitData(m_logicalLinkSelection);
        }
      
        /// <summary>
        /// Resets the backup values for a device change
        /// </summary>
        public void Reset()
        {            
            // Clearing the snapshot makes the next RestorePreviousValues do nothing, so a new
            // device starts from its own link settings.
            createVarDescStateBackup = false;
            hidePrAndFGStateBackup = false;
            logicalLinksBackup.Clear();
        }

        /// <summary>
        /// Called when the page is left by the wizard.
        /// </summary>
        public void PaneLeft()
        {
            // unregister all events
            foreach (ComboBox comboBox in comboboxesWithEventHandler)
            {
                // Each hooked combo is unhooked, so an editing control that outlives this visit no
                // longer calls this page's handlers.
                comboBox.DropDownClosed -= eventHandler;
                comboBox.KeyDown -= comboboxKeyHandler;
            }
            // release all stuff
            comboboxesWithEventHandler.Clear();
            
            // hide nasty hour glass
            this.Parent.Cursor = Cursors.Default;
            // The parent's cursor, which showWaitState set, is reset here along with the active
            // page id.
            m_wizardPagesHelper.ActiveWizardPageID = (int)DiagnosticsWizardPagesHelper.DiagDeviceExtensionWizardPageIDs.DIAG_DEVICE_EXTENSION_NO_PAGE_ACTIVE;

            //Save control state before swithing to another wizardpage
            logicalLinksBackup.Clear();

            // Save all selected logical links
            int cnt = m_logicalLinkSelection.LogicalLinks.Count;

            // Every link is saved, selected or not, in collection order, which is the order that
            // RestorePreviousValues relies on.
            for (int i = 0; i < cnt; i++)
            {
                PmECUDiagnosticsLogicalLink link = m_logicalLinkSelection.LogicalLinks.Item(i);
                LogicalLinksBackup backup;
                // Create new backup for selection
                LogicalLinksBackup.InitData(out backup, link);
                logicalLinksBackup.Add(backup);
            }

            // The flag is cleared once the snapshot is taken, so a relevant change reported later
            // by another page blocks the next restore.
            m_wizardPagesHelper.LogicalLinkRelevantChange = false;
            createVarDescStateBackup = createVarDescCheckBox.Checked;
            hidePrAndFGStateBackup = stripMenuHidePRAndFG.Checked;
        }
        #endregion

        #region handling of wait state for next page
        /// <summary>
        /// Disables the page and shows wait cursors on it, on its children and on its parent.
        /// returnFromWaitState, called from PaneEntered, undoes each of these settings.
        /// </summary>
        private void showWaitState()
        {
            this.Cursor = Cursors.WaitCursor;
            createVarDescCheckBox.Cursor = Cursors.WaitCursor;
            logicalLinkDescTextBox.Cursor = Cursors.WaitCursor;
            logicalLinksDataGridTreeView.Cursor = Cursors.WaitCursor;
            contextMenu.Cursor = Cursors.WaitCursor;

            createVarDescCheckBox.Enabled = false;
            logicalLinkDescTextBox.Enabled = false;
            logicalLinksDataGridTreeView.Enabled = false;
            contextMenu.Enabled = false;

            this.Enabled = false;
                   
            this.Parent.Cursor = Cursors.WaitCursor;
        }
        private void returnFromWaitState()
        {
            this.Cursor = Cursors.Default;
            createVarDescCheckBox.Cursor = Cursors.Default;
            logicalLinkDescTextBox.Cursor = Cursors.Default;
            logicalLinksDataGridTreeView.Cursor = Cursors.Default;
            contextMenu.Cursor = Cursors.Default;

            createVarDescCheckBox.Enabled = true;
            logicalLinkDescTextBox.Enabled = true;
            logicalLinksDataGridTreeView.Enabled = true;
            contextMenu.Enabled = true;
            
            this.Enabled = true;

            this.Parent.Cursor = Cursors.Default; 
        }
        #endregion

        #region methods from IWizardWizardFinish interface
        /// <summary>
        /// If the wizard was closed by cancel this method is called to have the pane restore
        /// all values from the current configuration.
        /// </summary>
        public void WizardCanceled()
        {
            // Marks the configuration as changed if any link edit left the collection dirty; a
            // value that is already true stays true.
            m_wizardPagesHelper.ConfigurationChanged = m_wizardPagesHelper.ConfigurationChanged || m_logicalLinkSelection.LogicalLinks.Dirty;
        }

        /// <summary>
        /// This method is called before the wizard uses the configuration to create a device.
        /// </summary>        
        public void WizardFinished()
        {
            // Both options are stored as integer settings, 1 for checked and 0 for unchecked.
            m_wizardPagesHelper.WriteIntConfigurationValue("AddVarDescAutomatically", this.createVarDescCheckBox.Checked ? 1 : 0);
            m_wizardPagesHelper.WriteIntConfigurationValue("HidePrAndFgLogicalLinks", this.stripMenuHidePRAndFG.Checked ? 1 : 0);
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
                return DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_TITLE_WIZARD_PAGE;
            }
        }
        #endregion
        #region methods from IWizardInhibitNextPage interface
        /// <summary>
        /// Gets a value indicating whether it is allowed to call the next pane of the wizard.
        /// If the value is true then the Next button will be enabled.
        /// </summary>
        public bool IsSwitchToNextPageAllowed
        {
            get
            {
                // The getter has side effects: it may show an error, it updates
                // ConfigurationChanged, and it enters the wait state. Each read on the allowed
                // path disables the page until PaneEntered runs again.
                if (!m_logicalLinkSelection.IsLogicalLinksUpdateable())
                {
                    var message = new torneTec.DiagDevice.Messages.IDS_NO_LOGICAL_LINKS();
                    m_wizardPagesHelper.showErrorMessage(message);
                    return false;
                }
                else
                {
                    m_wizardPagesHelper.ConfigurationChanged = m_wizardPagesHelper.ConfigurationChanged || m_logicalLinkSelection.LogicalLinks.Dirty || m_logicalLinkSelection.CreateVarDescChanged;
                   
                    showWaitState();
                    // allow it anyway, hourglass tells the user, that automation is now working on
                    // scib tasks
                    return true;
                }
            }
        }
        #endregion

        #region IHelpIDSupporter member implementation
        /// <summary>
        /// This property returns always Help Id for Wizard in General Page.
        /// </summary>
        public int HelpID
        {
            get
            {
                // The help id is the same value as the page id that PaneEntered sets as the active
                // page.
                return (int)DiagnosticsWizardPagesHelper.DiagDeviceExtensionWizardPageIDs.DIAG_DEVICE_EXTENSION_LOGICAL_LINK_SELECTION_PAGE_ID;
            }
        }
        #endregion
    }
}
