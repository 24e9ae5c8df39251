/*
 * Holds the logical links of a diagnostics selection and exposes them to COM automation and to a
 * property grid. The explicit interface members move cross-thread calls onto the STA thread and
 * set the automation flag, then call the public members, which check validity. UpdateValues merges
 * a fresh list from the device into the existing link objects by ShortName. It rewires each link's
 * dirty notification to this collection and to the parent selection, fills in missing Ethernet
 * connection data from the parent link, and sorts with Compare. DisplayNameConfigurationChanged,
 * ResetCollection and UpdateValues each raise ListChanged when they finish.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using torneTec.Visualization.PropertyGrid;
using System.ComponentModel;
using System.Collections;
using torneTec.PlatformManagement.Automation;
using PropertyPages = torneTec.PlatformObjects.PropertyPages;
using System.Windows.Forms;
using torneTec.Common.Types.Automation;
using torneTec.Common.Automation;

namespace torneTec.PlatformObjects
{
    [ComVisible(true),
        ComDefaultInterface(typeof(PlatformManagement.Automation.IPmECUDiagnosticsLogicalLinks)),
        ClassInterface(ClassInterfaceType.AutoDispatch),
        TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)),
        LocalizableDisplayName("PROPERTY_LOGICAL_LINK_SELECTION_LOGICAL_LINKS_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
    public class PmECUDiagnosticsLogicalLinks : PlatformManagement.Automation.IPmECUDiagnosticsLogicalLinks, IPropertyGridBaseList, INotifyListChanged, IComparer<PmECUDiagnosticsLogicalLink>
    {
        ExtensionDiagDeviceAccess diagDeviceAccess;
        List<PmECUDiagnosticsLogicalLink> logicalLinks;
        /// <summary>
        /// Set to true by OnLogicalLinksChanged whenever a contained link raises LogicalLinkDirty.
        /// Only the Dirty setter clears it.
        /// </summary>
        bool dirty;
        torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();
        /// <summary>
        /// While false, the public members throw during automation calls (see IsValid). The Valid
        /// setter also copies the value to every contained link.
        /// </summary>
        private bool valid = true;

        PropertyPages.DiagnosticsWizardPagesHelper wizardPagesHelper;

        /// <summary>
        /// Receives the same LogicalLinkDirty notifications as this collection, so a change to a
        /// link marks both objects dirty.
        /// </summary>
        PmECUDiagnosticsLogicalLinkSelection parentSelection;


        #region IPmECUDiagnosticsLogicalLinks Members

        int PlatformManagement.Automation.IPmECUDiagnosticsLogicalLinks.Count
        {
            get
            {
                // On a foreign thread the call is run again on the STA thread by binding a
                // delegate to this explicit member through its full name. The string must match
                // the interface member exactly, or Delegate.CreateDelegate throws.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> staCallWrapper =
                        (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<int>),
                        this,
                        "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsLogicalLinks.get_Count");
                    return m_STAInvoker.Call<int>(staCallWrapper);
                }
                // The flag marks the call as coming from automation, so IsValid inside Count
                // throws for an invalidated collection. Property grid callers that use the public
                // members directly skip that check.
                using (new torneTec.Common.Automation.AutomationFlag(true))
                {
                    return Count;
                }
            }
        }

        IEnumerator PlatformManagement.Automation.IPmECUDiagnosticsLogicalLinks.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IEnumerator> staCallWrapper =
                    (STAInvoker.STACallWrapper<IEnumerator>)Delegate.CreateDelegate(
                    typeof(STAInvoker.STACallWrapper<IEnumerator>),
                    this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsLogicalLinks.GetEnumerator");
                return m_STAInvoker.Call<IEnumerator>(staCallWrapper);
            }
            using (new torneTec.Common.Automation.AutomationFlag(true))
            {
                return GetEnumerator();
            }
        }

        bool PlatformManagement.Automation.IPmECUDiagnosticsLogicalLinks.Contains(object Item)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool, object> staCallWrapper =
                    (STAInvoker.STACallWrapper<bool, object>)Delegate.CreateDelegate(
                    typeof(STAInvoker.STACallWrapper<bool, object>),
                    this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsLogicalLinks.Contains");
                return m_STAInvoker.Call<bool, object>(staCallWrapper, Item);
            }
            using (new torneTec.Common.Automation.AutomationFlag(true))
            {
                return Contains(Item);
            }
        }

        IPmECUDiagnosticsLogicalLink PlatformManagement.Automation.IPmECUDiagnosticsLogicalLinks.Item(object Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IPmECUDiagnosticsLogicalLink, object> staCallWrapper =
                    (STAInvoker.STACallWrapper<IPmECUDiagnosticsLogicalLink, object>)Delegate.CreateDelegate(
                    typeof(STAInvoker.STACallWrapper<IPmECUDiagnosticsLogicalLink, object>),
                    this,
                    "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsLogicalLinks.Item");
                return m_STAInvoker.Call<IPmECUDiagnosticsLogicalLink, object>(staCallWrapper, Index);
            }
            using (new torneTec.Common.Automation.AutomationFlag(true))
            {
                return Item(Index);
            }
        }

        #endregion

        public PmECUDiagnosticsLogicalLinks(ExtensionDiagDeviceAccess deviceAccess, PropertyPages.DiagnosticsWizardPagesHelper wizardPagesHelper, PmECUDiagnosticsLogicalLinkSelection parent)
        {
            this.diagDeviceAccess = deviceAccess;
            logicalLinks = new List<PmECUDiagnosticsLogicalLink>();
            valid = true;
            dirty = false;
            this.wizardPagesHelper = wizardPagesHelper;

            parentSelection = parent;
        }

        /// <summary>
        /// Flips every link between its two names. A link whose DisplayName equals its ShortName
        /// switches to LongName; every other link switches to ShortName. For example, a link with
        /// short name "LL1", long name "Link one" and display name "LL1" ends up as "Link one".
        /// ListChanged is raised once after the whole loop.
        /// </summary>
        public void DisplayNameConfigurationChanged()
        {
            foreach (PmECUDiagnosticsLogicalLink logicalLink in logicalLinks)
            {
                if (logicalLink.DisplayName.Equals(logicalLink.ShortName))
                {
                    logicalLink.DisplayName = logicalLink.LongName;
                }
                else
                {
                    logicalLink.DisplayName = logicalLink.ShortName;
                }
            }
            FireListChanged();
        }

        #region Dirty/Valid

        /// <summary>
        /// Subscribed to each link's LogicalLinkDirty in UpdateValues.
        /// </summary>
        public void OnLogicalLinksChanged()
        {
            Dirty = true;
        }

        [Browsable(false)]
        public bool Valid
        {
            get
            {
                return valid;
            }
            // Pushes the value down to every current link, so invalidating the collection also
            // invalidates the link objects that clients hold.
            set
            {
                valid = value;
                foreach (PmECUDiagnosticsLogicalLink logicalLink in logicalLinks)
                {
                    logicalLink.Valid = value;
                }
            }
        }

        private void IsValid()
        {
            // Throws only when both conditions hold, invalid and inside an automation call, and
            // uses the RPC_E_DISCONNECTED HRESULT. Calls from the grid always go through.
            if (!valid && torneTec.Common.Automation.AutomationFlag.IsAutomated)
            {
                throw new COMException(torneTec.Common.ManagedResources.Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
            }
        }

        [Browsable(false)]
        public bool Dirty
        {
            get
            {
                return dirty;
            }
            set
            {
                dirty = value;
            }
        }
        #endregion

        #region INotifyListChanged Members

        public event EventHandler ListChanged;

        #endregion

        /// <summary>
        /// Sends plain EventArgs; listeners must re-read the list to see what changed.
        /// </summary>
        public void FireListChanged()
        {
            if (ListChanged != null)
            {
                ListChanged(this, new EventArgs());
            }
        }

        public override string ToString()
        {
            return DiagDeviceExtensionResources.LOGICAL_LINK_SELECTION_CONTROL_TITLE;
        }

        /// <summary>
        /// Links are invalidated before the list is cleared, so clients still holding them see
        /// invalid objects. Dirty handlers are left attached here; UpdateValues detaches them on
        /// its next run only for links still in the list.
        /// </summary>
        public void ResetCollection()
        {
            foreach (PmECUDiagnosticsLogicalLink logicalLink in logicalLinks)
            {
                logicalLink.Valid = false;
            }
            logicalLinks.Clear();
            FireListChanged();
        }

        /// <summary>
        /// Merge by ShortName. First, every current link is indexed, invalidated and unsubscribed.
        /// A duplicate ShortName in the current list would make Dictionary.Add throw. Each incoming
        /// link whose ShortName already exists is revived and updated in place, so references held
        /// elsewhere stay the same object; any other incoming link is taken as it is. Old links
        /// missing from the new list stay invalid and are dropped.
        /// </summary>
        public void UpdateValues(List<PmECUDiagnosticsLogicalLink> logicalLinksFromDevice)
        {
            // reset all;
            Dictionary<string, PmECUDiagnosticsLogicalLink> existingLogicalLinks = new Dictionary<string, PmECUDiagnosticsLogicalLink>();
            foreach (PmECUDiagnosticsLogicalLink logicalLink in this.logicalLinks)
            {
                existingLogicalLinks.Add(logicalLink.ShortName, logicalLink);
                logicalLink.Valid = false;
                // Unsubscribing here keeps a reused link from collecting a second pair of
                // handlers, and firing twice, when it is re-subscribed below.
                logicalLink.LogicalLinkDirty -= new PmECUDiagnosticsLogicalLink.NotifyLogicalLinkDirty(OnLogicalLinksChanged);
                logicalLink.LogicalLinkDirty -= new PmECUDiagnosticsLogicalLink.NotifyLogicalLinkDirty(this.parentSelection.OnLogicalLinksChanged);
            }
            logicalLinks.Clear();
            PmECUDiagnosticsLogicalLink newLogicalLink;
            foreach (PmECUDiagnosticsLogicalLink logicalLinkReceived in logicalLinksFromDevice)
            {
                if (existingLogicalLinks.ContainsKey(logicalLinkReceived.ShortName))
                {
                    newLogicalLink = existingLogicalLinks[logicalLinkReceived.ShortName];
                    newLogicalLink.Valid = true;
                    newLogicalLink.UpdateValues(logicalLinkReceived.ShortName, logicalLinkReceived.LongName, logicalLinkReceived.Description, logicalLinkReceived.DisplayName, logicalLinkReceived.ParentShortName, logicalLinkReceived.IsSelected, logicalLinkReceived.LogicalLinkCollapsed, logicalLinkReceived.PhysicalConnection, logicalLinkReceived.Protocol, logicalLinkReceived.Type, logicalLinkReceived.CANChannelAndSerialNumber, logicalLinkReceived.COMPortAndSerialNumber, logicalLinkReceived.CANOfflineUserId, logicalLinkReceived.CANChannel, logicalLinkReceived.CANInterfaceType, logicalLinkReceived.COMPort);
                }
                else
                {
                    // A link that is new by ShortName is stored directly, so the caller's object
                    // becomes the collection member.
                    newLogicalLink = logicalLinkReceived;
                }
                // Every kept link, reused or new, gets this collection as parent and the current
                // wizard helper before it is added.
                newLogicalLink.SetParentCollection(this);
                newLogicalLink.WizardPagesHelper = wizardPagesHelper;
                newLogicalLink.LogicalLinkDirty += new PmECUDiagnosticsLogicalLink.NotifyLogicalLinkDirty(OnLogicalLinksChanged);
                newLogicalLink.LogicalLinkDirty += new PmECUDiagnosticsLogicalLink.NotifyLogicalLinkDirty(this.parentSelection.OnLogicalLinksChanged);
                logicalLinks.Add(newLogicalLink);
            }
            // Workaround for ISO-9141 connections (where no physicalConnection is known for LL "on module level")
            foreach (PmECUDiagnosticsLogicalLink logicalLink in this.logicalLinks)
            {
                // Only Ethernet links are patched. An undefined physical connection or protocol is
                // copied from the Parent link when the parent has a defined one. The fields are
                // written directly, not through the properties.
                if ((logicalLink.Type == ECUDiagnosticsLogicalLinkType.ecudtEthernet) &&
                    (logicalLink.PhysicalConnection == ECUDiagnosticsPhysicalConnection.ecudUndefined) &&
                     (logicalLink.Parent != null) &&
                     (logicalLink.Parent.PhysicalConnection != ECUDiagnosticsPhysicalConnection.ecudUndefined))
                {
                    logicalLink.physicalConnection = logicalLink.Parent.PhysicalConnection;
                }
                if ((logicalLink.Type == ECUDiagnosticsLogicalLinkType.ecudtEthernet) &&
                    (logicalLink.Protocol == ECUDiagnosticsProtocol.ecudPT_Undefined) &&
                     (logicalLink.Parent != null) &&
                     (logicalLink.Parent.Protocol != ECUDiagnosticsProtocol.ecudPT_Undefined))
                {
                    logicalLink.protocol = logicalLink.Parent.Protocol;
                }
            }

            // Uses Compare below: link type first, then ShortName.
            logicalLinks.Sort(this);
            FireListChanged();
        }


        #region IPmECUDiagnosticsLogicalLinks Members

        public int Count
        {
            get
            {
                IsValid();
                return logicalLinks.Count;
            }
        }

        public IEnumerator GetEnumerator()
        {
            IsValid();
            // The enumerator wraps the live list, not a copy.
            return new torneTec.Common.Types.Automation.GenericEnumeratorWrapper(logicalLinks.GetEnumerator());
        }
        
        /// <summary>
        /// Accepts an active logical link, a logical link or any other object. The first two match
        /// by their ShortName but return false at once when they are invalid; any other object
        /// matches by its ToString text. A null item reaches item.ToString() and throws
        /// NullReferenceException. The comparison is ordinal and case-sensitive.
        /// </summary>
        public bool Contains(object item)
        {
            IsValid();
            string shortName;
            if (item is PmECUDiagnosticsActiveLogicalLink)
                if ((item as PmECUDiagnosticsActiveLogicalLink).Valid)
                    shortName = (item as PmECUDiagnosticsActiveLogicalLink).ShortName;
                else
                    return false;
            else if (item is PmECUDiagnosticsLogicalLink)
                if ((item as PmECUDiagnosticsLogicalLink).Valid)
                    shortName = (item as PmECUDiagnosticsLogicalLink).ShortName;
                else
                    return false;
            else
                shortName = item.ToString();
            

            foreach (PmECUDiagnosticsLogicalLink logicalLink in logicalLinks)
            {
                if (logicalLink.ShortName.Equals(shortName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A string index is matched exactly against ShortName, so "2" looks for a link named "2",
        /// not position 2. Any other value is converted to int and used as a list position; Convert
        /// rounds, so 1.6 selects position 2. An unknown name, or a value that cannot be cast, ends
        /// in ArgumentOutOfRangeException carrying the index text. An out-of-range position throws
        /// the same exception type from the list indexer.
        /// </summary>
        public PmECUDiagnosticsLogicalLink Item(object index)
        {
            IsValid();

            if (index is string)
            {
                foreach (PmECUDiagnosticsLogicalLink logicalLink in logicalLinks)
                {
                    if (logicalLink.ShortName.Equals(index.ToString())) return logicalLink;
                }
            }
            else
            {
                try
                {
                    return logicalLinks[(int)Convert.ChangeType(index, typeof(int))];
                }
                catch (InvalidCastException)
                { }
            }
            throw new ArgumentOutOfRangeException(index.ToString());

        }

        #endregion

        #region IPropertyGridBaseList Members

        object IPropertyGridBaseList.Item(int index)
        {
            // Grid access skips IsValid, so it works even on an invalidated collection.
            return logicalLinks[index];
        }

        [Browsable(false)]
        Type IPropertyGridBaseList.ListItemType
        {
            get { return typeof(PmECUDiagnosticsLogicalLink); }
        }

        [Browsable(false)]
        int IPropertyGridBaseList.Count
        {
            get { return logicalLinks.Count; }
        }


        #endregion

        #region IComparer<PmECUDiagnosticsLogicalLink> Members

        /// <summary>
        /// Orders links of different types as Invalid, NetworkLayer, ECU, Ethernet; any type value
        /// not listed returns -1. For example, NetworkLayer "B" against ECU "A" returns -1, so "B"
        /// sorts first despite its name. Links of the same type are ordered by a culture-sensitive
        /// String.Compare on ShortName.
        /// </summary>
        public int Compare(PmECUDiagnosticsLogicalLink x, PmECUDiagnosticsLogicalLink y)
        {
            if (x.Type != y.Type)
            {
                switch (x.Type)
                {
                    case ECUDiagnosticsLogicalLinkType.ecudtECU:
                        if (y.Type == ECUDiagnosticsLogicalLinkType.ecudtEthernet) return -1;
                        return 1;
                    case ECUDiagnosticsLogicalLinkType.ecudtEthernet:
                        return 1;
                    case ECUDiagnosticsLogicalLinkType.ecudtNetworkLayer:
                        if (y.Type == ECUDiagnosticsLogicalLinkType.ecudtInvalid) return 1;
                        return -1;
                    case ECUDiagnosticsLogicalLinkType.ecudtInvalid:
                    default:
                        return -1;
                }
            }
            return String.Compare(x.ShortName, y.ShortName);
        }

        #endregion
    }
}
