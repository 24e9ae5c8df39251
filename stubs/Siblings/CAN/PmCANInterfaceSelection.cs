// Stand-in for the sibling CAN platform's interface selection (torneTec.PlatformObjects.CAN): it reads and
// writes the selected channel through the platform's device properties "CANInterface_*" and offers a small
// table of CAN interfaces in place of the CAN hardware the host finds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformObjects.CAN
{
    /// <summary>
    /// CAN interface selection of a platform; the selection itself is held by the platform's device properties.
    /// </summary>
    [ComDefaultInterface(typeof(IPmCANInterfaceSelection))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class PmCANInterfaceSelection : IPmCANInterfaceSelection
    {
        /// <summary>
        /// The CAN channels the host knows: a two-channel interface with user IDs and a virtual one.
        /// </summary>
        private static readonly CANChannelIdentity[] knownChannels =
        {
            new CANChannelIdentity("torneTec", "DCI-CAN2", "100900471", 1, "Powertrain"),
            new CANChannelIdentity("torneTec", "DCI-CAN2", "100900471", 2, "Chassis"),
            new CANChannelIdentity("Virtual CAN", "Virtual", String.Empty, 1, String.Empty),
            new CANChannelIdentity("Virtual CAN", "Virtual", String.Empty, 2, String.Empty),
        };

        private DeviceExtensionBase platform;
        private CANSelectedChannelIdentity selectedChannel;
        private PmCANChannels availableChannels = new PmCANChannels(new CANChannelIdentity[0]);

        public PmCANInterfaceSelection(DeviceExtensionBase platform)
        {
            this.platform = platform;
        }

        /// <summary>
        /// True if the channel is assigned automatically at connect.
        /// </summary>
        public bool AutomaticAssignment
        {
            get
            {
                return (int)this.GetValue("CANInterface_AutomaticAssignment") > 0;
            }
            set
            {
                this.setDevicePropertyValue("CANInterface_AutomaticAssignment", value ? 1 : 0);
            }
        }

        /// <summary>
        /// The selection read by the last <see cref="UpdateAvailableChannelsAndCurrentSelection"/>
        /// (a <see cref="CANSelectedChannelIdentity"/>).
        /// </summary>
        public IPmCANSelectedChannel SelectedChannel
        {
            get
            {
                return this.selectedChannel;
            }
        }

        /// <summary>
        /// Vendors of the available channels.
        /// </summary>
        public IPmCANInterfaceVendors Vendors
        {
            get
            {
                return new PmCANInterfaceVendors(this.availableChannels);
            }
        }

        /// <summary>
        /// The channels to choose from (a <see cref="PmCANChannels"/>).
        /// </summary>
        public IPmCANChannels AvailableChannels
        {
            get
            {
                return this.availableChannels;
            }
        }

        /// <summary>
        /// Lists the CAN channels and reads the selection; while the platform is connected, the channel
        /// in use (the "__ForConnect" properties).
        /// </summary>
        public void UpdateAvailableChannelsAndCurrentSelection()
        {
            this.availableChannels = new PmCANChannels(knownChannels);

            string suffix = this.platform.ConnectionState == ConnectionState.Connected ? "__ForConnect" : String.Empty;
            CANSelectedChannelIdentity selected = new CANSelectedChannelIdentity();
            selected.AutomaticAssignment = (int)this.GetValue("CANInterface_AutomaticAssignment" + suffix) > 0;
            selected.OfflineConfiguration = (int)this.GetValue("CANInterface_OfflineConfiguration" + suffix) > 0;
            selected.Channel.VendorName = (string)this.GetValue("CANInterface_VendorName" + suffix);
            selected.Channel.InterfaceName = (string)this.GetValue("CANInterface_InterfaceName" + suffix);
            selected.Channel.InterfaceSerialNumber = (string)this.GetValue("CANInterface_InterfaceSerialNumber" + suffix);
            selected.Channel.ChannelIndex = (int)this.GetValue("CANInterface_ChannelIndex" + suffix);
            selected.Channel.InterfaceUserID = (string)this.GetValue("CANInterface_InterfaceUserID" + suffix);
            this.selectedChannel = selected;
        }

        /// <summary>
        /// Writes the selection to the platform's device properties.
        /// </summary>
        public void WriteSelectedChannel(CANSelectedChannelIdentity selectedChannel)
        {
            // Offline configuration and automatic assignment first: switching them resets the
            // interface text the serial number and channel are then written into.
            this.setDevicePropertyValue("CANInterface_OfflineConfiguration", selectedChannel.OfflineConfiguration ? 1 : 0);
            this.setDevicePropertyValue("CANInterface_AutomaticAssignment", selectedChannel.AutomaticAssignment ? 1 : 0);
            if (!selectedChannel.AutomaticAssignment)
            {
                this.setDevicePropertyValue("CANInterface_VendorName", selectedChannel.Channel.VendorName);
                this.setDevicePropertyValue("CANInterface_InterfaceName", selectedChannel.Channel.InterfaceName);
                // An offline channel is found by its user ID alone.
                if (!selectedChannel.OfflineConfiguration)
                {
                    this.setDevicePropertyValue("CANInterface_InterfaceSerialNumber", selectedChannel.Channel.InterfaceSerialNumber);
                }
                this.setDevicePropertyValue("CANInterface_ChannelIndex", selectedChannel.Channel.ChannelIndex);
                this.setDevicePropertyValue("CANInterface_InterfaceUserID", selectedChannel.Channel.InterfaceUserID);
            }
            this.UpdateAvailableChannelsAndCurrentSelection();
        }

        /// <summary>
        /// Writes a device property of the platform.
        /// </summary>
        protected virtual bool setDevicePropertyValue(string propertyName, object propertyValue)
        {
            return this.platform.SetDevicePropertyValue(propertyName, propertyValue);
        }

        /// <summary>
        /// Reads a device property of the platform.
        /// </summary>
        protected virtual bool getDevicePropertyValue(string propertyName, out object propertyValue)
        {
            return this.platform.GetDevicePropertyValue(propertyName, out propertyValue);
        }

        private object GetValue(string propertyName)
        {
            object value;
            this.getDevicePropertyValue(propertyName, out value);
            return value;
        }
    }

    /// <summary>
    /// The CAN channels to choose from.
    /// </summary>
    [ComDefaultInterface(typeof(IPmCANChannels))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class PmCANChannels : IPmCANChannels, IEnumerable
    {
        private CANChannelIdentity[] channels;

        public PmCANChannels(CANChannelIdentity[] channels)
        {
            this.channels = channels;
        }

        public IEnumerator GetEnumerator()
        {
            return this.channels.GetEnumerator();
        }
    }

    /// <summary>
    /// Names of the vendors of the CAN channels, each once.
    /// </summary>
    [ComDefaultInterface(typeof(IPmCANInterfaceVendors))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class PmCANInterfaceVendors : IPmCANInterfaceVendors, IEnumerable
    {
        private List<string> vendorNames = new List<string>();

        public PmCANInterfaceVendors(PmCANChannels channels)
        {
            foreach (CANChannelIdentity channel in channels)
            {
                if (!this.vendorNames.Contains(channel.VendorName))
                {
                    this.vendorNames.Add(channel.VendorName);
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return this.vendorNames.GetEnumerator();
        }
    }
}
