/*
 * Holds the fault-clear-single services that belong to one fault-read service on one logical link.
 * They are loaded from ExtensionDiagDeviceAccess and exposed to COM clients with count,
 * enumeration, lookup by name or index and membership tests. UpdateValues rebuilds the list
 * whenever the link or fault-read names change, reusing existing item objects whose unique names
 * still appear and leaving dropped ones invalid. Items receive this collection as their parent,
 * and SelectFaultClearSingle performs the selection on the device and then clears the flag on
 * every other item. The Valid setter passes the value on to all current items, and the explicit
 * interface members go through an STAInvoker or an AutomationFlag scope.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.Automation;
using torneTec.Common.ManagedResources;
using torneTec.PlatformManagement.Automation;
using System.Collections;
using System.Collections.Generic;
using torneTec.Common.Types.Automation;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// PmECUDiagnosticsFaultclearSingles object.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmECUDiagnosticsFaultclearSingles))]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PmECUDiagnosticsFaultclearSingles : IPmECUDiagnosticsFaultclearSingles
    {
        /// <summary>
        /// Together with faultreadServiceName, this identifies which services the device access
        /// returns and which one it selects.
        /// </summary>
        private string logicalLinkName;
        /// <summary>
        /// Set from the constructor's or UpdateValues' parametrizedServiceName argument.
        /// </summary>
        private string faultreadServiceName;
        private bool valid;
        /// <summary>
        /// Rebuilt in place by UpdateValues; its order is the order GetFaultClearSingleServices
        /// yields, which Item uses for integer indexes.
        /// </summary>
        private List<PmECUDiagnosticsFaultclearSingle> faultclearSingleList;
        private ExtensionDiagDeviceAccess diagDeviceAccess;
        private STAInvoker m_STAInvoker = new STAInvoker();
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public PmECUDiagnosticsFaultclearSingles(String logicalLinkName,
            string parametrizedServiceName, ExtensionDiagDeviceAccess deviceAccess)
        {
            // The list must exist before UpdateValues, which walks it to collect old items, and
            // diagDeviceAccess must be set because UpdateValues loads from it.
            diagDeviceAccess = deviceAccess;
            valid = true;
            faultclearSingleList = new List<PmECUDiagnosticsFaultclearSingle>();
            UpdateValues(logicalLinkName, parametrizedServiceName);
        }

        /// <summary>
        /// Queries the number of elements.
        /// </summary>
        public Int32 Count
        {
            get
            {
                IsValid();
                return faultclearSingleList.Count;
            }
        }

        /// <summary>
        /// Returns an own enumerator
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            IsValid();
            // A List<T> enumerator throws InvalidOperationException if the list changes while it
            // is in use, which UpdateValues does when it clears and refills it.
            return new GenericEnumeratorWrapper(faultclearSingleList.GetEnumerator());
        }
        
        /// <summary>
        /// Queries the faultclear single at the given index.
        /// </summary>
        public PmECUDiagnosticsFaultclearSingle Item(object index)
        {
            IsValid();
            PmECUDiagnosticsFaultclearSingle fcSingle = null;
            // A string index is matched against UniqueName with case-sensitive ordinal Equals, and
            // the first match wins.
            if (index is string)
            {
                string indexStr = index.ToString();
                foreach (PmECUDiagnosticsFaultclearSingle fcSingleTemp in faultclearSingleList)
                {
                    if (fcSingleTemp.UniqueName.Equals(indexStr))
                    {
                        fcSingle = fcSingleTemp;
                        break;
                    }
                }
            }
            else
            {
                try
                {
                    // Any other index goes through Convert.ChangeType, so a boxed long 2 or the
                    // double 2.0 both select position 2. Only InvalidCastException is caught, so
                    // an OverflowException, or an ArgumentOutOfRangeException from the indexer for
                    // a position outside the list, propagates directly.
                    int indexInt = (int)Convert.ChangeType(index, typeof(int));
                    fcSingle = faultclearSingleList[indexInt];
                }
                catch (InvalidCastException)
                {
                    // Do nothing; exception will be thrown at the end
                }
            }
            // Reached with null for an unmatched name or an unconvertible index; both cases are
            // reported as ArgumentOutOfRangeException.
            if (fcSingle == null)
            {
                throw new ArgumentOutOfRangeException();
            }
            return fcSingle;
        }

        /// <summary>
        /// Iterates through the list of faultclear singles and
        /// returns true for contained items, false otherwise.
        /// </summary>
        public bool Contains(object item)
        {
            IsValid();
            string compare;
            // An item object is compared by its UniqueName, but an invalidated item is reported
            // absent without searching. Any other value is compared through its ToString().
            if (item is PmECUDiagnosticsFaultclearSingle)
            {
                if ((item as PmECUDiagnosticsFaultclearSingle).Valid)
                {
                    compare = (item as PmECUDiagnosticsFaultclearSingle).UniqueName;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                compare = item.ToString();
            }
            foreach (PmECUDiagnosticsFaultclearSingle fcSingle in faultclearSingleList)
            {
                if (fcSingle.UniqueName.Equals(compare))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Queries the selected fault clear single or the first one if 
        /// no fault clear single is selected.
        /// </summary>
        public PmECUDiagnosticsFaultclearSingle GetSelectedFaultclearSingle()
        {
            IsValid();
            // The first item whose IsSelected is true wins. With none selected, position 0 is
            // returned, and an empty list makes the indexer throw ArgumentOutOfRangeException.
            foreach (PmECUDiagnosticsFaultclearSingle fcSingle in faultclearSingleList)
            {
                if (fcSingle.IsSelected)
                {
                    return fcSingle;
                }
            }
            return faultclearSingleList[0];
        }
        
        /// <summary>
        /// Queries welther the faultclear single collection is still valid or not.
        /// </summary>
        public bool Valid
        {
            get
            {
                return valid;
            }
            set
            {
                // Sets every current item to the same value; items dropped by an earlier
                // UpdateValues are no longer in the list and keep their own state.
                valid = value;
                foreach (PmECUDiagnosticsFaultclearSingle fcSingle in faultclearSingleList)
                {
                    fcSingle.Valid = value;
                }
            }
        }

        /// <summary>
        /// Checks if the faultclear single collection is still valid
        /// </summary>
        private void IsValid()
        {
            if (!valid)
            {
                if (AutomationFlag.IsAutomated)
                {
                    throw new COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
                }
            }
        }

        /// <summary>
        /// Selects the faultclear single service with the given name.
        /// </summary>
        public void SelectFaultClearSingle(string faultClearSingleName)
        {
            // The device is told first, so if it throws, no flags change. Afterwards every other
            // item's flag is cleared, while the named item's own flag is left as it is.
            diagDeviceAccess.SelectFaultClearSingle(logicalLinkName, faultreadServiceName,
                faultClearSingleName);
            foreach (PmECUDiagnosticsFaultclearSingle fcSingle in faultclearSingleList)
            {
                if (!fcSingle.UniqueName.Equals(faultClearSingleName))
                {
                    fcSingle.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Updates the values of the faultclear single services being part
        /// of the faultclear single service collection.
        /// </summary>
        public void UpdateValues(string logicalLinkName, string parametrizedServiceName)
        {
            // Names are stored first because the device query below reads them from the fields.
            this.logicalLinkName = logicalLinkName;
            this.faultreadServiceName = parametrizedServiceName;
            Dictionary<string, PmECUDiagnosticsFaultclearSingle> oldFaultclearSingles =
                new Dictionary<string, PmECUDiagnosticsFaultclearSingle>();

            foreach (PmECUDiagnosticsFaultclearSingle oldFcSingle in faultclearSingleList)
            {
                // Old items are keyed by ToString() and marked invalid; a duplicate key makes
                // Dictionary.Add throw ArgumentException.
                oldFaultclearSingles.Add(oldFcSingle.ToString(), oldFcSingle);
                oldFcSingle.Valid = false;
            }
            // The list is emptied, so only what the device now returns will be in it; old items
            // not returned stay invalid.
            faultclearSingleList.Clear();
                
            PmECUDiagnosticsFaultclearSingle fcSingle;
            foreach (PmECUDiagnosticsFaultclearSingle fcSingleTemp in 
                diagDeviceAccess.GetFaultClearSingleServices(this.logicalLinkName,
                faultreadServiceName))
            {
                // Lookup uses the new item's UniqueName. Example: old items A and B, device
                // returns B and C; the list becomes the old B object, refreshed, followed by the
                // new C, and the old A stays invalid.
                if (oldFaultclearSingles.ContainsKey(fcSingleTemp.UniqueName))
                {
                    fcSingle = oldFaultclearSingles[fcSingleTemp.UniqueName];
                    // The existing instance is revalidated and refreshed, so references clients
                    // already hold stay usable; the object just returned by the device is not
                    // added.
                    fcSingle.Valid = true;
                    fcSingle.UpdateValues(fcSingleTemp.ShortName, fcSingleTemp.LongName,
                        fcSingleTemp.UniqueName, fcSingleTemp.Description,
                        fcSingleTemp.DisplayName, fcSingleTemp.IsSelected);
                }
                else
                {
                    fcSingle = fcSingleTemp;
                }
                // Every item, whether reused or new, gets this collection as its parent before it
                // is added.
                fcSingle.SetParentFaultclearCollection(this);
                faultclearSingleList.Add(fcSingle);
            }

        }
        
        #region Implementation of IPmECUDiagnosticsFaultclearSingles

        /// <summary>
        /// When the invoker requires it, the call is wrapped and passed to Call. Otherwise the
        /// public member runs inside an AutomationFlag(true) scope, which IsValid reads through
        /// AutomationFlag.IsAutomated.
        /// </summary>
        int IPmECUDiagnosticsFaultclearSingles.Count
        {
            get
            {
                STAInvoker.STACallWrapper<int> d;
                if (m_STAInvoker.InvokeRequired)
                {
                    d = new STAInvoker.STACallWrapper<int>(() => ((IPmECUDiagnosticsFaultclearSingles)this).Count);
                    return m_STAInvoker.Call(d);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return Count;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps this explicit method as a method group, so the marshalled call passes through the
        /// same check.
        /// </summary>
        IEnumerator IPmECUDiagnosticsFaultclearSingles.GetEnumerator()
        {
            STAInvoker.STACallWrapper<IEnumerator> d;
            if (m_STAInvoker.InvokeRequired)
            {
                d = new STAInvoker.STACallWrapper<IEnumerator>(((IPmECUDiagnosticsFaultclearSingles)this).GetEnumerator);
                return m_STAInvoker.Call(d);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return GetEnumerator();
                }
            }
        }

        /// <summary>
        /// The two-type-argument wrapper takes the item as a parameter of Call instead of capturing
        /// it in a lambda.
        /// </summary>
        bool IPmECUDiagnosticsFaultclearSingles.Contains(object Item)
        {
            STAInvoker.STACallWrapper<bool, object> d;
            if (m_STAInvoker.InvokeRequired)
            {
                d = new STAInvoker.STACallWrapper<bool, object>(((IPmECUDiagnosticsFaultclearSingles)this).Contains);
                return m_STAInvoker.Call(d, Item);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return Contains(Item);
                }
            }
        }

        /// <summary>
        /// The concrete item is returned typed as its interface; lookup failures from Item
        /// propagate through either branch.
        /// </summary>
        IPmECUDiagnosticsFaultclearSingle IPmECUDiagnosticsFaultclearSingles.Item(object Index)
        {
            STAInvoker.STACallWrapper<IPmECUDiagnosticsFaultclearSingle, object> d;
            if (m_STAInvoker.InvokeRequired)
            {
                d = new STAInvoker.STACallWrapper<IPmECUDiagnosticsFaultclearSingle, object>(((IPmECUDiagnosticsFaultclearSingles)this).Item);
                return m_STAInvoker.Call(d, Index);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return Item(Index);
                }
            }
        }

        /// <summary>
        /// Marshalled like the other members; on an empty list the ArgumentOutOfRangeException
        /// propagates to the caller.
        /// </summary>
        IPmECUDiagnosticsFaultclearSingle IPmECUDiagnosticsFaultclearSingles.GetSelectedFaultclearSingle()
        {
            STAInvoker.STACallWrapper<IPmECUDiagnosticsFaultclearSingle> d;
            if (m_STAInvoker.InvokeRequired)
            {
                d = new STAInvoker.STACallWrapper<IPmECUDiagnosticsFaultclearSingle>(((IPmECUDiagnosticsFaultclearSingles)this).GetSelectedFaultclearSingle);
                return m_STAInvoker.Call(d);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return GetSelectedFaultclearSingle();
                }
            }
        }

        #endregion Implementation of IPmECUDiagnosticsFaultclearSingles
    }
}
