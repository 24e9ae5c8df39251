using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using torneTec.Common.Types.Wizard;

namespace torneTec.PlatformObjects.PropertyPages
{
    /// <summary>
    /// Modal editor that opens the vehicle selection wizard for the vehicle selection object in the
    /// grid.
    /// </summary>
    public class VehicleSelectionUITypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Assumes the grid passes its selection as an object array whose first entry is the
            // vehicle selection; other instances fail here.
            object[] arr = (object[])context.Instance;
            PmECUDiagnosticsVehicleSelection vehicleSelection = arr[0] as PmECUDiagnosticsVehicleSelection;

            WizardDialog dlg = new WizardDialog();
            dlg.AddWizardPane(vehicleSelection.WizardPage);
            dlg.ShowInTaskbar = false;
            dlg.ShowIcon = false;
            dlg.MinimizeBox = false;
            dlg.MaximizeBox = false;
            dlg.ClientSize = new System.Drawing.Size(800, 400);
            dlg.AutoScaleMode = AutoScaleMode.Font;
            dlg.StartPosition = FormStartPosition.CenterParent;

            DialogResult res = dlg.ShowWizard();

            // Only an accepted wizard marks a vehicle as selected; a cancelled wizard changes
            // nothing.
            if (res == DialogResult.OK)
            {
                // select the vehicle chosen in the wizard
                string vehicleShortName = vehicleSelection.SelectedVehicleShortNameFromWizardPage;
                PmECUDiagnosticsVehicle vehicle = vehicleSelection.Vehicles.Item(vehicleShortName);
                vehicle.IsSelected4GUI = true;
            }
            // Runs on both OK and cancel so the next opening starts from a fresh wizard state.
            vehicleSelection.WizardPagesHelper.reset();

            // The selection is applied by side effect on the vehicle, not through the returned
            // value.
            return null;
        }
        /// <summary>
        /// Gets the editor style used by the EditValue method.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that can be used to gain additional context information.</param>
        /// <returns>A <see cref="T:System.Drawing.Design.UITypeEditorEditStyle"></see> value that indicates the style of editor used by the <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.ComponentModel.ITypeDescriptorContext,System.IServiceProvider,System.Object)"></see> method. If the <see cref="T:System.Drawing.Design.UITypeEditor"></see> does not support this method, then <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle(System.ComponentModel.ITypeDescriptorContext)"></see> will return <see cref="F:System.Drawing.Design.UITypeEditorEditStyle.None"></see>.
        /// </returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
