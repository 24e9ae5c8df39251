/*
 * Fills a drop-down with the configuration's fault read services and shows one of them. Each
 * change of the shown service runs OnReadServiceSelectedIndexChanged, which refills the env read,
 * fault clear single and fault clear all lists through FillComboBox. The constructor takes part in
 * this path too: setting SelectedItem at its end raises the same event. Nothing is written to the
 * configuration until the OK button's Click calls ApplySelection. The configuration field is set
 * once and is the only state the methods share.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using torneTec.PlatformBase;

namespace torneTec.PlatformObjects.PropertyPages
{
    /// <summary>
    /// Dialog to choose the default fault read service of a logical link and, for that service,
    /// the env read, fault clear single and fault clear all services. OK applies the choices,
    /// Cancel drops them.
    /// </summary>
    public class FaultreadServiceConfigurationDialog : Form
    {
        /// <summary>
        /// Owns the ToolTip created in InitializeComponent, so Dispose releases the tooltip through
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.Label logicalLinkLabel;
        /// <summary>
        /// Made read-only and left out of the tab order in InitializeComponent; it only displays
        /// the logical link's name.
        /// </summary>
        private System.Windows.Forms.TextBox logicalLinkTextBox;
        private System.Windows.Forms.Label readServiceLabel;
        /// <summary>
        /// A DropDownList that shows each service's DisplayName. Its SelectedIndexChanged is the
        /// only trigger that fills the three lists below it.
        /// </summary>
        private System.Windows.Forms.ComboBox readServiceComboBox;
        private System.Windows.Forms.Label envreadLabel;
        private System.Windows.Forms.ComboBox envreadComboBox;
        private System.Windows.Forms.Label faultclearSingleLabel;
        private System.Windows.Forms.ComboBox faultclearSingleComboBox;
        private System.Windows.Forms.Label faultclearAllLabel;
        private System.Windows.Forms.ComboBox faultclearAllComboBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.ToolTip toolTip;

        /// <summary>
        /// Read in the constructor to list services and in ApplySelection to write the default, so
        /// choices go straight into this object when applied.
        /// </summary>
        private PmECUDiagnosticsFaultreadServiceConfiguration configuration;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="configuration">The fault read service configuration of the logical link.</param>
        /// <param name="readServiceUniqueName">The fault read service shown first; if the link has
        /// no such service, its selected one is shown.</param>
        /// <param name="logicalLinkDisplayName">The name of the logical link shown in the dialog.</param>
        public FaultreadServiceConfigurationDialog(PmECUDiagnosticsFaultreadServiceConfiguration configuration, string readServiceUniqueName, string logicalLinkDisplayName)
        {
            // Must run first: it creates the controls and wires SelectedIndexChanged, which the
            // selection at the end of the constructor depends on.
            InitializeComponent();
            this.Text = DiagDeviceExtensionResources.FAULTREADSERVICECONFIGURATIONDIALOG_CAPTION;
            this.descriptionLabel.Text = DiagDeviceExtensionResources.FAULTREADSERVICECONFIGURATIONDIALOG_DESCRIPTION;
            this.logicalLinkLabel.Text = DiagDeviceExtensionResources.FAULTREADSERVICECONFIGURATIONDIALOG_LL;
            this.readServiceLabel.Text = DiagDeviceExtensionResources.READSERVICES_DESCRIPTION;
            this.envreadLabel.Text = DiagDeviceExtensionResources.DISPLAY_NAME_ENVREAD;
            this.faultclearSingleLabel.Text = DiagDeviceExtensionResources.DISPLAY_NAME_FAULTCLEAR;
            this.faultclearAllLabel.Text = DiagDeviceExtensionResources.DISPLAY_NAME_FAULTCLREARALL;
            this.toolTip.SetToolTip(this.envreadComboBox, DiagDeviceExtensionResources.ENVREADS_DESCRIPTION);
            this.toolTip.SetToolTip(this.faultclearSingleComboBox, DiagDeviceExtensionResources.FAULTCLEARSINGLES_DESCRIPTION);
            this.toolTip.SetToolTip(this.faultclearAllComboBox, DiagDeviceExtensionResources.FAULTCLEARALLS_DESCRIPTION);
            this.okButton.Text = DiagDeviceExtensionResources.FAULTREADSERVICECONFIGURATIONDIALOG_OK;
            this.cancelButton.Text = DiagDeviceExtensionResources.FAULTREADSERVICECONFIGURATIONDIALOG_CANCEL;
            this.helpButton.Text = DiagDeviceExtensionResources.FAULTREADSERVICECONFIGURATIONDIALOG_HELP;

            // Must be stored before the loop below, which reads FaultreadServices from it.
            this.configuration = configuration;
            this.logicalLinkTextBox.Text = logicalLinkDisplayName;

            // FaultreadServices builds the list if needed, which GetSelectedFaultreadService relies on.
            PmECUDiagnosticsFaultreadService shownService = null;
            // Every service is added; the loop keeps overwriting shownService, so if two services
            // share the requested unique name, the later one is shown.
            foreach (PmECUDiagnosticsFaultreadService service in this.configuration.FaultreadServices)
            {
                this.readServiceComboBox.Items.Add(service);
                // String.Equals with a null argument gives false, so a null readServiceUniqueName
                // never matches and the fallback below is used.
                if (service.UniqueName.Equals(readServiceUniqueName))
                {
                    shownService = service;
                }
            }
            // Example: the requested name is not found and the services are A and B, with B
            // selected, so B is shown. With no services, shownService stays null, nothing is
            // selected and the three lists are never filled.
            if (shownService == null && this.readServiceComboBox.Items.Count > 0)
            {
                // If the returned object is not one of the listed items, setting SelectedItem
                // leaves the list with no selection.
                shownService = this.configuration.GetSelectedFaultreadService();
            }
            // Selecting the service fills the three lists of its services.
            this.readServiceComboBox.SelectedItem = shownService;
        }

        /// <summary>
        /// Gets the help ID sent with a help request of the dialog.
        /// </summary>
        public int HelpID
        {
            get
            {
                // The same constant for every instance; OnHelpButtonClick sends this value.
                return DiagDeviceExtensionConstants.HelpIDLogicalLinkSelectionDialog;
            }
        }

        /// <summary>
        /// Applies the choices shown: the fault read service becomes the default of the logical
        /// link, then the chosen env read, fault clear single and fault clear all services are
        /// selected for it. The OK button calls this.
        /// </summary>
        public void ApplySelection()
        {
            // `as` gives null when no service is selected. The early return then skips the three
            // dependent selections as well.
            PmECUDiagnosticsFaultreadService service = this.readServiceComboBox.SelectedItem as PmECUDiagnosticsFaultreadService;
            if (service == null)
            {
                return;
            }
            // The three Select calls below act on items that OnReadServiceSelectedIndexChanged
            // took from this same service.
            this.configuration.SetSelectedFaultreadService(service.UniqueName);

            // Each of the three lists is handled on its own. An empty, disabled list has no
            // selected item, so it is skipped without affecting the others.
            PmECUDiagnosticsEnvread envread = this.envreadComboBox.SelectedItem as PmECUDiagnosticsEnvread;
            if (envread != null)
            {
                envread.Select();
            }
            PmECUDiagnosticsFaultclearSingle faultclearSingle = this.faultclearSingleComboBox.SelectedItem as PmECUDiagnosticsFaultclearSingle;
            if (faultclearSingle != null)
            {
                faultclearSingle.Select();
            }
            PmECUDiagnosticsFaultclearAll faultclearAll = this.faultclearAllComboBox.SelectedItem as PmECUDiagnosticsFaultclearAll;
            if (faultclearAll != null)
            {
                faultclearAll.Select();
            }
        }

        /// <summary>
        /// Fills the three lists with the services of the fault read service shown, each showing
        /// the service selected for it.
        /// </summary>
        private void OnReadServiceSelectedIndexChanged(object sender, EventArgs e)
        {
            // Also runs from the constructor when it sets the first selection.
            PmECUDiagnosticsFaultreadService service = this.readServiceComboBox.SelectedItem as PmECUDiagnosticsFaultreadService;
            if (service == null)
            {
                return;
            }

            // The GetSelected... methods fail on an empty list, so they are asked only when the list
            // has services.
            PmECUDiagnosticsEnvreads envreads = service.EnvreadServices;
            // Example: a service with no env reads passes null, so FillComboBox clears the list
            // and disables it. The list keeps no items from the service shown before.
            FillComboBox(this.envreadComboBox, envreads.GetEnumerator(), envreads.Count > 0 ? envreads.GetSelectedEnvread() : null);
            PmECUDiagnosticsFaultclearSingles faultclearSingles = service.FaultclearSingleServices;
            FillComboBox(this.faultclearSingleComboBox, faultclearSingles.GetEnumerator(), faultclearSingles.Count > 0 ? faultclearSingles.GetSelectedFaultclearSingle() : null);
            PmECUDiagnosticsFaultclearAlls faultclearAlls = service.FaultclearAllServices;
            FillComboBox(this.faultclearAllComboBox, faultclearAlls.GetEnumerator(), faultclearAlls.Count > 0 ? faultclearAlls.GetSelectedFaultclearAll() : null);
        }

        /// <summary>
        /// Refills a list and shows the given item; an empty list is disabled.
        /// </summary>
        private static void FillComboBox(ComboBox comboBox, IEnumerator items, object selectedItem)
        {
            // Clearing first drops the previous service's items. It also clears the selection, so
            // a stale item cannot stay selected.
            comboBox.Items.Clear();
            while (items.MoveNext())
            {
                comboBox.Items.Add(items.Current);
            }
            // A null item, or one not in the list, leaves the list with no selection.
            comboBox.SelectedItem = selectedItem;
            // The list is enabled again as soon as a later service has items for it.
            comboBox.Enabled = comboBox.Items.Count > 0;
        }

        private void OnOkButtonClick(object sender, EventArgs e)
        {
            // The button's DialogResult of OK closes a modal dialog once the click is handled, so
            // the choices are applied before ShowDialog returns.
            this.ApplySelection();
        }

        /// <summary>
        /// Asks the host for the dialog's help topic.
        /// </summary>
        private void OnHelpButtonClick(object sender, EventArgs e)
        {
            // Passes HelpID to whatever handles HelpRequested for this form.
            this.OnHelpRequested(new HelpIdEventArgs(this.HelpID));
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container exists only to own the tooltip; on the finalizer path
            // (disposing false) it is left alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// creates and lays out the controls of the dialog
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.logicalLinkLabel = new System.Windows.Forms.Label();
            this.logicalLinkTextBox = new System.Windows.Forms.TextBox();
            this.readServiceLabel = new System.Windows.Forms.Label();
            this.readServiceComboBox = new System.Windows.Forms.ComboBox();
            this.envreadLabel = new System.Windows.Forms.Label();
            this.envreadComboBox = new System.Windows.Forms.ComboBox();
            this.faultclearSingleLabel = new System.Windows.Forms.Label();
            this.faultclearSingleComboBox = new System.Windows.Forms.ComboBox();
            this.faultclearAllLabel = new System.Windows.Forms.Label();
            this.faultclearAllComboBox = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.helpButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Location = new System.Drawing.Point(12, 9);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(496, 32);
            this.descriptionLabel.TabIndex = 0;
            // 
            // logicalLinkLabel
            // 
            this.logicalLinkLabel.Location = new System.Drawing.Point(12, 50);
            this.logicalLinkLabel.Name = "logicalLinkLabel";
            this.logicalLinkLabel.Size = new System.Drawing.Size(222, 13);
            this.logicalLinkLabel.TabIndex = 1;
            // 
            // logicalLinkTextBox
            // 
            this.logicalLinkTextBox.Location = new System.Drawing.Point(240, 47);
            this.logicalLinkTextBox.Name = "logicalLinkTextBox";
            this.logicalLinkTextBox.ReadOnly = true;
            this.logicalLinkTextBox.Size = new System.Drawing.Size(268, 20);
            this.logicalLinkTextBox.TabIndex = 2;
            this.logicalLinkTextBox.TabStop = false;
            // 
            // readServiceLabel
            // 
            this.readServiceLabel.Location = new System.Drawing.Point(12, 80);
            this.readServiceLabel.Name = "readServiceLabel";
            this.readServiceLabel.Size = new System.Drawing.Size(222, 13);
            this.readServiceLabel.TabIndex = 3;
            // 
            // readServiceComboBox
            // 
            this.readServiceComboBox.DisplayMember = "DisplayName";
            this.readServiceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.readServiceComboBox.Location = new System.Drawing.Point(240, 77);
            this.readServiceComboBox.Name = "readServiceComboBox";
            this.readServiceComboBox.Size = new System.Drawing.Size(268, 21);
            this.readServiceComboBox.TabIndex = 4;
            this.readServiceComboBox.SelectedIndexChanged += new System.EventHandler(this.OnReadServiceSelectedIndexChanged);
            // 
            // envreadLabel
            // 
            this.envreadLabel.Location = new System.Drawing.Point(12, 110);
            this.envreadLabel.Name = "envreadLabel";
            this.envreadLabel.Size = new System.Drawing.Size(222, 13);
            this.envreadLabel.TabIndex = 5;
            // 
            // envreadComboBox
            // 
            this.envreadComboBox.DisplayMember = "DisplayName";
            this.envreadComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.envreadComboBox.Location = new System.Drawing.Point(240, 107);
            this.envreadComboBox.Name = "envreadComboBox";
            this.envreadComboBox.Size = new System.Drawing.Size(268, 21);
            this.envreadComboBox.TabIndex = 6;
            // 
            // faultclearSingleLabel
            // 
            this.faultclearSingleLabel.Location = new System.Drawing.Point(12, 140);
            this.faultclearSingleLabel.Name = "faultclearSingleLabel";
            this.faultclearSingleLabel.Size = new System.Drawing.Size(222, 13);
            this.faultclearSingleLabel.TabIndex = 7;
            // 
            // faultclearSingleComboBox
            // 
            this.faultclearSingleComboBox.DisplayMember = "DisplayName";
            this.faultclearSingleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.faultclearSingleComboBox.Location = new System.Drawing.Point(240, 137);
            this.faultclearSingleComboBox.Name = "faultclearSingleComboBox";
            this.faultclearSingleComboBox.Size = new System.Drawing.Size(268, 21);
            this.faultclearSingleComboBox.TabIndex = 8;
            // 
            // faultclearAllLabel
            // 
            this.faultclearAllLabel.Location = new System.Drawing.Point(12, 170);
            this.faultclearAllLabel.Name = "faultclearAllLabel";
            this.faultclearAllLabel.Size = new System.Drawing.Size(222, 13);
            this.faultclearAllLabel.TabIndex = 9;
            // 
            // faultclearAllComboBox
            // 
            this.faultclearAllComboBox.DisplayMember = "DisplayName";
            this.faultclearAllComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.faultclearAllComboBox.Location = new System.Drawing.Point(240, 167);
            this.faultclearAllComboBox.Name = "faultclearAllComboBox";
            this.faultclearAllComboBox.Size = new System.Drawing.Size(268, 21);
            this.faultclearAllComboBox.TabIndex = 10;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(271, 210);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 11;
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OnOkButtonClick);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(352, 210);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 12;
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // helpButton
            // 
            this.helpButton.Location = new System.Drawing.Point(433, 210);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(75, 23);
            this.helpButton.TabIndex = 13;
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.OnHelpButtonClick);
            // 
            // FaultreadServiceConfigurationDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(520, 245);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.logicalLinkLabel);
            this.Controls.Add(this.logicalLinkTextBox);
            this.Controls.Add(this.readServiceLabel);
            this.Controls.Add(this.readServiceComboBox);
            this.Controls.Add(this.envreadLabel);
            this.Controls.Add(this.envreadComboBox);
            this.Controls.Add(this.faultclearSingleLabel);
            this.Controls.Add(this.faultclearSingleComboBox);
            this.Controls.Add(this.faultclearAllLabel);
            this.Controls.Add(this.faultclearAllComboBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.helpButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FaultreadServiceConfigurationDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
