using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.Common.ManagedResources;
using torneTec.Common.Types.Automation;
using torneTec.PlatformManagement.Automation;
using System.Xml.Serialization;
using System.ComponentModel;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// Exposed to COM through late binding only; scripts reach the members through the explicit
    /// IPmECUDiagnosticsFaultreadServices implementations below.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [ComDefaultInterface(typeof(IPmECUDiagnosticsFaultreadServices))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class PmECUDiagnosticsFaultreadServices : IPmECUDiagnosticsFaultreadServices
    {
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Holds the services for logicalLinkName in the order the device returned them. Instances
        /// are reused across updates so that script references stay attached.
        /// </summary>
        private List<PmECUDiagnosticsFaultreadService> faultReadServicesList;
        private bool valid;
        private string logicalLinkName;

        private PmECUDiagnosticsFaultreadServiceConfiguration parentConfiguration;
        private ExtensionDiagDeviceAccess diagDeviceAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="PmECUDiagnosticsFaultreadServices"/> class.
        /// </summary>
        /// <param name="logicalLinkName">Name of the logical link.</param>
        public PmECUDiagnosticsFaultreadServices(string logicalLinkName, PmECUDiagnosticsFaultreadServiceConfiguration parent, ExtensionDiagDeviceAccess diagDeviceAccess)
        {
            this.diagDeviceAccess = diagDeviceAccess;
            this.parentConfiguration = parent;
            // Unlike the selected vehicle, this collection starts valid because the constructor
            // fills it at once.
            this.valid = true;
            this.faultReadServicesList = new List<PmECUDiagnosticsFaultreadService>();
            // The device is queried during construction, so a failure in GetFaultReadServices
            // makes the constructor fail.
            this.UpdateValues(logicalLinkName);
        }

        /// <summary>
        /// Gets the count of faultread services.
        /// </summary>
        public int Count
        {
            get
            {
                this.IsValid();
                return this.faultReadServicesList.Count;
            }
        }

        /// <summary>
        /// Gets the enumerator of the list.
        /// </summary>
        /// <returns>The list enumerator</returns>
        public IEnumerator GetEnumerator()
        {
            this.IsValid();
            // The enumerator is wrapped so that scripts can use it as a non-generic enumerator. It
            // walks the live list, so an UpdateValues call during enumeration makes the list
            // enumerator throw.
            return new GenericEnumeratorWrapper(this.faultReadServicesList.GetEnumerator());
        }

        /// <summary>
        /// Checks if the collection contains a faultread service specified as string or as PmECUDiagnosticsFaultreadService
        /// </summary>
        /// <param name="item">The item which shall be checked</param>
        /// <returns>True if collection contains this item</returns>
        public bool Contains(object item)
        {
            this.IsValid();

            string itemToSearch;
            if (item is PmECUDiagnosticsFaultreadService)
            {
                // An invalidated service object is never reported as contained, even if a service
                // with the same name exists again.
                if ((item as PmECUDiagnosticsFaultreadService).Valid)
                {
                    itemToSearch = (item as PmECUDiagnosticsFaultreadService).UniqueName;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Any other argument is compared by its ToString text, so a null item throws
                // NullReferenceException.
                itemToSearch = item.ToString();
            }

            foreach (PmECUDiagnosticsFaultreadService faultread in this.faultReadServicesList)
            {
                if (faultread.UniqueName.Equals(itemToSearch))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the faultread service with the specified index.
        /// </summary>
        /// <param name="index">The index of the to returned item</param>
        /// <returns>The faultread service.</returns>
        public PmECUDiagnosticsFaultreadService Item(object index)
        {
            this.IsValid();

            // A string argument is a name lookup. Every other argument is converted to a
            // zero-based position; for example, 2.0 becomes 2 and returns the third service.
            if (index is string)
            {
                foreach (PmECUDiagnosticsFaultreadService faultread in this.faultReadServicesList)
                {
                    if (faultread.UniqueName.Equals(index.ToString()))
                    {
                        return faultread;
                    }
                }
            }
            else
            {
                try
                {
                    int iIndex = (int)Convert.ChangeType(index, typeof(int));
                    // An index outside the list throws ArgumentOutOfRangeException from the list
                    // indexer itself.
                    return this.faultReadServicesList[iIndex];
                }
                catch (InvalidCastException)
                {
                    //intentionally left empty
                }
            }
            // An unknown name, or a value that cannot be cast to int, ends here.
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Gets or sets whether this collection and its faultread services are valid.
        /// </summary>
        public bool Valid
        {
            get { return this.valid; }
            set
            {
                this.valid = value;
                // Invalidating the collection invalidates every service object that scripts may
                // still hold.
                foreach (PmECUDiagnosticsFaultreadService faultread in this.faultReadServicesList)
                {
                    faultread.Valid = value;
                }
            }
        }

        /// <summary>
        /// Checks if the configuration is valid and the wizard pages are shown.
        /// If this method throws a COM exception, the client has never seen the wizard pages
        /// and consequently its properties.
        /// </summary>
        /// <exception cref="System.Runtime.InteropServices.COMException">Throws a COM exception with error code 0x80010108.
        /// It indicates that the configuration is invalid.</exception>
        private void IsValid()
        {
            if (!this.valid && AutomationFlag.IsAutomated)
            {
                throw new COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
            }
        }

        /// <summary>
        /// Updates the collection of faultread services.
        /// </summary>
        /// <param name="logicalLinkName">The logical link name for which the faultread services should be requested.</param>
        public void UpdateValues(string logicalLinkName)
        {
            this.logicalLinkName = logicalLinkName;

            // The existing objects are indexed and marked invalid first. Only the ones the device
            // still reports are made valid again, so stale references held by scripts start to
            // fail.
            Dictionary<string, PmECUDiagnosticsFaultreadService> hashedExistingFaultreads = new Dictionary<string, PmECUDiagnosticsFaultreadService>();
            foreach (PmECUDiagnosticsFaultreadService faultread in this.faultReadServicesList)
            {
                // Add throws ArgumentException if two existing services give the same key.
                hashedExistingFaultreads.Add(faultread.ToString(), faultread);
                faultread.Valid = false;
            }
            // The list is cleared after indexing, so the old instances can still be found while
            // the new list is built.
            this.faultReadServicesList.Clear();
            foreach (PmECUDiagnosticsFaultreadService faultread in this.diagDeviceAccess.GetFaultReadServices(logicalLinkName))
            {
                PmECUDiagnosticsFaultreadService currentFaultread;
                if (hashedExistingFaultreads.ContainsKey(faultread.UniqueName))
                {
                    currentFaultread = hashedExistingFaultreads[faultread.UniqueName];
                    currentFaultread.Valid = true;
                    // The existing instance is refreshed in place, so a script's earlier reference
                    // to it sees the new data and its validity again.
                    currentFaultread.UpdateValues(faultread.ShortName, faultread.LongName, faultread.UniqueName, faultread.Description, faultread.DisplayName, faultread.IsSelected, this.logicalLinkName);
                }
                else
                {
                    // Services new to this link are taken over directly as the device returned
                    // them.
                    currentFaultread = faultread;
                }
                currentFaultread.SetFaultreadServiceConfiguration(this.parentConfiguration);
                this.faultReadServicesList.Add(currentFaultread);
            }
        }

        #region IPmECUDiagnosticsFaultreadServices Members

        int IPmECUDiagnosticsFaultreadServices.Count
        {
            get
            {
                // Every interface member runs on the owning thread through the invoker. The name
                // string must match the explicit interface member exactly, or CreateDelegate
                // fails.
                if (this.m_STAInvoker.InvokeRequired)
                {
                    return this.m_STAInvoker.Call<int>(
                        (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(
                            typeof(STAInvoker.STACallWrapper<int>),
                            this,
                            "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsFaultreadServices.get_Count"));
                }

                // Inside this scope IsValid throws a COMException for an invalid collection, which
                // the direct public calls do not do.
                using (new AutomationFlag(true))
                {
                    return this.Count;
                }
            }
        }

        /// <summary>
        /// Gets the enumerator of the list.
        /// </summary>
        /// <returns>The list enumerator</returns>
        IEnumerator IPmECUDiagnosticsFaultreadServices.GetEnumerator()
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                return this.m_STAInvoker.Call<IEnumerator>(
                    (STAInvoker.STACallWrapper<IEnumerator>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<IEnumerator>),
                        this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsFaultreadServices.GetEnumerator"));
            }

            using (new AutomationFlag(true))
            {
                return this.GetEnumerator();
            }
        }

        /// <summary>
        /// Checks if the collection contains a faultread service specified as string or as PmECUDiagnosticsFaultreadService
        /// </summary>
        /// <param name="Item">The item which shall be checked</param>
        /// <returns>True if collection contains this item</returns>
        bool IPmECUDiagnosticsFaultreadServices.Contains(object Item)
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                // The argument is passed through the invoker separately, because the delegate is
                // bound to this instance only.
                return this.m_STAInvoker.Call<bool, object>(
                    (STAInvoker.STACallWrapper<bool, object>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<bool, object>),
                        this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsFaultreadServices.Contains"),
                    Item);
            }

            using (new AutomationFlag(true))
            {
                return this.Contains(Item);
            }
        }

        /// <summary>
        /// Gets the faultread service with the specified index.
        /// </summary>
        /// <param name="Index">The index of the to returned item</param>
        /// <returns>faultread service in IPmECUDiagnosticsFaultreadService type</returns>
        IPmECUDiagnosticsFaultreadService IPmECUDiagnosticsFaultreadServices.Item(object Index)
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                return this.m_STAInvoker.Call<IPmECUDiagnosticsFaultreadService, object>(
                    (STAInvoker.STACallWrapper<IPmECUDiagnosticsFaultreadService, object>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<IPmECUDiagnosticsFaultreadService, object>),
                        this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsFaultreadServices.Item"),
                    Index);
            }

            using (new AutomationFlag(true))
            {
                // The concrete service is returned as its COM interface; a failed lookup throws
                // ArgumentOutOfRangeException back to the script.
                return this.Item(Index);
            }
        }

        #endregion
    }
}
