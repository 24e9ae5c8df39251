/*
 * Vehicle selection node shown in the property grid and exposed to COM automation. It owns the
 * vehicle collection and the selected-vehicle object, both created in the constructor, and passes
 * its Valid flag down to them. GetValuesFromDevice loads the vehicle list and the current
 * selection from the device. SelectVehicle sends a new choice to the device and refreshes the
 * selected vehicle and its logical link selection. Both methods, and ResetValues, raise
 * PropertyChanged for the two name properties shown in the grid. The explicit interface members
 * move calls onto the STA thread and set the automation flag before reaching the checked public
 * getters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using PropertyPages = torneTec.PlatformObjects.PropertyPages;
using System.Windows.Forms;
using torneTec.PlatformManagement.Automation;
using torneTec.Common.Types.Automation;
using torneTec.Common.Automation;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;

namespace torneTec.PlatformObjects
{
    [ComDefaultInterface(typeof(PlatformManagement.Automation.IPmECUDiagnosticsVehicleSelection))]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [ComVisible(true)]
    public class PmECUDiagnosticsVehicleSelection : PlatformManagement.Automation.IPmECUDiagnosticsVehicleSelection, INotifyPropertyChanged
    {
        ExtensionDiagDeviceAccess diagDeviceAccess;
        PmECUDiagnosticsSelectedVehicle selectedVehicle;
        PmECUDiagnosticsVehicles vehicles;
        PropertyPages.DiagnosticsWizardPagesHelper wizardPagesHelper;
        // The Wizard Page
        torneTec.PlatformObjects.Controls.VehicleSelectionControl wizardPage;
        /// <summary>
        /// Decides whether an automation call arrives off the STA thread and must be re-dispatched.
        /// </summary>
        torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();
        private bool valid = true;

        public PmECUDiagnosticsVehicleSelection(ExtensionDiagDeviceAccess deviceAccess, PropertyPages.DiagnosticsWizardPagesHelper wizardPagesHelper)
        {
            diagDeviceAccess = deviceAccess;
            vehicles = new PmECUDiagnosticsVehicles(this, wizardPagesHelper);
            selectedVehicle = new PmECUDiagnosticsSelectedVehicle(diagDeviceAccess, wizardPagesHelper);
            this.wizardPagesHelper = wizardPagesHelper;
            valid = true;
        }

        #region IPmECUDiagnosticsVehicleSelection Members

        IPmECUDiagnosticsSelectedVehicle PlatformManagement.Automation.IPmECUDiagnosticsVehicleSelection.SelectedVehicle
        {
            get
            {
                // Same re-dispatch pattern: the explicit member is bound again by its full name
                // and run on the STA thread.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmECUDiagnosticsSelectedVehicle> staCallWrapper =
                        (STAInvoker.STACallWrapper<IPmECUDiagnosticsSelectedVehicle>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<IPmECUDiagnosticsSelectedVehicle>),
                        this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsVehicleSelection.get_SelectedVehicle");
                    return m_STAInvoker.Call<IPmECUDiagnosticsSelectedVehicle>(staCallWrapper);
                }
                // With the flag set, SelectedVehicle enforces validity and configurability and can
                // return null.
                using (new torneTec.Common.Automation.AutomationFlag(true))
                {
                    return SelectedVehicle;
                }
            }
        }

        IPmECUDiagnosticsVehicles PlatformManagement.Automation.IPmECUDiagnosticsVehicleSelection.Vehicles
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmECUDiagnosticsVehicles> staCallWrapper =
                        (STAInvoker.STACallWrapper<IPmECUDiagnosticsVehicles>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<IPmECUDiagnosticsVehicles>),
                        this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsVehicleSelection.get_Vehicles");
                    return m_STAInvoker.Call<IPmECUDiagnosticsVehicles>(staCallWrapper);
                }
                using (new torneTec.Common.Automation.AutomationFlag(true))
                {
                    return Vehicles;
                }
            }
        }

        #endregion

        #region Properties for WizardPage access
        // needed to access the selected vehicle from the WizardPage "Final Page"
        [Browsable(false)]
        public string SelectedVehicleShortNameFromWizardPage
        {
            get
            {
                // returns the string that is set on the WizardPage (on Leave)
                return wizardPage.SelectedVehicleShortName;
            }
        }
        [Browsable(false)]
        public PmECUDiagnosticsSelectedVehicle InternalSelectedVehicleObject
        {
            get
            {
                return selectedVehicle;
            }
        }
        #endregion

        [Browsable(false)]
        public System.Windows.Forms.Control WizardPage
        {
            get
            {
                // Every access resets the helper and the control. The control is created once and
                // reused, so what it shows comes from Reset, not from earlier use.
                wizardPagesHelper.reset();
                if (wizardPage == null)
                {
                    wizardPage = new torneTec.PlatformObjects.Controls.VehicleSelectionControl(this, wizardPagesHelper);
                }
                wizardPage.Reset();
                return wizardPage;
            }
        }
        [Browsable(false)]
        public bool VarDescRelevantModification
        {
            // SelectVehicle sets this flag when it switches away from another listed vehicle;
            // GetValuesFromDevice clears it.
            get { return diagDeviceAccess.VehicleVarDescModification; }
        }

        #region IPropertyPageHandling Members

        [HelpID(50409497),
         LocalizableDisplayName("PROPERTY_VEHICLE_SELECTION_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
         Browsable(true),
         DependencyInvokeBinding("VehicleSelectionAllowed", true),
         Editor(typeof(PropertyPages.VehicleSelectionUITypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
         LocalizableCategory("PROPERTY_SELECTED_VEHICLE_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 80),
         LocalizableDescription("PROPERTY_VEHICLE_SELECTION_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
         SortOrder(1000)]
        public object VehicleSelectionPropertyPage
        {
            get
            {
                // Returns itself so the attached VehicleSelectionUITypeEditor works on this
                // object. The binding attribute names VehicleSelectionAllowed.
                return this;
            }
        }
        [Browsable(false)]
        public bool VehicleSelectionAllowed
        {
            get
            {
                try
                {
                    // Selection is offered only when disconnected, with at least one vehicle, and not
                    // while the grid is shown inside the wizard page. Any exception from the
                    // device query disables it instead of breaking the grid.
                    if (diagDeviceAccess.GetConnectionState() == ConnectionState.Disconnected
                            && vehicles.Count > 0
                            && !diagDeviceAccess.PropertyGridOpenedInWizardPage)
                    {
                        return true;
                    }
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }

            }
        }
        [Browsable(false)]
        public PropertyPages.DiagnosticsWizardPagesHelper WizardPagesHelper
        {
            get
            {
                return wizardPagesHelper;
            }
            set
            {
                wizardPagesHelper = value;
            }
        }

        [Browsable(false)]
        public bool Valid
        {
            get
            {
                return valid;
            }
            set
            {
                // Acts only on a real change, then passes the value to both the selected vehicle
                // and the collection.
                if (valid != value)
                {
                    valid = value;
                    selectedVehicle.Valid = value;
                    vehicles.Valid = value;
                }
            }
        }

        public void IsValidAndConfigurable()
        {
            // Outside automation this does nothing. Inside automation an invalid object throws
            // RPC_E_DISCONNECTED before the device access is asked whether it is configurable.
            if (torneTec.Common.Automation.AutomationFlag.IsAutomated)
            {
                if (!valid)
                {
                    throw new COMException(torneTec.Common.ManagedResources.Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
                }
                diagDeviceAccess.IsDeviceConfigurable(true);
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void FirePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// multipleSelection is true only when a valid earlier selection exists, differs from the
        /// new name, and is still listed. For example, old "V1", new "V2" with V1 listed gives
        /// true; choosing "V1" again gives false. The vehicle is looked up before the try, so
        /// anything that lookup throws escapes without the notifications in finally. Only
        /// COMException is caught: it clears the selection, and the error is rethrown after
        /// notification. Any other exception skips that cleanup but still runs finally.
        /// </summary>
        public void SelectVehicle(string vehicleName)
        {
            string oldSelectedVehicle = string.Empty;
            if (selectedVehicle.Valid)
                oldSelectedVehicle = selectedVehicle.ShortName;
            bool multipleSelection = ((oldSelectedVehicle.Length > 0) && !oldSelectedVehicle.Equals(vehicleName) && vehicles.Contains(oldSelectedVehicle));
            COMException exception = null;
            PmECUDiagnosticsVehicle newVehicle = vehicles.Item(vehicleName);
            try
            {
                // DiagDevice needs to know if variant is changing
                diagDeviceAccess.SelectVehicle(vehicleName, multipleSelection);
                selectedVehicle.Valid = true;
                selectedVehicle.UpdateValues(newVehicle);
                // Update selectedLogicalLinks
                selectedVehicle.LogicalLinkSelection.UpdateValues();
            }
            catch (COMException comExc)
            {
                exception = comExc;
                selectedVehicle.Valid = false;
                selectedVehicle.ResetValues();
                // Reset logicalLinks under selectedVehicle
                selectedVehicle.LogicalLinkSelection.ResetValues();
            }
            finally
            {
                // Both name properties and the IsSelected4GUI flag of the new vehicle are always
                // re-announced; on a switch the old vehicle is re-announced as well and the device
                // modification flag is set.
                FirePropertyChanged("SelectedVehicleName4GUI");
                FirePropertyChanged("SelectedVehicleLongName4GUI");
                if (multipleSelection)
                {
                    vehicles.Item(oldSelectedVehicle).FirePropertyChanged("IsSelected4GUI");
                    diagDeviceAccess.VehicleVarDescModification = true;
                }
                newVehicle.FirePropertyChanged("IsSelected4GUI");
                if (exception != null)
                    throw exception;
            }
        }

        /// <summary>
        /// The device returns the selected short name and the vehicle list; an empty name means
        /// nothing is selected. The list is merged before the selection is resolved, so
        /// vehicles.Item can find the selected entry. On any exception the collection is updated
        /// with receivedVehicles as it stands. That is the empty list created here unless the
        /// device call had already assigned it. The selection is then cleared and the exception
        /// rethrown.
        /// </summary>
        public void GetValuesFromDevice()
        {
            string selectedShortName = string.Empty;
            List<PmECUDiagnosticsVehicle> receivedVehicles = new List<PmECUDiagnosticsVehicle>();
            try
            {
                diagDeviceAccess.GetVehicleInformationsFromDevice(out selectedShortName, out receivedVehicles);
                // DiagDevice needs to know if variant is changing
                diagDeviceAccess.VehicleVarDescModification = false;
                vehicles.UpdateValues(receivedVehicles);
                if (selectedShortName.Length > 0)
                {
                    selectedVehicle.UpdateValues(vehicles.Item(selectedShortName));
                    selectedVehicle.Valid = true;
                }
                else
                {
                    selectedVehicle.Valid = false;
                    selectedVehicle.ResetValues();
                }
                FirePropertyChanged("SelectedVehicleName4GUI");
                FirePropertyChanged("SelectedVehicleLongName4GUI");
            }
            catch (Exception exc)
            {
                vehicles.UpdateValues(receivedVehicles);
                selectedVehicle.Valid = false;
                selectedVehicle.ResetValues();
                FirePropertyChanged("SelectedVehicleName4GUI");
                FirePropertyChanged("SelectedVehicleLongName4GUI");
                throw exc;
            }
        }


        public void ResetValues()
        {
            // Clears the selection and notifies the grid before emptying the vehicle collection.
            selectedVehicle.ResetValues();
            selectedVehicle.Valid = false;
            FirePropertyChanged("SelectedVehicleName4GUI");
            FirePropertyChanged("SelectedVehicleLongName4GUI");
            vehicles.ResetCollection();
        }
        #endregion

        public override string ToString()
        {
            // An empty string leaves the collapsed grid row without summary text.
            return string.Empty;
        }

        #region IPmECUDiagnosticsVehicleSelection Members



        [Browsable(false)]
        public PmECUDiagnosticsSelectedVehicle SelectedVehicle
        {
            get
            {
                IsValidAndConfigurable();
                // Under automation an invalid selection yields null; the grid always receives the
                // object, valid or not.
                if (selectedVehicle.Valid|| !torneTec.Common.Automation.AutomationFlag.IsAutomated)
                {
                    return selectedVehicle;
                }
                return null;
            }
        }

        [Browsable(true),
            SortOrder(100),
            LocalizableCategory("PROPERTY_SELECTED_VEHICLE_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 80),
            LocalizableDescription("PROPERTY_SELECTED_VEHICLE_SHORTNAME_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
            LocalizableDisplayName("PROPERTY_SELECTED_VEHICLE_SHORTNAME_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
            HelpID(50409495)]
        public string SelectedVehicleName4GUI
        {
            // Reads through SelectedVehicle, so the same validity and configurability checks
            // apply.
            get { return SelectedVehicle.ShortName; }
        }

        [Browsable(true),
            LocalizableDisplayName("PROPERTY_SELECTED_VEHICLE_LONGNAME_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
            HelpID(50409496),
            SortOrder(80),
        LocalizableCategory("PROPERTY_SELECTED_VEHICLE_CATEGORY", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension", 80),
        LocalizableDescription("PROPERTY_SELECTED_VEHICLE_LONGNAME_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        public string SelectedVehicleLongName4GUI
        {
            get { return SelectedVehicle.LongName; }
        }

        #endregion


        #region IPmECUDiagnosticsVehicleSelection Members
        [Browsable(true),
            LocalizableDisplayName("PROPERTY_VEHICLE_SELECTION_VEHICLES_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
            LocalizableDescription("PROPERTY_VEHICLE_SELECTION_VEHICLES_DESCRIPTION", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension"),
            HelpID(50409477),
            SortOrder(60)]
        public PmECUDiagnosticsVehicles Vehicles
        {
            get
            {
                // Throws under automation when invalid or not configurable; the grid always gets
                // the collection.
                IsValidAndConfigurable();
                return vehicles;
            }
        }

        #endregion
    }
}
