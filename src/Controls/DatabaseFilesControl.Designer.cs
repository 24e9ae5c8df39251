using torneTec.PlatformObjects;
namespace torneTec.PlatformObjects.Controls
{
    partial class DatabaseFilesControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container( );
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle( );
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle( );
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle( );
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle( );
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DatabaseFilesControl ) );
            this.lblODXDBName = new System.Windows.Forms.Label( );
            this.dbNameTextBox = new System.Windows.Forms.TextBox( );
            this.fileDetailTextBox = new System.Windows.Forms.TextBox( );
            this.btnImport = new System.Windows.Forms.Button( );
            this.btnRemove = new System.Windows.Forms.Button( );
            this.btnRemoveAll = new System.Windows.Forms.Button( );
            this.filesGridView = new System.Windows.Forms.DataGridView( );
            this.ActionColumn = new System.Windows.Forms.DataGridViewImageColumn( );
            this.FilenameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn( );
            this.ExtensionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn( );
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.stripMenuAddFiles = new System.Windows.Forms.ToolStripMenuItem( );
            this.stripMenuReload = new System.Windows.Forms.ToolStripMenuItem( );
            this.stripMenuRemoveFiles = new System.Windows.Forms.ToolStripMenuItem( );
            this.stripMenuRemoveAll = new System.Windows.Forms.ToolStripMenuItem( );
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator( );
            this.stripMenuSort = new System.Windows.Forms.ToolStripMenuItem( );
            this.stripMenuSortByName = new System.Windows.Forms.ToolStripMenuItem( );
            this.stripMenuSortByType = new System.Windows.Forms.ToolStripMenuItem( );
            this.stripMenuSortByAction = new System.Windows.Forms.ToolStripMenuItem( );
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator( );
            this.stripMenuSortByNameDescending = new System.Windows.Forms.ToolStripMenuItem( );
            this.stripMenuSortByTypeDescending = new System.Windows.Forms.ToolStripMenuItem( );
            this.stripMenuSortByActionDescending = new System.Windows.Forms.ToolStripMenuItem( );
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator( );
            this.stripMenuShowRemoved = new System.Windows.Forms.ToolStripMenuItem( );
            this.BtnReload = new System.Windows.Forms.Button( );
            ( ( System.ComponentModel.ISupportInitialize )( this.filesGridView ) ).BeginInit( );
            this.contextMenu.SuspendLayout( );
            this.SuspendLayout( );
            // 
            // lblODXDBName
            // 
            this.lblODXDBName.AutoSize = true;
            this.lblODXDBName.Location = new System.Drawing.Point( 0, 4 );
            this.lblODXDBName.Name = "lblODXDBName";
            this.lblODXDBName.Size = new System.Drawing.Size( 111, 13 );
            this.lblODXDBName.TabIndex = 0;
            this.lblODXDBName.Text = "ODX Database name:";
            // 
            // dbNameTextBox
            // 
            this.dbNameTextBox.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.dbNameTextBox.Location = new System.Drawing.Point( 116, 0 );
            this.dbNameTextBox.Name = "dbNameTextBox";
            this.dbNameTextBox.Size = new System.Drawing.Size( 454, 20 );
            this.dbNameTextBox.TabIndex = 1;
            this.dbNameTextBox.Text = "ODX DB";
            // 
            // fileDetailTextBox
            // 
            this.fileDetailTextBox.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.fileDetailTextBox.Location = new System.Drawing.Point( 0, 213 );
            this.fileDetailTextBox.Multiline = true;
            this.fileDetailTextBox.Name = "fileDetailTextBox";
            this.fileDetailTextBox.ReadOnly = true;
            this.fileDetailTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.fileDetailTextBox.Size = new System.Drawing.Size( 490, 83 );
            this.fileDetailTextBox.TabIndex = 3;
            this.fileDetailTextBox.WordWrap = false;
            // 
            // btnImport
            // 
            this.btnImport.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnImport.Image = DiagDeviceExtensionResources.newIcon;
            this.btnImport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnImport.Location = new System.Drawing.Point( 495, 26 );
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size( 75, 23 );
            this.btnImport.TabIndex = 4;
            this.btnImport.Text = "Import ...";
            this.btnImport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler( this.OnImportButtonClick );
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnRemove.Enabled = false;
            this.btnRemove.Image = DiagDeviceExtensionResources.removeIcon;
            this.btnRemove.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRemove.Location = new System.Drawing.Point( 495, 79 );
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size( 75, 23 );
            this.btnRemove.TabIndex = 5;
            this.btnRemove.Text = "Remove";
            this.btnRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler( this.OnRemoveButtonClick );
            // 
            // btnRemoveAll
            // 
            this.btnRemoveAll.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.btnRemoveAll.Location = new System.Drawing.Point( 495, 106 );
            this.btnRemoveAll.Name = "btnRemoveAll";
            this.btnRemoveAll.Size = new System.Drawing.Size( 75, 23 );
            this.btnRemoveAll.TabIndex = 6;
            this.btnRemoveAll.Text = "Remove all";
            this.btnRemoveAll.UseVisualStyleBackColor = true;
            this.btnRemoveAll.Click += new System.EventHandler( this.btnRemoveAll_Click );
            // 
            // filesGridView
            // 
            this.filesGridView.AllowUserToAddRows = false;
            this.filesGridView.AllowUserToDeleteRows = false;
            this.filesGridView.AllowUserToResizeRows = false;
            this.filesGridView.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.filesGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.filesGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.filesGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.filesGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.filesGridView.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[] {
            this.ActionColumn,
            this.FilenameColumn,
            this.ExtensionColumn} );
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.filesGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.filesGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.filesGridView.GridColor = System.Drawing.SystemColors.ControlLight;
            this.filesGridView.Location = new System.Drawing.Point( 0, 26 );
            this.filesGridView.Name = "filesGridView";
            this.filesGridView.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.filesGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.filesGridView.RowHeadersVisible = false;
            this.filesGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.filesGridView.Size = new System.Drawing.Size( 490, 182 );
            this.filesGridView.StandardTab = true;
            this.filesGridView.TabIndex = 7;
            this.filesGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler( this.OnColumnHeaderMouseClick );
            this.filesGridView.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler( this.filesGridView_RowPrePaint );
            this.filesGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler( this.OnFilesGridViewCellFormatting );
            this.filesGridView.SelectionChanged += new System.EventHandler( this.OnFileSelectionChanged );
            this.filesGridView.KeyUp += new System.Windows.Forms.KeyEventHandler( this.OnFilesGridViewKeyUp );
            // 
            // ActionColumn
            // 
            this.ActionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.NullValue = ( ( object )( resources.GetObject( "dataGridViewCellStyle2.NullValue" ) ) );
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.ActionColumn.DefaultCellStyle = dataGridViewCellStyle4;
            this.ActionColumn.HeaderText = "";
            this.ActionColumn.MinimumWidth = 16;
            this.ActionColumn.Name = "ActionColumn";
            this.ActionColumn.ReadOnly = true;
            this.ActionColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ActionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ActionColumn.Width = 19;
            // 
            // FilenameColumn
            // 
            this.FilenameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.FilenameColumn.FillWeight = 200F;
            this.FilenameColumn.HeaderText = "File Name";
            this.FilenameColumn.Name = "FilenameColumn";
            this.FilenameColumn.ReadOnly = true;
            // 
            // ExtensionColumn
            // 
            this.ExtensionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ExtensionColumn.HeaderText = "File Type";
            this.ExtensionColumn.Name = "ExtensionColumn";
            this.ExtensionColumn.ReadOnly = true;
            this.ExtensionColumn.Width = 75;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.stripMenuAddFiles,
            this.stripMenuReload,
            this.stripMenuRemoveFiles,
            this.stripMenuRemoveAll,
            this.toolStripSeparator1,
            this.stripMenuSort,
            this.toolStripSeparator2,
            this.stripMenuShowRemoved} );
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.ShowCheckMargin = true;
            this.contextMenu.Size = new System.Drawing.Size( 261, 148 );
            // 
            // stripMenuAddFiles
            // 
            this.stripMenuAddFiles.Image = DiagDeviceExtensionResources.newIcon;
            this.stripMenuAddFiles.Name = "stripMenuAddFiles";
            this.stripMenuAddFiles.Size = new System.Drawing.Size( 260, 22 );
            this.stripMenuAddFiles.Text = "Add Files...";
            this.stripMenuAddFiles.Click += new System.EventHandler( this.OnStripMenuClick );
            // 
            // stripMenuReload
            // 
            this.stripMenuReload.Image = ( ( System.Drawing.Image )( resources.GetObject( "stripMenuReload.Image" ) ) );
            this.stripMenuReload.Name = "stripMenuReload";
            this.stripMenuReload.Size = new System.Drawing.Size( 260, 22 );
            this.stripMenuReload.Text = "Reload selected files";
            this.stripMenuReload.Click += new System.EventHandler( this.OnStripMenuClick );
            // 
            // stripMenuRemoveFiles
            // 
            this.stripMenuRemoveFiles.Image = DiagDeviceExtensionResources.removeIcon;
            this.stripMenuRemoveFiles.Name = "stripMenuRemoveFiles";
            this.stripMenuRemoveFiles.Size = new System.Drawing.Size( 260, 22 );
            this.stripMenuRemoveFiles.Text = "Remove selected files";
            this.stripMenuRemoveFiles.Click += new System.EventHandler( this.OnStripMenuClick );
            // 
            // stripMenuRemoveAll
            // 
            this.stripMenuRemoveAll.Name = "stripMenuRemoveAll";
            this.stripMenuRemoveAll.Size = new System.Drawing.Size( 260, 22 );
            this.stripMenuRemoveAll.Text = "Remove all files";
            this.stripMenuRemoveAll.Click += new System.EventHandler( this.OnStripMenuClick );
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size( 257, 6 );
            // 
            // stripMenuSort
            // 
            this.stripMenuSort.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.stripMenuSortByName,
            this.stripMenuSortByType,
            this.stripMenuSortByAction,
            this.toolStripSeparator3,
            this.stripMenuSortByNameDescending,
            this.stripMenuSortByTypeDescending,
            this.stripMenuSortByActionDescending} );
            this.stripMenuSort.Name = "stripMenuSort";
            this.stripMenuSort.Size = new System.Drawing.Size( 260, 22 );
            this.stripMenuSort.Text = "Sorty by...";
            // 
            // stripMenuSortByName
            // 
            this.stripMenuSortByName.CheckOnClick = true;
            this.stripMenuSortByName.Name = "stripMenuSortByName";
            this.stripMenuSortByName.Size = new System.Drawing.Size( 198, 22 );
            this.stripMenuSortByName.Text = "file name (ascending)";
            this.stripMenuSortByName.Click += new System.EventHandler( this.OnStripMenuClick );
            // 
            // stripMenuSortByType
            // 
            this.stripMenuSortByType.CheckOnClick = true;
            this.stripMenuSortByType.Name = "stripMenuSortByType";
            this.stripMenuSortByType.Size = new System.Drawing.Size( 198, 22 );
            this.stripMenuSortByType.Text = "file type (ascending)";
            this.stripMenuSortByType.Click += new System.EventHandler( this.OnStripMenuClick );
            // 
            // stripMenuSortByAction
            // 
            this.stripMenuSortByAction.CheckOnClick = true;
            this.stripMenuSortByAction.Name = "stripMenuSortByAction";
            this.stripMenuSortByAction.Size = new System.Drawing.Size( 198, 22 );
            this.stripMenuSortByAction.Text = "file action (ascending)";
            this.stripMenuSortByAction.Click += new System.EventHandler( this.OnStripMenuClick );
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size( 195, 6 );
            // 
            // stripMenuSortByNameDescending
            // 
            this.stripMenuSortByNameDescending.CheckOnClick = true;
            this.stripMenuSortByNameDescending.Name = "stripMenuSortByNameDescending";
            this.stripMenuSortByNameDescending.Size = new System.Drawing.Size( 198, 22 );
            this.stripMenuSortByNameDescending.Text = "file name (descending)";
            this.stripMenuSortByNameDescending.Click += new System.EventHandler( this.OnStripMenuClick );
            // 
            // stripMenuSortByTypeDescending
            // 
            this.stripMenuSortByTypeDescending.CheckOnClick = true;
            this.stripMenuSortByTypeDescending.Name = "stripMenuSortByTypeDescending";
            this.stripMenuSortByTypeDescending.Size = new System.Drawing.Size( 198, 22 );
            this.stripMenuSortByTypeDescending.Text = "file type (descending)";
            this.stripMenuSortByTypeDescending.Click += new System.EventHandler( this.OnStripMenuClick );
            // 
            // stripMenuSortByActionDescending
            // 
            this.stripMenuSortByActionDescending.CheckOnClick = true;
            this.stripMenuSortByActionDescending.Name = "stripMenuSortByActionDescending";
            this.stripMenuSortByActionDescending.Size = new System.Drawing.Size( 198, 22 );
            this.stripMenuSortByActionDescending.Text = "file action (descending)";
            this.stripMenuSortByActionDescending.Click += new System.EventHandler( this.OnStripMenuClick );
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size( 257, 6 );
            // 
            // stripMenuShowRemoved
            // 
            this.stripMenuShowRemoved.CheckOnClick = true;
            this.stripMenuShowRemoved.Name = "stripMenuShowRemoved";
            this.stripMenuShowRemoved.Size = new System.Drawing.Size( 260, 22 );
            this.stripMenuShowRemoved.Text = "Show files that will be removed";
            this.stripMenuShowRemoved.CheckStateChanged += new System.EventHandler( this.OnStripMenuClick );
            // 
            // BtnReload
            // 
            this.BtnReload.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.BtnReload.Image = DiagDeviceExtensionResources.Reload;
            this.BtnReload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnReload.Location = new System.Drawing.Point( 495, 52 );
            this.BtnReload.Name = "BtnReload";
            this.BtnReload.Size = new System.Drawing.Size( 75, 23 );
            this.BtnReload.TabIndex = 8;
            this.BtnReload.Text = "Reload";
            this.BtnReload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.BtnReload.UseVisualStyleBackColor = true;
            this.BtnReload.Click += new System.EventHandler( this.OnReloadButtonClick );
            // 
            // DatabaseFilesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ContextMenuStrip = this.contextMenu;
            this.Controls.Add( this.BtnReload );
            this.Controls.Add( this.filesGridView );
            this.Controls.Add( this.btnRemoveAll );
            this.Controls.Add( this.btnRemove );
            this.Controls.Add( this.btnImport );
            this.Controls.Add( this.fileDetailTextBox );
            this.Controls.Add( this.dbNameTextBox );
            this.Controls.Add( this.lblODXDBName );
            this.Name = "DatabaseFilesControl";
            this.Size = new System.Drawing.Size( 570, 299 );
            this.Load += new System.EventHandler( this.DatabaseFilesControl_Load );
            ( ( System.ComponentModel.ISupportInitialize )( this.filesGridView ) ).EndInit( );
            this.contextMenu.ResumeLayout( false );
            this.ResumeLayout( false );
            this.PerformLayout( );
        }

        #endregion

        private System.Windows.Forms.Label lblODXDBName;
        private System.Windows.Forms.TextBox dbNameTextBox;
        private System.Windows.Forms.TextBox fileDetailTextBox;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnRemoveAll;
        private System.Windows.Forms.DataGridView filesGridView;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem stripMenuAddFiles;
        private System.Windows.Forms.ToolStripMenuItem stripMenuRemoveFiles;
        private System.Windows.Forms.ToolStripMenuItem stripMenuRemoveAll;
        private System.Windows.Forms.ToolStripMenuItem stripMenuShowRemoved;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem stripMenuSort;
        private System.Windows.Forms.ToolStripMenuItem stripMenuSortByName;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem stripMenuSortByType;
        private System.Windows.Forms.ToolStripMenuItem stripMenuSortByAction;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem stripMenuSortByNameDescending;
        private System.Windows.Forms.ToolStripMenuItem stripMenuSortByTypeDescending;
        private System.Windows.Forms.ToolStripMenuItem stripMenuSortByActionDescending;
        private System.Windows.Forms.DataGridViewImageColumn ActionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn FilenameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ExtensionColumn;
        private System.Windows.Forms.Button BtnReload;
        private System.Windows.Forms.ToolStripMenuItem stripMenuReload;
    }
}
