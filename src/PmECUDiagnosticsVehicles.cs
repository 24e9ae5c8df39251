namespace torneTec.PlatformObjects
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using torneTec.Common.ManagedResources;
    using torneTec.Common.Types.Automation;
    using torneTec.PlatformManagement.Automation;
    using Visualization.PropertyGrid;
    using torneTec.Common.Automation;
    using torneTec.PlatformObjects.PropertyPages;


    /// <summary>
    /// Provides access to vehicle descriptions from the variant description files.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch), ComVisible(true)]
    [ComDefaultInterface(typeof(IPmECUDiagnosticsVehicles))]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [LocalizableDisplayName("PROPERTY_VEHCILE_SELECTION_VEHICLES_DISPLAY_NAME",
                       "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
    public class PmECUDiagnosticsVehicles : IPmECUDiagnosticsVehicles, IPropertyGridBaseList, INotifyListChanged, IComparer<PmECUDiagnosticsVehicle>
    {
        // Automation objects
        private PmECUDiagnosticsVehicleSelection vehicleSelection;
        // IList of vehicles
        private List<PmECUDiagnosticsVehicle> vehicles;
        private DiagnosticsWizardPagesHelper wizardPagesHelper;
        private STAInvoker m_STAInvoker = new STAInvoker();


        // Attributes
        private bool valid = true;

        #region Constructor

        /// <summary>
        /// Constructor for the list of vehicles.
        /// </summary>
        public PmECUDiagnosticsVehicles(PmECUDiagnosticsVehicleSelection vehicleSelection, DiagnosticsWizardPagesHelper wizardPagesHelper)
        {
            this.vehicles = new List<PmECUDiagnosticsVehicle>();
            this.vehicleSelection = vehicleSelection;
            this.wizardPagesHelper = wizardPagesHelper;
            this.valid = true;
        }
        #endregion

        // Toggles the display name of all vehicles between short and long name
        public void DisplayNameConfigurationChanged()
        {
            foreach (PmECUDiagnosticsVehicle vehicle in this.vehicles)
            {
                // Toggles by comparing with the short name, so a vehicle whose short and long
                // names are equal always stays on the same text.
                if (vehicle.DisplayName.Equals(vehicle.ShortName))
                    vehicle.DisplayName = vehicle.LongName;
                else
                    vehicle.DisplayName = vehicle.ShortName;
            }
            FireListChanged();
        }

        #region Exposed properties and methods from java file

        /// <summary>
        /// Are the vehicles valid or not.
        /// </summary>
        [Browsable(false)]
        public bool Valid
        {
            set
            {
                valid = value;
                // Propagates to every vehicle currently in the list; vehicles already removed keep
                // their own state.
                foreach (PmECUDiagnosticsVehicle vehicle in this.vehicles)
                {
                    vehicle.Valid = value;
                }
            }
            get
            {
                return valid;
            }
        }

        /// <summary>
        /// Check if the vehicles are valid.
        /// </summary>
        private void IsValid()
        {
            if (AutomationFlag.IsAutomated)
            {
                if (!valid)
                {
                    throw new COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
                }
                // Under automation the owning selection must also be valid and configurable,
                // otherwise it throws.
                this.vehicleSelection.IsValidAndConfigurable();
            }
        }

        #region IPmECUDiagnosticsVehicles Members

        /// <summary>
        /// Returns the number of vehicles.
        /// </summary>
        int IPmECUDiagnosticsVehicles.Count
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    var method = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<int>),
                        this, "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsVehicles.get_Count");
                    return this.m_STAInvoker.Call<int>(method);
                }
                using (new torneTec.Common.Automation.AutomationFlag(true))
                {
                    return this.Count;
                }
            }
        }


        /// <summary>
        /// Returns an enumerator for iterating the vehicles.
        /// </summary>
        /// <returns>
        /// IEnumerator object for iterating the vehicles.
        /// </returns>
        IEnumerator IPmECUDiagnosticsVehicles.GetEnumerator()
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                var method = (STAInvoker.STACallWrapper<IEnumerator>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IEnumerator>),
                    this, "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsVehicles.GetEnumerator");
                return this.m_STAInvoker.Call<IEnumerator>(method);
            }
            using (new torneTec.Common.Automation.AutomationFlag(true))
            {
                return this.GetEnumerator();
            }
        }

        /// <summary>Returns a vehicle addressed by its index.</summary>
        /// <param name="index">Index of vehicle (int) or vehicle&amp;#39;s short or long name (string).</param>
        /// <returns>Vehicle object</returns>
        IPmECUDiagnosticsVehicle IPmECUDiagnosticsVehicles.Item(object index)
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                var method = (STAInvoker.STACallWrapper<IPmECUDiagnosticsVehicle, object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmECUDiagnosticsVehicle, object>),
                    this, "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsVehicles.Item");
                return this.m_STAInvoker.Call<IPmECUDiagnosticsVehicle, object>(method, index);
            }
            using (new torneTec.Common.Automation.AutomationFlag(true))
            {
                return this.Item(index);
            }
        }

        /// <summary>
        /// Returns if a item is contained or not.
        /// </summary>
        /// <param name="item">Item to check if contains.</param>
        /// <returns>TRUE if item is contained otherwise FALSE.</returns>
        bool IPmECUDiagnosticsVehicles.Contains(object Item)
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                var method = (STAInvoker.STACallWrapper<bool, object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool, object>),
                    this, "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsVehicles.Contains");
                return this.m_STAInvoker.Call<bool, object>(method, Item);
            }
            using (new torneTec.Common.Automation.AutomationFlag(true))
            {
                return this.Contains(Item);
            }
        }
        #endregion

        /// <summary>
        /// Update the vehicle information from a given list. If a vehicle object already exists (the short name is the same),
        /// this object is updated, not replaced. All vehicles, that are not contained in the given list will be invalided.
        /// </summary>
        /// <param name="vehicleInformations">A list with vehicle informations.</param>
        public void UpdateValues(List<PmECUDiagnosticsVehicle> vehicleInformations)
        {
            Dictionary<string, PmECUDiagnosticsVehicle> vehicleInformationsDict = new Dictionary<string, PmECUDiagnosticsVehicle>();

            // create dictionary of the old shot names and vehicles and invalide the vehicles
            foreach (PmECUDiagnosticsVehicle vehicle in vehicles)
            {
                // Add throws on a duplicate short name, so the current list is assumed to hold
                // unique short names.
                vehicleInformationsDict.Add(vehicle.ShortName, vehicle);
                // Every old vehicle is invalidated first; only those found again in the new list
                // are revalidated below.
                vehicle.Valid = false;
            }
            // Existing objects are kept in the dictionary so COM clients holding references see
            // updated values instead of dead objects.
            this.vehicles.Clear();
            // Sort in the vehicle informations
            foreach (PmECUDiagnosticsVehicle vehicleInfo in vehicleInformations)
            {
                PmECUDiagnosticsVehicle vehicle;
                if (vehicleInformationsDict.ContainsKey(vehicleInfo.ShortName))
                {
                    // An entry that is already valid was handled earlier in this loop, so a
                    // repeated short name in the input is added only once.
                    if (vehicleInformationsDict[vehicleInfo.ShortName].Valid)
                    {
                        continue;
                    }
                    vehicle = vehicleInformationsDict[vehicleInfo.ShortName];
                    vehicle.UpdateValues(vehicleInfo.ShortName, vehicleInfo.LongName, vehicleInfo.Description, vehicleInfo.DisplayName);
                }
                else
                {
                    vehicle = vehicleInfo;
                    // Recording new entries makes later duplicates of the same short name in the
                    // input hit the skip above.
                    vehicleInformationsDict[vehicleInfo.ShortName] = vehicleInfo;
                }
                vehicle.Valid = true;
                vehicle.SetVehicleSelection(this.vehicleSelection);
                vehicle.WizardPagesHelper = this.wizardPagesHelper;
                this.vehicles.Add(vehicle);
            }

            // Sorted by short name through Compare, so indexes are ordinal by short name. For
            // example, "B1" and "A2" end up as index 0 "A2" and index 1 "B1".
            this.vehicles.Sort(this);

            if (this.ListChanged != null)
            {
                FireListChanged();
            }
        }

        /// <summary>
        /// Reset the collection, so the vehicle list is cleared.
        /// </summary>
        public void ResetCollection()
        {
            foreach (PmECUDiagnosticsVehicle vehicle in this.vehicles)
            {
                vehicle.Valid = false;
            }
            this.vehicles.Clear();
            FireListChanged();
        }

        #region INotifyListChanged Members

        /// <summary>
        /// Notify the listview about a changed list.
        /// </summary>
        public void FireListChanged()
        {
            if (this.ListChanged != null)
            {
                this.ListChanged(this, new EventArgs());
            }
        }
        #endregion

        /// <summary>
        /// Length of the list.
        /// </summary>
        public int Count
        {
            get
            {
                IsValid();
                return this.vehicles.Count;
            }
        }

        /// <summary>
        /// Get an IEnumerator object to iterate thru the vehicles.
        /// </summary>
        /// <returns>IEnumerator object for iterating the vehicles.</returns>
        public IEnumerator GetEnumerator()
        {
            IsValid();
            return new GenericEnumeratorWrapper(this.vehicles.GetEnumerator());
        }

        /// <summary>
        /// Returns a vehicle with a given short name or list index.
        /// </summary>
        /// <param name="index">The index or the short name.</param>
        /// <returns>A vehicle objetc.</returns>
        public PmECUDiagnosticsVehicle Item(object index)
        {
            IsValid();
            if (index is string)
            {
                foreach (PmECUDiagnosticsVehicle vehicle in this.vehicles)
                {
                    // String lookup matches short names only, case-sensitive; a long name falls
                    // through to the ArgumentException.
                    if (vehicle.ShortName.Equals((string)index))
                        return vehicle;
                }
            }
            else
            {
                try
                {
                    // Non-string indexes are converted to int. An out-of-range index raises
                    // ArgumentOutOfRangeException from the list instead of ArgumentException, and
                    // a non-convertible value raises FormatException or InvalidCastException.
                    int elem = (int)Convert.ChangeType(index, typeof(int));
                    return this.vehicles[elem];
                }
                catch (InvalidCastException)
                {
                    // do nothing.
                }
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// If a vehicle object or a short name is contained in the vehicle list, the method returns true
        /// otherwise false.
        /// </summary>
        /// <param name="item">Item to check if contains.</param>
        /// <returns>TRUE if item is contained otherwise FALSE.</returns>
        public bool Contains(object item)
        {
            IsValid();
            string itemShortName;
            if (item is PmECUDiagnosticsVehicle)
            {
                // An invalidated vehicle object is never reported as contained, even if a vehicle
                // with the same short name is in the list.
                if ((item as PmECUDiagnosticsVehicle).Valid)
                    itemShortName = (item as PmECUDiagnosticsVehicle).ShortName;
                else
                    return false;
            }
            else itemShortName = item.ToString();

            foreach (PmECUDiagnosticsVehicle vehicle in this.vehicles)
            {
                if (vehicle.ShortName.Equals(itemShortName))
                    return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Displayname of object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return DiagDeviceExtensionResources.VEHICLE_SELECTION_CONTROL_TITLE;
        }

        #region IPropertyGridBaseList Members

        /// <summary>
        /// Returns an item at the given index.
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>item</returns>
        object IPropertyGridBaseList.Item(int index)
        {
            // The property grid path skips IsValid so the grid can always read the list.
            return this.vehicles[index];
        }

        /// <summary>
        /// Type of the vehicle list items.
        /// </summary>
        [Browsable(false)]
        Type IPropertyGridBaseList.ListItemType
        {
            get
            {
                return typeof(PmECUDiagnosticsVehicle);
            }
        }

        /// <summary>
        /// Returns the number of items.
        /// </summary>
        [Browsable(false)]
        int IPropertyGridBaseList.Count
        {
            get
            {
                return this.vehicles.Count;
            }
        }
        #endregion

        #region INotifyListChanged Members

        /// <summary>
        /// ListChanged event for changed values, if vehicles where added or removed.
        /// </summary>
        public event EventHandler ListChanged;
        #endregion

        #region IComparer<PmECUDiagnosticsVehicle> Members

        public int Compare(PmECUDiagnosticsVehicle x, PmECUDiagnosticsVehicle y)
        {
            // Plain culture-sensitive comparison of short names; it defines the list order used by
            // index lookup.
            return string.Compare(x.ShortName, y.ShortName);
        }

        #endregion
    }
}
