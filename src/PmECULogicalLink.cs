/*
 * Provides a property-grid cell that draws the image for a logical link type, and a CAN interface
 * selection bound to one diagnostic logical link. PmDiagDeviceCANInterfaceSelection overrides the
 * base class's property hooks: setDevicePropertyValue writes values into the link and
 * getDevicePropertyValue reads them back, matching names by prefix. Names ending in "__ForConnect"
 * read the link's Connected values instead of the configured ones. The COM interface members move
 * to the STA thread through STAInvoker when needed, then call the public members inside an
 * AutomationFlag scope, so an invalid selection throws RPC_E_DISCONNECTED during automation.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;

using torneTec.Common;
using torneTec.Common.InterfaceDefinitions;
using torneTec.Common.InterfaceDefinitions.Diagnostics;
using torneTec.Common.Automation;
using torneTec.Common.ManagedResources;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;
using torneTec.PlatformObjects.PropertyPages;


namespace torneTec.PlatformObjects
{
    public class LLTypeDrawingCell : GridCellContentBase
    {

        public override void Draw(PaintEventArgs e)
        {
            // The held value must be a boxed ECUDiagnosticsLogicalLinkType; any other boxed type
            // makes this cast throw.
            torneTec.PlatformManagement.Automation.ECUDiagnosticsLogicalLinkType lltype = (torneTec.PlatformManagement.Automation.ECUDiagnosticsLogicalLinkType)this.PropertyHolder.Value;
            Image img = ECUDiagnosticEnumExtender.GetImage(lltype);
            // Draws at the image's own size from the cell's top-left corner, without scaling to
            // the cell bounds; a link type without an image leaves the cell empty.
            if (img != null)
                e.Graphics.DrawImage(img, Cell.Bounds.X, Cell.Bounds.Y, img.Width, img.Height);
        }
    }

    #region Diagnose interface selection

    [ComDefaultInterface(typeof(torneTec.PlatformManagement.Automation.IPmCANInterfaceSelection))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PmDiagDeviceCANInterfaceSelection : CAN.PmCANInterfaceSelection, torneTec.PlatformManagement.Automation.IPmCANInterfaceSelection
    {
        /// <summary>
        /// Starts as false and is set only through Valid, so a new selection fails automation
        /// access until Valid is set to true.
        /// </summary>
        private bool valid;
        /// <summary>
        /// Every property read and write below goes to this link.
        /// </summary>
        PmECUDiagnosticsLogicalLink logicalLink;
        #region STAInvoker related
        STAInvoker m_STAInvoker = new STAInvoker();
        #endregion
        #region IPmCANInterfaceSelection Members
        bool torneTec.PlatformManagement.Automation.IPmCANInterfaceSelection.AutomaticAssignment
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<bool> del = delegate() { return (this as torneTec.PlatformManagement.Automation.IPmCANInterfaceSelection).AutomaticAssignment; };
                    return m_STAInvoker.Call<bool>(del);
                }
                using (AutomationFlag isAutomated = new AutomationFlag(true))
                { return AutomaticAssignment; }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    // The setter uses the void wrapper and passes the value as its argument, so
                    // the STA pass runs this setter again with the same value.
                    STAInvoker.STACallWrapperVoid<bool> del = delegate(bool val) { (this as torneTec.PlatformManagement.Automation.IPmCANInterfaceSelection).AutomaticAssignment = val; };
                    m_STAInvoker.Call<bool>(del, value);
                    return;
                }
                using (AutomationFlag isAutomated = new AutomationFlag(true))
                {
                    // The AppDomain entry is expected as a two-element array of a bool and a
                    // message; only when the bool is false and the message is a string is the
                    // assignment refused with that message, and any other shape, including no
                    // entry, lets it proceed.
                    object[] configurationAllowed = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                    if (configurationAllowed != null && configurationAllowed.Length == 2 && configurationAllowed[0] is bool && (bool)configurationAllowed[0] == false)
                    {
                        string errorMessage = configurationAllowed[1] as string;
                        if (errorMessage != null)
                            throw new InvalidOperationException(errorMessage);
                    }
                    AutomaticAssignment = value;
                }
            }
        }

        torneTec.PlatformManagement.Automation.IPmCANSelectedChannel torneTec.PlatformManagement.Automation.IPmCANInterfaceSelection.SelectedChannel
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.IPmCANSelectedChannel> del = delegate() { return (this as torneTec.PlatformManagement.Automation.IPmCANInterfaceSelection).SelectedChannel; };
                    return m_STAInvoker.Call<torneTec.PlatformManagement.Automation.IPmCANSelectedChannel>(del);
                }
                using (AutomationFlag isAutomated = new AutomationFlag(true))
                {
                    return SelectedChannel;
                }
            }
        }
        torneTec.PlatformManagement.Automation.IPmCANInterfaceVendors torneTec.PlatformManagement.Automation.IPmCANInterfaceSelection.Vendors
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.IPmCANInterfaceVendors> del = delegate() { return (this as torneTec.PlatformManagement.Automation.IPmCANInterfaceSelection).Vendors; };
                    return m_STAInvoker.Call<torneTec.PlatformManagement.Automation.IPmCANInterfaceVendors>(del);
                }
                using (AutomationFlag isAutomated = new AutomationFlag(true))
                {
                    return Vendors;
                }
            }
        }
        torneTec.PlatformManagement.Automation.IPmCANChannels torneTec.PlatformManagement.Automation.IPmCANInterfaceSelection.AvailableChannels
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.IPmCANChannels> del = delegate() { return (this as torneTec.PlatformManagement.Automation.IPmCANInterfaceSelection).AvailableChannels; };
                    return m_STAInvoker.Call<torneTec.PlatformManagement.Automation.IPmCANChannels>(del);
                }
                using (AutomationFlag isAutomated = new AutomationFlag(true))
                {
                    return AvailableChannels;
                }
            }
        }
        #endregion

        /// <summary>
        /// Only the link is stored; valid stays false until set.
        /// </summary>
        public PmDiagDeviceCANInterfaceSelection(DeviceExtensionBase platform, PmECUDiagnosticsLogicalLink logicalLink)
            : base(platform)
        {
            this.logicalLink = logicalLink;
        }

        [Browsable(false)]
        public bool Valid
        {
            get
            {
                return this.valid;
            }
            set
            {
                // The comparison only avoids a redundant write; no other action follows a change.
                if (value != this.valid)
                {
                    this.valid = value;
                }
            }
        }

        private void IsValid()
        {
            if (!valid && AutomationFlag.IsAutomated)
                throw new COMException(Resource.Invalidobject, (int)DiagDeviceExtensionConstants.NativeRPCHResults.RPC_E_DISCONNECTED);
        }

        /// <summary>
        /// Names are matched by prefix, so a name with the "__ForConnect" suffix writes the same
        /// configured field as the plain name; the checks run in order and the first match wins.
        /// </summary>
        protected override bool setDevicePropertyValue(string propertyName, object propertyValue)
        {
            IsValid();

            if (propertyName.StartsWith("CANInterface_AutomaticAssignment"))
            {
                // The value must be a boxed int; any positive number means true, for example 1
                // gives true while 0 or -1 give false.
                this.logicalLink.Automatic = (int)propertyValue > 0;
                return true;
            }

            if (propertyName.StartsWith("CANInterface_OfflineConfiguration"))
            {
                this.logicalLink.OfflineConfiguration = (int)propertyValue > 0;
                return true;
            }

            if (propertyName.StartsWith("CANInterface_VendorName"))
            {
                this.logicalLink.VendorNameCANInterfaceSelection = propertyValue.ToString();
                return true;
            }

            if (propertyName.StartsWith("CANInterface_ChannelIndex"))
            {
                // Unboxes as int and converts to uint, so in the default unchecked context -1
                // becomes 4294967295.
                this.logicalLink.CANChannel = (uint)(int)propertyValue;
                return true;
            }

            if (propertyName.StartsWith("CANInterface_InterfaceName"))
            {
                this.logicalLink.InterfaceNameCANInterfaceSelection = propertyValue.ToString();
                return true;
            }

            if (propertyName.StartsWith("CANInterface_InterfaceSerialNumber"))
            {
                this.logicalLink.SerialNumber = propertyValue.ToString();
                return true;
            }
            if (propertyName.StartsWith("CANInterface_InterfaceSupportsUserID"))
            {
                // don't do anything here, as this is a state which is directly set from state machine!
                // Otherwise, problems are here with disabled interfaces, which do support UserID, but where this is not so in enabled state.
                return true;
            }
            if (propertyName.StartsWith("CANInterface_InterfaceUserID"))
            {
                this.logicalLink.CANOfflineUserId = propertyValue.ToString();
                return true;
            }

            // An unrecognised name also reports success, without storing anything.
            return true;
        }

        /// <summary>
        /// Returns false only for an unrecognised name; each known name returns true with a boxed
        /// int or a value read from the link.
        /// </summary>
        protected override bool getDevicePropertyValue(string propertyName, out object propertyValue)
        {
            IsValid();

            if (propertyName.StartsWith("CANInterface_AutomaticAssignment"))
            {
                // With the "__ForConnect" suffix this always yields 0, even when automatic
                // assignment is on; without it, 1 when Automatic is true, otherwise 0.
                if (this.logicalLink.Automatic && !propertyName.EndsWith("__ForConnect"))
                {
                    propertyValue = 1;
                }
                else
                {
                    propertyValue = 0;
                }
                return true;
            }

            if (propertyName.StartsWith("CANInterface_OfflineConfiguration"))
            {
                // The suffix chooses between the connected and the configured flag, and the chosen
                // flag is reported as 1 or 0.
                propertyValue = (propertyName.EndsWith("__ForConnect") ? this.logicalLink.ConnectedViaOfflineConfiguration : this.logicalLink.OfflineConfiguration) ? 1 : 0;
                return true;
            }

            if (propertyName.StartsWith("CANInterface_VendorName"))
            {
                if (propertyName.EndsWith("__ForConnect"))
                {
                    propertyValue = this.logicalLink.ConnectedVendorName;
                }
                else
                {
                    propertyValue = this.logicalLink.VendorNameCANInterfaceSelection;
                }
                return true;
            }

            if (propertyName.StartsWith("CANInterface_ChannelIndex"))
            {
                if (propertyName.EndsWith("__ForConnect"))
                {
                    // The connected channel is returned as the link stores it, with no cast.
                    propertyValue = this.logicalLink.ConnectedCANChannel;
                }
                else
                {
                    // Converted back to int so it can round-trip with the setter; 4294967295
                    // becomes -1.
                    propertyValue = (int)this.logicalLink.CANChannel;
                }
                return true;
            }

            if (propertyName.StartsWith("CANInterface_InterfaceName"))
            {
                if (propertyName.EndsWith("__ForConnect"))
                {
                    propertyValue = this.logicalLink.ConnectedCANInterfaceName;
                }
                else
                {
                    propertyValue = this.logicalLink.InterfaceNameCANInterfaceSelection;
                }
                return true;
            }

            if (propertyName.StartsWith("CANInterface_InterfaceSerialNumber"))
            {
                if (propertyName.EndsWith("__ForConnect"))
                {
                    propertyValue = this.logicalLink.ConnectedCANInterfaceSerialNumber;
                }
                else
                {
                    propertyValue = this.logicalLink.SerialNumber;
                }
                return true;
            }
            if (propertyName.StartsWith("CANInterface_InterfaceSupportsUserID"))
            {
                if (propertyName.EndsWith("__ForConnect"))
                {
                    propertyValue = this.logicalLink.ConnectedInterfaceSupportsUserId ? 1 : 0;
                }
                else
                {
                    // The configured case asks the link through a method each time, while the
                    // connected case reads a stored flag.
                    propertyValue = this.logicalLink.InterfaceSupportsUserId() ? 1 : 0;
                }
                return true;
            }
            if (propertyName.StartsWith("CANInterface_InterfaceUserID"))
            {
                if (propertyName.EndsWith("__ForConnect"))
                {
                    propertyValue = this.logicalLink.ConnectedInterfaceOfflineUserID;
                }
                else
                {
                    propertyValue = this.logicalLink.CANOfflineUserId;
                }
                return true;
            }
            // The out parameter must be assigned, so an unknown name gets a new empty object
            // together with false.
            propertyValue = new object();
            return false;

        }
    }
    #endregion
}
