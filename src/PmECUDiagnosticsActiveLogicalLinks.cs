/*
 * Keeps the sorted list of active logical links for one diagnostics device extension in step with
 * what the device reports. UpdateValues matches incoming links to existing wrappers by short name,
 * revalidates and refreshes matches, creates wrappers for new names and drops the rest as invalid.
 * It then rewires each listed link's ParametrizedServicesCreated handler, sorts with this class's
 * own Compare and raises ListChanged. ResetCollection empties the list the same way without
 * refilling it. Lookup by short name or index is offered directly and through COM interface
 * members that use m_STAInvoker and AutomationFlag like the single-link class, while the
 * property-grid interface reads the list without validity checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Collections;
using System.ComponentModel;
using torneTec.Common.Automation;
using torneTec.Common.Types.Automation;
using torneTec.PlatformManagement.Automation;
using torneTec.Visualization.PropertyGrid;
using System.Runtime.InteropServices;

namespace torneTec.PlatformObjects
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(IPmECUDiagnosticsActiveLogicalLinks))]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [LocalizableDisplayName("PROPERTY_LOGICAL_LINK_SELECTION_SELECTED_LOGICAL_LINKS_DISPLAY_NAME", "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
    [ComVisible(true)]
    public class PmECUDiagnosticsActiveLogicalLinks
        : IPmECUDiagnosticsActiveLogicalLinks
        , Visualization.PropertyGrid.IPropertyGridBaseList
        ,Visualization.PropertyGrid.INotifyListChanged
        ,IComparer<PmECUDiagnosticsActiveLogicalLink>
    {

        #region public members

        /// <summary>
        /// constructor used by the extension device
        /// </summary>
        public PmECUDiagnosticsActiveLogicalLinks(ExtensionDiagDeviceAccess deviceAccess)
        {
            diagDeviceAccess = deviceAccess;
            logicalLinks = new List<PmECUDiagnosticsActiveLogicalLink>();
        }
      
         /// <summary>
         /// Toggles each link's display name: a link showing its ShortName switches to its
         /// LongName, and any other switches to its ShortName. For example ShortName "A", LongName
         /// "A_long" and DisplayName "A" becomes "A_long", and the next call returns it to "A"; if
         /// both names are equal, the value stays the same. Listeners are notified once, after all
         /// links have changed.
         /// </summary>
         public void DisplayNameConfigurationChanged()
        {
            foreach (PmECUDiagnosticsActiveLogicalLink logicalLink in logicalLinks)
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

        public void FireListChanged()
        {
            // The event is null when nobody has subscribed, and invoking it then would throw.
            if (ListChanged != null) 
            {
              ListChanged(this, new EventArgs ()); 
            }
        }


        /// <summary>
        /// resets the logicallinklist from the device extension
        /// </summary>
     
       public void ResetCollection ()
        {
            // Each link is unsubscribed before being dropped, so removed wrappers stop receiving
            // ParametrizedServicesCreated. A new delegate built from the same target and method
            // removes the one added in UpdateValues.
            foreach (PmECUDiagnosticsActiveLogicalLink logicalLink in logicalLinks)
            {
                diagDeviceAccess.ParametrizedServicesCreated -= 
                    new ExtensionDiagDeviceAccess.NotifyParametrizedServicesCreated
                    ( logicalLink.OnParametrizedServicesChanged );
                // Dropped wrappers are marked invalid rather than just released, so references
                // held elsewhere throw under automation instead of returning stale data.
                logicalLink.Valid = false;
            }
            logicalLinks.Clear();
            FireListChanged(); 
        }

       /// <summary>
       /// updates the extension device values. called by the diagdevice after the detectlogicalLink() method 
       /// </summary>
       /// <param name="logicalLinksFromDevice">the logical links accquired by the device instance</param>
       public void UpdateValues
           (List<PmECUDiagnosticsLogicalLink> logicalLinksFromDevice)
         {
           // Existing wrappers are indexed by short name so the same objects survive a refresh.
           // Dictionary.Add throws ArgumentException if two current links share a short name.
           Dictionary<string, PmECUDiagnosticsActiveLogicalLink> tmpLogicalLinks = new Dictionary<string,PmECUDiagnosticsActiveLogicalLink>();
           foreach(PmECUDiagnosticsActiveLogicalLink logicalLink in logicalLinks)
               {
                 // ShortName is read before Valid is cleared, because the getter's IsValid check
                 // could throw for an invalid link under automation.
                 tmpLogicalLinks.Add(logicalLink.ShortName,logicalLink);
                 diagDeviceAccess.ParametrizedServicesCreated -= new ExtensionDiagDeviceAccess.NotifyParametrizedServicesCreated
                       (logicalLink.OnParametrizedServicesChanged);
                 // Every old link starts out invalid; only those matched below are revalidated,
                 // and the rest stay invalid and leave the list.
                 logicalLink.Valid = false;
                 }
           
                logicalLinks.Clear ();
                // Worked example: the current list is [A, B] and the device reports [B, C]. B is
                // found, set valid and refreshed in place, C gets a new wrapper, and A stays
                // invalid and is no longer listed. The result holds B and C, each with one handler
                // attached in this pass.
                foreach (PmECUDiagnosticsLogicalLink llFromDevice in logicalLinksFromDevice)
                {
                      PmECUDiagnosticsActiveLogicalLink logicalLink;
                      if(tmpLogicalLinks.ContainsKey(llFromDevice.ShortName))
                       {
                          logicalLink = tmpLogicalLinks[llFromDevice.ShortName];
                          // Revalidate before UpdateValues. UpdateValues copies nothing when the
                          // device link itself is invalid, leaving the reused wrapper's old values
                          // in place.
                          logicalLink.Valid = true;
                          logicalLink.UpdateValues(llFromDevice);
                        }
                      else
                        {
                          logicalLink = new PmECUDiagnosticsActiveLogicalLink(diagDeviceAccess, llFromDevice);
                        }

                     logicalLinks.Add(logicalLink);
                     // Every listed link is subscribed here, whether reused or new, after all old
                     // links were unsubscribed above.
                     diagDeviceAccess.ParametrizedServicesCreated += new ExtensionDiagDeviceAccess.NotifyParametrizedServicesCreated
                       (logicalLink.OnParametrizedServicesChanged);
               }

                // Sort uses this object's Compare, so the list is ordered by link type and then by
                // short name.
                logicalLinks.Sort(this);
                FireListChanged();
            }
      
        #region IEnumerable implemetation
        /// <summary>
        /// return sorted logical link count
        /// </summary>
        [Browsable(false)]
        public Int32 Count
        {
            // The public Count and GetEnumerator check IsValid; the property-grid Count further
            // down does not.
            get
            {
                IsValid();
                return logicalLinks.Count;
            }
        }

        public IEnumerator GetEnumerator()
        {
            IsValid();
            // The wrapped enumerator comes from the live list, not from a snapshot.
            return new GenericEnumeratorWrapper(logicalLinks.GetEnumerator());
        }

        #endregion // IEnumerable implemetation

        /// <summary>
        /// Accepts an active link, a device link or any other object and reduces each to a short
        /// name; an invalid link of either known type returns false without searching. Other
        /// objects compare by ToString, so a plain string matches the link with that short name. A
        /// null item reaches item.ToString() and throws NullReferenceException.
        /// </summary>
        public bool Contains(object item)
        {
            IsValid();
            string shortName;
            if (item is PmECUDiagnosticsActiveLogicalLink)
            {
                if ((item as PmECUDiagnosticsActiveLogicalLink).Valid)
                {
                    shortName = (item as PmECUDiagnosticsActiveLogicalLink).ShortName;
                }
                else
                {
                    return false;
                }
            }
            else if (item is PmECUDiagnosticsLogicalLink)
            {
                if ((item as PmECUDiagnosticsLogicalLink).Valid)
                {
                    shortName = (item as PmECUDiagnosticsLogicalLink).ShortName;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                shortName = item.ToString();
            }
            // string.Equals is ordinal and case-sensitive, so "abc" does not match a link named
            // "ABC".
            foreach (PmECUDiagnosticsActiveLogicalLink link in logicalLinks)
            {
                if (link.ShortName.Equals(shortName))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// A string index is searched as a short name; any other index is converted to int and used
        /// as a position in the sorted list, so Item(0) is the first link in type order. A short
        /// name with no match, or a conversion that throws InvalidCastException, ends in
        /// ArgumentOutOfRangeException carrying the index text. Other exceptions, such as a
        /// position past the end, come straight from the conversion or the list.
        /// </summary>
        public PmECUDiagnosticsActiveLogicalLink Item(object index)
         {
            IsValid();
            if (index is string)
             {
                foreach (PmECUDiagnosticsActiveLogicalLink ll in logicalLinks)
                    {
                    if (ll.ShortName.Equals(index.ToString()))
                      {
                       return ll;
                      }
                 }
                
             }
            else
             {
               try
                 {
                   // For example a long 1 or a double 1.0 converts to position 1.
                   return logicalLinks[(int)Convert.ChangeType(index, typeof(int))];
                   }
                catch (InvalidCastException)
                 {
                 }
             }

            throw new System.ArgumentOutOfRangeException(index.ToString());
          }

          #endregion // public members

          #region PropertyGrid.IPropertyGridBaseList implementation
        /// <summary>
        /// Property-grid access indexes the list directly, with no IsValid check.
        /// </summary>
        object Visualization.PropertyGrid.IPropertyGridBaseList.Item(int index)
        {
            return logicalLinks[index];
        }

        [Browsable(false)]
        Type Visualization.PropertyGrid.IPropertyGridBaseList.ListItemType
        {
            get { return typeof(PmECUDiagnosticsActiveLogicalLink); }
        }

        [Browsable(false)]
        int Visualization.PropertyGrid.IPropertyGridBaseList.Count
        {
            get { return logicalLinks.Count; }
        }

        #endregion // PropertyGrid.IPropertyGridBaseList implementation

        #region PropertyGrid.INotifyListChanged member
        public event EventHandler ListChanged;
        #endregion

        #region IComparer<PmECUDiagnosticsActiveLogicalLink> members
        /// <summary>
        /// Links of different types are ordered Invalid, then NetworkLayer, then ECU, then
        /// Ethernet. For example x ECU against y Ethernet gives -1, x ECU against y NetworkLayer
        /// gives 1, and x Ethernet gives 1 against any other type. Types not named in the switch
        /// return -1 when they are x. Links of equal type compare with String.Compare on ShortName,
        /// which is culture-sensitive.
        /// </summary>
        public int Compare(PmECUDiagnosticsActiveLogicalLink x, PmECUDiagnosticsActiveLogicalLink y)
        {
            if(x.Type!=y.Type)
            {
                switch(x.Type)
                {
                    case ECUDiagnosticsLogicalLinkType.ecudtECU:
                        if(y.Type==ECUDiagnosticsLogicalLinkType.ecudtEthernet)
                        {
                            return -1;
                        }
                        return 1;
                    case ECUDiagnosticsLogicalLinkType.ecudtEthernet:
                        return 1;
                    case ECUDiagnosticsLogicalLinkType.ecudtNetworkLayer:
                        // NetworkLayer sorts after Invalid and before every other named type.
                        if(y.Type==ECUDiagnosticsLogicalLinkType.ecudtInvalid)
                        {
                            return 1;
                        }
                        return -1;
                    default:
                        return -1;
                }
            }
            return String.Compare(x.ShortName, y.ShortName);
        }
        #endregion // IComparer<PmECUDiagnosticsActiveLogicalLink> members

        #region IPmECUDiagnosticsActiveLogicalLinks implementation

        #region public properties

        [Browsable(false)]
        public bool Valid
        {
            get { return valid; }
            // Propagates to every link currently listed and, through each link, to its fault-read
            // configuration; links already removed from the list are not touched.
            set { valid = value; foreach (PmECUDiagnosticsActiveLogicalLink logicalLink in logicalLinks) { logicalLink.Valid = value; } }
        }

        #endregion // public properties
        /// <summary>
        /// Reads the public Count inside the AutomationFlag scope, so the collection's IsValid
        /// check applies.
        /// </summary>
        int IPmECUDiagnosticsActiveLogicalLinks.Count
        {
          get
          {
              if(m_STAInvoker.InvokeRequired)
                {
                   return m_STAInvoker.Call<Int32>(new STAInvoker.STACallWrapper< Int32 > ( () => ((IPmECUDiagnosticsActiveLogicalLinks)this).Count ));

                }
                 Int32 retVal;
                using(AutomationFlag flag = new AutomationFlag (true))
                 {
                       retVal = Count;
                 }
                return retVal;            
           }
        }

         IEnumerator IPmECUDiagnosticsActiveLogicalLinks.GetEnumerator()
        {
          if(m_STAInvoker.InvokeRequired)
            {
                return m_STAInvoker.Call<IEnumerator>( new STAInvoker.STACallWrapper<IEnumerator> ( () => ((IPmECUDiagnosticsActiveLogicalLinks)this).GetEnumerator() ));
             }
                IEnumerator retVal;
                using(AutomationFlag flag = new AutomationFlag (true))
                 {
                    retVal = GetEnumerator();
                  }
                 return retVal; 
        }

        bool IPmECUDiagnosticsActiveLogicalLinks.Contains(object Item)
        {

           if(m_STAInvoker.InvokeRequired)
           {
             // This overload passes Item to the invoker as an argument instead of capturing it in
             // the lambda.
             return m_STAInvoker.Call<Boolean,object>(new STAInvoker.STACallWrapper<Boolean,object> ( item => ((IPmECUDiagnosticsActiveLogicalLinks)this).Contains(item)),Item);
           }
           Boolean retVal;
            using (AutomationFlag flag = new AutomationFlag (true))
            {
               
               retVal =  Contains(Item);
            }
           return retVal;
         }

        IPmECUDiagnosticsActiveLogicalLink IPmECUDiagnosticsActiveLogicalLinks.Item(object Index)
        {
            if(m_STAInvoker.InvokeRequired)
             {
               return m_STAInvoker.Call<IPmECUDiagnosticsActiveLogicalLink,object>( new STAInvoker.STACallWrapper<IPmECUDiagnosticsActiveLogicalLink,Object> ( index => ((IPmECUDiagnosticsActiveLogicalLinks)this).Item(index)),Index);
              }
            IPmECUDiagnosticsActiveLogicalLink retVal;
            using(AutomationFlag flag = new AutomationFlag ( true ))
            {
              // The active link found is returned as its interface; a missing name or position
              // throws as in the public Item.
              retVal = Item( Index );
            }
          return retVal;
        }

        #endregion

        #region private help functions

       /// <summary>
       /// checks if the extension device instance validity.
       /// </summary>
        private void IsValid()
        {
            // valid stays true unless the Valid setter clears it; neither the constructor nor
            // UpdateValues changes it.
            if (!valid && AutomationFlag.IsAutomated)
            {
                throw new COMException(Common.ManagedResources.Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
            }
        }


        #endregion

        #region private member
        /// <summary>
        /// instance of the extension device
        /// </summary>
        private ExtensionDiagDeviceAccess diagDeviceAccess;
        /// <summary>
        /// list of the available logical links
        /// </summary>
        private List<PmECUDiagnosticsActiveLogicalLink> logicalLinks;

        /// <summary>
        ///  is the owning device instance valid
        /// </summary>
        private bool valid = true;
        
        #endregion //private member 
        /// <summary>
        /// Per-collection invoker consulted by every explicit interface member.
        /// </summary>
        STAInvoker m_STAInvoker = new STAInvoker();
    }
}
