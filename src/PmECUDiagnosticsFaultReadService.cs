/*
 * Represents one fault-read diagnostic service for COM automation clients. It caches the service's
 * names and a selected flag, and builds three child collections (envread, faultclear single and
 * faultclear all services) from the shared ExtensionDiagDeviceAccess the first time each is read.
 * The owning configuration must be attached through SetFaultreadServiceConfiguration before Select
 * is used, because Select reports the choice upward before setting the local flag. UpdateValues
 * replaces the cached data and forwards the logical link name and unique name to whichever child
 * collections already exist, and the Valid setter pushes validity down to them the same way. The
 * explicit interface members either hand the call to an STAInvoker or run the public member inside
 * an AutomationFlag(true) scope.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.Automation;
using torneTec.Common.ManagedResources;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// PmECUDiagnosticsFaultreadService object.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmECUDiagnosticsFaultreadService))]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PmECUDiagnosticsFaultreadService : IPmECUDiagnosticsFaultreadService
    {
        /// <summary>
        /// The three child collections stay null until their property is first read, so Valid and
        /// UpdateValues skip any that were never created.
        /// </summary>
        private PmECUDiagnosticsEnvreads envreads;
        private PmECUDiagnosticsFaultclearSingles faultclearSingles;
        private PmECUDiagnosticsFaultclearAlls faultclearAlls;
        /// <summary>
        /// Assigned only through SetFaultreadServiceConfiguration; Select calls into it, so it must
        /// be set before Select runs.
        /// </summary>
        private PmECUDiagnosticsFaultreadServiceConfiguration faultreadServiceConfiguration;
        /// <summary>
        /// The same device access instance is handed to every child collection this object builds.
        /// </summary>
        private ExtensionDiagDeviceAccess diagDeviceAccess;
        private string shortName;
        private string longName;
        private string uniqueName;
        private string description;
        private string displayName;
        private bool selected;
        /// <summary>
        /// Read only when building or refreshing the child collections, together with uniqueName;
        /// no property returns it.
        /// </summary>
        private string logicalLinkName;
        /// <summary>
        /// Starts true in the constructor and is changed only through the Valid setter; once false,
        /// IsValid may throw.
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
        public PmECUDiagnosticsFaultreadService(string shortName, string longName, string uniqueName,
            string description, string displayName, bool selected, string logicalLinkName,
            ExtensionDiagDeviceAccess diagDeviceAccess)
        {
            // No child collection exists yet at this point, so UpdateValues only stores the
            // values; the device access is kept for the collections built later.
            this.diagDeviceAccess = diagDeviceAccess;
            valid = true;
            UpdateValues(shortName, longName, uniqueName, description, displayName, selected,
                logicalLinkName);
        }

        /// <summary>
        /// Sets the faultread service configuration
        /// </summary>
        /// <param name="parent"></param>
        public void SetFaultreadServiceConfiguration(PmECUDiagnosticsFaultreadServiceConfiguration parent)
        {
            faultreadServiceConfiguration = parent;
        }

        /// <summary>
        /// Queries the display name of the faultread service.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // IsValid throws only when the object is invalid and AutomationFlag.IsAutomated is
                // true; otherwise the cached value is returned even after invalidation.
                IsValid();
                return displayName;
            }
        }

        /// <summary>
        /// Queries the description of the faultread service.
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
        /// Queries the unique name of the faultread service.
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
        /// Queries the short name of the faultread service.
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
        /// Queries the long name of the faultread service.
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
        /// Selects the faultread service.
        /// </summary>
        public void Select()
        {
            IsValid();
            // The configuration is informed before the local flag changes, so if that call throws,
            // selected keeps its old value; the UniqueName getter runs IsValid a second time.
            faultreadServiceConfiguration.SetSelectedFaultreadService(UniqueName);
            selected = true;
        }

        /// <summary>
        /// Queries the selection state of the faultread service.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                IsValid();
                return selected;
            }
            // The setter skips IsValid and does not notify the configuration, so the flag can
            // change even after the object was invalidated.
            set
            {
                selected = value;
            }
        }

        /// <summary>
        /// Returns the collection of compatible envread services.
        /// </summary>
        public PmECUDiagnosticsEnvreads EnvreadServices
        {
            get
            {
                IsValid();
                // Built on first access from the current logicalLinkName and uniqueName; later
                // name changes reach it through UpdateValues rather than through a rebuild.
                if (envreads == null)
                {
                    envreads = new PmECUDiagnosticsEnvreads(logicalLinkName,
                        uniqueName, diagDeviceAccess);
                }
                return envreads;
            }
        }

        /// <summary>
        /// Returns the collection of compatible faultclear single services.
        /// </summary>
        public PmECUDiagnosticsFaultclearSingles FaultclearSingleServices
        {
            get
            {
                IsValid();
                if (faultclearSingles == null)
                {
                    // Constructing this collection immediately loads its items from
                    // diagDeviceAccess for the current link and service names.
                    faultclearSingles = new PmECUDiagnosticsFaultclearSingles(logicalLinkName,
                        uniqueName, diagDeviceAccess);
                }
                return faultclearSingles;
            }
        }

        /// <summary>
        /// Returns the collection of compatible faultclear all services.
        /// </summary>
        public PmECUDiagnosticsFaultclearAlls FaultclearAllServices
        {
            get
            {
                IsValid();
                if (faultclearAlls == null)
                {
                    // Created lazily with the same two names and device access as the other child
                    // collections.
                    faultclearAlls = new PmECUDiagnosticsFaultclearAlls(logicalLinkName,
                        uniqueName, diagDeviceAccess);
                }
                return faultclearAlls;
            }
        }

        /// <summary>
        /// Queries welther the faultread service is still valid or not.
        /// </summary>
        public bool Valid
        {
            get
            {
                return valid;
            }
            set
            {
                // The own flag is set first and then copied to each child collection already
                // created; a collection built later starts from its own constructor state instead
                // of this value.
                valid = value;
                if (envreads != null)
                {
                    envreads.Valid = value;
                }
                if (faultclearAlls != null)
                {
                    faultclearAlls.Valid = value;
                }
                if (faultclearSingles != null)
                {
                    faultclearSingles.Valid = value;
                }
            }
        }

        /// <summary>
        /// Checks if the faultread service is still valid
        /// </summary>
        private void IsValid()
        {
            // An invalid object throws a COMException carrying the RPC_E_DISCONNECTED HRESULT only
            // for automated calls; non-automated callers get no error and keep reading cached
            // values.
            if (!valid)
            {
                if (AutomationFlag.IsAutomated)
                {
                    throw new COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
                }
            }
        }

        /// <summary>
        /// Updates the values of the faultread service.
        /// </summary>
        public void UpdateValues(string shortName, string longName, string uniqueName,
            string description, string displayName, bool selected, string logicalLinkName)
        {
            this.shortName = shortName;
            this.longName = longName;
            this.uniqueName = uniqueName;
            this.description = description;
            this.displayName = displayName;
            this.selected = selected;
            this.logicalLinkName = logicalLinkName;

            // Only child collections that already exist are refreshed, each with the new link and
            // service names; for the faultclear singles this reloads the list from the device.
            if (envreads != null)
            {
                envreads.UpdateValues(this.logicalLinkName, this.uniqueName);
            }
            if (faultclearAlls != null)
            {
                faultclearAlls.UpdateValues(this.logicalLinkName, this.uniqueName);
            }
            if (faultclearSingles != null)
            {
                faultclearSingles.UpdateValues(this.logicalLinkName, this.uniqueName);
            }
        }
        
        /// <summary>
        /// Converts the faultread service to a string value.
        /// </summary>
        public override string ToString()
        {
            // Returns the raw field without IsValid, so it never throws even after invalidation; a
            // null uniqueName yields null.
            return uniqueName;
        }

        #region Implementation of IPmECUDiagnosticsFaultreadService

        /// <summary>
        /// When InvokeRequired is true, the call is wrapped and passed to m_STAInvoker.Call.
        /// Otherwise the public member runs inside an AutomationFlag(true) scope, which IsValid
        /// consults through AutomationFlag.IsAutomated.
        /// </summary>
        string IPmECUDiagnosticsFaultreadService.DisplayName
        {
            get
            {
                STAInvoker.STACallWrapper<string> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    // The lambda calls this same explicit member again, so the marshalled call
                    // goes through the same InvokeRequired check.
                    d = new STAInvoker.STACallWrapper<string>(() => ((IPmECUDiagnosticsFaultreadService)this).DisplayName);
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    // The using disposes the AutomationFlag as soon as the value is returned,
                    // including when IsValid throws.
                    using (new AutomationFlag(true))
                    {
                        return DisplayName;
                    }
                }
            }
        }

        string IPmECUDiagnosticsFaultreadService.Description
        {
            get
            {
                STAInvoker.STACallWrapper<string> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    d = new STAInvoker.STACallWrapper<string>(() => ((IPmECUDiagnosticsFaultreadService)this).Description);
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

        string IPmECUDiagnosticsFaultreadService.UniqueName
        {
            get
            {
                STAInvoker.STACallWrapper<string> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    d = new STAInvoker.STACallWrapper<string>(() => ((IPmECUDiagnosticsFaultreadService)this).UniqueName);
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

        string IPmECUDiagnosticsFaultreadService.ShortName
        {
            get
            {
                STAInvoker.STACallWrapper<string> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    d = new STAInvoker.STACallWrapper<string>(() => ((IPmECUDiagnosticsFaultreadService)this).ShortName);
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

        string IPmECUDiagnosticsFaultreadService.LongName
        {
            get
            {
                STAInvoker.STACallWrapper<string> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    d = new STAInvoker.STACallWrapper<string>(() => ((IPmECUDiagnosticsFaultreadService)this).LongName);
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
        /// Returns the concrete collection typed as its interface; a first read here also triggers
        /// the lazy construction.
        /// </summary>
        IPmECUDiagnosticsEnvreads IPmECUDiagnosticsFaultreadService.EnvreadServices
        {
            get
            {
                STAInvoker.STACallWrapper<IPmECUDiagnosticsEnvreads> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    d = new STAInvoker.STACallWrapper<IPmECUDiagnosticsEnvreads>(() => ((IPmECUDiagnosticsFaultreadService)this).EnvreadServices);
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return EnvreadServices;
                    }
                }
            }
        }

        IPmECUDiagnosticsFaultclearSingles IPmECUDiagnosticsFaultreadService.FaultclearSingleServices
        {
            get
            {
                STAInvoker.STACallWrapper<IPmECUDiagnosticsFaultclearSingles> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    d = new STAInvoker.STACallWrapper<IPmECUDiagnosticsFaultclearSingles>(() => ((IPmECUDiagnosticsFaultreadService)this).FaultclearSingleServices);
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return FaultclearSingleServices;
                    }
                }
            }
        }

        IPmECUDiagnosticsFaultclearAlls IPmECUDiagnosticsFaultreadService.FaultclearAllServices
        {
            get
            {
                STAInvoker.STACallWrapper<IPmECUDiagnosticsFaultclearAlls> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    d = new STAInvoker.STACallWrapper<IPmECUDiagnosticsFaultclearAlls>(() => ((IPmECUDiagnosticsFaultreadService)this).FaultclearAllServices);
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return FaultclearAllServices;
                    }
                }
            }
        }

        /// <summary>
        /// Marshalled like the string properties; the setter is not part of this interface.
        /// </summary>
        bool IPmECUDiagnosticsFaultreadService.IsSelected
        {
            get
            {
                STAInvoker.STACallWrapper<bool> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    d = new STAInvoker.STACallWrapper<bool>(() => ((IPmECUDiagnosticsFaultreadService)this).IsSelected);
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
        /// Select returns nothing, so the void wrapper is used; the configuration update happens
        /// inside the marshalled call.
        /// </summary>
        void IPmECUDiagnosticsFaultreadService.Select()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                m_STAInvoker.Call(new STAInvoker.STACallWrapperVoid(() => ((IPmECUDiagnosticsFaultreadService)this).Select()));
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    Select();
                }
            }
        }

        #endregion Implementation of IPmECUDiagnosticsFaultreadService
    }
}
