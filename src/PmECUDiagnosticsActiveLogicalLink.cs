/*
 * Wraps one logical link reported by the diagnostics device as a COM-visible and
 * property-grid-visible object that keeps its own copy of the link's names, connection, protocol
 * and type. It also owns a fault-read service configuration built from the same device access. The
 * constructor and UpdateValues copy values from a PmECUDiagnosticsLogicalLink, while the Valid
 * flag is set by the owning collection and mirrored into the fault-read configuration. Each
 * explicit interface member re-enters itself through m_STAInvoker when InvokeRequired is set;
 * otherwise it reads the matching public getter inside an AutomationFlag(true) scope. Those
 * getters call IsValid, which throws a COMException only when the link is invalid and
 * AutomationFlag.IsAutomated is true.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using torneTec.Common.Automation;
using torneTec.PlatformManagement.Automation;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;

namespace torneTec.PlatformObjects
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(IPmECUDiagnosticsActiveLogicalLink))]
    [ComVisible(true)]
    public class PmECUDiagnosticsActiveLogicalLink
        : IPmECUDiagnosticsActiveLogicalLink
    {
        #region public member
        /// <summary>
        /// ECUDiagnosticsLogicalLink constructor 
        /// </summary>
        public PmECUDiagnosticsActiveLogicalLink(ExtensionDiagDeviceAccess diagDeviceAccess,
            PmECUDiagnosticsLogicalLink logicalLink)
        {
            // Fields start at empty strings and undefined or invalid enum values, so they stay
            // defined when the passed link is not valid and UpdateValues copies nothing.
            shortName = String.Empty;
            longName = String.Empty;
            description = String.Empty;
            displayName = String.Empty;
            parentShortName = String.Empty;
            physicalConnection = ECUDiagnosticsPhysicalConnection.ecudUndefined;
            protocol = ECUDiagnosticsProtocol.ecudPT_Undefined;
            logicalLinkType = ECUDiagnosticsLogicalLinkType.ecudtInvalid;
            this.diagDeviceAccess = diagDeviceAccess;
            // The wrapper starts valid whatever logicalLink.Valid says; only the Valid setter
            // changes this afterwards.
            valid = true;

            // This must be created before UpdateValues runs, because UpdateValues writes the short
            // name into LogicalLinkName of this object.
            faultReadServiceConfig = new PmECUDiagnosticsFaultreadServiceConfiguration(diagDeviceAccess);


            UpdateValues(logicalLink);
        }

        /// <summary>
        /// only used for 4GUI
        /// </summary>
        [LocalizableDescription("PROPERTY_LOGICAL_LINK_SELECTION_TYPE_DESCRIPTION",
          "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [LocalizableDisplayName("PROPERTY_LOGICAL_LINK_SELECTION_TYPE_DISPLAY_NAME",
          "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [SortOrder(1000)]
        [HelpID(50409504)]
        [OwnerDrawCell(typeof(LLTypeDrawingCell))]
        public ECUDiagnosticsLogicalLinkType Type4GUI
        {
            // Reads through Type, so the IsValid check applies here as well.
            get { return Type; }
        }

        /// <summary>
        /// called by the diag device access in the case of an new parametrized service.
        /// </summary>
        public void OnParametrizedServicesChanged()
        {
            // Reads the shortName field directly, bypassing IsValid, and asks the device access
            // for the default parametrized service of that name. The owning collection subscribes
            // this method to ParametrizedServicesCreated.
            faultReadServiceConfig.UpdateValues(shortName,
                diagDeviceAccess.GetDefaultParametrizedService(shortName));
        }

        /// <summary>
        /// updates the values from the device instance
        /// </summary>
        /// <param name="logicalLink"></param>
        public void UpdateValues(PmECUDiagnosticsLogicalLink logicalLink)
        {
            // An invalid source leaves every current value and the valid flag unchanged. A valid
            // one overwrites all copied fields, including displayName, so a display name set
            // earlier through the DisplayName setter is replaced by the device's.
            if (logicalLink.Valid)
            {
                shortName = logicalLink.ShortName;
                longName = logicalLink.LongName;
                description = logicalLink.Description;
                displayName = logicalLink.DisplayName;
                parentShortName = logicalLink.ParentShortName;
                physicalConnection = logicalLink.PhysicalConnection;
                protocol = logicalLink.Protocol;
                logicalLinkType = logicalLink.Type;

                // Keeps the fault-read configuration tied to the current short name; this is the
                // object created in the constructor, not a new one.
                faultReadServiceConfig.LogicalLinkName = shortName;
            }
        }

        #endregion // public member

        #region IPmECUDiagnosticsActiveLogicalLink implementation

        #region public members

        [Browsable(false)]
        public bool Valid
        {
            get { return valid; }
            // The fault-read configuration shares this link's validity, so invalidating the link
            // also invalidates the object returned by FaultreadServiceConfiguration.
            set { valid = value; faultReadServiceConfig.Valid = value; }
        }

        ECUDiagnosticsLogicalLinkType IPmECUDiagnosticsActiveLogicalLink.Type
        {
            get
            {
                // When InvokeRequired is set, the call re-enters this same explicit member through
                // m_STAInvoker.Call and returns what that yields. The other explicit members below
                // follow the same pattern.
                if (m_STAInvoker.InvokeRequired)
                {              
                  return m_STAInvoker.Call<ECUDiagnosticsLogicalLinkType>(new STAInvoker.STACallWrapper<ECUDiagnosticsLogicalLinkType>(() => ((IPmECUDiagnosticsActiveLogicalLink)this).Type));    
                }
                ECUDiagnosticsLogicalLinkType retVal;
                // The using block disposes the flag when the read finishes, also when IsValid
                // throws. IsValid consults AutomationFlag.IsAutomated when deciding whether to
                // throw.
                using (AutomationFlag flag = new AutomationFlag(true))
                 {
                   retVal = Type4GUI;
                  }
                 return retVal; 
                 
            }
        }

          /// <summary>
        /// Gets the short name of the parent of the logical link
        /// </summary>
        string IPmECUDiagnosticsActiveLogicalLink.ParentShortName
        {
            get
            {
                if(m_STAInvoker.InvokeRequired)
                 {
                    return m_STAInvoker.Call< string >( new STAInvoker.STACallWrapper< string > ( () => ((IPmECUDiagnosticsActiveLogicalLink)this).ParentShortName ));
                  }
                string retVal;
                 using(AutomationFlag flag = new AutomationFlag ( true ) )
                   {
                     retVal = ParentShortName;
                   }
                  return retVal;
            }
        }

        ECUDiagnosticsProtocol IPmECUDiagnosticsActiveLogicalLink.Protocol
        {
            get
            {
                if(m_STAInvoker.InvokeRequired)
                  {
                     return m_STAInvoker.Call<ECUDiagnosticsProtocol>(new STAInvoker.STACallWrapper<ECUDiagnosticsProtocol>(() => ((IPmECUDiagnosticsActiveLogicalLink)this).Protocol) );

                   }
                 ECUDiagnosticsProtocol retVal;
                  using (AutomationFlag flag = new AutomationFlag(true))
                  {
                     retVal = Protocol;
                  }
               return retVal;
            }
        }

        ECUDiagnosticsPhysicalConnection IPmECUDiagnosticsActiveLogicalLink.PhysicalConnection
        {
            get
            {
                if(m_STAInvoker.InvokeRequired)
                {
                   return m_STAInvoker.Call<ECUDiagnosticsPhysicalConnection>( new STAInvoker.STACallWrapper< ECUDiagnosticsPhysicalConnection>(() => ((IPmECUDiagnosticsActiveLogicalLink)this).PhysicalConnection) );
               }
                ECUDiagnosticsPhysicalConnection retVal;
               using (AutomationFlag flag = new AutomationFlag (true))
               {
                  retVal = PhysicalConnection;
                }
              return retVal;
            }
        }

        /// <summary>
        /// Hands out the configuration object this link holds, typed as its interface.
        /// </summary>
        IPmECUDiagnosticsFaultreadServiceConfiguration IPmECUDiagnosticsActiveLogicalLink.FaultreadServiceConfiguration
        {
            get
            {
                 if (m_STAInvoker.InvokeRequired)
                 {
                    return m_STAInvoker.Call<IPmECUDiagnosticsFaultreadServiceConfiguration>(new STAInvoker.STACallWrapper<IPmECUDiagnosticsFaultreadServiceConfiguration>(() => ((IPmECUDiagnosticsActiveLogicalLink)this).FaultreadServiceConfiguration));
                 }
                 IPmECUDiagnosticsFaultreadServiceConfiguration retVal;
                 using(AutomationFlag flag = new AutomationFlag (true))
                {
                   retVal = FaultreadServiceConfiguration;
                }
               return retVal;
            }
        }

        /// <summary>
        /// Gets the short name of the logical link.
        /// </summary>
        string IPmECUDiagnosticsActiveLogicalLink.ShortName
        {
            get
            {
                if(m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call< string > (new STAInvoker.STACallWrapper< string >  (() => ((IPmECUDiagnosticsActiveLogicalLink)this).ShortName));
                 }
                 String retVal;
                 using (AutomationFlag flag = new AutomationFlag(true))
                 {
                    retVal = ShortName; 
                }
                 return retVal;
            }
        }

        /// <summary>
        /// Gets the long name of the logical link.
        /// Long name for Logical Link.
        /// </summary>
        string IPmECUDiagnosticsActiveLogicalLink.LongName
        {
            get 
            {
                if(m_STAInvoker.InvokeRequired)
                { 
                   return m_STAInvoker.Call<String> ( new STAInvoker.STACallWrapper< String >(() => ((IPmECUDiagnosticsActiveLogicalLink)this).LongName));
                 }
                string retVal;
                using (AutomationFlag  flag = new AutomationFlag(true))
                {
                    retVal = LongName;
                 }
                return retVal;
            }
        }

        /// <summary>
        /// Gets the description of the logical link.
        /// Description for Logical Link.
        /// </summary>
        string IPmECUDiagnosticsActiveLogicalLink.Description
        {
            get
            {
                if(m_STAInvoker.InvokeRequired)
                {
                   return m_STAInvoker.Call< String > ( new STAInvoker.STACallWrapper< String > (() => ((IPmECUDiagnosticsActiveLogicalLink)this).Description));
                }
                String retVal;
                 using(AutomationFlag flag = new AutomationFlag (true))
                 {
                   retVal = Description;
                }
               return retVal;
            }
        }

        #endregion // public members
        /// <summary>
        /// Each link owns its own invoker, and every explicit interface member consults it first.
        /// </summary>
        STAInvoker m_STAInvoker = new STAInvoker();
        #endregion  // INPmECUDiagnosticsActiveLogicalLink implementation

        #region internal members
 
        /// <summary>
        /// The getters below check IsValid first. Outside automation, an invalidated link still
        /// returns its last copied values.
        /// </summary>
        [Browsable(false)]
        public string Description
        {
            get
            {
                IsValid();
                return description;
            }
        }

        [Browsable(false)]
        public string LongName
        {
            get
            {
                IsValid();
                return longName;
            }
        }

        [Browsable(false)]
        public String DisplayName
        {
            get
            {
                IsValid();
                return displayName;
            }
            // The setter has no IsValid check. The owning collection's
            // DisplayNameConfigurationChanged toggles this value between the short and long name.
            set
            {
                displayName = value;
            }
        }

        [Browsable(false)]
        public String ParentShortName
        {
            get
            {
                IsValid();
                return parentShortName;
            }
        }

        /// <summary>
        /// Together with Type4GUI at SortOrder 1000, this and Protocol are the properties of the
        /// class left visible in the property grid; their lower sort orders put them first.
        /// </summary>
        [LocalizableDescription("PROPERTY_LOGICAL_LINK_SELECTION_PHYSICAL_CONNECTION_DESCRIPTION_READ_ONLY",
         "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [LocalizableDisplayName("PROPERTY_LOGICAL_LINK_SELECTION_PHYSICAL_CONNECTION_DISPLAY_NAME_READ_ONLY",
         "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [Browsable(true)]
        [SortOrder(40)]
        [HelpID(50409479)]
        public ECUDiagnosticsPhysicalConnection PhysicalConnection
        {
            get
            {
                IsValid();
                return physicalConnection;
            }
        }

        [LocalizableDescription("PROPERTY_LOGICAL_LINK_SELECTION_PROTOCOL_DESCRIPTION_READ_ONLY",
         "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [LocalizableDisplayName("PROPERTY_LOGICAL_LINK_SELECTION_PROTOCOL_DISPLAY_NAME_READ_ONLY",
         "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
        [Browsable(true)]
        [SortOrder(60)]
        [HelpID(50409480)]
        public ECUDiagnosticsProtocol Protocol
        {
            get
            {
                IsValid();
                return protocol;
            }
        }

        [Browsable(false)]
        public String ShortName
        {
            get
            {
                IsValid();
                return shortName;
            }
        }

        [Browsable(false)]
        public ECUDiagnosticsLogicalLinkType Type
        {
            get
            {
                IsValid();
                return logicalLinkType;
            }
        }

        /// <summary>
        /// Returns the one configuration object created in the constructor. Callers share it, so
        /// its Valid follows this link's Valid.
        /// </summary>
        [Browsable(false)]
        public PmECUDiagnosticsFaultreadServiceConfiguration
            FaultreadServiceConfiguration
        {
            get
            {
                IsValid();
                return faultReadServiceConfig;
            }
        }
        #endregion // internal members

        #region private members

        /// <summary>
        /// Invalid links fail only under automation; with AutomationFlag.IsAutomated false, the
        /// getters return stale data without error. The exception's HRESULT is
        /// DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED cast to int.
        /// </summary>
        private void IsValid()
        {
            if (!valid && AutomationFlag.IsAutomated)
            {
                throw new COMException(Common.ManagedResources.Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
            }
        }

        /// <summary>
        /// prints the display name of the logical link
        /// </summary>
        /// <returns>display name</returns>
        public override string ToString()
        {
            // Goes through the DisplayName getter, so under automation an invalid link throws here
            // as well.
            return DisplayName;
        }
   
        #endregion // private members

        #region private instance variables
        /// <summary>
        /// shortName is the key the owning collection uses to match, look up and sort links.
        /// </summary>
        private string shortName;
        private string longName;
        private string description;
        /// <summary>
        /// displayName starts as the device's display name and can later be toggled by the
        /// collection.
        /// </summary>
        private String displayName;
        private String parentShortName;
        private ECUDiagnosticsPhysicalConnection physicalConnection;
        private ECUDiagnosticsProtocol protocol;
        private ECUDiagnosticsLogicalLinkType logicalLinkType;
        /// <summary>
        /// valid is set by the owning collection and is independent of the source link's own Valid
        /// flag.
        /// </summary>
        private bool valid;
        private PmECUDiagnosticsFaultreadServiceConfiguration faultReadServiceConfig;
        /// <summary>
        /// Kept to look up the default parametrized service by short name when services change.
        /// </summary>
        private ExtensionDiagDeviceAccess diagDeviceAccess;
        #endregion
    }
}
