/*
 * Holds the short name, long name and description of one chosen vehicle, together with its logical
 * link selection, and exposes them to managed code and through a COM dispatch interface.
 * UpdateValues fills the values from a vehicle, and ResetValues clears them. The Valid flag gates
 * reads: when it is false and the call comes through automation, each public getter throws a
 * COMException. Each explicit interface getter first re-dispatches through the STA invoker when
 * required. It then raises the automation flag and calls the matching public getter, so COM
 * callers always pass the validity check.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using torneTec.Common.Automation;
using torneTec.Common.ManagedResources;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.PropertyPages;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// Specialization of ECU diagnostics selected vehicle.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmECUDiagnosticsSelectedVehicle))]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PmECUDiagnosticsSelectedVehicle : IPmECUDiagnosticsSelectedVehicle, INotifyPropertyChanged
    {
        /// <summary>
        /// Created once in the constructor and kept for the object's lifetime. ResetValues clears
        /// its collections instead of replacing it, so references handed out earlier stay current.
        /// </summary>
        private PmECUDiagnosticsLogicalLinkSelection logicalLinkSelection;
        /// <summary>
        /// The initializer says true, but the constructor overwrites it with false, so a new object
        /// is invalid until a caller sets Valid.
        /// </summary>
        private bool valid = true;

        private string shortName;
        private string longName;
        private string description;

        /// <summary>
        /// Decides in each explicit interface member whether the call must be re-dispatched before
        /// it runs.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        private ExtensionDiagDeviceAccess diagDeviceAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="PmECUDiagnosticsSelectedVehicle"/> class.
        /// </summary>
        /// <param name="diagDeviceAccess">The diag device access that holds the lowlevel functionality.</param>
        /// <param name="wizardPagesHelper">wizard page helper an ordinally necessary shared member</param>
        public PmECUDiagnosticsSelectedVehicle(ExtensionDiagDeviceAccess diagDeviceAccess, DiagnosticsWizardPagesHelper wizardPagesHelper)
        {
            this.diagDeviceAccess = diagDeviceAccess;
            // The selection receives the same device access and wizard helper, so both objects
            // work against one device.
            this.logicalLinkSelection = new PmECUDiagnosticsLogicalLinkSelection(diagDeviceAccess, wizardPagesHelper);
            this.shortName = string.Empty;
            this.longName = string.Empty;
            this.description = string.Empty;
            // Starts invalid: automated reads throw until Valid is set to true, while managed
            // callers without the automation flag can still read the empty strings.
            this.valid = false;
        }

        /// <summary>
        /// Fires the property changed event.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        public void FirePropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and the call does nothing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Updates the values.
        /// </summary>
        /// <param name="vehicle">The actual selected vehicle.</param>
        public void UpdateValues(PmECUDiagnosticsVehicle vehicle)
        {
            // Only copies the three strings. It neither changes Valid nor raises PropertyChanged,
            // so listeners hear of the change only if FirePropertyChanged is called. A null
            // vehicle throws a NullReferenceException here.
            this.shortName = vehicle.ShortName;
            this.longName = vehicle.LongName;
            this.description = vehicle.Description;
        }

        /// <summary>
        /// Gets or sets whether this object and its logical link selection are valid.
        /// </summary>
        public bool Valid
        {
            get { return this.valid; }
            set
            {
                this.valid = value;
                // Cascades the flag, so the logical link selection accepts or refuses automated
                // access together with its vehicle.
                this.logicalLinkSelection.Valid = value;
            }
        }

        /// <summary>
        /// Helper Method which Checks if this object is availabe (if not a COMException is thrown).
        /// </summary>
        private void IsValid()
        {
            // Both conditions are needed: managed code reading without the automation flag gets
            // the stored values even from an invalid object.
            if (!this.valid && AutomationFlag.IsAutomated)
            {
                throw new COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
            }
        }

        /// <summary>
        /// Resets all values to default values.
        /// </summary>
        public void ResetValues()
        {
            // Valid is left untouched, so a reset object keeps accepting or refusing reads as
            // before, now with empty strings.
            this.shortName = string.Empty;
            this.longName = string.Empty;
            this.description = string.Empty;
            this.logicalLinkSelection.ResetCollections();
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IPmECUDiagnosticsSelectedVehicle Members

        /// <summary>
        /// Gets the description of the selected vehicle.
        /// </summary>
        public string Description
        {
            get
            {
                // Throws for automated callers when the object is invalid. The other getters below
                // follow the same pattern.
                this.IsValid();
                return this.description;
            }
        }

        /// <summary>
        /// Gets the corresponding logical link selection object.
        /// </summary>
        public PmECUDiagnosticsLogicalLinkSelection LogicalLinkSelection
        {
            get
            {
                this.IsValid();
                return this.logicalLinkSelection;
            }
        }

        /// <summary>
        /// Gets the value of the long name of the selected vehicle.
        /// </summary>
        public string LongName
        {
            get
            {
                this.IsValid();
                return this.longName;
            }
        }

        /// <summary>
        /// Gets the ShortName of the selected vehicle.
        /// </summary>
        public string ShortName
        {
            get
            {
                this.IsValid();
                return this.shortName;
            }
        }

        #endregion

        #region IPmECUDiagnosticsSelectedVehicle Members

        IPmECUDiagnosticsLogicalLinkSelection IPmECUDiagnosticsSelectedVehicle.LogicalLinkSelection
        {
            get
            {
                // The delegate is bound by name to this very explicit accessor, so the string must
                // match the interface's full name plus get_LogicalLinkSelection. Renaming the
                // interface or its namespace makes CreateDelegate fail at run time. The
                // re-dispatched call re-enters this getter through the invoker.
                if (this.m_STAInvoker.InvokeRequired)
                {
                    return this.m_STAInvoker.Call<IPmECUDiagnosticsLogicalLinkSelection>(
                        (STAInvoker.STACallWrapper<IPmECUDiagnosticsLogicalLinkSelection>)Delegate.CreateDelegate(
                            typeof(STAInvoker.STACallWrapper<IPmECUDiagnosticsLogicalLinkSelection>),
                            this,
                            "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsSelectedVehicle.get_LogicalLinkSelection"));
                }

                // Raising the automation flag for the call makes IsValid in the public getter
                // throw for an invalid object, which is how COM clients learn that the object is
                // disconnected.
                using (new AutomationFlag(true))
                {
                    return this.LogicalLinkSelection;
                }
            }
        }

        string IPmECUDiagnosticsSelectedVehicle.ShortName
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // Same re-dispatch by name as above, bound to get_ShortName; the string must
                    // track any rename of the interface.
                    return this.m_STAInvoker.Call<string>(
                        (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(
                            typeof(STAInvoker.STACallWrapper<string>),
                            this,
                            "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsSelectedVehicle.get_ShortName"));
                }

                using (new AutomationFlag(true))
                {
                    return this.ShortName;
                }
            }
        }

        string IPmECUDiagnosticsSelectedVehicle.LongName
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // Re-dispatch bound to get_LongName; a mismatched name fails only when this
                    // branch runs.
                    return this.m_STAInvoker.Call<string>(
                        (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(
                            typeof(STAInvoker.STACallWrapper<string>),
                            this,
                            "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsSelectedVehicle.get_LongName"));
                }

                using (new AutomationFlag(true))
                {
                    return this.LongName;
                }
            }
        }

        string IPmECUDiagnosticsSelectedVehicle.Description
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    // Re-dispatch bound to get_Description, following the same naming rule.
                    return this.m_STAInvoker.Call<string>(
                        (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(
                            typeof(STAInvoker.STACallWrapper<string>),
                            this,
                            "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsSelectedVehicle.get_Description"));
                }

                // Within the flag's scope, an invalid object throws the COMException from the
                // public Description getter.
                using (new AutomationFlag(true))
                {
                    return this.Description;
                }
            }
        }

        #endregion
    }
}
