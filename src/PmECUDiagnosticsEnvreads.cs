using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using torneTec.Common;
using torneTec.Common.Automation;
using torneTec.Common.HelpAccess;
using torneTec.Common.ManagedResources;
using torneTec.Common.Types.Automation;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// automation object with info about the fault read environment service on the ecu
    /// </summary>
    [ComDefaultInterface(typeof(IPmECUDiagnosticsEnvreads))]
    [ClassInterface(ClassInterfaceType.AutoDispatch), ComVisible(true)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PmECUDiagnosticsEnvreads : IPmECUDiagnosticsEnvreads 
    {
        /// <summary>
        /// Calls made on another thread are marshalled through this invoker so every collection
        /// access runs on the object's own STA thread.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        private bool valid = true;
        /// <summary>
        /// The explicit COM members re-dispatch to the owning thread first, then run the public
        /// member under an automation flag so IsValid throws only for automation callers.
        /// </summary>
        int IPmECUDiagnosticsEnvreads.Count { 
            get 
            {
                if (m_STAInvoker.InvokeRequired) 
                {
                    // The lambda calls the explicit member again, so on the owning thread it falls
                    // through to the flagged branch.
                    STAInvoker.STACallWrapper<int> caller = new STAInvoker.STACallWrapper<int>(() => ((IPmECUDiagnosticsEnvreads) this).Count);
                    return m_STAInvoker.Call<int>(caller);
                }
                else 
                {
                    using(new AutomationFlag(true)) {
                        return this.Count;
                    }
                }
            } 
        }

        bool IPmECUDiagnosticsEnvreads.Contains(object Item)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool, object> caller = new STAInvoker.STACallWrapper<bool, object>(((IPmECUDiagnosticsEnvreads)this).Contains);
                return m_STAInvoker.Call<bool, object>(caller, Item);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return Contains(Item);
                }
            }
        }

        IEnumerator IPmECUDiagnosticsEnvreads.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IEnumerator> caller = new STAInvoker.STACallWrapper<IEnumerator>(((IPmECUDiagnosticsEnvreads)this).GetEnumerator);
                return m_STAInvoker.Call<IEnumerator>(caller);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return GetEnumerator();
                }
            }
        }

        IPmECUDiagnosticsEnvread IPmECUDiagnosticsEnvreads.Item(object Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IPmECUDiagnosticsEnvread, object> caller = new STAInvoker.STACallWrapper<IPmECUDiagnosticsEnvread, object>(((IPmECUDiagnosticsEnvreads)this).Item);
                return m_STAInvoker.Call<IPmECUDiagnosticsEnvread, object>(caller, Index);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return Item(Index);
                }
            }
        }

        IPmECUDiagnosticsEnvread IPmECUDiagnosticsEnvreads.GetSelectedEnvread()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IPmECUDiagnosticsEnvread> caller = new STAInvoker.STACallWrapper<IPmECUDiagnosticsEnvread>(((IPmECUDiagnosticsEnvreads)this).GetSelectedEnvread);
                return m_STAInvoker.Call<IPmECUDiagnosticsEnvread>(caller);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return GetSelectedEnvread();
                }
            }
        }
        private List<PmECUDiagnosticsEnvread> envreadList = new List<PmECUDiagnosticsEnvread>();
        private string faultreadServiceUniqueName;
        private string logicalLinkName;
        private ExtensionDiagDeviceAccess diagDeviceAccess;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="logicalLinkName">for identifiying the logical link</param>
        /// <param name="serviceUniqueName">for identifying the fault read service</param>
        /// <param name="diagDeviceAccess">for relay of method calls</param>
        public PmECUDiagnosticsEnvreads(string logicalLinkName, string serviceUniqueName, ExtensionDiagDeviceAccess diagDeviceAccess) : base()
        {
            this.diagDeviceAccess = diagDeviceAccess;
            UpdateValues(logicalLinkName, serviceUniqueName); 
        }

        /// <summary>
        /// count of env reads
        /// </summary>
        public int Count {
            get {
                // Throws only while invalid and automated; internal callers still read the stale
                // list.
                IsValid();
                return envreadList.Count;
            }
        }

        /// <summary>
        /// Returns IEnumerator of env reads automation object
        /// <see href="http://msdn.microsoft.com/en-us/library/system.collections.ienumerator.aspx"/>
        /// </summary>
        public IEnumerator GetEnumerator() {
            IsValid();
            return new GenericEnumeratorWrapper(envreadList.GetEnumerator());
        }

        /// <summary>
        /// Checks using an object or string if it is contained in the env read collection.
        /// </summary>
        /// <param name="item">may be a PmECUDiagnosticsEnvread object or the name of an env read service</param>
        /// <returns>true if object is contained, else false</returns>
        public bool Contains(object item) {
            IsValid();
            string itemName;
            // A collection member that has been invalidated never matches, even if an entry with
            // the same unique name exists.
            if (item is PmECUDiagnosticsEnvread) { //the case if automation object env read is used
                if ((item as PmECUDiagnosticsEnvread).Valid) {
                    itemName = (item as PmECUDiagnosticsEnvread).UniqueName;
                } else {
                    return false;
                }
            }
            else
                itemName = item.ToString();     //else: naming string is used
            // Matching is by UniqueName with exact, case-sensitive comparison.
            foreach (PmECUDiagnosticsEnvread envreadService in envreadList) {
                if (envreadService.UniqueName.Equals(itemName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns env read automation object using index or name of env read object.
        /// </summary>
        /// <param name="index">may be string or index of env read object</param>
        /// <returns>automation object env read</returns>
        public PmECUDiagnosticsEnvread Item(object index) {
            IsValid();
            // A string is always taken as a name, never parsed as an index, so "0" looks up an
            // entry named "0".
            if (index is string)
            {
                foreach (PmECUDiagnosticsEnvread envreadService in envreadList)
                {
                    if (envreadService.UniqueName.Equals(index.ToString()))
                    {
                        return envreadService;
                    }
                }
            }
            else
            {
                try
                {
                    // Convert.ChangeType accepts any convertible numeric, such as a COM short or
                    // double; a value outside the list range raises ArgumentOutOfRangeException
                    // from the indexer.
                    int i = (int)Convert.ChangeType(index, typeof(int));
                    return envreadList[i];
                }
                catch (InvalidCastException)
                {
                }
            }
            // Reached when no name matches or the index cannot be converted to int.
            throw new System.ArgumentOutOfRangeException();     
        }

        /// <summary>
        /// Gets currently selected env read object in list of env reads.
        /// </summary>
        /// <returns>automation object PmECUDiagnosticsEnvread</returns>
        public PmECUDiagnosticsEnvread GetSelectedEnvread() {
            IsValid();
            foreach (PmECUDiagnosticsEnvread envreadService in envreadList) {
                if (envreadService.IsSelected) {
                    return envreadService;
                }
            }
            // With nothing selected the first entry is returned; an empty list makes this throw
            // ArgumentOutOfRangeException.
            return envreadList[0];
        }

        /// <summary>
        /// <see cref="IPmECUDiagnosticsEnvreads.Valid"/>
        /// </summary>
        public bool Valid {
            get { return this.valid; }
            // Validity is pushed to every child so automation references handed out earlier fail
            // together.
            set {
                valid = value;
                foreach (PmECUDiagnosticsEnvread envreadService in envreadList)
                {
                    envreadService.Valid = value;
                }
            }
        }

        private void IsValid() {
            // 0x80010108 is RPC_E_DISCONNECTED, so COM clients see the object as disconnected
            // rather than getting stale data.
            if (!valid && AutomationFlag.IsAutomated)
                throw new COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
        }

        /// <summary>
        /// Selects a env read service by the variety env
        /// </summary>
        /// <param name="envreadName">name of the env read service</param>
        public void SelectEnvreadService(string envreadName) {
            // The device is told first; local flags are changed only if that call returns without
            // throwing.
            diagDeviceAccess.SelectEnvread(logicalLinkName, faultreadServiceUniqueName, envreadName);
            // reset the envreadList
            foreach (PmECUDiagnosticsEnvread envread in envreadList)
            {
                // Exactly the entries whose name matches become selected, all others are cleared.
                envread.IsSelected = (envread.UniqueName.Equals(envreadName));
            }
        }

        /// <summary>
        /// Updates all values, gets buffered info from extension service
        /// </summary>
        /// <param name="logicalLinkName">for identifiying the logical link</param>
        /// <param name="serviceUniqueName">for identifying the fault read service</param>
        public void UpdateValues(string logicalLinkName, string serviceUniqueName) {

            this.faultreadServiceUniqueName = serviceUniqueName;
            this.logicalLinkName = logicalLinkName;

            // Existing objects are kept by name so COM clients holding them keep a live reference
            // after the refresh.
            Dictionary<string, PmECUDiagnosticsEnvread> originalValuesByName = new Dictionary<string,PmECUDiagnosticsEnvread>();
            // invalidate all Automation Objects and clear the list to recreate them later with new values
            foreach (PmECUDiagnosticsEnvread envRead in envreadList)
            {
                // Keyed by ToString but looked up by UniqueName below, so reuse depends on the two
                // being equal; duplicate keys make Add throw.
                originalValuesByName.Add(envRead.ToString(), envRead);
                // Entries not returned again by the device stay invalid and drop out of the list.
                envRead.Valid = false;
            }
            
            // now update the complete list
            envreadList.Clear();

            // additionally get buffered info from extension service
            foreach (PmECUDiagnosticsEnvread tempEnvread in diagDeviceAccess.GetEnvreadServices(this.logicalLinkName, faultreadServiceUniqueName))
            {
                PmECUDiagnosticsEnvread returnEnvread;
                if (originalValuesByName.ContainsKey(tempEnvread.UniqueName))
                {
                    returnEnvread = originalValuesByName[tempEnvread.UniqueName];
                    // A reused object is revalidated and refreshed in place instead of being
                    // replaced.
                    returnEnvread.Valid = true;
                    returnEnvread.UpdateValues(tempEnvread.ShortName, tempEnvread.LongName, tempEnvread.UniqueName, tempEnvread.Description, tempEnvread.DisplayName, tempEnvread.IsSelected);
                }
                else
                {
                    returnEnvread = tempEnvread;
                }
                // make sure it has the correct parent
                returnEnvread.SetParentEnvreadCollection(this);
                envreadList.Add(returnEnvread);
            }
        }
    }
}
