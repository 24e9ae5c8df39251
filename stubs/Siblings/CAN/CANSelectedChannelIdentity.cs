// Stand-in for the sibling CAN platform's channel identities (torneTec.PlatformObjects.CAN): which CAN
// channel a platform uses, as the CAN interface selection and its dialog pass it around.
using System;
using System.Runtime.InteropServices;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformObjects.CAN
{
    /// <summary>
    /// One channel of a CAN interface.
    /// </summary>
    public struct CANChannelIdentity
    {
        public string VendorName;
        public string InterfaceName;
        public string InterfaceSerialNumber;
        public int ChannelIndex;
        public string InterfaceUserID;

        public CANChannelIdentity(string vendorName, string interfaceName, string interfaceSerialNumber, int channelIndex, string interfaceUserID)
        {
            this.VendorName = vendorName;
            this.InterfaceName = interfaceName;
            this.InterfaceSerialNumber = interfaceSerialNumber;
            this.ChannelIndex = channelIndex;
            this.InterfaceUserID = interfaceUserID;
        }

        /// <summary>
        /// e.g. "torneTec DCI-CAN2 CAN1 (S/N: 100900471)".
        /// </summary>
        public override string ToString()
        {
            string text = this.VendorName + " " + this.InterfaceName + " CAN" + this.ChannelIndex;
            if (!String.IsNullOrEmpty(this.InterfaceSerialNumber))
            {
                text += " (S/N: " + this.InterfaceSerialNumber + ")";
            }
            return text;
        }
    }

    /// <summary>
    /// The selected CAN channel: automatic assignment, or a channel (by user ID only with offline configuration).
    /// </summary>
    [ComVisible(true)]
    public struct CANSelectedChannelIdentity : IPmCANSelectedChannel
    {
        public bool AutomaticAssignment;
        public bool OfflineConfiguration;
        public CANChannelIdentity Channel;

        public override string ToString()
        {
            return this.AutomaticAssignment ? "Automatic" : this.Channel.ToString();
        }
    }
}
