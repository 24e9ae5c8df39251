using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.Types.Wizard;
using System.Drawing.Design;

namespace torneTec.PlatformObjects.Controls
{
    /// <summary>
    /// UITypeEditor class to open the WizardDialog (for the editor-button inside a grid).
    /// This is a "IWizardDialog"-Dialog because the configuration dialog is only a 
    /// IWizardPane.
    /// </summary>
    public class DatabaseFilesUITypeEditor : UITypeEditor
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DatabaseFilesUITypeEditor()
        {
        }

        /// <summary>
        /// Overrides the EditValue method. This method open the IWizardDialog 
        /// with the configuration dialog (as a IWizardPane) embedded.
        /// </summary>
        /// <param name="context">Context to access the configuration object.</param>
        /// <param name="provider">Service provider (not used).</param>
        /// <param name="value">Current value (not used).</param>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The grid passes the selected objects as an array; only the first one is edited, so
            // with several selected the rest are ignored.
            object[] values = (object[])context.Instance;
            PmECUDiagnosticsDatabase diagDB = values[0] as PmECUDiagnosticsDatabase;

            WizardDialog wd = new WizardDialog();
            // The database's wizard page is reused as the one pane of the dialog, so the
            // DatabaseChanged state read later belongs to this same control.
            DatabaseFilesControl wizardControl = diagDB.WizardPage as DatabaseFilesControl;
            wd.AddWizardPane(wizardControl);
            
            wd.ShowInTaskbar = false;
            wd.ShowIcon = false;
            wd.MinimizeBox = false;
            wd.MaximizeBox = false;
            wd.ClientSize = new Size(800, 400);
            wd.AutoScaleMode = AutoScaleMode.Font;
            wd.StartPosition = FormStartPosition.CenterParent;

            // The dialog is modal; nothing below runs until the user closes it.
            DialogResult res = wd.ShowWizard();
            if (res == DialogResult.OK)
            {
                // Vehicle re-selection and finishing the configuration happen only when the user
                // confirmed and the files really changed.
                if (wizardControl.DatabaseChanged)
                {
                    if (diagDB.VehicleSelection.SelectedVehicle.Valid)
                    {
                        try
                        {
                            // The current vehicle is selected again by its short name so that it
                            // is rebuilt from the changed database files.
                            diagDB.VehicleSelection.SelectVehicle(diagDB.VehicleSelection.SelectedVehicle.ShortName);
                            PmECUDiagnosticsLogicalLinkSelection logLinks = diagDB.VehicleSelection.SelectedVehicle.LogicalLinkSelection;
                            if (logLinks.IsLogicalLinksUpdateable())
                            {
                                logLinks.SetLogicalLinks();
                            }
                        }
                        catch (System.Runtime.InteropServices.COMException ex)
                        {
                            // COM errors go to the database's own handler; every other error is
                            // shown through the wizard helper, and finishing the configuration
                            // still runs after either one.
                            diagDB.HandleCOMException(ex, "SelectVehicle");
                        }
                        catch (Exception ex)
                        {
                            diagDB.WizardPagesHelper.ShowExceptionMessage(ex, "SelectVehicle");
                        }
                    }
                    diagDB.WizardPagesHelper.finishConfiguration(diagDB.VarDescRelevantModification);
                }
            }
            else
            {
                try
                {
                    // After a cancel the database info is read again to drop anything the wizard
                    // changed; any failure here is ignored.
                    diagDB.GetDatabaseInfo();
                }
                catch (Exception)
                {
                }
            }
            // The helper is reset on every path, OK or cancel, so the next edit starts from a
            // clean state.
            diagDB.WizardPagesHelper.reset();
            
            // Null is returned as the edited value, so the grid is handed no new value; the
            // changes go through the database object directly.
            return null;
        }

        /// <summary>
        /// Overrides the GetEditStyle method.
        /// </summary>
        /// <param name="context">Context to access the configuration object.</param>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
                // Modal style gives the grid cell an ellipsis button that opens the dialog.
                return UITypeEditorEditStyle.Modal;
        }
    }
}
