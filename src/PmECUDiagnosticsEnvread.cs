using torneTec.PlatformManagement.Automation;
using torneTec.Common.Automation;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// Representation of an extension diagnostics system service
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IPmECUDiagnosticsEnvread))]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    public class PmECUDiagnosticsEnvread : IPmECUDiagnosticsEnvread
    {
        private string shortName;
        private string longName;
        private string uniqueName;
        private string description;
        private string displayName;
        private bool selected;
        private PmECUDiagnosticsEnvreads parentEnvreadsCollection;
        private bool valid;
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Creates a new instance by given values.
        /// </summary>
        public PmECUDiagnosticsEnvread(string shortName, string longName, string uniqueName, string description, string displayName, bool selected)
        {
            // The object starts valid; the owner clears Valid once the service is gone, after
            // which automated callers get an error from every checked member.
            this.valid = true;
            // Field assignment goes through UpdateValues, so construction and later refreshes set
            // exactly the same fields.
            UpdateValues(shortName, longName, uniqueName, description, displayName, selected);
        }

        #region Members

        /// <summary>
        /// Gets the display name of the Diagnostic Envread service
        /// </summary>
        public string DisplayName
        {
            get
            {
                IsValid();
                return displayName;
            }
        }

        /// <summary>
        /// Gets the description of the Diagnostic Envread service
        /// </summary>
        public string Description
        {
            get
            {
                IsValid();
                return description;
            }
        }

        /// <summary>
        /// Gets the unique name of the Diagnostic Envread service
        /// </summary>
        public string UniqueName
        {
            get
            {
                IsValid();
                return uniqueName;
            }
        }

        /// <summary>
        /// Gets the short name of the Diagnostic Envread service
        /// </summary>
        public string ShortName
        {
            get
            {
                IsValid();
                return shortName;
            }
        }

        /// <summary>
        /// Gets the long name of the Diagnostic Envread service.
        /// </summary>
        public string LongName
        {
            get
            {
                IsValid();
                return longName;
            }
        }

        /// <summary>
        /// Selects the Diagnostic Envread service in the parent collection.
        /// </summary>
        public void Select()
        {
            // Select on an invalid object throws only for automated callers; a UI caller goes on
            // and uses the stale values.
            IsValid();
            // The parent is asked to select only when this service is not already selected, so
            // repeated Select calls do not notify it again.
            if (!IsSelected)
                parentEnvreadsCollection.SelectEnvreadService(UniqueName);
            // The flag is set here after the parent call as well, so it stays true even when the
            // parent does not write it back.
            selected = true;
        }

        /// <summary>
        /// Gets or sets whether the Diagnostic Envread service is selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                IsValid();
                return selected;
            }
            // The setter skips the validity check, so the owning collection can still clear or set
            // the flag on an invalidated object.
            set
            {
                selected = value;
            }
        }

        /// <summary>
        /// Sets the collection this service belongs to.
        /// </summary>
        /// <param name="parent">the parent collection</param>
        public void SetParentEnvreadCollection(PmECUDiagnosticsEnvreads parent)
        {
            // Select depends on this reference; it is not checked for null.
            parentEnvreadsCollection = parent;
        }

        /// <summary>
        /// Gets or sets whether this object is still valid.
        /// </summary>
        public bool Valid
        {
            get
            {
                return valid;
            }
            set
            {
                valid = value;
            }
        }

        /// <summary>
        /// Throws only while an automated call is in progress; UI and property-grid reads of an
        /// invalid object still return the cached values.
        /// </summary>
        private void IsValid()
        {
            // The HRESULT passed to the COMException is what automation clients see as the error
            // code.
            if (!valid && AutomationFlag.IsAutomated)
                throw new System.Runtime.InteropServices.COMException(torneTec.Common.ManagedResources.Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
        }

        /// <summary>
        /// Updates the values of the Diagnostic Envread service.
        /// </summary>
        public void UpdateValues(string shortName, string longName, string uniqueName, string description, string displayName, bool selected)
        {
            // Only this object's fields change here; the parent collection's selection is left
            // untouched.
            this.shortName = shortName;
            this.longName = longName;
            this.uniqueName = uniqueName;
            this.description = description;
            this.displayName = displayName;
            this.selected = selected;
        }

        /// <summary>
        /// Returns the unique name.
        /// </summary>
        public override string ToString()
        {
            // The unique name is the string shown in lists and property views and can be null if
            // it was constructed with null.
            return uniqueName;
        }

        #endregion

        #region IPmECUDiagnosticsEnvread Explicit Members

        /// <summary>
        /// Gets the display name of the Diagnostic Envread service
        /// </summary>
        string IPmECUDiagnosticsEnvread.DisplayName
        {
            get
            {
                // COM callers may arrive on another thread; the call is re-issued on the UI thread
                // through the same explicit member so the else branch runs there.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = new STAInvoker.STACallWrapper<string>(() => ((IPmECUDiagnosticsEnvread)this).DisplayName);
                    return m_STAInvoker.Call(call);
                }
                else
                {
                    // Marks the call as automated so IsValid throws for an invalidated object
                    // instead of quietly returning stale data.
                    using (new AutomationFlag(true))
                        return DisplayName;
                }
            }
        }

        /// <summary>
        /// Gets the description of the Diagnostic Envread service
        /// </summary>
        string IPmECUDiagnosticsEnvread.Description
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = new STAInvoker.STACallWrapper<string>(() => ((IPmECUDiagnosticsEnvread)this).Description);
                    return m_STAInvoker.Call(call);
                }
                else
                {
                    using (new AutomationFlag(true))
                        return Description;
                }
            }
        }

        /// <summary>
        /// Gets the unique name of the Diagnostic Envread service
        /// </summary>
        string IPmECUDiagnosticsEnvread.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = new STAInvoker.STACallWrapper<string>(() => ((IPmECUDiagnosticsEnvread)this).UniqueName);
                    return m_STAInvoker.Call(call);
                }
                else
                {
                    using (new AutomationFlag(true))
                        return UniqueName;
                }
            }
        }

        /// <summary>
        /// Gets the short name of the Diagnostic Envread service
        /// </summary>
        string IPmECUDiagnosticsEnvread.ShortName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = new STAInvoker.STACallWrapper<string>(() => ((IPmECUDiagnosticsEnvread)this).ShortName);
                    return m_STAInvoker.Call(call);
                }
                else
                {
                    using (new AutomationFlag(true))
                        return ShortName;
                }
            }
        }

        /// <summary>
        /// Gets the long name of the Diagnostic Envread service.
        /// </summary>
        string IPmECUDiagnosticsEnvread.LongName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = new STAInvoker.STACallWrapper<string>(() => ((IPmECUDiagnosticsEnvread)this).LongName);
                    return m_STAInvoker.Call(call);
                }
                else
                {
                    using (new AutomationFlag(true))
                        return LongName;
                }
            }
        }

        bool IPmECUDiagnosticsEnvread.IsSelected
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> call = new STAInvoker.STACallWrapper<bool>(() => ((IPmECUDiagnosticsEnvread)this).IsSelected);
                    return m_STAInvoker.Call(call);
                }
                else
                {
                    using (new AutomationFlag(true))
                        return IsSelected;
                }
            }
        }

        /// <summary>
        /// Automation entry to Select: it is marshalled to the UI thread and runs under the
        /// automated flag, so an invalid object throws there.
        /// </summary>
        void IPmECUDiagnosticsEnvread.Select()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid call = new STAInvoker.STACallWrapperVoid(() => ((IPmECUDiagnosticsEnvread)this).Select());
                m_STAInvoker.Call(call);
            }
            else
            {
                using (new AutomationFlag(true))
                    this.Select();
            }
        }

        #endregion
    }
}
