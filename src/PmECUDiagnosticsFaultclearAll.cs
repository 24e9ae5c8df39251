/*
 * Represents one fault-clear-all service as a COM-visible object that caches its names and a
 * selected flag. Selection is reported to the owning PmECUDiagnosticsFaultclearAlls collection,
 * which must be attached with SetParentFaultClearAllsCollection before Select is used, since
 * Select asks that collection to perform the selection when the service is not yet selected.
 * UpdateValues replaces the cached values, and validity is set from outside through Valid. After
 * that, IsValid makes the public members throw a COM disconnection error for automated callers.
 * The explicit interface members marshal through an STAInvoker when required and otherwise call
 * the public members inside an AutomationFlag scope.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.Automation;
using torneTec.Common.ManagedResources;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// PmECUDiagnosticsFaultclearAll object.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmECUDiagnosticsFaultclearAll))]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PmECUDiagnosticsFaultclearAll : IPmECUDiagnosticsFaultclearAll
    {
        private string shortName;
        private string longName;
        private string uniqueName;
        private string description;
        private string displayName;
        /// <summary>
        /// Read by Select to decide whether the parent collection must be contacted; changed by
        /// UpdateValues, the IsSelected setter and Select.
        /// </summary>
        private bool selected;
        /// <summary>
        /// Assigned only through SetParentFaultClearAllsCollection and used only by Select.
        /// </summary>
        private PmECUDiagnosticsFaultclearAlls faultclearAllsCollection;

        /// <summary>
        /// Starts true in the constructor; there are no children, so the Valid setter changes only
        /// this flag.
        /// </summary>
        private bool valid;
        /// <summary>
        /// Each explicit interface member asks this invoker whether the call has to be passed
        /// through its Call method.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Constructor.
        /// </summary>
        public PmECUDiagnosticsFaultclearAll(string shortName, string longName, string uniqueName,
            string description, string displayName, bool selected)
        {
            // Validity is set before UpdateValues stores the initial values; the parent collection
            // stays null until it is attached separately.
            valid = true;
            UpdateValues(shortName, longName, uniqueName, description, displayName, selected);
        }

        /// <summary>
        /// Queries the display name of the faultclear all service.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Throws for an invalidated object only during automated calls; other callers
                // still receive the cached value.
                IsValid();
                return displayName;
            }
        }

        /// <summary>
        /// Queries the description of the faultclear all service.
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
        /// Queries the unique name of the faultclear all service.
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
        /// Queries the short name of the faultclear all service.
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
        /// Queries the long name of the faultclear all service.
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
        /// Selects the faultclear all service.
        /// </summary>
        public void Select()
        {
            IsValid();
            // The parent is contacted only on a change from unselected to selected, so selecting
            // an already selected service does not call the collection. IsSelected runs IsValid a
            // second time here.
            if (!IsSelected)
            {
                faultclearAllsCollection.SelectFaultClearAllService(uniqueName);
            }
            // Set after the collection call, so if that call throws, the flag keeps its old value.
            // Example: with selected false and a throwing collection, IsSelected still reads false
            // afterwards.
            selected = true;
        }

        /// <summary>
        /// Queries the selection state of the faultclear all service.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                IsValid();
                return selected;
            }
            // The setter skips IsValid, so the flag can be changed even on an invalidated object,
            // and the parent collection is not informed.
            set
            {
                selected = value;
            }
        }

        /// <summary>
        /// Sets the parent faultclear all service collection.
        /// </summary>
        public void SetParentFaultClearAllsCollection(PmECUDiagnosticsFaultclearAlls parent)
        {
            // Must be called before Select whenever the service is not selected, because Select
            // then calls into this collection.
            faultclearAllsCollection = parent;
        }

        /// <summary>
        /// Queries welther the faultclear all service is still valid or not.
        /// </summary>
        public bool Valid
        {
            get
            {
                return valid;
            }
            // Only this object's flag changes; there are no child objects to pass the value on to.
            set
            {
                valid = value;
            }
        }

        /// <summary>
        /// Checks if the faultclear all service is still valid
        /// </summary>
        private void IsValid()
        {
            // Throws a COMException with the RPC_E_DISCONNECTED HRESULT only when the object is
            // invalid and AutomationFlag.IsAutomated is true; in every other case it returns
            // without effect.
            if (!valid)
            {
                if (AutomationFlag.IsAutomated)
                {
                    throw new COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
                }
            }
        }

        /// <summary>
        /// Updates the values of the faultclear all service.
        /// </summary>
        public void UpdateValues(string shortName, string longName, string uniqueName,
            string description, string displayName, bool selected)
        {
            // Overwrites every cached value, including selected, without a validity check and
            // without notifying the parent collection.
            this.shortName = shortName;
            this.longName = longName;
            this.uniqueName = uniqueName;
            this.description = description;
            this.displayName = displayName;
            this.selected = selected;
        }

        /// <summary>
        /// Converts the faultclear all service to a string value.
        /// </summary>
        public override string ToString()
        {
            // Returns the raw field without IsValid, so it works even after invalidation.
            return uniqueName;
        }

        #region Implementation of IPmECUDiagnosticsFaultclearAll

        /// <summary>
        /// When the invoker requires it, the call is wrapped and given to Call. Otherwise the
        /// public getter runs inside an AutomationFlag(true) scope so that IsValid sees
        /// AutomationFlag.IsAutomated for this call.
        /// </summary>
        string IPmECUDiagnosticsFaultclearAll.DisplayName
        {
            get
            {
                STAInvoker.STACallWrapper<string> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    // The lambda calls this explicit member again, so the marshalled call passes
                    // through the same check.
                    d = new STAInvoker.STACallWrapper<string>(() => ((IPmECUDiagnosticsFaultclearAll)this).DisplayName);
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    // The using disposes the flag on return, including when IsValid throws.
                    using (new AutomationFlag(true))
                    {
                        return DisplayName;
                    }
                }
            }
        }

        string IPmECUDiagnosticsFaultclearAll.Description
        {
            get
            {
                STAInvoker.STACallWrapper<string> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    d = new STAInvoker.STACallWrapper<string>(() => ((IPmECUDiagnosticsFaultclearAll)this).Description);
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return Description;
                    }
                }
            }
        }

        string IPmECUDiagnosticsFaultclearAll.UniqueName
        {
            get
            {
                STAInvoker.STACallWrapper<string> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    d = new STAInvoker.STACallWrapper<string>(() => ((IPmECUDiagnosticsFaultclearAll)this).UniqueName);
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return UniqueName;
                    }
                }
            }
        }

        string IPmECUDiagnosticsFaultclearAll.ShortName
        {
            get
            {
                STAInvoker.STACallWrapper<string> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    d = new STAInvoker.STACallWrapper<string>(() => ((IPmECUDiagnosticsFaultclearAll)this).ShortName);
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return ShortName;
                    }
                }
            }
        }

        string IPmECUDiagnosticsFaultclearAll.LongName
        {
            get
            {
                STAInvoker.STACallWrapper<string> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    d = new STAInvoker.STACallWrapper<string>(() => ((IPmECUDiagnosticsFaultclearAll)this).LongName);
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return LongName;
                    }
                }
            }
        }

        /// <summary>
        /// Marshalled like the name properties; the setter of IsSelected is not part of this
        /// interface.
        /// </summary>
        bool IPmECUDiagnosticsFaultclearAll.IsSelected
        {
            get
            {
                STAInvoker.STACallWrapper<bool> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    d = new STAInvoker.STACallWrapper<bool>(() => ((IPmECUDiagnosticsFaultclearAll)this).IsSelected);
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return IsSelected;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the void wrapper because Select returns nothing; the call to the parent collection
        /// happens inside the marshalled call.
        /// </summary>
        void IPmECUDiagnosticsFaultclearAll.Select()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Wraps a method group instead of a lambda; the delegate is this explicit Select
                // itself.
                STAInvoker.STACallWrapperVoid d =
                    new STAInvoker.STACallWrapperVoid(((IPmECUDiagnosticsFaultclearAll)this).Select);
                m_STAInvoker.Call(d);
                return;
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    Select();
                }
            }
        }

        #endregion Implementation of IPmECUDiagnosticsFaultclearAll
    }
}
