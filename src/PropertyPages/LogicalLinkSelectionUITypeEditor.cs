using System;

namespace torneTec.PlatformObjects.PropertyPages
{
    /// <summary>
    /// Provides the dialog to select Logical Links.
    /// </summary>
    public class LogicalLinkSelectionUITypeEditor : System.Drawing.Design.UITypeEditor
    {
        #region Methods

        /// <summary>
        /// Opens the pre defined dialog to select logical links. 
        /// </summary> 
        /// <param name="context">the context</param>
        /// <param name="provider">the service provider</param>
        /// <param name="value">the value</param>
        /// <returns>the updated value</returns>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            // The property grid passes the selected objects as an array; only the first one is
            // edited, and it must be a PmECUDiagnosticsLogicalLinkSelection or the next lines
            // throw.
            object[] objects = (object[])context.Instance;
            PmECUDiagnosticsLogicalLinkSelection logicalLinkSelection = objects[0] as PmECUDiagnosticsLogicalLinkSelection;
            DiagnosticsWizardPagesHelper wizardPagesHelper = logicalLinkSelection.WizardPagesHelper;
            // The helper is reset before the dialog so no state from an earlier run leaks into the
            // wizard page.
            wizardPagesHelper.reset();

            torneTec.Common.Types.Wizard.WizardDialog wizardDialog = new torneTec.Common.Types.Wizard.WizardDialog();
            wizardDialog.AddWizardPane(logicalLinkSelection.WizardPage);
            wizardDialog.ShowInTaskbar = false;
            wizardDialog.ShowIcon = false;
            wizardDialog.MinimizeBox = false;
            wizardDialog.MaximizeBox = false;
            wizardDialog.ClientSize = new System.Drawing.Size(800, 400);
            wizardDialog.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            wizardDialog.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

			// Blocks modally until the wizard closes.
			System.Windows.Forms.DialogResult result = wizardDialog.ShowWizard();

            if (result == System.Windows.Forms.DialogResult.OK)
            {       
                // On OK the selection itself is kept and the GUI is flagged to refresh its logical
                // links.
                logicalLinkSelection.UpdateLogicalLinks4GUI = true;
            }
            else
            {
                // On cancel the values are reloaded from the device with error messages
                // suppressed, so a failed reload shows no dialog.
                logicalLinkSelection.DiagDeviceAccess.SuppressDeviceErrorMessages();

                try
                {
                    // Any failure during the reload is swallowed; the finally block turns device
                    // error messages back on in every case.
                    logicalLinkSelection.UpdateValues();
                }
                catch (Exception) { /*do nothing*/ }
                finally
                {
                    logicalLinkSelection.DiagDeviceAccess.ShowDeviceErrorMessages();
                }
            }

            // Reset again after the run so the helper is left clean for the next edit.
            wizardPagesHelper.reset();
            
            // Returns null instead of the value; the result is carried by the object's state, not
            // by the grid value.
            return null;
        }

        /// <summary>
        /// Gets the Edit Style to be used by this type editor.
        /// </summary>
        /// <param name="context">an ITypeDescriptorContext that can be used to gain additional context information</param>
        /// <returns>edit style</returns>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }

        #endregion
    }
}
