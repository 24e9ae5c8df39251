using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;

using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.PropertyPages;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;
using torneTec.PlatformObjects.CAN;
using torneTec.PlatformObjects.KLine;
using torneTec.Common.Automation;

namespace torneTec.PlatformObjects
{
  /// <summary>
  /// Class for a ECU diagnostic logical link that treat a diagnostic device.
  /// </summary>
  [ComDefaultInterface(typeof(IPmECUDiagnosticsLogicalLink))]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [ComVisible(true)]
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class PmECUDiagnosticsLogicalLink :
    IPmECUDiagnosticsLogicalLink,
    INotifyPropertyChanged,
    IRestrictEnumeration,
    KLine.IKLinePlatform
  {
    //name prefix of the explicit automation interface members
    private const string AutomationInterfaceName = "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsLogicalLink.";

    //access object for COM Automation level
    private ExtensionDiagDeviceAccess diagDeviceAccess;
    //short name within aurora file
    private string shortName;
    //long name within aurora file
    private string longName;
    //description in aurora file
    private string description;
    private string displayName;
    //shortcut name of parent device with logical links
    private string parentShortName;
    //true if logical link is selected?
    private bool selected;
    //ecu diagnostic physical connection type
    internal ECUDiagnosticsPhysicalConnection physicalConnection;
    //ecu protocol type
    internal ECUDiagnosticsProtocol protocol;
    //ecu diagnostic logical link type
    private ECUDiagnosticsLogicalLinkType logicalLinkType;
    // enabled
    private bool valid;

    // additional aurora specific values
    //collapse status of logical link
    private bool logicalLinkCollapsed;
    //parent device collection object.
    private PmECUDiagnosticsLogicalLinks parentCollection;
    //interface selection CAN
    private PmDiagDeviceCANInterfaceSelection intefaceSelectionCAN;
    //interface selection K-Line
    private IKLineInterfaceSelectionAccess interfaceSelectionKLINE;
    //channel and serial number information
    private string channelAndSerialNumberCAN;
    // COM port and serial number
    private string portAndSerialNumberCOM;
    // offline user ID
    private string offlineUserID;
    //CAN channel index
    private uint channelIndexCAN;
    //CAN interface type
    private uint interfaceTypeCAN;
    // COM port
    private uint portIndexCOM;

    //temorary CAN interface selection attributes
    private string vendorNameCANInterfaceSelection;
    private string interfaceNameCANInterfaceSelection;

    //bool CAN channel automatic
    private bool automatic;
    // offline configuration via CAN map
    private bool offlineConfiguration;
    // pointer to parent wizard page
    private PropertyPages.DiagnosticsWizardPagesHelper wizardPagesHelper;
    // connection info of connected i.e. currently used logical link
    private LogicalLinkConnectionInfo connectionInfo;

    /// <summary>
    /// This invoker decides whether an automation call must be marshalled onto the STA thread.
    /// </summary>
    private STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();


    /// <summary>
    /// constructor to init logical link object with attibutes read from aurora file.
    /// </summary>
    /// <param name="deviceAccess">access object for COM Automation level</param>
    /// <param name="shortName">logical link short name</param>
    /// <param name="longName">ogical link ong name</param>
    /// <param name="description">logical link description</param>
    /// <param name="displayName">logical link display name</param>
    /// <param name="parentShortName">logical link hort name of parent device</param>
    /// <param name="isSelected">logical link is selected or not</param>
    /// <param name="logicalLinkCollapsed">is logical link collapsed</param>
    /// <param name="phyisicalConnection">physical connection type of diag device</param>
    /// <param name="protocol">used protocol of diag device</param>
    /// <param name="logicalLinkType">used logical link type of diag device</param>
    /// <param name="canInterface">CAN interface string</param>
    /// <param name="comInterface">COM interface string</param>
    /// <param name="canOfflineUserId">CAN offline user id string</param>
    /// <param name="canChannel">CAN channel index</param>
    /// <param name="canInterfaceType">CAN interface type</param>
    /// <param name="comPort">COM port, 0 if no port selected</param>
    public PmECUDiagnosticsLogicalLink(
      ExtensionDiagDeviceAccess deviceAccess,
      string shortName,
      string longName,
      string description,
      string displayName,
      string parentShortName,
      bool isSelected,
      bool logicalLinkCollapsed,
      ECUDiagnosticsPhysicalConnection phyisicalConnection,
      ECUDiagnosticsProtocol protocol,
      ECUDiagnosticsLogicalLinkType logicalLinkType,
      string canInterface,
      string comInterface,
      string canOfflineUserId,
      uint canChannel,
      uint canInterfaceType,
      uint comPort)
    {
      //member initializations
      this.diagDeviceAccess = deviceAccess;
      // The object starts valid, so IsValid does not throw during construction.
      this.valid = true;

      //create CAN interface selection object
      intefaceSelectionCAN = new PmDiagDeviceCANInterfaceSelection(this.diagDeviceAccess.GetPlatform(), this);

      //create KLine interface selection
      interfaceSelectionKLINE = torneTec.PlatformObjects.KLine.KLineInterfaceSelectionFactory.CreateKLineInterfaceSelectionInstance(this);

      // The connection info is initialized before UpdateValues, which avoids leaving it at default
      // values while the selections refresh.
      LogicalLinkConnectionInfo.InitData(out connectionInfo);

      //member value updates from aurora configuration file
      //and own interface selection updates
      UpdateValues(
        //logical link specific update
        shortName, longName, description, displayName, parentShortName,
        isSelected, logicalLinkCollapsed, phyisicalConnection, 
        protocol, logicalLinkType,
        //interface selection specific update
        canInterface, comInterface, canOfflineUserId, canChannel, 
        canInterfaceType, comPort);
    }


    #region additional functions for property grid


    /// <summary>
    /// Handlers are told that the device configuration must be saved. Most setters raise this only
    /// while the link is selected.
    /// </summary>
    public delegate void NotifyLogicalLinkDirty();
    public event NotifyLogicalLinkDirty LogicalLinkDirty;
    protected void FireDirty()
    {
      if (LogicalLinkDirty != null)
        LogicalLinkDirty();
    }

    /// <summary>
    /// ConnectionInfo (platform-internal)
    /// </summary>
    [Browsable(false)]
    public LogicalLinkConnectionInfo ConnectionInfo
    {
      set
      {
        connectionInfo = value;

        // On a K-Line link, new connection info changes which channels are available, so the
        // K-Line selection is refreshed at once.
        if (physicalConnection == ECUDiagnosticsPhysicalConnection.ecudKLINE) 
        {
          //update of interface selection of KLine sensitive on physical connection type
          interfaceSelectionKLINE.UpdateAvailableChannelsAndCurrentSelection();
        }
      }
      get
      {
        return connectionInfo;
      }
    }
    
    public DiagnosticsWizardPagesHelper WizardPagesHelper
    {
      set
      {
        this.wizardPagesHelper = value;
      }
    }

    public void FirePropertyChanged(string propertyName)
    {
      if (this.PropertyChanged != null)
      {
        this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion

    #region PmECUDiagnosticsLogicalLink (implementation)


    /// <summary>
    /// Get the shortname of the parent device.
    /// </summary>
    [Browsable(false)]
    public string ParentShortName
    {
      get
      {
        return parentShortName;
      }
    }

    /// <summary>
    /// This method is used to set the parent device collection object.
    /// </summary>
    /// <param name="parentCollection">parent device object</param>
    public void SetParentCollection(PmECUDiagnosticsLogicalLinks parentCollection)
    {
      this.parentCollection = parentCollection;
    }

    /// <summary>
    /// query whether currently selected CAN interface supports user IDs
    /// </summary>
    /// <returns>true if selected interface supports user IDs, false else</returns>
    public bool InterfaceSupportsUserId()
    {
      return diagDeviceAccess.CANInterfaceSupportsUserId(interfaceTypeCAN);
    }
    ///<summary>
    /// Checks if the logical link configuration is possible attributes.
    /// <remarks>
    /// They should be invisible in the property grid already.
    /// </remarks>
    /// </summary>
    [Browsable(false)]
    public bool LogicalLinkConfigurationPossible
    {
      get
      {
        //Can only be configurable while disconnected and not opened in a wizard page
        try
        {
          // Configuration is possible only while disconnected and not inside a wizard page. Any
          // exception counts as not configurable.
          if (this.ConnectionState == ConnectionState.Disconnected &&
            !diagDeviceAccess.PropertyGridOpenedInWizardPage)
          {
            return true;
          }
          else
          {
            return false;
          }
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    [Browsable(false)]
    public ConnectionState ConnectionState
    {
      get
      {
        ConnectionState state = ConnectionState.Disconnected;
        // If the device access throws, the state is reported as disconnected.
        try
        {
          state = diagDeviceAccess.GetConnectionState();
        }
        catch (System.Exception)
        {
        }
        return state;
      }
    }

    [Browsable(false)]
    public bool ConfigurePossible
    {
      get
      {
        try
        {
          // The interface dialog is offered only for CAN or K-Line, and only while disconnected
          // and outside a wizard page.
          if (this.ConnectionState == ConnectionState.Disconnected &&
            !diagDeviceAccess.PropertyGridOpenedInWizardPage)
          {
            //configuration possible only if CAN or KLine used
            if (this.PhysicalConnection == ECUDiagnosticsPhysicalConnection.ecudCAN ||
              this.PhysicalConnection == ECUDiagnosticsPhysicalConnection.ecudKLINE)
            {
              return true;
            }
          }
          return false;
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Get the serial number of the configured CAN channel.
    /// </summary>
    /// <remarks>
    /// return empty string if KLine or offline configuration or Automatic
    /// is used.
    /// </remarks>
    [Browsable(false)]
    public string SerialNumber
    {
      get
      {
        // Automatic, offline, "Virtual" and empty channel strings carry no serial number, so the
        // result is an empty string.
        if (automatic || offlineConfiguration ||
          channelAndSerialNumberCAN.Equals("Virtual") ||
          (channelAndSerialNumberCAN.Length == 0))
        {
          return String.Empty;
        }
        return DiagDeviceExtensionConstants.GetSerialNumberFromInterfaceString(channelAndSerialNumberCAN);
      }
      set
      {
        // An empty value leaves the channel string unchanged, but a selected link is still marked
        // dirty.
        if (!this.SerialNumber.Equals(value))
        {
          //write selected channel and serial number only if exists
          if (value.Length > 0)
          {
            //get interface name string first
            this.CANChannelAndSerialNumber =
              DiagDeviceExtensionConstants.GetInterfaceNameFromChannelAndSerialNumber(
              "CAN",
              (int)this.CANChannel, value);
          }
          //is diag device configuration is dirty?
          if (this.IsSelected)
          {
            this.FireDirty();
          }
        }
      }
    }
    ///<summary>
    ///Gets the state of the offline configuration.
    ///</summary>
    [Browsable(false)]
    public bool OfflineConfiguration
    {
      get
      {
        return offlineConfiguration;
      }
      set
      {
        if (offlineConfiguration != value)
        {
          offlineConfiguration = value;

          // Turning offline on or off replaces the channel string. Turning it off clears any
          // earlier channel selection.
          if (value)
          {
            channelAndSerialNumberCAN = "Offline";
          }
          else
          {
            channelAndSerialNumberCAN = String.Empty;
          }
          //is diag device configuration is dirty?
          if (this.IsSelected)
          {
            this.FireDirty();
          }
        }
      }
    }

    ///<summary>
    ///Gets the state of the automatic channel assignment.
    ///</summary>
    /// <remarks>
    /// is true if CAN interface type is "Automatic" ,  interface type is "Application"
    /// and no user ID and channel index, key is "Automatic" in channelAndSerialNumber
    /// of logical link, key is "0" in interface type  or if "Offline" is used in
    /// channelAndSerialNumber of logical link with empty user IDs.
    /// </remarks>
    [Browsable(false)]
    public bool Automatic
    {
      get
      {
        return automatic;
      }
      set
      {
        if (automatic != value)
        {
          automatic = value;

          // Automatic takes precedence. Turning it off falls back to "Offline" when offline
          // configuration is active, and to an empty string otherwise.
          if (value)
          {
            //interface type = 0, user id's empty and channel "Automatic"
            channelAndSerialNumberCAN = "Automatic";
          }
          else if (offlineConfiguration)
          {
            channelAndSerialNumberCAN = "Offline";
          }
          else
          {
            //value "false" from outside
            channelAndSerialNumberCAN = String.Empty;
          }
          //is diag device configuration is dirty?
          if (this.IsSelected)
          {
            this.FireDirty();
          }
        }
      }
    }

    /// <summary>
    /// This method is used to get or set the temporary name of the interface.
    /// </summary>
    [Browsable(false)]
    public string InterfaceNameCANInterfaceSelection
    {
      get
      {
        return interfaceNameCANInterfaceSelection;
      }
      set
      {
        if (!interfaceNameCANInterfaceSelection.Equals(value))
        {
          interfaceNameCANInterfaceSelection = value;

          uint uintInterfaceType;
          string temp = String.Empty;

          if (value.Length == 0)
          {
            uintInterfaceType = 0;
            //search for vendor, last one should be application,
            //it has no interface name, thats why there is a re-search for interface type
            while (!temp.Equals(vendorNameCANInterfaceSelection))
            {
              uintInterfaceType++;
              temp = diagDeviceAccess.GetCANVendorName(uintInterfaceType);
            }
          }
          else
          {
            //get search for given vendor name and interface name
            uintInterfaceType = diagDeviceAccess.GetCANInterfaceType(vendorNameCANInterfaceSelection,
              interfaceNameCANInterfaceSelection);
          }
          // The interface type is always rewritten here, so a CANInterfaceType change and its
          // dirty notification come before the Virtual check below.
          this.CANInterfaceType = uintInterfaceType;
          
          //if user selects virtual interface, move this setting immediately within logical link
          if (value.ToString().Equals("Virtual")) 
          {
            this.CANChannelAndSerialNumber = value;
          }

          //is diag device configuration is dirty?
          if (this.IsSelected)
          {
            this.FireDirty();
          }
        }
      }
    }
    /// <summary>
    /// This method is used to get or set the temporary vendor name of the interface.
    /// </summary>
    [Browsable(false)]
    public string VendorNameCANInterfaceSelection
    {
      get
      {
        return vendorNameCANInterfaceSelection;
      }
      set
      {
        // The comparison uses the old vendor name and the current interface name. Dirty is raised
        // before the vendor is stored, and the interface type then changes, which can raise dirty
        // a second time.
        if (!vendorNameCANInterfaceSelection.Equals(value))
        {
          //is diag device configuration is dirty?
          if (this.IsSelected)
          {
            this.FireDirty();
          }
          vendorNameCANInterfaceSelection = value;
          this.CANInterfaceType = diagDeviceAccess.GetCANInterfaceType(vendorNameCANInterfaceSelection,
            interfaceNameCANInterfaceSelection);
        }
      }
    }

    /// <summary>
    /// Get the string of the configured CAN channel.
    /// </summary>
    [Browsable(false)]
    public string CANChannelAndSerialNumber
    {
      get
      {
        return channelAndSerialNumberCAN;
      }
      set
      {
        if(!channelAndSerialNumberCAN.Equals(value))
        {
          channelAndSerialNumberCAN = value;

          //is diag device configuration is dirty?
          if (this.IsSelected)
          {
            this.FireDirty();
          }
        }
      }
    }
    /// <summary>
    /// Get the string of the configured COM port.
    /// </summary>
    [Browsable(false)]
    public string COMPortAndSerialNumber
    {
      get
      {
        return portAndSerialNumberCOM;
      }
      set
      {
          if (!portAndSerialNumberCOM.Equals(value))
        {
          portAndSerialNumberCOM = value;

          //only fire dirty event if currently selected logical link
          //and property is set by dsdlconfig access. Prevent this on loading
          //otherwise call order compatibility to service is crashing
          if (this.IsSelected && parentCollection != null)
          {
            this.FireDirty();
          }
        }
      }
    }
    /// <summary>
    /// Get the offline user ID of the configured CAN channel.
    /// </summary>
    [Browsable(false)]
    public string CANOfflineUserId
    {
      get
      {
        //check if it is valid, exception is thrown according to autmation approach
        IsValid();

        return offlineUserID;
      }
      set
      {
        //check if it is valid, exception is thrown according to autmation approach
        IsValid();

        if (!offlineUserID.Equals(value))
        {
          offlineUserID = value;

          //is diag device configuration is dirty?
          if (this.IsSelected)
          {
            this.FireDirty();
          }
        }
      }
    }
    /// <summary>
    /// Channel index of the configured CAN channel.
    /// </summary>
    [Browsable(false)]
    public uint CANChannel
    {
      get
      {
        return channelIndexCAN;
      }
      set
      {
        if (channelIndexCAN != value)
        {
          //before changing the CAN channel, serialnumber should be updated first
          if (this.SerialNumber.Length > 0)
          { 
            this.CANChannelAndSerialNumber = DiagDeviceExtensionConstants.GetInterfaceNameFromChannelAndSerialNumber("CAN", (int)value, this.SerialNumber);
          }
          
          //change the CAN channel value
          channelIndexCAN = value;
          //is diag device configuration is dirty?
          if (this.IsSelected)
          {
            this.FireDirty();
          }
        }
      }
    }
    /// <summary>
    /// Get the INTERFACETYPE  of the configured CAN channel.
    /// </summary>
    [Browsable(false)]
    public uint CANInterfaceType
    {
      get
      {
        return interfaceTypeCAN;
      }
      set
      {
        if (interfaceTypeCAN != value)
        {
          interfaceTypeCAN = value;
          //is diag device configuration is dirty?
          if (this.IsSelected)
          {
            this.FireDirty();
          }
        }
      }
    }

    /// <summary>
    /// Get the configured COM port number.
    /// </summary>
    [Browsable(false)]
    public uint COMPort
    {
      get
      {
        return portIndexCOM;
      }
      set
      {
        if (this.portIndexCOM != value)
        {
          this.portIndexCOM = value;
          //is diag device configuration is dirty?
          if (this.IsSelected)
          {
            this.FireDirty();
          }
        }
      }
    }

    /// <summary>
    /// This method is used to update all values within a logical link object.
    /// </summary>
    /// <param name="shortName">logical link short name</param>
    /// <param name="longName">ogical link ong name</param>
    /// <param name="description">logical link description</param>
    /// <param name="displayName">logical link display name</param>
    /// <param name="parentShortName">logical link hort name of parent device</param>
    /// <param name="isSelected">logical link is selected or not</param>
    /// <param name="logicalLinkCollapsed">is logical link collapsed</param>
    /// <param name="phyisicalConnection">physical connection type of diag device</param>
    /// <param name="protocol">used protocol of diag device</param>
    /// <param name="logicalLinkType">used logical link type of diag device</param>
    /// <param name="canInterface">CAN interface string</param>
    /// <param name="comInterface">COM interface string</param>
    /// <param name="canOfflineUserId">CAN offline user id string</param>
    /// <param name="canChannel">CAN channel index</param>
    /// <param name="canInterfaceType">CAN interface type</param>
    /// <param name="comPort">COM port, 0 if no port selected</param>
    public void UpdateValues(
      string shortName, 
      string longName, 
      string description,
      string displayName,
      string parentShortName,
      bool isSelected,
      bool logicalLinkCollapsed,
      ECUDiagnosticsPhysicalConnection phyisicalConnection,
      ECUDiagnosticsProtocol protocol,
      ECUDiagnosticsLogicalLinkType logicalLinkType,
      string canInterface,
      string comInterface,
      string canOfflineUserId,
      uint canChannel,
      uint canInterfaceType, 
      uint comPort)
    {
      //set local variables
      this.shortName = shortName;
      // All fields are overwritten without setters, so UpdateValues never raises dirty or
      // PropertyChanged events.
      this.longName = longName;
      this.description = description;
      this.displayName = displayName;
      this.parentShortName = parentShortName;
      this.selected = isSelected;
      this.logicalLinkCollapsed = logicalLinkCollapsed;
      this.physicalConnection = phyisicalConnection;
      this.protocol = protocol;
      this.logicalLinkType = logicalLinkType;
      this.channelAndSerialNumberCAN = canInterface;
      this.portAndSerialNumberCOM = comInterface;
      this.offlineUserID = canOfflineUserId;
      this.channelIndexCAN = canChannel;
      this.interfaceTypeCAN = canInterfaceType;
      this.portIndexCOM = comPort;

      //depending CAN interface string, offline configuration is used
      if (channelAndSerialNumberCAN.ToLowerInvariant().Equals(
        "Offline".ToLowerInvariant()))
      {
        offlineConfiguration = true;
      }
      else
      {
        offlineConfiguration = false;
      }

      //depending interface type, logical link string and offline configuration
      //switch on automatic selection
      if ( (channelAndSerialNumberCAN.ToLowerInvariant().Equals(
        "Automatic".ToLowerInvariant()) ) ||
        (interfaceTypeCAN == 0) ||
        (offlineConfiguration && offlineUserID.Length == 0))
      {
        automatic = true;
      }
      else
      {
        automatic = false;
      }
      //update automatic string
      if (automatic)
      {
        // The string is normalized only when automatic is true. Otherwise the file value is kept
        // as read, including its original casing.
        this.channelAndSerialNumberCAN = "Automatic";
      }

      // The temporary vendor and interface names are reloaded from the interface type, so any
      // earlier unsaved choice in the selection dialog is discarded.
      vendorNameCANInterfaceSelection =
        diagDeviceAccess.GetCANVendorName(interfaceTypeCAN);
      interfaceNameCANInterfaceSelection = 
        diagDeviceAccess.GetCANInterfaceName(interfaceTypeCAN);

      // set valid according to physical connection
      intefaceSelectionCAN.Valid = true;
      interfaceSelectionKLINE.Valid = true;

      //this line is necessary to get available interface names
      //during first generation of aurora file calls at begin out of 
      //SetFileParser()
      intefaceSelectionCAN.UpdateAvailableChannelsAndCurrentSelection();
      interfaceSelectionKLINE.UpdateAvailableChannelsAndCurrentSelection();

      // Simulation or any other connection leaves both selections invalid.
      if (this.physicalConnection != ECUDiagnosticsPhysicalConnection.ecudKLINE)
      {
        interfaceSelectionKLINE.Valid = false;
      }

      if (this.physicalConnection != ECUDiagnosticsPhysicalConnection.ecudCAN)
      {
        intefaceSelectionCAN.Valid = false;
      }
    }

    private void IsValid()
    {
      if (!this.valid)
      {
        if (AutomationFlag.IsAutomated)
        {
          // Only automation callers get RPC_E_DISCONNECTED. GUI and internal callers carry on and
          // read the stored values of an invalidated link.
          throw new COMException(torneTec.Common.ManagedResources.Resource.Invalidobject,
            (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
        }
      }
    }

    /// <summary>
    /// This property is used to get or set the validity for the object.
    /// </summary>
    [Browsable(false)]
    public bool Valid
    {
      get
      {
        return valid;
      }
      set
      {
        // Both selections are switched off first. Then at most one is switched on again, and only
        // while the link is valid. Setting Valid to false therefore always leaves both selections
        // off.
        valid = value;

        //disable all interfaces first
        intefaceSelectionCAN.Valid = false;
        interfaceSelectionKLINE.Valid = false;

        //update depending physical connection
        if (value && physicalConnection == ECUDiagnosticsPhysicalConnection.ecudKLINE)
        {
          interfaceSelectionKLINE.Valid = true;
        }
        else if (value && physicalConnection == ECUDiagnosticsPhysicalConnection.ecudCAN)
        {
          intefaceSelectionCAN.Valid = true;
        }
      }
    }
    #endregion

    #region PmECUDiagnosticsLogicalLink (overridden methods)
    /// <summary>
    /// This method is used to overwrite  default implementation of ToString
    /// </summary>
    /// <returns>
    /// Convert logical link instance into the display name string
    /// </returns>
    public override string ToString()
    {
      return (displayName);
    }
    #endregion

    #region PmECUDiagnosticsLogicalLink (hiding new properties of IPmECUDiagnosticsLogicalLink)
    /// <summary>
    /// Opens the interface selection dialog of the current physical connection.
    /// </summary>
    /// <remarks>
    /// Invokes the wizard page that is assigned to this property.
    /// </remarks>
    [HelpID(50409487)]
    [DependencyInvokeBinding("ConfigurePossible", true)]
    [Browsable(true)]
    [LocalizableDescription("PROPERTY_LOGICAL_LINK_SELECTION_INTERFACE_SELECTION_DESCRIPTION",
    "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
    [LocalizableDisplayName("PROPERTY_LOGICAL_LINK_SELECTION_INTERFACE_SELECTION_DISPLAY_NAME",
    "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
    [SortOrder(20)]
    [ActionButton("PROPERTY_LOGICAL_LINK_SELECTION_INTERFACE_SELECTION_BUTTON_TEXT", 
      "torneTec.PlatformObjects.DiagDeviceExtensionResources", 
      "torneTec.Platform.DiagDeviceExtension", ActionButtonType.Modal)]
    public bool Configure4GUI
    {
      get
      {
        // This always reads false. The property only serves as an action button, and setting it
        // opens the dialog.
        return false;
      }
      set
      {
        //open modal dialogs for each connection type separately
        if (this.PhysicalConnection == ECUDiagnosticsPhysicalConnection.ecudKLINE)
        {
          torneTec.PlatformObjects.KLine.KLineInterfaceSelectionDialog kLineDlg =
           new torneTec.PlatformObjects.KLine.KLineInterfaceSelectionDialog(this.KLineInterfaceSelection);
          kLineDlg.ShowDialog();
          kLineDlg.Dispose();
        }
        if (this.PhysicalConnection == ECUDiagnosticsPhysicalConnection.ecudCAN)
        {
          torneTec.PlatformObjects.CAN.DSCANInterfaceSelectionDialog dlg =
            new torneTec.PlatformObjects.CAN.DSCANInterfaceSelectionDialog(CANInterfaceSelection);

          //write back selected channel identity in case that OK is pressed
          if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
          {
            //get selected channel to push it to interface management, do it by value because modereless
            //dialog is storing selected channel variable automatically
            CAN.CANSelectedChannelIdentity selectedChannel = dlg.GetSelectedChannel();
            this.CANInterfaceSelection.WriteSelectedChannel(selectedChannel);
          }
          dlg.Dispose();
        }
      }
    }

    /// <summary>
    /// This property is used to get or set ECU diagnostic physical connetion for 
    /// to communicate with an ECU via diagnostic device.
    /// </summary>
    [Editor(typeof(RestrictedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [SortOrder(40)]
    [HelpID(50409488)]
    [Browsable(true)]
    [DependencyInvokeBinding("LogicalLinkConfigurationPossible", true)]
    [LocalizableDescription("PROPERTY_LOGICAL_LINK_SELECTION_PHYSICAL_CONNECTION_DESCRIPTION",
    "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
    [LocalizableDisplayName("PROPERTY_LOGICAL_LINK_SELECTION_PHYSICAL_CONNECTION_DISPLAY_NAME",
    "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
    public ECUDiagnosticsPhysicalConnection PhysicalConnection4GUI
    {
      get
      {
        return this.PhysicalConnection;
      }
      set
      {
        this.PhysicalConnection = value;

        //only one logical link can be used at the same time for simulation
        //remove other logical links if at least one was found in other logical links
        if (value == ECUDiagnosticsPhysicalConnection.ecudSIMULATION &&
          this.selected)
        {
          // Only the first other selected simulation link is deselected. This relies on there
          // never being more than one such link.
          foreach (PmECUDiagnosticsLogicalLink logicalLink in parentCollection)
          {
            //search for all other logical link if selected parameter is true and if a simulation mode is used
            if (!logicalLink.ShortName.Equals(this.ShortName) &&
              logicalLink.PhysicalConnection == ECUDiagnosticsPhysicalConnection.ecudSIMULATION &&
              logicalLink.IsSelected)
            {
              logicalLink.Deselect();
              //only one logical link is allowed with simulation mode, break after first deselect
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// This property is used to get or set ECU diagnostic protocol used for
    /// to communicate with an ECU via diagnostic device.
    /// </summary>
    [Editor(typeof(RestrictedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [SortOrder(60)]
    [HelpID(50409489)]
    [Browsable(true)]
    [DependencyInvokeBinding("LogicalLinkConfigurationPossible", true)]
    [LocalizableDescription("PROPERTY_LOGICAL_LINK_SELECTION_PROTOCOL_DESCRIPTION",
    "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
    [LocalizableDisplayName("PROPERTY_LOGICAL_LINK_SELECTION_PROTOCOL_DISPLAY_NAME",
    "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
    public ECUDiagnosticsProtocol Protocol4GUI
    {
      get
      {
        return this.Protocol;
      }
      set
      {
        try
        {
          //provide side effect for physical connection, which should be switched to defult value of
          //each protocol. Otherwise Exception is thrown for invalid physical connection value.
          if (this.Protocol != value)
          {
            this.Protocol = value;
            ECUDiagnosticsPhysicalConnection physicalConnectionNew = ECUDiagnosticEnumExtender.GetDefaultPhysicalConnection(Protocol);
            if (this.PhysicalConnection != physicalConnectionNew)
            {
              this.PhysicalConnection = physicalConnectionNew;
            }
          }
        }
        catch (COMException) { }
      }
    }
    /// <summary>
    /// This property is used to determine whether the logical link is currently selected.
    /// <remarks>
    /// If a logical link is selected than justed one logical link of this database is
    /// selected at the same time.
    /// If no logical link was selected before, than other logical links which had a
    /// same database are deselected.
    /// If a logical link is deselected, no other logical link is automatically
    /// selected.
    /// </remarks>
    /// </summary>
    [HelpID(50409490)]
    [Browsable(true)]
    [LocalizableDescription("PROPERTY_LOGICAL_LINK_SELECTION_IS_SELECTED_DESCRIPTION",
    "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
    [DependencyInvokeBinding("LogicalLinkConfigurationPossible", true)]
    [LocalizableDisplayName("PROPERTY_LOGICAL_LINK_SELECTION_IS_SELECTED_DISPLAY_NAME",
    "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
    [SortOrder(140)]
    public bool IsSelected4GUI
    {
      get
      {
        return this.IsSelected;
      }
      set
      {
        // The helper decides whether the change may go ahead even though the variable descriptions
        // may need reloading. When it refuses, the selection stays unchanged. A wizardPagesHelper
        // must be set before this setter is used.
        if (wizardPagesHelper.changeValueAlthoughVarDescReloadMayBeNeeded())
        {
          if (value)
          {
            this.Select();
            //only one logical link can be used at the same time for simulation
            //remove other logical links if at least one was found in other logical links
            if (this.PhysicalConnection == ECUDiagnosticsPhysicalConnection.ecudSIMULATION)
            {
              // Same rule as in PhysicalConnection4GUI, applied after this link has been selected.
              // The names are compared by ShortName, so links with the same short name are never
              // deselected.
              foreach (PmECUDiagnosticsLogicalLink logicalLink in parentCollection)
              {
                //search for all other logical link if selected parameter is true and if a simulation mode is used
                if (!logicalLink.ShortName.Equals(shortName) &&
                  logicalLink.IsSelected &&
                  logicalLink.PhysicalConnection == ECUDiagnosticsPhysicalConnection.ecudSIMULATION)
                {
                  logicalLink.Deselect();
                  //only one logical link is allowed with simulation mode, break after first deselect
                  break;
                }
              }
            }
          }
          else
          {
            this.Deselect();
          }
        }
      }
    }

    /// <summary>
    /// This property is used to get or set the collapse information of the logical link.
    /// </summary>
    /// <remarks>
    /// This is aurora specific property.
    /// </remarks>
    [Browsable(false)]
    public bool LogicalLinkCollapsed
    {
      get
      {
        return logicalLinkCollapsed;
      }
      set
      {
        if (logicalLinkCollapsed != value)
        {
          logicalLinkCollapsed = value;
          //is diag device configuration is dirty?
          if (this.IsSelected)
          {
            this.FireDirty();
          }
        }
      }
    }
    /// <summary>
    /// Check if a logical link of a type simulation is selected.
    /// <remarks>
    /// Throws exception if logical link is selected with simulation type.
    /// </remarks>
    /// </summary>
    private void CheckActiveSimulationLogicalLink()
    {
      // This check applies only to automation. In the GUI, the property setters deselect the other
      // simulation link instead of throwing.
      if (AutomationFlag.IsAutomated)
      {
        //search for first other selected logical link with physical connection simulation
        foreach (PmECUDiagnosticsLogicalLink logicalLink in parentCollection)
        {
          //search for all other logical link if selected parameter is true and if a simulation mode is used
          if (!logicalLink.Equals(this) && logicalLink.IsSelected &&
            logicalLink.PhysicalConnection == ECUDiagnosticsPhysicalConnection.ecudSIMULATION)
          {
            // The message ends with the short name of the link that blocks the change.
            throw new COMException(DiagDeviceExtensionResources.EXCEPTION_ONLY_ONE_LOGICAL_LINK_WITH_SIMULATION +
              logicalLink.ShortName);
          }
        }
      }
    }

    private void ActivateInterfaceSelectionForPhysicalConnection()
    {
      switch (this.physicalConnection)
      {
        case ECUDiagnosticsPhysicalConnection.ecudCAN:
          if (intefaceSelectionCAN.Valid == false)
          {
            intefaceSelectionCAN.Valid = true;
          }
          if (interfaceSelectionKLINE.Valid == true)
          {
            interfaceSelectionKLINE.Valid = false;
          }
          break;

        case ECUDiagnosticsPhysicalConnection.ecudKLINE:
          if (interfaceSelectionKLINE.Valid == false)
          {
            interfaceSelectionKLINE.Valid = true;
          }
          if (intefaceSelectionCAN.Valid == true)
          {
            intefaceSelectionCAN.Valid = false;
          }
          break;

        default:
          if (interfaceSelectionKLINE.Valid == true)
          {
            interfaceSelectionKLINE.Valid = false;
          }
          if (intefaceSelectionCAN.Valid == true)
          {
            intefaceSelectionCAN.Valid = false;
          }
          break;
      }
    }

    [Browsable(false)]
    public string ConnectedVendorName
    {
      get
      {
        // The Connected* members read the connection info of the active connection, not the
        // configured values.
        return diagDeviceAccess.GetCANVendorName((uint)connectionInfo.CanInterfaceType);
      }
    }

    [Browsable(false)]
    public int ConnectedCANChannel
    {
      get
      {
        return connectionInfo.CanChannel;
      }
    }

    [Browsable(false)]
    public string ConnectedCANInterfaceName
    {
      get
      {
        return diagDeviceAccess.GetCANInterfaceName((uint)connectionInfo.CanInterfaceType);
      }
    }

    [Browsable(false)]
    public string ConnectedCANInterfaceSerialNumber
    {
      get
      {
        return DiagDeviceExtensionConstants.GetSerialNumberFromInterfaceString(connectionInfo.CanInterface);
      }
    }

    [Browsable(false)]
    public bool ConnectedInterfaceSupportsUserId
    {
      get
      {
        return diagDeviceAccess.CANInterfaceSupportsUserId((uint)connectionInfo.CanInterfaceType);
      }
    }

    [Browsable(false)]
    public string ConnectedInterfaceOfflineUserID
    {
      get
      {
        return connectionInfo.OfflineUserID;
      }
    }

    [Browsable(false)]
    public bool ConnectedViaOfflineConfiguration
    {
      get
      {
        return connectionInfo.CanInterface.Equals(DiagDeviceExtensionConstants.CANofflineConfiguration);
      }
    }


    /// <summary>
    /// Get the description of the current logical link.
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
    /// <summary>
    /// Get the interface selection.
    /// </summary>
    /// <remarks>
    /// This interface describes an interface selection which can be used with an old interface.
    /// The return value refers to automation type torneTecLiveCANInterfaceSelection
    /// </remarks>
    [Browsable(false)]
    public CAN.PmCANInterfaceSelection CANInterfaceSelection
    {
      get
      {
        IsValid();
        // When the connection is not CAN this returns null, and the channel list is refreshed on
        // every read.
        if (this.PhysicalConnection == ECUDiagnosticsPhysicalConnection.ecudCAN)
        {
          //update available channels inside CAN interface selection
          intefaceSelectionCAN.UpdateAvailableChannelsAndCurrentSelection();
          return intefaceSelectionCAN;
        }
        else
        {
          return null;
        }
      }
    }
    /// <summary>
    /// Get the K-Line interface selection.
    /// </summary>
    [Browsable(false)]
    public IPmKLineInterfaceSelection KLineInterfaceSelection
    {
      get
      {
        IsValid();

        //return null if KLine is not activated
        if (this.PhysicalConnection == ECUDiagnosticsPhysicalConnection.ecudKLINE)
        {
          //update available channels inside KLine interface selection
          interfaceSelectionKLINE.UpdateAvailableChannelsAndCurrentSelection();
          return interfaceSelectionKLINE.KLineInterfaceSelection;
        }
        return null;
      }
    }


    /// <summary>
    /// Get the long name of the current logical link.
    /// </summary>
    [Browsable(false)]
    public string LongName
    {
      get
      {
        IsValid();
        return longName;
      }
    }

    /// <summary>
    /// Get the display name of the current logical link.
    /// </summary>
    [Browsable(false)]
    public string DisplayName
    {
      get
      {
        IsValid();
        return displayName;
      }
      set
      {
        this.displayName = value;
      }
    }
    /// <summary>
    /// Get the parent of the current logical link.
    /// </summary>
    [Browsable(false)]
    public PmECUDiagnosticsLogicalLink Parent
    {
      get
      {
        IsValid();
        PmECUDiagnosticsLogicalLink logicalLinkParent;

        //only search for parent device of possible
        if (parentShortName.Length > 0)
        {
          try
          {
            // A parent short name that is not in the collection gives null instead of an
            // exception. An empty parent short name gives null directly.
            logicalLinkParent = parentCollection.Item(parentShortName);
          }
          catch (System.ArgumentOutOfRangeException)
          {
            logicalLinkParent = null;
          }
        }
        else
        {
          return null;
        }
        return logicalLinkParent;
      }
    }
    /// <summary>
    /// Get or set the physical connection of the current logical link.
    /// </summary>
    [Browsable(false)]
    public ECUDiagnosticsPhysicalConnection PhysicalConnection
    {
      get
      {
        IsValid();

        return physicalConnection;
      }
      set
      {
        IsValid();
        diagDeviceAccess.CheckDisconnected();
        // An undefined enum value is rejected before comparison. The protocol setter also asks
        // IsValidEnumValue, but this setter checks only that the value is defined.
        if (!Enum.IsDefined(typeof(ECUDiagnosticsPhysicalConnection), value))
        {
          throw new ArgumentException(DiagDeviceExtensionResources.EXCEPTION_PHYSICAL_CONNECTION_NOT_ALLOWED +
            DiagDeviceExtensionConstants.GetAllowedEnumValues(typeof(ECUDiagnosticsPhysicalConnection)));
        }
        if (physicalConnection != value)
        {
          //only one logical link can be used at the same time for simulation
          //throw error of already one logical link is activated
          if (value == ECUDiagnosticsPhysicalConnection.ecudSIMULATION &&
            this.selected)
          {
            // This check throws only when this link is selected and the caller is automation.
            this.CheckActiveSimulationLogicalLink();
          }
          physicalConnection = value;
          this.FirePropertyChanged("PhysicalConnection4GUI");

          //is diag device configuration is dirty?
          if (this.IsSelected)
          {
            //update of configuration only if already logical link selected
            this.FireDirty();
          }
        }
        // This runs even when the value did not change, so the selection validity is
        // resynchronized on every set.
        ActivateInterfaceSelectionForPhysicalConnection();
        return ;
      }
    }
    /// <summary>
    /// Get or set the protocol of the current logical link.
    /// </summary>
    [Browsable(false)]
    public ECUDiagnosticsProtocol Protocol
    {
      get
      {
        IsValid();

        return protocol;
      }
      set
      {
        IsValid();
        diagDeviceAccess.CheckDisconnected();
        // The protocol must be defined and must also be in the allowed protocol list.
        if (!Enum.IsDefined(typeof(ECUDiagnosticsProtocol), value) ||
          !IsValidEnumValue("Protocol", typeof(ECUDiagnosticsProtocol), value))
        {
          throw new ArgumentException(DiagDeviceExtensionResources.EXCEPTION_PROTOCOL_VALUE_NOT_ALLOWED +
            DiagDeviceExtensionConstants.GetAllowedEnumValues(typeof(ECUDiagnosticsProtocol)));
        }
        if (protocol != value)
        {
          protocol = value;
          //only notify when automated, otherwise it comes to enter cycle when dslv CAN options
          //are de-hooked
          if (AutomationFlag.IsAutomated)
          {
            this.FirePropertyChanged("Protocol4GUI");
          }

          //is diag device configuration is dirty?
          if (this.IsSelected)
          {
            this.FireDirty();
          }
        }
        return ;
      }
    }
    /// <summary>
    /// This property is used to determine whether the logical link is currently selected.
    /// <remarks>
    /// If a logical link is selected than justed one logical link of this database is
    /// selected at the same time.
    /// If no logical link was selected before, than other logical links which had a
    /// same database are deselected.
    /// If a logical link is deselected, no other logical link is automatically
    /// selected.
    /// </remarks>
    /// </summary>
    [Browsable(false)]
    public bool IsSelected
    {
      get
      {
        IsValid();
        return selected;
      }
    }
    /// <summary>
    /// Get the short name of the current logical link.
    /// </summary>
    [Browsable(false)]
    public string ShortName
    {
      get
      {
        IsValid();
        return shortName;
      }
    }

    /// <summary>
    /// This property is used to get the type of the logical link.
    /// </summary>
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
    /// This method is used to select the logical link.
    /// <remarks>
    /// If all logical links from a physical connection are selected, than the
    /// grouping logical link is deselected automatically.
    /// If grouping logical link is deselected, than deselectable sub logical
    /// links are deselected permanently.
    /// If sub logical link is deselected, than grouping logical link is
    /// deselected permanently too.
    /// </remarks>
    /// </summary>
    public void Select()
    {
      IsValid();
      diagDeviceAccess.CheckDisconnected();
      if (!IsSelected)
      {
        //select logical link and also the grouping logical link. Then deselect all other logical links
        if (logicalLinkType == ECUDiagnosticsLogicalLinkType.ecudtDiagnosticConnection ||
          logicalLinkType == ECUDiagnosticsLogicalLinkType.ecudtPhysicalRouting)
        {
          PmECUDiagnosticsLogicalLink mainLogicalLink;

          //select and deselect main link referred to line before (not the link of the first but the main link)
          if (logicalLinkType == ECUDiagnosticsLogicalLinkType.ecudtDiagnosticConnection)
          {
            // For a default link the "main" link is its Parent, the group. The group itself is
            // deselected, and then every link whose Parent is that group is deselected except this
            // one.
            mainLogicalLink = this.Parent;
            //deselect all other logical links
            mainLogicalLink.Deselect();
          }
          else
          {
            // A group link is its own main link, so only its children are deselected.
            mainLogicalLink = this;
          }
          foreach (PmECUDiagnosticsLogicalLink logicalLink in parentCollection)
          {
            //search for all other logical links, base ont the parent link and not the currently selected one
            if (logicalLink != null &&
              !logicalLink.Equals(this) &&
              logicalLink.Parent != null &&
              logicalLink.Parent.Equals(mainLogicalLink))
            {
              logicalLink.Deselect();
            }
          }
        }
        //only one logical link can be used at the same time for simulation
        //throw error of already one logical link is activated
        if (this.PhysicalConnection == ECUDiagnosticsPhysicalConnection.ecudSIMULATION)
        {
          // The simulation check runs after the sibling deselects and before this link is marked
          // selected. An automation caller can therefore get an exception after siblings have
          // already been deselected.
          this.CheckActiveSimulationLogicalLink();
        }

        //set also selected on yourself
        selected = true;
        // Every real change of selection flags the variable description as changed on the device
        // access.
        diagDeviceAccess.LogicalLinkVarDescModification = true;
        FirePropertyChanged("IsSelected4GUI");
        //diag device configuration is dirty
        this.FireDirty();
      }
    }
    /// <summary>
    /// This method is used to deselect the logical link.
    /// <remarks>
    /// If grouping logical link is deselected, than deselectable sub logical
    /// links are deselected permanently.
    /// </remarks>
    /// </summary>
    public void Deselect()
    {
      IsValid();
      diagDeviceAccess.CheckDisconnected();

      //if selected, deselect now, and invoke events
      if (IsSelected)
      {
        selected = false;
        // The same flag is set on deselect, so any real change in selection marks the variable
        // description as changed.
        diagDeviceAccess.LogicalLinkVarDescModification = true;
        FirePropertyChanged("IsSelected4GUI");
        //diag device configuration is dirty
        this.FireDirty();
      }
    }
    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;


    #endregion

    #region IRestrictEnumeration Membe

    public bool IsValidEnumValue(string propertyName, System.Type enumType, object enumValue)
    {
      if (enumType.Equals(typeof(ECUDiagnosticsPhysicalConnection)))
      {
        ECUDiagnosticsPhysicalConnection tempPhysicalConnection = (ECUDiagnosticsPhysicalConnection)enumValue;

        //if value is not allowed anymore
        if (!ECUDiagnosticEnumExtender.GetAllowedPhysicalConnections().Contains(tempPhysicalConnection))
          return false;

        //get list from currently selected protocol and check if physical connection belongs to new list
        List<ECUDiagnosticsPhysicalConnection> pc = ECUDiagnosticEnumExtender.GetAvailablePhysicalConnections(protocol);
        return pc.Contains(tempPhysicalConnection);
      }
      else if (enumType.Equals(typeof(ECUDiagnosticsProtocol)))
      {
        ECUDiagnosticsProtocol tempProtocol = (ECUDiagnosticsProtocol)enumValue;
        //if value is not allowed anymore
        if (!ECUDiagnosticEnumExtender.GetAllowedProtocols().Contains(tempProtocol))
          return false;

        //currently no further checks necessary, all protocols are possible with all physical connections
        return true;
      }
      // Any other enum type is treated as not allowed.
      return false;
    }

    #endregion
    #region Bind got for GUI

    /// <summary>
    /// This property is used to get or set the type of the interface used for the logical link.
    /// </summary>
    [HelpID(50409505)]
    [Browsable(true)]
    [LocalizableDisplayName("PROPERTY_LOGICAL_LINK_SELECTION_TYPE_DISPLAY_NAME",
    "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
    [LocalizableDescription("PROPERTY_LOGICAL_LINK_SELECTION_TYPE_DESCRIPTION",
    "torneTec.PlatformObjects.DiagDeviceExtensionResources", "torneTec.Platform.DiagDeviceExtension")]
    [OwnerDrawCell(typeof(LLTypeDrawingCell))]
    [SortOrder(120)]
    public ECUDiagnosticsLogicalLinkType Type4GUI
    {
      get
      {
        return this.Type;
      }
    }
    #endregion

    #region KLine Interface management

    ConnectionState torneTec.PlatformObjects.KLine.IKLinePlatform.ConnectionState
    {
      // Unlike ConnectionState, this read does not catch exceptions from the device access.
      get { return diagDeviceAccess.GetConnectionState(); }
    }

    bool torneTec.PlatformObjects.KLine.IKLinePlatform.IsPlatformConnectedToHardware
    {
      // Hardware connection is taken from the validity of the connection info, not from
      // ConnectionState.
      get { return ConnectionInfo.Valid; }
    }

    /// <summary>
    /// create KLine channel Identity from aurora file interface string
    /// </summary>
    /// <param name="interfaceString">K-Line Serial Number_DCI-KLine1 (torneTec), // COM1 (System COM Ports)</param>
    /// <returns>containing serial number, interface and vendor name</returns>
    private KLineChannelIdentity GetKLineChannelIdentityFromInterfaceString(string interfaceString)
    {
      KLineChannelIdentity channel;
      KLineChannelIdentity.InitData(out channel);

      // K-Line channel identities always use channel index 1.
      channel.ChannelIndex = 1; // only this number is supported

      // Strings that start with "K-Line" come from the DCI interface and carry a serial number.
      // Any other string is used as the name of a system COM port.
      if (interfaceString.StartsWith("K-Line"))
      {
        channel.InterfaceName = "DCI-KLine1";
        channel.InterfaceSerialNumber = DiagDeviceExtensionConstants.GetSerialNumberFromInterfaceString(interfaceString);
        channel.VendorName = "torneTec";
      }
      else
      {
        channel.VendorName = "System COM Ports";
        channel.InterfaceName = interfaceString;
      }

      return channel;
    }


    KLineSelectedChannelIdentity torneTec.PlatformObjects.KLine.IKLinePlatform.SelectedChannel
    {
      get
      {
        KLineSelectedChannelIdentity selChan;
        KLineSelectedChannelIdentity.InitData(out selChan);

        // automatic means, COM port string is empty or with automatic substring
        if ((COMPortAndSerialNumber.Length == 0) ||
            (COMPortAndSerialNumber.Equals("Automatic")))
        {
          selChan.AutomaticAssignment = true;
        }
        else
        {
          selChan.Channel = GetKLineChannelIdentityFromInterfaceString(COMPortAndSerialNumber);
        }

        return selChan;
      }

      set
      {
        // Automatic is stored as the literal "Automatic". A channel with a serial number is stored
        // as a built "K-Line" interface string, and one without is stored as its plain interface
        // name.
        if (value.AutomaticAssignment)
        {
          COMPortAndSerialNumber = "Automatic";
        }
        else if (value.Channel.InterfaceSerialNumber.Length > 0)
        {
          COMPortAndSerialNumber =
            DiagDeviceExtensionConstants.GetInterfaceNameFromChannelAndSerialNumber(
              "K-Line", value.Channel.ChannelIndex, value.Channel.InterfaceSerialNumber);
        }
        else
        {
          COMPortAndSerialNumber = value.Channel.InterfaceName;
        }
        // The number of a "COM<n>" port goes with it, 0 for automatic or a K-Line interface.
        uint comPort;
        uint.TryParse(COMPortAndSerialNumber.Replace("COM", String.Empty), out comPort);
        this.COMPort = comPort;
      }
    }

    KLineChannelIdentity torneTec.PlatformObjects.KLine.IKLinePlatform.ConnectedChannel
    {
      get
      {
        return GetKLineChannelIdentityFromInterfaceString(this.ConnectionInfo.ComPort);
      }
    }

    KLineChannelIdentity[] torneTec.PlatformObjects.KLine.IKLinePlatform.AvailableKLineChannels
    {
      get
      {
        List<string> list = new List<string>();
        diagDeviceAccess.GetAvailableKLineInterfaces(out list);
        // "Automatic" is dropped before conversion, because it is not a real channel and would
        // otherwise be parsed as a COM port name.
        list.Remove("Automatic");

        // convert string list into KLine channel identity list
        KLineChannelIdentity[] retList = new KLineChannelIdentity[list.Count];

        for (int i = 0; i < retList.Length; i++)
        {
          retList[i] = GetKLineChannelIdentityFromInterfaceString(list[i]);
        }

        return retList;
      }
    }

    #endregion


    #region IPmECUDiagnosticsLogicalLink Members

    /// <summary>
    /// Throws if the configuration is currently not allowed for automation.
    /// </summary>
    private static void CheckConfigurationAllowed()
    {
      // The AppDomain slot holds a two-element object array: a bool that says whether
      // configuration is allowed, and a message string.
      object[] configurationAllowed =
        AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
      // This throws only when the slot has exactly two elements, the first is the bool false and
      // the second is a string. A missing slot or any other shape lets the call through.
      if (configurationAllowed != null && configurationAllowed.Length == 2 &&
        configurationAllowed[0] is bool && !(bool)configurationAllowed[0])
      {
        string message = configurationAllowed[1] as string;
        if (message != null)
        {
          // The stored message becomes the exception text that the automation client sees.
          throw new InvalidOperationException(message);
        }
      }
    }

    /// <summary>
    /// Forwards an automation getter into the STA thread and runs it with automation flag.
    /// </summary>
    private T ForwardGet<T>(string methodName, Func<T> getter)
    {
      // A COM call from another thread is marshalled onto the STA thread. Only a call that already
      // runs there evaluates the getter under the automation flag.
      if (m_STAInvoker.InvokeRequired)
      {
        // The delegate is bound by name to this class's explicit interface member, such as
        // "torneTec.PlatformManagement.Automation.IPmECUDiagnosticsLogicalLink.get_Type". On the
        // STA thread that member runs again, finds InvokeRequired false and takes the local
        // branch. Renaming the interface or a member without updating AutomationInterfaceName or
        // methodName makes CreateDelegate throw.
        STAInvoker.STACallWrapper<T> call = (STAInvoker.STACallWrapper<T>)Delegate.CreateDelegate(
          typeof(STAInvoker.STACallWrapper<T>), this, AutomationInterfaceName + methodName);
        return m_STAInvoker.Call<T>(call);
      }
      using (new AutomationFlag(true))
      {
        return getter();
      }
    }

    /// <summary>
    /// Forwards an automation setter into the STA thread and runs it with automation flag.
    /// </summary>
    private void ForwardSet<T>(string methodName, T value, Action<T> setter)
    {
      if (m_STAInvoker.InvokeRequired)
      {
        // This binds the same way as in ForwardGet. The value is passed through the invoker so
        // that the explicit setter receives it on the STA thread.
        STAInvoker.STACallWrapperVoid<T> call = (STAInvoker.STACallWrapperVoid<T>)Delegate.CreateDelegate(
          typeof(STAInvoker.STACallWrapperVoid<T>), this, AutomationInterfaceName + methodName);
        m_STAInvoker.Call<T>(call, value);
        return;
      }
      using (new AutomationFlag(true))
      {
        // Only setters and methods go through the configuration check; automation getters never
        // do. The check runs inside the automation flag, just before the change is applied.
        CheckConfigurationAllowed();
        setter(value);
      }
    }

    /// <summary>
    /// Forwards an automation method into the STA thread and runs it with automation flag.
    /// </summary>
    private void ForwardCall(string methodName, Action action)
    {
      if (m_STAInvoker.InvokeRequired)
      {
        // This binds to a parameterless explicit member such as
        // "...IPmECUDiagnosticsLogicalLink.Select".
        STAInvoker.STACallWrapperVoid call = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(
          typeof(STAInvoker.STACallWrapperVoid), this, AutomationInterfaceName + methodName);
        m_STAInvoker.Call(call);
        return;
      }
      using (new AutomationFlag(true))
      {
        CheckConfigurationAllowed();
        action();
      }
    }

    ECUDiagnosticsLogicalLinkType IPmECUDiagnosticsLogicalLink.Type
    {
      get
      {
        return ForwardGet<ECUDiagnosticsLogicalLinkType>("get_Type", () => this.Type);
      }
    }

    bool IPmECUDiagnosticsLogicalLink.IsSelected
    {
      get
      {
        return ForwardGet<bool>("get_IsSelected", () => this.IsSelected);
      }
    }

    string IPmECUDiagnosticsLogicalLink.DisplayName
    {
      get
      {
        return ForwardGet<string>("get_DisplayName", () => this.DisplayName);
      }
    }

    IPmECUDiagnosticsLogicalLink torneTec.PlatformManagement.Automation.IPmECUDiagnosticsLogicalLink.Parent
    {
      get
      {
        return ForwardGet<IPmECUDiagnosticsLogicalLink>("get_Parent", () => this.Parent);
      }
    }

    ECUDiagnosticsProtocol IPmECUDiagnosticsLogicalLink.Protocol
    {
      get
      {
        return ForwardGet<ECUDiagnosticsProtocol>("get_Protocol", () => this.Protocol);
      }
      set
      {
        ForwardSet<ECUDiagnosticsProtocol>("set_Protocol", value, newValue => this.Protocol = newValue);
      }
    }

    ECUDiagnosticsPhysicalConnection IPmECUDiagnosticsLogicalLink.PhysicalConnection
    {
      get
      {
        return ForwardGet<ECUDiagnosticsPhysicalConnection>("get_PhysicalConnection", () => this.PhysicalConnection);
      }
      set
      {
        ForwardSet<ECUDiagnosticsPhysicalConnection>("set_PhysicalConnection", value, newValue => this.PhysicalConnection = newValue);
      }
    }

    IPmCANInterfaceSelection IPmECUDiagnosticsLogicalLink.CANInterfaceSelection
    {
      get
      {
        return ForwardGet<IPmCANInterfaceSelection>("get_CANInterfaceSelection", () => this.CANInterfaceSelection);
      }
    }

    IPmKLineInterfaceSelection IPmECUDiagnosticsLogicalLink.KLineInterfaceSelection
    {
      get
      {
        return ForwardGet<IPmKLineInterfaceSelection>("get_KLineInterfaceSelection", () => this.KLineInterfaceSelection);
      }
    }

    string IPmECUDiagnosticsLogicalLink.ShortName
    {
      get
      {
        return ForwardGet<string>("get_ShortName", () => this.ShortName);
      }
    }

    string IPmECUDiagnosticsLogicalLink.LongName
    {
      get
      {
        return ForwardGet<string>("get_LongName", () => this.LongName);
      }
    }

    string IPmECUDiagnosticsLogicalLink.Description
    {
      get
      {
        return ForwardGet<string>("get_Description", () => this.Description);
      }
    }

    void IPmECUDiagnosticsLogicalLink.Select()
    {
      ForwardCall("Select", () => this.Select());
    }

    void IPmECUDiagnosticsLogicalLink.Deselect()
    {
      ForwardCall("Deselect", () => this.Deselect());
    }
    #endregion
  }
}
